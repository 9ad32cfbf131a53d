// Stand-in for the maker's LorleFen.Windows.Common library, which can't be had here: only the members
// that src/ calls, done through a Windows Forms NativeWindow on the window's handle.
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorleFen.Windows.Common
{
  public enum WindowsMessage
  {
    WM_SIZE = 0x0005
  }

  public delegate void MessageDelegate(ref Message message);

  /// <summary>
  /// Post: the subscriber is called after the window's own handling of the message.
  /// </summary>
  public enum MessageInterventionType
  {
    Post
  }

  public class QWindowSubclasser : NativeWindow
  {
    const int WM_WINDOWPOSCHANGED = 0x0047;

    public QWindowSubclasser(System.IntPtr window)
    {
      AssignHandle(window);
    }

    public void SubscribeToMessage(WindowsMessage message, MessageDelegate handler, MessageInterventionType interventionType)
    {
      MessageDelegate earlier;
      subscribers.TryGetValue((int)message, out earlier);
      subscribers[(int)message] = earlier + handler;
    }

    protected override void WndProc(ref Message message)
    {
      base.WndProc(ref message);

      MessageDelegate handler;
      if (subscribers.TryGetValue(message.Msg, out handler))
        handler(ref message);

      // Mono sends a form no WM_SIZE; as Win32's DefWindowProc does, WM_WINDOWPOSCHANGED brings one,
      // with the client width in the low 16 bits of LParam and the height in the next 16.
      if (message.Msg == WM_WINDOWPOSCHANGED && subscribers.TryGetValue((int)WindowsMessage.WM_SIZE, out handler))
      {
        System.Drawing.Rectangle client = new System.Drawing.Rectangle();
        if (QWinApi.GetClientRect(Handle, ref client))
        {
          Message size = Message.Create(Handle, (int)WindowsMessage.WM_SIZE, System.IntPtr.Zero,
            new System.IntPtr((client.Height << 16) | (client.Width & 0xFFFF)));
          handler(ref size);
        }
      }
    }

    Dictionary<int, MessageDelegate> subscribers = new Dictionary<int, MessageDelegate>();
  }
}
