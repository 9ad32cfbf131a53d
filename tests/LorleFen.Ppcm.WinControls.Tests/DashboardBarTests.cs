/*
 * Tests the dashboard bar library as a host uses it. Each fact builds a bar through the factory,
 * either with Create or with the standard setup in CreateBar, then sets its range, bands, gaps or
 * header. It then renders the control with Draw and reads pixels back. Column samples the bar's
 * body near the bottom edge, while Pixel at row 0 and Ink over the top rows inspect the header.
 * The expected arrays rest on one pixel column per x unit from StartX. Test parallelisation is
 * switched off for the assembly, so the facts that create forms and pump messages run one at a
 * time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorleFen.Ppcm.WinControls.Tests
{
  /// <summary>
  /// One test for each job of the library, through the factory and the public interfaces as a host
  /// uses them, then the rules those jobs rest on. What is drawn is checked in pixels.
  /// </summary>
  public class DashboardBarTests
  {
    /// <summary>
    /// Each colour has distinct channels, so a pixel read back tells which band, gap, header mark
    /// or background painted it.
    /// </summary>
    static readonly Color Red = Color.FromArgb(200, 0, 0);
    static readonly Color Green = Color.FromArgb(0, 200, 0);
    static readonly Color Blue = Color.FromArgb(0, 0, 200);
    static readonly Color Gap = Color.FromArgb(255, 255, 0);
    static readonly Color Black = Color.FromArgb(0, 0, 0);
    static readonly Color Back = Color.FromArgb(10, 20, 30);

    static IPpcmDashboardBarControlCls Create(double[] yValues, double[] xValues)
    {
      // Goes through the factory interface as a host would, then casts to the Cls interface for
      // the Color overloads and the Control property the tests use.
      return (IPpcmDashboardBarControlCls)((IPpcmWinControlFactory)new PpcmWinControlFactory()).CreateDashboardBarControl(yValues, xValues);
    }

    /// <summary>
    /// A bar with x values 0, 1, ... and y equal to x, bands red from 0, green from 3 and blue from 5,
    /// and the whole range shown.
    /// </summary>
    static IPpcmDashboardBarControlCls CreateBar(int count)
    {
      double[] values = new double[count];
      for (int i = 0; i < count; i++)
        values[i] = i;

      IPpcmDashboardBarControlCls bar = Create(values, values);
      bar.AddThreshold(0, Red);
      bar.AddThreshold(3, Green);
      bar.AddThreshold(5, Blue);
      bar.StartX = 0;
      // Both bounds of the range are shown, so FinishX = count adds one column past the last
      // point, for x count, which no point fills and so shows the background.
      bar.FinishX = count;
      bar.SetBackColor(Back.R, Back.G, Back.B);
      return bar;
    }

    static Bitmap Draw(IPpcmDashboardBarControlCls bar)
    {
      Control control = bar.Control;
      // The bitmap matches the control's current size; callers dispose it.
      Bitmap bitmap = new Bitmap(control.Width, control.Height);
      control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
      return bitmap;
    }

    /// <summary>
    /// The colour of a column near the bottom of the bar, below any header.
    /// </summary>
    static Color Column(Bitmap bitmap, int x)
    {
      return Pixel(bitmap, x, bitmap.Height - 5);
    }

    static Color Pixel(Bitmap bitmap, int x, int y)
    {
      // Rebuilding the colour from its ARGB integer gives a plain value colour, so equality
      // against the fields above compares only the channels.
      return Color.FromArgb(bitmap.GetPixel(x, y).ToArgb());
    }

    static Color[] Columns(IPpcmDashboardBarControlCls bar, int count)
    {
      using (Bitmap bitmap = Draw(bar))
      {
        Color[] colors = new Color[count];
        for (int x = 0; x < count; x++)
          colors[x] = Column(bitmap, x);
        return colors;
      }
    }

    /// <summary>
    /// Counts the pixels of the header's rows that are not the background, in columns from left to
    /// right, excluded.
    /// </summary>
    static int Ink(Bitmap bitmap, int left, int right, int headerHeight)
    {
      // Scans rows 0 to headerHeight - 1; for example, left 1, right 60 and height 10 examine 590
      // pixels.
      int ink = 0;
      for (int x = left; x < right; x++)
        for (int y = 0; y < headerHeight; y++)
          if (Pixel(bitmap, x, y) != Back)
            ink++;
      return ink;
    }

    [Fact]
    public void CreatedBarPaintsOneColumnPerPointFromCopiedArraysAndDisposesItsHeader()
    {
      double[] values = { 0, 1, 2, 3 };
      IPpcmDashboardBarControlCls bar = Create(values, values);
      // If the bar kept this array rather than a copy, x 0 would read 9 and fall in the blue band;
      // the expected background at column 0 shows it still holds 0.
      values[0] = 9;
      bar.FinishX = 3;
      bar.SetBackColor(Back.R, Back.G, Back.B);
      // With no thresholds yet, every column is background.
      Assert.Equal(new[] { Back, Back }, Columns(bar, 2));

      // A value below every band start leaves its column to the background.
      bar.AddThreshold(1, Red);
      bar.AddThreshold(5, Blue);
      // FinishX 3 shows x 0 to 3, and column 4 lies past the range.
      Assert.Equal(new[] { Back, Red, Red, Red, Back }, Columns(bar, 5));

      IPpcmDashboardBarHeaderRenderer header = bar.HeaderRenderer;
      bar.Control.Dispose();
      // The header was fetched before the control was disposed; the test expects reading it
      // afterwards to throw NullReferenceException, which is how it observes the header's
      // disposal.
      Assert.Throws<NullReferenceException>(() => header.FontSize);
    }

    [Fact]
    public void RangeKeepsBothBoundsAndRepaintsWhenChangedAfterPaint()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(10);
      // Paints once, so the range changes below happen after a paint.
      Assert.Equal(Red, Columns(bar, 1)[0]);

      bar.StartX = 2;
      bar.FinishX = 5;
      // x 2, 3, 4 and 5 with y equal to x give red, green, green and blue, then background past
      // FinishX.
      Assert.Equal(new[] { Red, Green, Green, Blue, Back }, Columns(bar, 5));
    }

    [Fact]
    public void ThresholdsAreKeptInBothFormsAndColourByHighestStartNotAboveTheValue()
    {
      double[] values = { 0, 1, 2, 3, 4 };
      IPpcmDashboardBarControlCls bar = Create(values, values);
      bar.FinishX = 4;
      ((IPpcmDashboardBarControl)bar).AddThreshold(0, Red.R, Red.G, Red.B);
      bar.AddThreshold(1.5, Green);
      bar.AddThreshold(3, Blue);

      Assert.Equal(3, bar.ThresholdCount);
      double start;
      int red, green, blue;
      Assert.True(bar.GetThreshold(0, out start, out red, out green, out blue));
      Assert.Equal(0, start);
      Assert.Equal(Red, Color.FromArgb(red, green, blue));
      Color color;
      Assert.True(bar.GetThreshold(1, out start, out color));
      Assert.Equal(1.5, start);
      Assert.Equal(Green, color);

      // Values 0 and 1 are below 1.5 and stay red, 2 is green, and 3 and 4 reach the blue band.
      Assert.Equal(new[] { Red, Red, Green, Blue, Blue }, Columns(bar, 5));
    }

    [Fact]
    public void BlockGapsAreColumnsOfTheGapColourThatTakeNoData()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(5);
      // Paints first, so the gap settings are changed after a paint.
      Columns(bar, 1);
      bar.BlockGapsVisible = true;
      bar.BlockGapStartX = 0;
      bar.BlockGapXInterval = 2;
      bar.SetBlockGapColor(Gap.R, Gap.G, Gap.B);

      int red, green, blue;
      bar.GetBlockGapColor(out red, out green, out blue);
      Assert.Equal(Gap, Color.FromArgb(red, green, blue));
      Assert.Equal(Gap, bar.BlockGapColor);
      // x 0 and 1, a gap, x 2 and 3, a gap, x 4.
      Assert.Equal(new[] { Gap, Red, Red, Gap, Red, Green, Gap, Green, Back }, Columns(bar, 9));

      // A width of 2 doubles each gap, pushing later points right: gap, gap, x 0, x 1, gap, gap, x
      // 2, x 3, then the next gap.
      bar.BlockGapPixelWidth = 2;
      Assert.Equal(new[] { Gap, Gap, Red, Red, Gap, Gap, Red, Green, Gap }, Columns(bar, 9));
    }

    [Fact]
    public void BlockGapStartBeforeTheFirstPointIsWrappedIntoTheInterval()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(5);
      bar.BlockGapsVisible = true;
      bar.BlockGapColor = Gap;
      bar.BlockGapXInterval = 3;
      // Gaps stand before x -4, -1, 2 and 5, so the first one shown is before x 2.
      bar.BlockGapStartX = -4;

      // Column 6 is x 5, the last column of the range, which has no point.
      Assert.Equal(new[] { Red, Red, Gap, Red, Green, Green, Back }, Columns(bar, 7));
    }

    [Fact]
    public void BackColourFillsWhatNoColumnCoversAlsoWhenSetAfterPaint()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(2);
      // Points at x 0 and 1 with FinishX 2 leave column 2 for x 2, which has no point.
      Assert.Equal(Back, Columns(bar, 3)[2]);

      bar.SetBackColor(200, 100, 50);
      int red, green, blue;
      bar.GetBackColor(out red, out green, out blue);
      Assert.Equal(Color.FromArgb(200, 100, 50), Color.FromArgb(red, green, blue));
      // The new colour shows without anything else being changed after the earlier paint.
      Assert.Equal(Color.FromArgb(200, 100, 50), Columns(bar, 3)[2]);

      bar.BackColor = Blue;
      Assert.Equal(Blue, Columns(bar, 3)[2]);
    }

    [Fact]
    public void NumericHeaderMarksWholeValuesWithModulusTenUntilSet()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(30);
      Assert.IsAssignableFrom<IPpcmDashboardBarNumericHeaderRenderer>(bar.HeaderRenderer);

      using (Bitmap bitmap = Draw(bar))
      {
        // With the default modulus of ten, row 0 carries marks at x 0, 10 and 20 and none in
        // between.
        Assert.Equal(Black, Pixel(bitmap, 0, 0));
        Assert.Equal(Black, Pixel(bitmap, 10, 0));
        Assert.Equal(Black, Pixel(bitmap, 20, 0));
        Assert.Equal(Back, Pixel(bitmap, 5, 0));
        Assert.Equal(Back, Pixel(bitmap, 15, 0));
      }
    }

    [Fact]
    public void NumericHeaderMarksValuesWhoseRemainderIsWithinTolerance()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(13);
      IPpcmDashboardBarNumericHeaderRenderer header = (IPpcmDashboardBarNumericHeaderRenderer)bar.HeaderRenderer;
      header.Modulus = 4;
      header.Tolerance = 1;

      using (Bitmap bitmap = Draw(bar))
        for (int x = 0; x < 13; x++)
          Assert.Equal(x % 4 <= 1 ? Black : Back, Pixel(bitmap, x, 0));
    }

    [Fact]
    public void NumericHeaderFormatStringAndFontSizeChangeTheHeader()
    {
      IPpcmDashboardBarControlCls plain = CreateBar(10);
      IPpcmDashboardBarControlCls formatted = CreateBar(10);
      IPpcmDashboardBarControlCls large = CreateBar(10);
      ((IPpcmDashboardBarNumericHeaderRenderer)formatted.HeaderRenderer).FormatString = "0000";
      // Paints once before the font size is changed.
      Columns(large, 1);
      large.HeaderRenderer.FontSize = 20;

      using (Bitmap plainBitmap = Draw(plain))
      using (Bitmap formattedBitmap = Draw(formatted))
      using (Bitmap largeBitmap = Draw(large))
      {
        // Padding to four digits puts more glyphs in the header's top ten rows than the plain
        // format.
        Assert.True(Ink(formattedBitmap, 1, 60, 10) > Ink(plainBitmap, 1, 60, 10));
        Assert.Equal(Red, Pixel(plainBitmap, 1, 25));
        // At the default font, row 25 of column 1 is inside the bar and shows x 1's red; a
        // 20-point font makes the header tall enough to cover that pixel.
        Assert.NotEqual(Red, Pixel(largeBitmap, 1, 25));
      }
    }

    [Fact]
    public void DateHeaderDrawsALineAndTheMonthNameAtTheFirstDayOfEachMonth()
    {
      // 29 January 2025 onwards: 1 February is the fourth point.
      double first = new DateTime(2025, 1, 29).ToOADate();
      double[] xValues = new double[40];
      double[] yValues = new double[40];
      for (int i = 0; i < xValues.Length; i++)
        xValues[i] = first + i;

      IPpcmDashboardBarControlCls bar = Create(yValues, xValues);
      bar.AddThreshold(0, Red);
      bar.StartX = first;
      bar.FinishX = first + 40;
      bar.SetBackColor(Back.R, Back.G, Back.B);
      bar.IsDateBased = true;
      IPpcmDashboardBarDateHeaderRenderer header = (IPpcmDashboardBarDateHeaderRenderer)bar.HeaderRenderer;
      header.HeaderYearPosition = PpcmDashboardBarDateHeaderYearPosition.None;

      using (Bitmap bitmap = Draw(bar))
      {
        // The line sits in column 3, 1 February, and in neither neighbour.
        Assert.Equal(Black, Pixel(bitmap, 3, 0));
        Assert.Equal(Back, Pixel(bitmap, 2, 0));
        Assert.Equal(Back, Pixel(bitmap, 4, 0));
        // The month name is drawn to the right of its line, and columns 0 to 2, the last days of
        // January, carry no header ink.
        Assert.True(Ink(bitmap, 4, 28, 12) > 10);
        Assert.Equal(0, Ink(bitmap, 0, 3, 12));
      }
    }

    [Fact]
    public void SetParentPutsTheBarInTheWindowAndFollowsItsResizes()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(10);
      using (Form form = new Form())
      {
        form.ClientSize = new Size(300, 150);
        form.Show();
        bar.SetParent(form.Handle.ToInt64());
        Assert.Same(form, bar.Control.Parent);
        Assert.Equal(new Size(300, 150), bar.Control.Size);

        // Forcing a full collection and finalizer run before the resize means the size check below
        // also covers the time after garbage collection.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        form.ClientSize = new Size(420, 90);
        // Pumps the messages the resize queues, so the bar has followed the form before the
        // asserts.
        Application.DoEvents();
        // Without a window manager, Mono gives the form a smaller client area than asked for.
        Assert.NotEqual(new Size(300, 150), form.ClientSize);
        // The bar must match whatever client area the form actually got.
        Assert.Equal(form.ClientSize, bar.Control.Size);

        bar.Resize(50, 40);
        Assert.Equal(new Size(50, 40), bar.Control.Size);
        // WindowHandle is the control's own handle in the same long form that SetParent takes.
        Assert.Equal(bar.Control.Handle.ToInt64(), bar.WindowHandle);
      }
    }

    [Fact]
    public void SetParentWithAZeroHandleLeavesTheBarAlone()
    {
      IPpcmDashboardBarControlCls bar = CreateBar(10);
      Size size = bar.Control.Size;
      // The test expects a zero handle to leave the bar with no parent and its size unchanged.
      bar.SetParent(0);
      Assert.Null(bar.Control.Parent);
      Assert.Equal(size, bar.Control.Size);
    }
  }
}
