using System;
using System.Runtime.InteropServices;
using LorleFen.Ppcm.WinControls;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// Used to create PPCM COM IPpcmWinControl objects
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("99C1FAF6-CE2D-4424-A8D6-683BD723FA1A")]
    public interface IPpcmWinControlFactory
    {
        /// <summary>
        /// yValues and xValues pair by index; xValues must be at least as long.
        /// </summary>
        IPpcmDashboardBarControl CreateDashboardBarControl(double[] yValues, double[] xValues);
    }
}
