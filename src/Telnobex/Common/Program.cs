/*
 * Declares Win32 imports that get the console window handle and show or hide it, plus two
 * show-command values.
 */
using System;

namespace Telnobex.Common
{
    public static class Interop
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern IntPtr GetConsoleWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        public const int SW_HIDE = 0;
        public const int SW_SHOW = 5;
    }
}
