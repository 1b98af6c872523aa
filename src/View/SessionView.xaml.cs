using System.Security;
using System.Windows;
using System.Windows.Controls;
using GaldeDex.MVVM;
using GaldeDex.ViewModel;

namespace GaldeDex.View
{
	/// <summary>
	/// Interaction logic for SessionView.xaml
	/// </summary>
	internal partial class SessionView : UserControl, IHavePassword
	{
		public SessionView()
		{
			// Loads SessionView.xaml.
			this.InitializeComponent();
			// Each time the dialog is shown, the errors of an earlier sign-in are cleared.
			Loaded += (s, e) => (DataContext as SessionViewModel)?.LoadedCommand.Execute(e);
			return;
		}

		public SecureString GetPassword()
		{
			return passwordBox.SecurePassword;
		}
	}
}
