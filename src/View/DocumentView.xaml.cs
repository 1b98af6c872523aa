/*
 * Sealed user control whose content is declared in XAML; the constructor only builds that content.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI;
using Microsoft.Win32;
using FastReport;

namespace GaldeDex.View
{
    /// <summary>
    /// Interaction logic for DocumentView.xaml
    /// </summary>
    internal sealed partial class DocumentView : UserControl
    {
        public DocumentView() 
        {
            // Loads the elements declared in XAML.
            InitializeComponent();
            return;
        }
    }
}
