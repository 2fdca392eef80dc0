using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DravoTec.Designer
{
    /// <summary>
    /// user32 calls the wizard handler uses to place the wizard next to the active IDE window.
    /// Where there is no user32 (Mono on Linux), the active form and its bounds stand in.
    /// </summary>
    internal static class NativeMethods
    {
        [StructLayout(LayoutKind.Sequential)]
        internal struct WinAPI_RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
        private static extern IntPtr User32GetActiveWindow();

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool User32GetWindowRect(IntPtr hWnd, ref WinAPI_RECT rect);

        private static bool HasUser32
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        internal static IntPtr GetActiveWindow()
        {
            if (HasUser32)
                return User32GetActiveWindow();
            Form form = Form.ActiveForm;
            return form != null ? form.Handle : IntPtr.Zero;
        }

        internal static bool GetWindowRect(IntPtr hWnd, ref WinAPI_RECT rect)
        {
            if (HasUser32)
                return User32GetWindowRect(hWnd, ref rect);
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            Rectangle bounds = control.Parent == null ? control.Bounds : control.Parent.RectangleToScreen(control.Bounds);
            rect.Left = bounds.Left;
            rect.Top = bounds.Top;
            rect.Right = bounds.Right;
            rect.Bottom = bounds.Bottom;
            return true;
        }
    }
}
