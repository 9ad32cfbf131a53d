using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LorleFen.Ppcm.WinControls;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// COM-visbile interface for DashboardBarControl
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("9DACD13A-9A66-40f3-A6DB-A248C3D2C953")]
    public interface IPpcmDashboardBarControl : IPpcmWinControl
    {
        // Setting and getting the display range
        double StartX { get; set; }
        double FinishX { get; set; }
        bool IsDateBased { get; set; }
        
        // Setting and getting thresholds
        void AddThreshold(double startValue, int red, int green, int blue);
        int ThresholdCount { get; }
        /// <summary>
        /// Colours cross COM as separate red, green and blue integers, so callers need no Color
        /// type. IPpcmDashboardBarControlCls adds Color forms for managed code.
        /// </summary>
        bool GetThreshold(int thesholdIndex, out double startValue, out int red, out int green, out int blue);

        // Setting and getting block gaps
        bool BlockGapsVisible { get; set; }
        double BlockGapStartX { get; set; }
        double BlockGapXInterval { get; set;  }
        int BlockGapPixelWidth { get; set; }
        /// <summary>
        /// Same integer form as thresholds.
        /// </summary>
        void SetBlockGapColor(int red, int green, int blue);
        void GetBlockGapColor(out int red, out int green, out int blue);

        // Setting and getting the background color
        void SetBackColor(int red, int green, int blue);
        /// <summary>
        /// Same integer form as thresholds, for COM callers.
        /// </summary>
        void GetBackColor(out int red, out int green, out int blue);

        // Header renderer to specify how X-axis is rendered
        IPpcmDashboardBarHeaderRenderer HeaderRenderer { get; }
    }
}
