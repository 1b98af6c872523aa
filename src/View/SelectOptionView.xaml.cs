using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.View
{
	/// <summary>
	/// Interaction logic for SelectOptionView.xaml
	/// </summary>
	internal partial class SelectOptionView : UserControl
	{
		/// <summary>
		/// Code-behind only builds the XAML tree; behaviour lives in the bound view model.
		/// </summary>
		public SelectOptionView()
		{
			InitializeComponent();
		}
	}
}
