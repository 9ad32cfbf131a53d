using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// Defines how the row year values are displayed in the header
    /// </summary>
    [ComVisible(true)]
    [Guid("3B709FAE-0E3E-4c9e-B13A-5CD0565A7672")]
    public enum PpcmDashboardBarDateHeaderYearPosition
    {
        /// <summary>
        /// COM callers see these as 0, 1 and 2. Reordering or inserting members changes the meaning
        /// of values they pass.
        /// </summary>
        None,
        NextToMonth,
        AboveMonths
    }

    /// <summary>
    /// Extends the IPpcmDashboardBarHeaderRenderer interface to support date offsets as virtual dates
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("EAB2447D-C29E-486b-A668-09A668BA73BC")]
    public interface IPpcmDashboardBarDateHeaderRenderer : IPpcmDashboardBarHeaderRenderer
    {
        // Controls where the year is displayed if the top row contains it
        PpcmDashboardBarDateHeaderYearPosition HeaderYearPosition { get; set; }
    }
}
