/*
 * Control type that has WPF look up its default style by this exact type.
 */
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Activities.Generic.View
{
    public class CompetitionUserControl : UserControl
    {
        static CompetitionUserControl()
       {
           // Without this, instances get UserControl's default style and not the theme style keyed
           // to this type.
           DefaultStyleKeyProperty.OverrideMetadata(
               typeof(CompetitionUserControl),
               new FrameworkPropertyMetadata(typeof(CompetitionUserControl)));
       }
    }
}
