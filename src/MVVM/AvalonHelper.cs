/*
 * Defines an attached boolean ShowHeader. When it is set on a ContentControl whose Content is a
 * DxWindow, it switches that window between a bare, fixed-size, always-on-top form and a normal
 * bordered, resizable one.
 */
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.MVVM
{
    /// <summary>
    /// Helper class for AvalonDock.
    /// </summary>
    public class AvalonHelper
    {
        /// <summary>
        /// The default is true, and the callback runs only when the value actually changes, so an
        /// element left at true never has its window touched.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyProperty.RegisterAttached(
                "ShowHeader",
                typeof(bool),
                typeof(AvalonHelper),
                new PropertyMetadata(true, OnShowHeaderChanged));

        static void OnShowHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any other element, or a ContentControl holding something other than a DxWindow, is
            // ignored.
            if (d is ContentControl)
            {
                var cctrl = d as ContentControl;
                if (cctrl.Content is DxWindow)
                {
                    DxWindow w = cctrl.Content as DxWindow;
                    // False removes the icon, border and resizing and keeps the window above
                    // others; true restores the standard settings.
                    if ((bool)e.NewValue == false)
                    {
                        w.ShowIcon = false;
                        w.WindowStyle = System.Windows.WindowStyle.None;
                        w.ResizeMode = ResizeMode.NoResize;
                        w.Topmost = true;
                    }
                    else
                    {
                        w.ShowIcon = true;
                        w.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
                        w.ResizeMode = ResizeMode.CanResize;
                        w.Topmost = false;
                    }
                }
            }
        }

        public static bool GetShowHeader(DependencyObject element)
        {
            return (bool)element.GetValue(ShowHeaderProperty);
        }

        public static void SetShowHeader(DependencyObject element, bool value)
        {
            element.SetValue(ShowHeaderProperty, value);
        }

    }
}
