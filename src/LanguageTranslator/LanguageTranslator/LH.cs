/*
 * Keeps the main window's HwndSource and sends a WM_SYSCOMMAND message with a fixed command value
 * to its handle so that Windows runs the resize.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace LanguageTranslator;

internal static class LH
{
    private const int WM_SYSCOMMAND = 0x112;

    internal static HwndSource hwndSource;

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Windows low level Resize method
    /// </summary>
    internal static void ResizeWindow()
    {
        // hwndSource is null until MainWindow's SourceInitialized handler sets it, so this cannot
        // run before that.
        SendMessage(hwndSource.Handle, WM_SYSCOMMAND, (IntPtr)0xF008, IntPtr.Zero);
    }
}
