/*
 * Keeps a window's position, size and show state in a named string setting as XML of the Win32
 * WINDOWPLACEMENT structure, and puts it back. SaveWindowPosition reads the placement from the
 * window handle, serializes it and saves the settings. ApplyWindowPosition deserializes the XML
 * and sets it on the handle, so it has effect only once the window has a handle.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace GaldeDex.MVVM
{
    /// <summary>
    /// Restores and saves a window's placement in the user setting of the given name, as an XML WINDOWPLACEMENT.
    /// </summary>
    internal static class WindowPositionHelper
    {
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;

        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(WINDOWPLACEMENT));

        [DllImport("user32.dll")]
        private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        private static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        internal static void ApplyWindowPosition(Window window, string settingName)
        {
            // A null window, an empty setting name, or a setting that is empty or not a string all
            // leave the window as it is.
            var xml = window == null || string.IsNullOrEmpty(settingName) ? null : Properties.Settings.Default[settingName] as string;
            if (string.IsNullOrEmpty(xml))
                return;
            using (var reader = new StringReader(xml))
            {
                var placement = (WINDOWPLACEMENT)_serializer.Deserialize(reader);
                // The length is set from the marshalled size rather than read from the XML,
                // because the API expects it filled in; flags are cleared so that no saved flag is
                // replayed.
                placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                placement.flags = 0;
                // A window saved minimized opens normal.
                placement.showCmd = placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd;
                SetWindowPlacement(new WindowInteropHelper(window).Handle, ref placement);
            }
        }

        internal static void SaveWindowPosition(Window window, string settingName)
        {
            if (string.IsNullOrEmpty(settingName))
                return;
            WINDOWPLACEMENT placement;
            // The placement is read from the live handle, so it holds the normal-state bounds even
            // while the window is maximized or minimized.
            GetWindowPlacement(new WindowInteropHelper(window).Handle, out placement);
            using (var writer = new StringWriter())
            {
                _serializer.Serialize(writer, placement);
                // Saving writes every user setting, not only this one.
                Properties.Settings.Default[settingName] = writer.ToString();
                Properties.Settings.Default.Save();
            }
        }
    }
}
