using System;
using System.Runtime.InteropServices;

namespace LawOfficeUICommon.Common.PInvoke
{
    /// <summary>
    /// Funções da user32.dll usadas pelos monitores de cursor (somente Windows).
    /// </summary>
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
