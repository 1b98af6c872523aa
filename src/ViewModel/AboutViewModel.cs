using System;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Windows;
using GaldeDex.MVVM;
using GaldeDex.Model;
using GaldeDex.Properties;

namespace GaldeDex.ViewModel
{
    public sealed class AboutViewModel : DocumentContentViewModel
    {
        #region Constructor

        public AboutViewModel()
        {
            Init();
        }

        #endregion Constructor

        #region Private

        #region Methods

        private void Init()
        {
            // A missing attribute gives null, and both string.Format and string.Join print null as
            // empty, so a missing description still yields the line "Description: ".
            var textList = new[]
                               {
                                   string.Format(@"Title: {0}", AssemblyTitle),
                                   string.Join(": ", new[] {"Description", AssemblyDescription}),
                                   string.Format(@"Product: {0}", AssemblyProduct),
                                   string.Join(": ", new[] {"Copyright", AssemblyCopyright}),
                                   string.Join(": ", new[] {"Company", AssemblyCompany}),
                                   string.Join(": ", new[] {"Version", AssemblyVersion}),
                                   string.Format(@"Operating System: {0}", GetComputerOSVersion())
                               };
            // The collection is created fresh and filled in array order, so Title is shown first
            // and the operating system line last.
            InfoItems = new ObservableCollection<IOptionModel>();

            try
            {
                foreach (var text in textList)
                {
                    InfoItems.Add(new OptionModel<string> {Title = text});
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// All lookups read the assembly that contains this class, which is not necessarily the
        /// entry assembly.
        /// </summary>
        private static Assembly Assembly => typeof(AboutViewModel).Assembly;

        /// <summary>
        /// The null-conditional returns null instead of throwing when the attribute is absent.
        /// </summary>
        private static string AssemblyTitle => Assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title;

        private static string AssemblyDescription => Assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description;

        private static string AssemblyProduct => Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;

        private static string AssemblyCopyright => Assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;

        private static string AssemblyCompany => Assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;

        /// <summary>
        /// The version comes from the assembly name rather than from an attribute, and prints as
        /// four dotted numbers such as 1.2.0.0.
        /// </summary>
        private static string AssemblyVersion => Assembly.GetName().Version.ToString();

        private static string GetComputerOSVersion()
        {
            // The text holds the platform name followed by the version number.
            return Environment.OSVersion.ToString();
        }

        #endregion Methods

        #endregion Private

        #region Public properties

        public ObservableCollection<IOptionModel> InfoItems { get; set; }

        public string Title1 { get; set; }

        public string Title2 { get; set; }

        public string Title3 { get; set; }

        #endregion Public properties

        #region Protected methods

        /// <summary>
        /// Title2 and Title3 reuse the same attribute lookups as the info lines, so they are null
        /// when those attributes are absent.
        /// </summary>
        protected override void InternalInitialize()
        {
            base.InternalInitialize();

            Title1 = Resources.AppTitle;
            Title2 = AssemblyCopyright;
            Title3 = AssemblyCompany;
        }

        #endregion Protected methods
    }
}
