/*
 * Public COM entry point that builds a ready-to-use dashboard bar control from x and y arrays,
 * wiring a bar renderer, a numeric header renderer and a data source into one bar.
 */
using System;
using System.Runtime.InteropServices;
using LorleFen.Ppcm.WinControls;

namespace LorleFen.Ppcm.WinControls
{
    /// <summary>
    /// Brokers access to the LorleFen.Ppcm.WinControls library
    /// </summary>
    [Guid("D856C191-A59F-4950-9048-7DB23AFF6B79")]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IPpcmWinControlFactory))]
    public class PpcmWinControlFactory : IPpcmWinControlFactory
    {
        #region IPpcmWinControlFactory Members

        /// <summary>
        /// Explicit implementation, so COM clients reach it only through IPpcmWinControlFactory.
        /// </summary>
        IPpcmDashboardBarControl IPpcmWinControlFactory.CreateDashboardBarControl(double[] yValues, double[] xValues)
        {
            PpcmDashboardBarControl dashboardBarControl = new PpcmDashboardBarControl();
            PpcmDashboardBarRenderer renderer = new PpcmDashboardBarRenderer();
            // The header is always numeric here, so x values are labelled as numbers rather than
            // dates.
            PpcmDashboardBarHeaderRenderer headerRenderer = new PpcmDashboardBarNumericHeaderRenderer();

            PpcmDashboardBar bar = new PpcmDashboardBar();
            
            bar.BarRenderer = renderer;
            bar.HeaderRenderer = headerRenderer;
            // The data object clones both arrays, so the caller may reuse them afterwards.
            bar.BarData = new PpcmDashboardBarData(yValues, xValues);

            dashboardBarControl.DashboardBar = bar;

            return dashboardBarControl;
        }

        #endregion
    }
}
