/*
 * Keeps a DataGridControl's Columns in step with an ObservableCollection<ColumnBase> set as the
 * attached Source property on the grid or on an element inside it. When Source changes,
 * SourceChanged unsubscribes from the previous collection, finds the grid by walking up the visual
 * tree and refills Columns. It then subscribes a handler that forwards each later change to
 * OnCollectionChanged. That handler is kept per element in the private Handler attached property,
 * the only state carried from one Source value to the next.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using Xceed.Wpf.DataGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GaldeDex.MVVM {
    ///<summary>
    ///Класс присоединяемого свойства для привязки коллекции столбцов к DataGridControl
    ///</summary>
    public static class ColumnBindings {
        ///См. Регистрация присоединяемого свойства в WPF 
        /// http://www.wpf-tutorial.com/dependency-properties/attached-properties/
        private static readonly DependencyProperty HandlerProperty =
            DependencyProperty.RegisterAttached(
            "Handler",
            typeof(NotifyCollectionChangedEventHandler),
            typeof(ColumnBindings),
            new PropertyMetadata(null));
        /// <summary>
        /// No default is given, so Source starts null. The callback runs only when the value
        /// changes, so assigning the same collection again does not rebuild the columns.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.RegisterAttached(
            "Source",
            typeof(ObservableCollection<ColumnBase>),
            typeof(ColumnBindings),
            new PropertyMetadata(SourceChanged));
        ///<summary>
        ///Внутренняя функция для изменения коллекции
        ///</summary>
        private static void SourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // newCollection may be null, in which case the grid is left without columns.
            try {
                ObservableCollection<ColumnBase> newCollection = (ObservableCollection<ColumnBase>)d.GetValue(SourceProperty);
                ObservableCollection<ColumnBase> oldCollection = e.OldValue as ObservableCollection<ColumnBase>;
                // Without removing the handler saved for the previous Source, the old collection
                // would keep adding and removing columns in this grid after being replaced.
                NotifyCollectionChangedEventHandler oldHandler = (NotifyCollectionChangedEventHandler)d.GetValue(HandlerProperty);
                if (oldCollection != null && oldHandler != null)
                    oldCollection.CollectionChanged -= oldHandler;
                d.ClearValue(HandlerProperty);
                // The walk starts at d itself, so d may be the grid or any element under it. d
                // must already be connected to the grid in the visual tree; otherwise the walk
                // ends at null and the exception below is thrown.
                DependencyObject parent = d;
                while (parent != null && !(parent is DataGridControl))
                    parent = VisualTreeHelper.GetParent(parent);
                DataGridControl grid = parent as DataGridControl;
                if (grid == null)
                    throw new InvalidOperationException("Элемент не находиться в DataGridControl");
                // Clearing first drops any columns the grid already had, so afterwards the grid
                // holds exactly the columns of the new collection.
                grid.Columns.Clear();
                if (newCollection != null) {
                    foreach (ColumnBase column in newCollection)
                        grid.Columns.Add(column);
                    // The delegate captures newCollection and grid, so later changes reach this
                    // grid without looking it up again.
                    NotifyCollectionChangedEventHandler handler = delegate(object s, NotifyCollectionChangedEventArgs arg) {
                        OnCollectionChanged(newCollection, grid.Columns, arg);
                    };
                    newCollection.CollectionChanged += handler;
                    // Saved so the next change of Source can unsubscribe this exact delegate.
                    d.SetValue(HandlerProperty, handler);
                }
            }
            catch (Exception) {
                throw;
            }
        }
        ///<summary>
        ///Обработчик изменений коллекции CollectionChanged
        ///</summary>
        private static void OnCollectionChanged(ObservableCollection<ColumnBase> source, ColumnCollection destination, NotifyCollectionChangedEventArgs e) {
            try {
                switch (e.Action) {
                    case NotifyCollectionChangedAction.Add:
                        foreach (object o in e.NewItems)
                            destination.Add((ColumnBase)o);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Columns are removed by reference, so their positions in the source don't
                        // matter here.
                        foreach (object o in e.OldItems)
                            destination.Remove((ColumnBase)o);
                        break;
                    // Replaced columns are removed and the new ones inserted at the replaced index.
                    case NotifyCollectionChangedAction.Replace:
                        foreach (object o in e.OldItems)
                            destination.Remove((ColumnBase)o);
                        // For example, replacing the column at index 2 gives NewStartingIndex 2
                        // and IndexOf 0, so the new column goes in at 2 after the old one is
                        // removed.
                        foreach (object o in e.NewItems)
                            destination.Insert(e.NewStartingIndex + e.NewItems.IndexOf(o), (ColumnBase)o);
                        break;
                    // A moved column is removed and inserted again at its new index.
                    case NotifyCollectionChangedAction.Move:
                        foreach (object o in e.OldItems)
                            destination.Remove((ColumnBase)o);
                        // For example, moving a column from index 3 to index 1 removes it, then
                        // inserts it at 1 + 0 = 1.
                        foreach (object o in e.NewItems)
                            destination.Insert(e.NewStartingIndex + e.NewItems.IndexOf(o), (ColumnBase)o);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // Reset lists no items, so the grid is rebuilt from the whole source;
                        // ObservableCollection.Clear raises this action.
                        destination.Clear();
                        foreach (ColumnBase column in source)
                            destination.Add(column);
                        break;
                }
            }
            catch (Exception) {
                throw;
            }
        }
        ///<summary>
        /// Sets the Source attached property.
        ///</summary>
        public static void SetSource(UIElement element, ObservableCollection<ColumnBase> value) {
            try {
                element.SetValue(SourceProperty, value);
            }
            catch (Exception) {
                throw;
            }
        }
        ///<summary>
        /// Gets the Source attached property.
        ///</summary>
        public static ObservableCollection<ColumnBase> GetSource(UIElement element) {
            try {
                return (ObservableCollection<ColumnBase>)element.GetValue(SourceProperty);
            }
            catch (Exception) {
                throw;
            }
        }

    }
}
