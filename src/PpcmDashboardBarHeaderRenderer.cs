/*
 * Declares the delegates for the bar's events and the base class for header renderers. Each header
 * renderer owns a font and a text brush, reports its header height and paints one column at a
 * time. Font changes raise HeightRequirementsChanged so the owning bar measures again.
 */
using System;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
  internal delegate void HeightRequirementsChangedDelegate(object sender, EventArgs e);

  internal delegate void PpcmDashboardBarRendererChange(object sender, EventArgs e);
  internal delegate void PpcmDashboardBarRequiresRefresh(object sender, EventArgs e);

  abstract class PpcmDashboardBarHeaderRenderer : Ppcm.IPpcmDashboardBarHeaderRenderer
  {
    protected Font font;
    protected SolidBrush brush;

    public PpcmDashboardBarHeaderRenderer()
    {
      // Each renderer starts with its own 8-point Tahoma font and black brush, both released in
      // Dispose.
      font = new Font("Tahoma", 8);
      brush = new SolidBrush(Color.Black);
    }

    public virtual void Dispose()
    {
      brush.Dispose();
      brush = null;
      font.Dispose();
      font = null;
    }

    public event HeightRequirementsChangedDelegate HeightRequirementsChanged;

    public Font Font
    {
      get { return font; }
      set { font = value; OnHeightRequirementsChanged(); }
    }

    public Color TextColor
    {
      get { return brush.Color; }
      // Replacing the brush raises no event.
      set { brush.Dispose(); brush = new SolidBrush(value); }
    }

    protected void OnHeightRequirementsChanged()
    {
      if (HeightRequirementsChanged != null)
        HeightRequirementsChanged(this, null);
    }

    internal abstract int MinimumScreenHeightInPixels(Graphics graphics);

    internal abstract void Paint(Graphics graphics, double xValue, int xPixel, Rectangle rectangle);

    public double FontSize
    {
      get { return Font.Size; }
      // A size change alters the header height, so setting Font tells listeners to drop their
      // cached height; an equal size raises nothing. The replaced font is disposed.
      set
      {
        if (Font.Size != value)
        {
          using (Font oldFont = Font)
            Font = new Font(Font.Name, (float)value);
        }
      }
    }
  }
}
