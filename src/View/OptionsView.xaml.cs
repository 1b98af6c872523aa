using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI;
using Ionic.Zip;

namespace GaldeDex.View
{
	/// <summary>
	/// Interaction logic for OptionsView.xaml
	/// </summary>
	public partial class OptionsView : UserControl
	{
		/// <summary>
		/// Builds the layout declared in OptionsView.xaml; the constructor adds no behaviour of its
		/// own.
		/// </summary>
		public OptionsView()
		{
			this.InitializeComponent();
			return;
		}
	}
}
