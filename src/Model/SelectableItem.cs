using System.ComponentModel;
using System.Linq.Expressions;
using DevExpress.Mvvm;

namespace GaldeDex.Model
{
    /// <summary>
    /// Wraps a model with a selection flag; both properties raise change notification through
    /// BindableBase.
    /// </summary>
    internal class SelectableItem<T> : BindableBase, ISelectableItem<T>
        where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Computed once per closed generic type and shared by every instance.
        /// </summary>
        private static readonly string IsSelectedPropertyNameInternal =
            ExpressionUtils.GetPropertyName<SelectableItem<T>>(item => item.IsSelected);

        public SelectableItem()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return GetProperty(() => IsSelected); }
            set { SetProperty(() => IsSelected, value); }
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public T Model
        {
            get { return GetProperty(() => Model); }
            set { SetProperty(() => Model, value); }
        }

        /// <summary>
        /// Gets the IsSelected property name.
        /// </summary>
        public string IsSelectedPropertyName
        {
            get { return IsSelectedPropertyNameInternal; }
        }
    }
}
