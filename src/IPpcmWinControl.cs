using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm
{
    /// <summary>
    /// Represents a PPCM WinControl control that can be rendered 
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C5D06717-C531-4219-8CF4-AFC6D98BB516")]
    public interface IPpcmWinControl
    {
        /// <summary>
        /// A long holds a full 64-bit window handle for COM callers.
        /// </summary>
        long WindowHandle { get; }
        void Resize(int width, int height);
        void SetParent(long parentHWnd);
    }
}
