/*
 * Removes a WPF window's system menu by clearing WS_SYSMENU in its Win32 window style.
 * OnSourceInitialized takes the window as sender, reads the style and writes it back through
 * SetWindowLongPtr, which picks the user32 entry point matching the process bitness.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Common.util
{
    public class SystemMenuDisableUtil
    {
        public const int WS_SYSMENU = 0x00080000;
        public const int GWL_STYLE = (-16);

        /// <summary>
        /// 获取窗口样式
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);


        /// <summary>
        ///  禁用系统菜单
        /// </summary>
        public static void OnSourceInitialized(Object sender, EventArgs e)
        {
            Window window = (Window)sender;
            WindowInteropHelper wndHelper = new WindowInteropHelper(window);
            // The handle is IntPtr.Zero until the window's HWND exists, so this must run once the
            // source is initialized.
            IntPtr intptr = wndHelper.Handle;
            int value = GetWindowLong(intptr, GWL_STYLE);
            // Clears only that bit: a style of 0x16CF0000 becomes 0x16C70000.
            value &= ~(WS_SYSMENU);
            SetWindowLongPtr(intptr, GWL_STYLE, new IntPtr(value));
        }

        public static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            // 32-bit user32 has no SetWindowLongPtr export, so 32-bit processes call SetWindowLong
            // with the value narrowed to int.
            if (Environment.Is64BitProcess)
            {
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            }
            else
                return new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
        }
    }
}
