using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// Base interface that the numeric and date header renderers extend.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("598730C0-01E3-4521-8B24-BA24FD97E742")]
    public interface IPpcmDashboardBarHeaderRenderer
    {
        // Controls the font size of the text in the header
        double FontSize { get; set; }
    }
}
