using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// Provides access to a control that renders a dashboard bar.
    /// </summary>
    [Guid("CBF3B85E-AB60-40b9-814F-CF2F58F00BD4")]
    [ComVisible(false)]
    public interface IPpcmDashboardBarControlCls : IPpcmDashboardBarControl
    {
        /// <summary>
        /// ComVisible(false) keeps Control and the Color members out of COM. Managed callers use
        /// these members.
        /// </summary>
        Control Control { get; }

        #region IPpcmDashboardBarControl Members

        // Setting and getting thresholds using Color directly
        void AddThreshold(double startValue, Color color);
        /// <summary>
        /// Color overloads of the integer COM members.
        /// </summary>
        bool GetThreshold(int thesholdIndex, out double startValue, out Color color);

        // Setting and getting the block gap color
        Color BlockGapColor { get; set; }

        // Setting and getting the background color
        Color BackColor { get; set; }
        #endregion
    }
}
