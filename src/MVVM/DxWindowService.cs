/*
 * Window service that creates DxWindow instances and ties their placement to a named setting. Each
 * window's saved position is applied when its native source is initialized and saved when it
 * starts closing. SettingName is read at each of these events, so whatever value it holds at that
 * moment decides which setting is used.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm.UI;

namespace GaldeDex.MVVM
{
    public class DxWindowService : WindowService
    {
        public static readonly DependencyProperty SettingNameProperty =
            DependencyProperty.Register("SettingName", typeof(string),
        typeof(DxWindowService), new PropertyMetadata(string.Empty));

        public string SettingName
        {
            get { return (string)GetValue(SettingNameProperty); }
            set { SetValue(SettingNameProperty, value); }
        }

        /// <summary>
        /// Each new window gets both handlers, and nothing here removes them, so they stay attached
        /// for the window's lifetime.
        /// </summary>
        protected override DevExpress.Mvvm.UI.Native.IWindowSurrogate CreateWindow(object view)
        {
            GaldeDex.MVVM.DxWindow w = new GaldeDex.MVVM.DxWindow();
            w.SourceInitialized += RealWindow_SourceInitialized;
            w.Closing += RealWindow_Closing;
            return w;
        }

        /// <summary>
        /// SourceInitialized fires once the native handle exists, before the window is first shown,
        /// so the stored position is already in place when the window appears.
        /// </summary>
        private void RealWindow_SourceInitialized(object sender, EventArgs e)
        {
            WindowPositionHelper.ApplyWindowPosition(sender as DxWindow, SettingName);
        }

        private void RealWindow_Closing(object sender, CancelEventArgs e)
        {
            WindowPositionHelper.SaveWindowPosition((DxWindow)sender, SettingName);
        }
    }
}
