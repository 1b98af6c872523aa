/*
 * Lets a view model receive and keep a WPF Canvas through a settable property.
 */
using System.Windows.Controls;

namespace GaldeDex.MVVM
{
    internal interface ICanvasViewModel
    {
        Canvas Canvas { get; set; }
    }
}
