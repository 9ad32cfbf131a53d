using System;

namespace LorleFen.Ppcm.WinControls
{
    /// <summary>
    /// These match the EventHandler signature of sender and EventArgs.
    /// </summary>
    internal delegate void HeightRequirementsChangedDelegate(object sender, EventArgs e);

    internal delegate void PpcmDashboardBarRendererChange(object sender, EventArgs e);
    internal delegate void PpcmDashboardBarRequiresRefresh(object sender, EventArgs e);
}
