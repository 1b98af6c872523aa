/*
 * Behavior that restores a window's placement from a named setting when its native source is
 * initialized and saves it when the window starts closing. It hooks these two events when attached
 * and unhooks them when detached.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace GaldeDex.MVVM
{
    public class WindowPlacementBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty SettingNameProperty =
            DependencyProperty.Register("SettingName", typeof(string),
        typeof(WindowPlacementBehavior), new PropertyMetadata(string.Empty));
        
        /// <summary>
        /// Read each time an event fires, so a binding can change the name later.
        /// </summary>
        public string SettingName
        {
            get { return (string)GetValue(SettingNameProperty); }
            set { SetValue(SettingNameProperty, value); }
        }

        /// <summary>
        /// The behavior must be attached before the window's source is initialized, or the stored
        /// placement is never applied.
        /// </summary>
        protected override void OnAttached()
        {
            AssociatedObject.SourceInitialized += AssociatedObject_SourceInitialized;
            AssociatedObject.Closing += AssociatedObject_Closing;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SourceInitialized -= AssociatedObject_SourceInitialized;
            AssociatedObject.Closing -= AssociatedObject_Closing;
        }

        /// <summary>
        /// The window must be a DxWindow: any other Window is passed here as null, and the Closing
        /// handler's cast throws for it.
        /// </summary>
        private void AssociatedObject_SourceInitialized(object sender, EventArgs e)
        {
            WindowPositionHelper.ApplyWindowPosition(sender as DxWindow, SettingName);
        }

        private void AssociatedObject_Closing(object sender, CancelEventArgs e)
        {
            WindowPositionHelper.SaveWindowPosition((DxWindow)sender, SettingName);
        }
    }
}
