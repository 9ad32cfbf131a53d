using System;
using System.Drawing;
using System.Windows.Forms;
using LorleFen.Ppcm;
using LorleFen.Ppcm.WinControls;

namespace DashboardBarExample
{
  /// <summary>
  /// Does a COM host's part: makes a bar through the public interfaces and hosts it in its own
  /// window by handle. Started with the argument "date", its x values are OLE Automation dates.
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      bool dateBased = args.Length > 0 && args[0] == "date";
      double firstX = dateBased ? new DateTime(2025, 11, 1).ToOADate() : 0;

      double[] yValues = new double[400];
      double[] xValues = new double[yValues.Length];
      for (int i = 0; i < yValues.Length; i++)
      {
        xValues[i] = firstX + i;
        yValues[i] = 50 + 50 * Math.Sin(i / 15.0);
      }

      IPpcmDashboardBarControl bar = ((IPpcmWinControlFactory)new PpcmWinControlFactory()).CreateDashboardBarControl(yValues, xValues);
      bar.IsDateBased = dateBased;
      bar.StartX = firstX;
      bar.FinishX = firstX + 365;
      bar.AddThreshold(0, 200, 40, 40);
      bar.AddThreshold(30, 240, 200, 40);
      bar.AddThreshold(70, 40, 170, 60);
      bar.BlockGapsVisible = true;
      bar.BlockGapStartX = firstX;
      bar.SetBlockGapColor(255, 255, 255);
      bar.SetBackColor(235, 235, 240);
      if (!dateBased)
        ((IPpcmDashboardBarNumericHeaderRenderer)bar.HeaderRenderer).Modulus = 50;

      Form form = new Form();
      form.Text = "Dashboard bar";
      form.ClientSize = new Size(480, 120);
      form.HandleCreated += delegate { bar.SetParent(form.Handle.ToInt64()); };
      Application.Run(form);
    }
  }
}
