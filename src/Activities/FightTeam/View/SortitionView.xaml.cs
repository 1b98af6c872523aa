using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.FightTeam.View
{
	/// <summary>
	/// Interaction logic for SortitionView.xaml
	/// </summary>
	partial class SortitionView : UserControl
	{
		public SortitionView()
		{
			InitializeComponent();
		}
	}
}
