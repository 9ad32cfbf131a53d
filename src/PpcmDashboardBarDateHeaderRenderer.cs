/*
 * Draws a calendar header where each X value is read as an OLE Automation date. The header has an
 * optional year row, used when the year sits above the months, and a month row.
 * MinimumScreenHeightInPixels measures both rows and stores their heights, which Paint then uses
 * to place lines and text. Paint runs once per data column and uses the current culture's calendar
 * and abbreviated month names to mark year and month starts.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;

namespace LorleFen.Ppcm.WinControls
{
  class PpcmDashboardBarDateHeaderRenderer : PpcmDashboardBarHeaderRenderer, Ppcm.IPpcmDashboardBarDateHeaderRenderer
  {
    public PpcmDashboardBarDateHeaderRenderer()
    {
      monthNames = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.AbbreviatedMonthNames;
      HeaderYearPosition = PpcmDashboardBarDateHeaderYearPosition.AboveMonths;
      headerFormat = new StringFormat(StringFormatFlags.NoWrap);
    }

    public override void Dispose()
    {
      base.Dispose();
      headerFormat.Dispose();
      headerFormat = null;
    }

    public Ppcm.PpcmDashboardBarDateHeaderYearPosition HeaderYearPosition
    {
      get
      {
        return dateHeaderYearPosition;
      }
      set
      {
        if (dateHeaderYearPosition != value)
        {
          dateHeaderYearPosition = value;
          // Switching the position adds or removes the year row, so the owning bar must measure
          // the header again.
          OnHeightRequirementsChanged();
        }
      }
    }

    internal override int MinimumScreenHeightInPixels(Graphics graphics)
    {
      // Both heights are reset, so the year offset in Paint is zero when the year sits next to the
      // month.
      yearHeaderHeight = 0;
      monthHeaderHeight = 0;

      int height = 0;
      for (int i = 0; i < monthNames.Length; ++i)
        height = Math.Max(height, (int)Math.Ceiling(graphics.MeasureString(monthNames[i], Font).Height));

      monthHeaderHeight = height;

      if (HeaderYearPosition == PpcmDashboardBarDateHeaderYearPosition.AboveMonths)
        yearHeaderHeight = (int)Math.Ceiling(graphics.MeasureString("8", Font).Height);
      
      return yearHeaderHeight + monthHeaderHeight;
    }

    internal override void Paint(Graphics graphics, double xValue, int xPixel, Rectangle rectangle)
    {
      System.DateTime dateTime = System.DateTime.FromOADate(xValue);
      int yPixel = rectangle.Top;

      int monthsInYear = DateTimeFormatInfo.CurrentInfo.Calendar.GetMonthsInYear(dateTime.Year);

      if (HeaderYearPosition == PpcmDashboardBarDateHeaderYearPosition.AboveMonths)
      {
        // At the left edge the current year is written with leading dots, unless the first column
        // falls in the last two months. With 12 months, only January to October start a label
        // here.
        if (xPixel == rectangle.Left)
        {
          if (dateTime.Month <= monthsInYear - 2)
          {
            graphics.DrawString(
              "..." + dateTime.ToString("yyyy") + "...",
              Font, Brushes.Gray,
              new PointF(xPixel + 1, yPixel + 2));            
          }
        }

        if (dateTime.DayOfYear == 1)
        {
          // On the first day of the year a vertical tick spans the year row and the year is
          // written after it.
          graphics.DrawLine(Pens.Gray, xPixel, yPixel + 1, xPixel, yPixel + this.yearHeaderHeight);

          graphics.DrawString(
            dateTime.ToString("yyyy") + "...",
            Font, Brushes.Gray,
            new PointF(xPixel + 1, yPixel + 2));
        }
        else if (dateTime.Month == monthsInYear)
        {
          int daysInMonth = DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(dateTime.Year, dateTime.Month);
          // In the last month the top line stops halfway. With 31 days it is drawn on days 1 to 14
          // only, leaving a gap before the next year's tick.
          if (dateTime.Day < daysInMonth / 2)
            graphics.DrawLine(Pens.Gray, xPixel, yPixel + 1, xPixel + 1, yPixel + 1);
        }
        else
        {
          graphics.DrawLine(Pens.Gray, xPixel, yPixel + 1, xPixel + 1, yPixel + 1);
        }

        // The month row starts below the year row.
        yPixel += yearHeaderHeight;
      }

      if (dateTime.Day == 1)
      {
        if (dateTime.Month >= monthNames.GetLowerBound(0) && dateTime.Month <= monthNames.GetUpperBound(0))
        {
          graphics.DrawLine(
            Pens.Black, xPixel, yPixel, xPixel, rectangle.Bottom);

          string label;
          if (HeaderYearPosition == PpcmDashboardBarDateHeaderYearPosition.NextToMonth &&
            dateTime.Month == 1)
          {
            // In January with NextToMonth, the label also carries the year, built from the
            // culture's year-month pattern with the month and year shortened. For example, MMMM
            // yyyy becomes MMM yy.
            string format = DateTimeFormatInfo.CurrentInfo.YearMonthPattern;
            format = format.Replace("MMMM", "MMM");
            format = format.Replace("yyyy", "yy");

            label = dateTime.ToString(format);
          }
          else
            label = monthNames[dateTime.Month - 1];

          graphics.DrawString(
            label, this.Font, this.brush,
            new RectangleF(xPixel + 1, yPixel, rectangle.Right - (xPixel + 1), rectangle.Height),
            headerFormat);
        }
      }
    }

    private string[] monthNames;
    private PpcmDashboardBarDateHeaderYearPosition dateHeaderYearPosition;

    private int yearHeaderHeight;
    private int monthHeaderHeight;
    private StringFormat headerFormat;
  }
}
