using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.View
{
	/// <summary>
	/// Interaction logic for SessionView.xaml
	/// </summary>
	internal partial class SessionView : UserControl
	{
		public SessionView()
		{
			// Loads SessionView.xaml; the constructor does nothing else.
			this.InitializeComponent();
			return;
		}
	}
}
