using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// Extends the IPpcmDashboardBarHeaderRenderer interface with numeric header settings
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("BB3C7D5B-775C-4f92-B44E-EBAF12FEEE34")]
    public interface IPpcmDashboardBarNumericHeaderRenderer : IPpcmDashboardBarHeaderRenderer
    {
        // Controls the which values are considered to be "whole" values and how they are rendered
        double Modulus { get; set; }
        /// <summary>
        /// A value is whole when its remainder by Modulus is within Tolerance. An empty
        /// FormatString gives default number text.
        /// </summary>
        double Tolerance { get; set; }

        // Controls the the format of the header values, if desired
        string FormatString { get; set; }
    }
}
