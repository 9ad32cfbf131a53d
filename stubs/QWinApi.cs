// Stand-in for the maker's LorleFen.Windows.Common library, which can't be had here: only the members
// that src/ calls. There is no user32 under Mono, so the work is done through Windows Forms, for
// windows of this process.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorleFen.Windows.Common
{
  public static class QWinApi
  {
    /// <summary>
    /// Makes the control whose handle is child a child of the control whose handle is parent.
    /// </summary>
    public static void SetParent(IntPtr child, IntPtr parent)
    {
      Control.FromHandle(child).Parent = Control.FromHandle(parent);
    }

    /// <summary>
    /// Fills rectangle with the window's client area; false where the handle is no window of this
    /// process.
    /// </summary>
    public static bool GetClientRect(IntPtr window, ref Rectangle rectangle)
    {
      Control control = Control.FromHandle(window);
      if (control == null)
        return false;

      rectangle = new Rectangle(Point.Empty, control.ClientSize);
      return true;
    }
  }
}
