using System;
using System.Windows;
using System.Windows.Interop;

namespace QuavoriaCommon.Helpers
{
    public static class WindowInteropHandler
    {
        /// <summary>
        /// Makes the window with the given handle (such as Revit's main window) the owner of the WPF window.
        /// </summary>
        public static void SetParetOfWpfWindow(Window window, IntPtr parentWindowHandle)
        {
            new WindowInteropHelper(window).Owner = parentWindowHandle;
        }
    }
}
