using System.Windows;
using System.Windows.Controls;
using GaldeDex.MVVM;

namespace GaldeDex.Activities.Generic.View
{
    /// <summary>
    /// Логика взаимодействия для FightGridView.xaml
    /// </summary>
    internal partial class FightGridView : UserControl
    {
        public FightGridView()
        {
            // InitializeComponent builds the grid from the XAML; named elements are null and
            // nothing appears until it has run.
            InitializeComponent();
            // The grid draws its shapes for the canvas it is handed.
            DataContextChanged += (sender, e) =>
            {
                if (DataContext is ICanvasViewModel vm)
                    vm.Canvas = canvas;
            };
        }
    }
}
