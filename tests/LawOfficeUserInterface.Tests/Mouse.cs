using System;
using System.Windows.Forms;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>
    /// Hands a control the mouse messages a user's pointer would send (through its window target, so
    /// they take the control's own WndProc path to OnMouseMove, OnMouseDown, OnClick...).
    /// </summary>
    public static class Mouse
    {
        private const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_LBUTTONDBLCLK = 0x203;
        private const int MK_LBUTTON = 1;

        public static void Move(Control c, int x, int y) => Send(c, WM_MOUSEMOVE, 0, x, y);

        public static void Click(Control c, int x, int y)
        {
            Send(c, WM_LBUTTONDOWN, MK_LBUTTON, x, y);
            Send(c, WM_LBUTTONUP, 0, x, y);
        }

        public static void DoubleClick(Control c, int x, int y)
        {
            Click(c, x, y);
            Send(c, WM_LBUTTONDBLCLK, MK_LBUTTON, x, y);
            Send(c, WM_LBUTTONUP, 0, x, y);
        }

        private static void Send(Control c, int msg, int buttons, int x, int y)
        {
            Message m = Message.Create(c.Handle, msg, (IntPtr)buttons, (IntPtr)((y << 16) | (x & 0xffff)));
            c.WindowTarget.OnMessage(ref m);
        }
    }
}
