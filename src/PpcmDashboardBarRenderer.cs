/*
 * Paints the data strip of a dashboard bar one pixel column at a time. Each column's colour comes
 * from the threshold band its Y value falls in, and gap columns can be inserted at a fixed
 * interval. Data comes from the owning bar's BarData for the bar's X range. Each data point takes
 * one column, while a gap column takes none, so gaps push later data to the right. Every drawn
 * data column also goes to the header renderer with the same X value and pixel, and every setting
 * change raises Change, which the owning bar turns into a refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
  class PpcmDashboardBarRenderer
  {
    public PpcmDashboardBarRenderer()
    {
      // One pixel per X value, and only this class can change the scale, so X offsets map directly
      // to pixels.
      pixelsPerXValue = 1.0;
      blockGapsVisible = false;
      blockGapPixelWidth = 1;
      blockGapXInterval = 7;

      thresholds = new ThresholdColors();
    }

    internal PpcmDashboardBar DashboardBar
    {
      get { return dashboardBar; }
      set
      {
        dashboardBar = value;
      }
    }

    private void OnChanged()
    {
      if (Change != null)
        Change(this, null);
    }

    double PixelsPerXValue
    {
      get { return pixelsPerXValue; }
      set
      {
        pixelsPerXValue = value;
        OnChanged();
      }
    }

    internal bool BlockGapsVisible
    {
      get { return blockGapsVisible; }
      set
      {
        blockGapsVisible = value;
        OnChanged();
      }
    }

    public double BlockGapStartX
    {
      get { return blockGapStartX; }
      set
      {
        blockGapStartX = value;
        OnChanged();
      }
    }

    internal int BlockGapPixelWidth
    {
      get { return blockGapPixelWidth; }
      set
      {
        blockGapPixelWidth = value;
        OnChanged();
      }
    }

    internal double BlockGapXInterval
    {
      get { return blockGapXInterval; }
      set
      {
        if (blockGapXInterval != value)
        {
          blockGapXInterval = value;
          OnChanged();
        }
      }
    }


    internal Color BlockGapColor
    {
      get { return blockGapColor; }
      set
      {
        blockGapColor = value;
        OnChanged();
      }
    }

    internal void Paint (Graphics graphics, Rectangle rectangle,
      double startX, double finishX, PpcmDashboardBarHeaderRenderer headerRenderer,
      Rectangle headerRectangle)
    {
      // DashboardBar must be set, because the data and the range are read through it.
      if (DashboardBar.BarData == null)
        return;

      double[] xValues;
      double[] yValues;
      DashboardBar.BarData.GetData(out yValues, out xValues, DashboardBar.StartX, DashboardBar.FinishX);

      // Nothing is drawn unless both arrays are non-empty and of equal length.
      if (yValues == null || xValues == null || yValues.Length == 0 ||
        xValues.Length == 0 || yValues.Length != xValues.Length)
        return;

      // The first gap's pixel offset from the first data point. For example, a gap start of 10 and
      // a first X of 3 give 7.
      double xBlockGap = (BlockGapStartX - xValues[0]) * pixelsPerXValue;
      if (xBlockGap < 0)
      {
        if (BlockGapPixelWidth == 1)
        {
          // A gap start left of the data is wrapped into the interval. For example, -10 with
          // interval 7 gives 7 + (-3) = 4.
          xBlockGap = BlockGapXInterval + (xBlockGap % BlockGapXInterval);
        }
        else if (Math.Abs(xBlockGap) >= BlockGapPixelWidth)
        {
          xBlockGap = BlockGapXInterval + (xBlockGap % BlockGapXInterval);
        }
      }

      bool drawBlockGap = false;
      for (int dataIndex = 0, xPixel = 0; xPixel < rectangle.Width && dataIndex < yValues.Length; )
      {
        if (BlockGapsVisible)
        {
          // A start that is still negative is moved to the current pixel once xPixel reaches the
          // interval minus that start. For example, -1 with interval 7 becomes 8 at pixel 8.
          if (xBlockGap < 0 && xPixel + xBlockGap == BlockGapXInterval)
            xBlockGap = xPixel;

          // Gap columns repeat every interval plus gap width, and columns before the gap start
          // give a negative distance. For example, a start of 4, interval 7 and width 1 give gaps
          // at 4, 12 and 20.
          double distance = (xPixel - xBlockGap) % (BlockGapXInterval + BlockGapPixelWidth);
          drawBlockGap = distance >= 0 && distance < BlockGapPixelWidth;
        }

        if (drawBlockGap)
        {
          using (Pen pen = new Pen(BlockGapColor))
            graphics.DrawLine(pen, xPixel, rectangle.Top, xPixel, rectangle.Bottom);
        }
        else
        {
          // Colour comes from the band whose start is the highest not above the value; a value
          // below every start gives null and leaves the column to the background.
          ThresholdColor thresholdColor = thresholds.Find(yValues[dataIndex]);
          if (thresholdColor != null)
            using (Pen pen = new Pen(thresholdColor.Color))
              graphics.DrawLine(pen, xPixel, rectangle.Top, xPixel, rectangle.Bottom);

          if (headerRenderer != null)
            headerRenderer.Paint(graphics, xValues[dataIndex], xPixel, headerRectangle);

          // The data index advances only on data columns. The loop ends at the strip's width or
          // the last point, whichever comes first.
          dataIndex++;
        }

        xPixel++;
      }
    }

    internal int ThresholdCount
    {
      get { return thresholds.Count; }
    }

    private void AddThreshold(double startValue, int red, int green, int blue)
    {
      thresholds.Add(startValue, Color.FromArgb(red, green, blue));
      OnChanged();
    }

    private void ClearThresholds()
    {
      thresholds.Clear();
      OnChanged();
    }

    internal void AddThreshold(double startValue, Color color)
    {
      thresholds.Add(startValue, color);
      OnChanged();
    }

    internal ThresholdColor GetThreshold(int index)
    {
      return thresholds[index];
    }

    private PpcmDashboardBar dashboardBar;
    private double pixelsPerXValue;
    private ThresholdColors thresholds;
    private bool blockGapsVisible;
    private double blockGapStartX;
    private double blockGapXInterval;
    private int blockGapPixelWidth;
    private Color blockGapColor;

    internal event PpcmDashboardBarRendererChange Change;
  }

  class ThresholdColor
  {
    public double StartValue
    {
      get { return startValue; }
      set { startValue = value; }
    }

    public Color Color
    {
      get { return color; }
      set { color = value; }
    }

    private double startValue;
    private Color color;
  }

  class ThresholdColors
  {
    public ThresholdColors ()
    {
      thresholds = new List<ThresholdColor>();
    }

    internal void Add(double startValue, Color color)
    {
      ThresholdColor thresholdColor = new ThresholdColor();
      thresholdColor.StartValue = startValue;
      thresholdColor.Color = color;
      thresholds.Add(thresholdColor);
    }

    internal int Count
    {
      get { return thresholds.Count; }
    }

    internal ThresholdColor this[int index]
    {
      get { return thresholds[index]; }
    }

    internal void Clear()
    {
      thresholds.Clear();
    }

    internal ThresholdColor Find(double yValue)
    {
      // The search runs from the last added band backwards, so the latest band whose start is not
      // above the value wins. For example, bands added as 0, 50, 80 and a value of 65 give the 50
      // band.
      for (int i = this.Count - 1; i >= 0; --i)
      {
        if (this[i].StartValue <= yValue)
          return this[i];
      }

      return null;
    }

    private List<ThresholdColor> thresholds;
  }
}
