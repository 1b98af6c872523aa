using System.Windows;
using System.Windows.Controls;
using GaldeDex;
using Xceed.Wpf.DataGrid;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для SelectDisciplineView.xaml
    /// </summary>
    internal partial class SelectDisciplineView : UserControl
    {

        public SelectDisciplineView()
        {
            // InitializeComponent loads the XAML markup; named elements stay null and nothing
            // appears until it has run.
            InitializeComponent();
        }

        private GaldeDex.Activities.Generic.ViewModel.SelectDisciplineViewModel ViewModel
        {
            get { return DataContext as GaldeDex.Activities.Generic.ViewModel.SelectDisciplineViewModel; }
        }

        /// <summary>
        /// The disciplines the view model has pre-selected show selected.
        /// </summary>
        private void Items_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (var item in ViewModel.SelectedItems)
                if (!items.SelectedItems.Contains(item))
                    items.SelectedItems.Add(item);
        }

        /// <summary>
        /// Each pick or unpick is written to the view model's SelectedItems, which Apply hands on.
        /// </summary>
        private void Items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (GaldeDex.DataObjects.Model.IDisciplineModel item in e.RemovedItems)
                ViewModel.SelectedItems.Remove(item);
            foreach (GaldeDex.DataObjects.Model.IDisciplineModel item in e.AddedItems)
                if (!ViewModel.SelectedItems.Contains(item))
                    ViewModel.SelectedItems.Add(item);
        }
    }

}
