/*
 * Hosts a dashboard bar in a WinForms panel and exposes the bar's settings through the interfaces
 * the rest of the program uses. Each paint fills an off-screen buffer with BackColor, lets the bar
 * draw its cached bitmap over it and copies the buffer to the screen. The bar's RequiresRefresh
 * event invalidates the panel, so a repaint follows each setting change. The interface members
 * forward to the bar or its bar renderer and convert RGB triples to Color and back. The window
 * members let an outside window handle adopt the panel and size it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ppcm = LorleFen.Ppcm;

namespace LorleFen.Ppcm.WinControls
{
  class PpcmDashboardBarControl : Panel, Ppcm.IPpcmDashboardBarControlCls
  {
    /// <summary>
    /// The constructor leaves dashboardBar null, so DashboardBar must be set before the panel
    /// paints or any forwarding member is used.
    /// </summary>
    public PpcmDashboardBarControl()
    {
      // One context is kept for the panel's life and allocates a fresh buffer on every paint.
      bufferedGraphicsContext = new BufferedGraphicsContext();
      Paint += new PaintEventHandler(this.panel_Paint);
    }

    void dashboardBar_RequiresRefresh(object sender, EventArgs e)
    {
      this.Invalidate();
    }

    internal PpcmDashboardBar DashboardBar
    {
      get { return dashboardBar; }
      set
      {
        // Each bar assigned here gets the handler, so its RequiresRefresh invalidates this panel.
        dashboardBar = value;
        if (dashboardBar != null)
          dashboardBar.RequiresRefresh += new PpcmDashboardBarRequiresRefresh(dashboardBar_RequiresRefresh);
      }
    }

    private void panel_Paint(object sender, PaintEventArgs e)
    {
      using (Graphics graphics = this.CreateGraphics())
      {
        // The buffer covers the whole panel from its own origin, whatever clip area the event
        // carries.
        Rectangle rectangle = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);
        // Background and bar are drawn into the buffer first and reach the screen in a single
        // Render.
        using (BufferedGraphics bufferedGraphics = bufferedGraphicsContext.Allocate(graphics, rectangle))
        {
          // The brush is made again whenever BackColor no longer matches it.
          if (backgroundBrush == null || backgroundBrush.Color != this.BackColor)
          {
            if (backgroundBrush != null)
              backgroundBrush.Dispose();
            backgroundBrush = new SolidBrush(this.BackColor);
          }

          bufferedGraphics.Graphics.FillRectangle(backgroundBrush, rectangle);
          dashboardBar.Paint(bufferedGraphics.Graphics, rectangle);

          bufferedGraphics.Render(e.Graphics);
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The bar in turn disposes its header renderer.
        dashboardBar.Dispose();
        dashboardBar = null;
        bufferedGraphicsContext.Dispose();
        bufferedGraphicsContext = null;

        if (backgroundBrush != null)
        {
          backgroundBrush.Dispose();
          backgroundBrush = null;
        }
      }

      base.Dispose(disposing);
    }

    void OnSize(ref Message message)
    {
      // Width is the low 16 bits of LParam and height the next 16. For example, LParam 0x003C012C
      // gives width 300 and height 60.
      ushort width = (ushort)(message.LParam.ToInt32() & 0xFFFF);
      ushort height = (ushort)((message.LParam.ToInt64() >> 16) & 0xFFFF);

      UpdatePanelSize(width, height);
    }

    void UpdatePanelSize(int width, int height)
    {
      this.Size = new Size(width, height);
    }

    #region IPpcmWinControl Members

    long Ppcm.IPpcmWinControl.WindowHandle
    {
      // Reading Handle creates the window if it does not exist yet.
      get { return this.Handle.ToInt64(); }
    }

    void Ppcm.IPpcmWinControl.Resize(int width, int height)
    {
      UpdatePanelSize(width, height);
    }

    void Ppcm.IPpcmWinControl.SetParent(long parentHWnd)
    {
      // Moves the panel under the given window and sizes it to that window's client area.
      PpcmWinControl.SetParent(parentHWnd, this);
    }

    #endregion

    #region IPpcmDashboardBarControl Members
    double Ppcm.IPpcmDashboardBarControl.StartX
    {
      get { return dashboardBar.StartX; }
      set { dashboardBar.StartX = value; }
    }

    double Ppcm.IPpcmDashboardBarControl.FinishX
    {
      get { return dashboardBar.FinishX; }
      set { dashboardBar.FinishX = value; }
    }

    bool Ppcm.IPpcmDashboardBarControl.IsDateBased
    {
      get { return dashboardBar.IsDateBased; }
      set { dashboardBar.IsDateBased = value; }
    }

    public bool BlockGapsVisible
    {
      // These members go through DashboardBar.BarRenderer, so the bar must have a bar renderer.
      get { return DashboardBar.BarRenderer.BlockGapsVisible; }
      set { DashboardBar.BarRenderer.BlockGapsVisible = value; }
    }

    public double BlockGapStartX
    {
      get { return DashboardBar.BarRenderer.BlockGapStartX; }
      set { DashboardBar.BarRenderer.BlockGapStartX = value; }
    }

    public double BlockGapXInterval
    {
      get { return DashboardBar.BarRenderer.BlockGapXInterval; }
      set { DashboardBar.BarRenderer.BlockGapXInterval = value; }
    }

    public int BlockGapPixelWidth
    {
      get { return DashboardBar.BarRenderer.BlockGapPixelWidth; }
      set { DashboardBar.BarRenderer.BlockGapPixelWidth = value; }
    }

    public void SetBlockGapColor(int red, int green, int blue)
    {
      // FromArgb with three components gives an opaque colour, so alpha is always 255.
      DashboardBar.BarRenderer.BlockGapColor = Color.FromArgb(red, green, blue);
    }

    public void GetBlockGapColor(out int red, out int green, out int blue)
    {
      red = DashboardBar.BarRenderer.BlockGapColor.R;
      green = DashboardBar.BarRenderer.BlockGapColor.G;
      blue = DashboardBar.BarRenderer.BlockGapColor.B;
    }

    public int ThresholdCount
    {
      get { return DashboardBar.BarRenderer.ThresholdCount; }
    }

    public bool GetThreshold(int thresholdIndex, out double startValue, out int red, out int green, out int blue)
    {
      // The index goes straight to the renderer's list, and the method returns true whenever that
      // lookup succeeds.
      Color color = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).Color;
      red = color.R;
      green = color.G;
      blue = color.B;
      startValue = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).StartValue;

      return true;
    }

    void Ppcm.IPpcmDashboardBarControl.AddThreshold(double startValue, int red, int green, int blue)
    {
      dashboardBar.BarRenderer.AddThreshold(startValue, Color.FromArgb(red, green, blue));
    }

    public void SetBackColor(int red, int green, int blue)
    {
      // The new BackColor makes the next paint rebuild the background brush.
      this.BackColor = Color.FromArgb(red, green, blue);
    }

    public void GetBackColor(out int red, out int green, out int blue)
    {
      red = this.BackColor.R;
      green = this.BackColor.G;
      blue = this.BackColor.B;
    }

    #endregion

    #region IPpcmDashboardBarControlCls Members

    public IPpcmDashboardBarHeaderRenderer HeaderRenderer
    {
      // The returned object is replaced, and the old one disposed, whenever IsDateBased switches.
      get { return DashboardBar.HeaderRenderer; }
    }

    public Color BlockGapColor
    {
      get { return DashboardBar.BarRenderer.BlockGapColor; }
      set { DashboardBar.BarRenderer.BlockGapColor = value; }
    }

    public bool GetThreshold(int thresholdIndex, out double startValue, out Color color)
    {
      color = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).Color;
      startValue = DashboardBar.BarRenderer.GetThreshold(thresholdIndex).StartValue;

      return true;
    }

    void IPpcmDashboardBarControlCls.AddThreshold(double startValue, Color color)
    {
      DashboardBar.BarRenderer.AddThreshold(startValue, color);
    }

    Control IPpcmDashboardBarControlCls.Control
    {
      get { return this; }
    }

    #endregion

    private PpcmDashboardBar dashboardBar;
    private BufferedGraphicsContext bufferedGraphicsContext;
    private SolidBrush backgroundBrush;
  }
}
