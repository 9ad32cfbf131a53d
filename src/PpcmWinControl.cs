/*
 * Puts a control's window under an outside parent window and keeps the control's size in step with
 * the parent's client area. SetParent sizes the control once from the parent's current client
 * rectangle. ReparentedPpcmWinControl subscribes to the parent's WM_SIZE messages and resizes the
 * control on each later change.
 */
using System.Drawing;
using LorleFen.Windows.Common;
using LorleFen.Shared.Common;

namespace LorleFen.Ppcm.WinControls
{
  class PpcmWinControl
  {
    static internal void SetParent(long parentHWnd, IPpcmWinControl ppcmWinControl)
    {
      new ReparentedPpcmWinControl(parentHWnd, ppcmWinControl);

      Rectangle rectangle = new Rectangle();
      if (QWinApi.GetClientRect(QPointer.CreateIntPtr(parentHWnd), ref rectangle))
        ppcmWinControl.Resize(rectangle.Width, rectangle.Height);
    } 
  }

  class ReparentedPpcmWinControl
  {
    public ReparentedPpcmWinControl (long parentHWnd, IPpcmWinControl ppcmWinControl)
    {
      this.ppcmWinControl = ppcmWinControl;

      System.IntPtr parentHandle = QPointer.CreateIntPtr(parentHWnd);
      System.IntPtr childWindowHandle = QPointer.CreateIntPtr(ppcmWinControl.WindowHandle);

      // With a zero parent handle, neither the reparenting nor the WM_SIZE subscription happens.
      if (parentHandle.ToInt64 () != 0)
      {
        QWindowSubclasser windowSubclasser = new QWindowSubclasser(parentHandle);
        QWinApi.SetParent(childWindowHandle, parentHandle);
        // need to specify resize handler and report the actual size of the control.
        windowSubclasser.SubscribeToMessage(WindowsMessage.WM_SIZE, new MessageDelegate(this.MessageHandler), MessageInterventionType.Post);
      }
    }

    void MessageHandler(ref System.Windows.Forms.Message message)
    {
      // LParam carries the width in its low word and the height in its high word.
      ushort width = (ushort)(message.LParam.ToInt32() & 0xFFFF);
      ushort height = (ushort)((message.LParam.ToInt64() >> 16) & 0xFFFF);

      ppcmWinControl.Resize(width, height);
    }


    IPpcmWinControl ppcmWinControl;
  }
}
