/*
 * Adds a bindable SelectedItem to a TreeView, whose own SelectedItem is read-only. OnAttached
 * subscribes to the tree's SelectedItemChanged event and OnDetaching removes that subscription, so
 * each selection in the tree is copied into SelectedItem only while the behavior is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Interactivity;

namespace GaldeDex.MVVM
{
    public class TreeViewSelectedItemBehavior : Behavior<TreeView>
    {
        #region SelectedItem

        public object SelectedItem
        {
            get
            {
                try
                {

                    return GetValue(SelectedItemProperty);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            set
            {
                try
                {

                    SetValue(SelectedItemProperty, value);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A binding on this property receives each new selection, including null when the tree
        /// reports no selected item.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                "SelectedItem", typeof(object),
                typeof(TreeViewSelectedItemBehavior),
                new UIPropertyMetadata(null, OnSelectedItemChanged));

        private static void OnSelectedItemChanged(
            DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {

            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        protected override void OnAttached()
        {
            try
            {

                base.OnAttached();
                this.AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
            }
            catch (Exception)
            {
                throw;
            }

        }

        protected override void OnDetaching()
        {
            try
            {

                // The tree's event holds a reference to this behavior until the handler is
                // removed; without this step SelectedItem would keep being updated after
                // detaching.
                this.AssociatedObject.SelectedItemChanged -=
                    OnTreeViewSelectedItemChanged;
                base.OnDetaching();
            }
            catch (Exception)
            {
                throw;
            }

        }

        private void OnTreeViewSelectedItemChanged(
            object sender,
            RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {

                // Setting through the CLR property updates the dependency property, so bindings on
                // SelectedItem see the new value.
                this.SelectedItem = e.NewValue;
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
