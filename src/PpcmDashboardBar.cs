/*
 * Holds the state of one dashboard bar (X range, date mode, renderers, data source) and paints it
 * through an off-screen bitmap that is kept until its key stops matching. Changes to the range,
 * the date mode, the bar renderer's settings or the header height all go through RefreshRequired,
 * which drops the bitmap and raises RequiresRefresh so the host repaints. Paint rebuilds the
 * bitmap only when needed, and PaintDashboardBar splits the area into a header strip and a data
 * strip for the bar renderer, which draws the columns and calls the header renderer for each one.
 */
using System;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
  class PpcmDashboardBar : IDisposable
  {
    public PpcmDashboardBar()
    {

    }

    public void Dispose()
    {
      headerRenderer.Dispose();
    }

    public bool IsDateBased
    {
      get { return isDateBased; }
      set
      {
        // The constructor sets no renderer and isDateBased starts false, so the first assignment
        // creates a renderer even when the value equals the flag. After that, an equal value does
        // nothing.
        if (!(HeaderRenderer != null && isDateBased == value))
        {
          isDateBased = value;
          if (value)
          {
            HeaderRenderer = new PpcmDashboardBarDateHeaderRenderer();
          }
          else
          {
            HeaderRenderer = new PpcmDashboardBarNumericHeaderRenderer();
          }
          RefreshRequired();
        }
      }
    }

    public PpcmDashboardBarRenderer BarRenderer
    {
      get { return barRenderer; }
      set
      {
        barRenderer = value;
        // The renderer reads BarData and the X range back through DashboardBar. Its Change event
        // is routed into RefreshRequired, so any renderer setting invalidates the cached bitmap.
        barRenderer.DashboardBar = this;
        barRenderer.Change += new PpcmDashboardBarRendererChange(BarRendererChangeHandler);
      }
    }

    public PpcmDashboardBarHeaderRenderer HeaderRenderer
    {
      get { return headerRenderer; }
      set
      {
        // The old renderer is unhooked so its height events no longer reset this bar's cached
        // header height, and disposed, as the bar owns it.
        if (HeaderRenderer != null)
        {
          HeaderRenderer.HeightRequirementsChanged -= HeaderRendererHeightRequirementsChanged;
          HeaderRenderer.Dispose();
        }
        headerRenderer = value;
        // Clearing the cached height makes the next PaintDashboardBar measure the new renderer.
        minHeaderHeight = null;
        if (HeaderRenderer != null)
          HeaderRenderer.HeightRequirementsChanged += HeaderRendererHeightRequirementsChanged;
      }
    }

    void HeaderRendererHeightRequirementsChanged(object sender, EventArgs e)
    {
      minHeaderHeight = null;
      RefreshRequired();
    }

    public IPpcmDashboardBarData BarData
    {
      get { return barData; }
      set { barData = value; }
    }

    void BarRendererChangeHandler(object sender, EventArgs e)
    {
      RefreshRequired();
    }

    void RefreshRequired()
    {
      // Nothing is raised before the first Paint, because no bitmap exists yet.
      if (bufferedImage != null)
      {
        bufferedImage.Clear();
        if (RequiresRefresh != null)
          RequiresRefresh(this, null);
      }
    }

    void PaintDashboardBar(Graphics graphics, Rectangle rectangle)
    {
      if (barRenderer != null)
      {
        // The header height is measured once with the painting Graphics and then reused until a
        // renderer swap or a height event clears it.
        if (minHeaderHeight == null)
        {
          if (HeaderRenderer != null)
            minHeaderHeight = HeaderRenderer.MinimumScreenHeightInPixels(graphics);
        }

        Rectangle dataRectangle = rectangle;
        Rectangle headerRectangle = rectangle;
        if (minHeaderHeight != null)
        {
          // With a 20-pixel header on a 0,0,300,60 area, the data strip becomes y 21, height 39,
          // and the header strip y 0, height 20, leaving one pixel row between them.
          dataRectangle.Offset(0, minHeaderHeight.Value + 1);
          dataRectangle.Height -= minHeaderHeight.Value + 1;
          headerRectangle = new Rectangle(rectangle.Location, new Size(rectangle.Width, minHeaderHeight.Value));
        }

        barRenderer.Paint(graphics, dataRectangle,
          startX, finishX, HeaderRenderer, headerRectangle);
      }
    }

    internal double StartX
    {
      get { return startX; }
      set
      {
        if (startX != value)
        {
          startX = value;
          RefreshRequired();
        }
      }
    }

    internal double FinishX
    {
      get { return finishX; }
      set
      {
        if (finishX != value)
        {
          finishX = value;
          RefreshRequired();
        }
      }
    }

    /// <summary>
    /// The image is redrawn only when the X range, header renderer or header height changed, or the
    /// area grew; a smaller area reuses the larger bitmap.
    /// </summary>
    internal void Paint(Graphics graphics, Rectangle rectangle)
    {
      if (bufferedImage == null || !bufferedImage.Equals(StartX, FinishX, HeaderRenderer, rectangle))
      {
        if (bufferedImage != null)
          bufferedImage.Clear();
        // The new bitmap is sized to this rectangle, so later smaller requests with the same key
        // reuse it.
        bufferedImage = new BufferedImageProperties(StartX, FinishX, HeaderRenderer, rectangle);
        using (Graphics bufferedGraphics = bufferedImage.CreateGraphics())
        {
          PaintDashboardBar(bufferedGraphics, rectangle);
        }
      }

      bufferedImage.PaintTo(graphics, rectangle);
    }

    internal event PpcmDashboardBarRequiresRefresh RequiresRefresh;

    private IPpcmDashboardBarData barData = null;
    private PpcmDashboardBarHeaderRenderer headerRenderer = null;
    private PpcmDashboardBarRenderer barRenderer = null;
    private double startX = 0;
    private double finishX = 0;
    private bool isDateBased = false;
    private int? minHeaderHeight = null;
    private BufferedImageProperties bufferedImage = null;
  }

  /// <summary>
  /// Pairs an off-screen bitmap with the key it was drawn for: the X range, the header renderer's
  /// hash code and the area.
  /// </summary>
  class BufferedImageProperties
  {
    public BufferedImageProperties(double startX, double finishX, PpcmDashboardBarHeaderRenderer headerRenderer, Rectangle rectangle)
    {
      this.startX = startX;
      this.finishX = finishX;
      this.headerRendererHash = headerRenderer.GetHashCode();
      this.rectangle = rectangle;

      bitmap = new Bitmap(rectangle.Width, rectangle.Height);
    }

    internal bool Equals (double startX, double finishX, PpcmDashboardBarHeaderRenderer headerRenderer, Rectangle rectangle)
    {
      if (startX != this.startX ||
        finishX != this.finishX ||
        bitmap == null ||
        this.rectangle.Height < rectangle.Height ||
        this.rectangle.Width < rectangle.Width)
        return false;

      if (headerRenderer.GetHashCode() != headerRendererHash)
        return false;

      return true;
    }

    internal void PaintTo (Graphics graphics, Rectangle rectangle)
    {
      if (bitmap != null)
      {
        graphics.DrawImage(bitmap, rectangle.Location);
      }
    }

    internal Graphics CreateGraphics ()
    {
      return Graphics.FromImage(bitmap);
    }

    /// <summary>
    /// Disposing and dropping the bitmap makes Equals fail, so the next Paint rebuilds the image.
    /// </summary>
    internal void Clear()
    {
      startX = 0;
      finishX = 0;
      headerRendererHash = 0;
      rectangle = new Rectangle(0, 0, 0, 0);
      if (bitmap != null)
        bitmap.Dispose();
      bitmap = null;
    }

    private double startX;
    private double finishX;
    private int headerRendererHash;
    private Rectangle rectangle;
    private Bitmap bitmap;
  }
}
