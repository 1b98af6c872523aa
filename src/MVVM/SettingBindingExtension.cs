/*
 * Binding whose source is the application's default settings, two-way, so a path given in XAML
 * reads and writes a setting directly.
 */
using System;
using System.Windows.Data;

namespace GaldeDex.MVVM
{
    public class SettingBindingExtension : Binding
    {
        #region Constructors

        public SettingBindingExtension()
        {
            Initialize();
        }

        public SettingBindingExtension(String path)
            : base(path)
        {
            Initialize();
        }

        #endregion

        /// <summary>
        /// Both constructors call this before markup assigns any properties, so markup can still
        /// override Source or Mode.
        /// </summary>
        private void Initialize()
        {
            this.Source = Properties.Settings.Default;
            this.Mode = BindingMode.TwoWay;
        }
    }
}
