using System.Security;
using System.Windows;
using System.Windows.Controls;
using GaldeDex.MVVM;

namespace GaldeDex.View
{
	/// <summary>
	/// Interaction logic for SessionView.xaml
	/// </summary>
	internal partial class SessionView : UserControl, IHavePassword
	{
		public SessionView()
		{
			// Loads SessionView.xaml; the constructor does nothing else.
			this.InitializeComponent();
			return;
		}

		public SecureString GetPassword()
		{
			return passwordBox.SecurePassword;
		}
	}
}
