/*
 * Holds the application's routed commands and an attached Source property that adds a
 * CommandBindingCollection to an element's own CommandBindings. Bindings are added on every change
 * and earlier ones are not removed, so setting Source twice leaves both sets in place.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GaldeDex.MVVM
{
    public static class RoutedCommands
    {
        public static RoutedCommand NewSheetCommand = new RoutedCommand();

        public static readonly DependencyProperty SourceProperty = DependencyProperty.RegisterAttached("Source",
            typeof(CommandBindingCollection), typeof(RoutedCommands),
            new PropertyMetadata(new PropertyChangedCallback(SourceChanged)));

        /// <summary>
        /// d must be a UIElement, because the cast throws for any other element.
        /// </summary>
        private static void SourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UIElement)d).CommandBindings.AddRange(e.NewValue as CommandBindingCollection);
        }

        public static void SetSource(UIElement element, CommandBindingCollection value)
        {
            element.SetValue(SourceProperty, value);
        }

        public static CommandBindingCollection GetSource(UIElement element)
        {
            return (CommandBindingCollection)element.GetValue(SourceProperty);
        }
    }
}
