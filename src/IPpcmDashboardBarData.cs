using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// Defines the interface that all dashboard bar data providers must support
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("684925BD-CD4F-429f-8474-AECAB0B415F8")]
    public interface IPpcmDashboardBarData
    {
        /// <summary>
        /// Returns new index-aligned arrays holding only the points whose x lies in the range.
        /// </summary>
        void GetData(out double[] yValues, out double[] xValues, double startXValue, double finishXValue);
    }
}
