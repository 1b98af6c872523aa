namespace GaldeDex.Activities.Generic.ViewModel.Grid
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a castomized <see cref="IShape"/> collection.
    /// </summary>
    public class ShapeCollection : ObservableCollection<IShape>
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="ShapeCollection"/> class.
        /// </summary>
        public ShapeCollection()
        {
            this.Init();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ShapeCollection"/> class.
        /// </summary>
        /// <param name="list">The initial list of elements.</param>
        public ShapeCollection(List<IShape> list)
            : base(list)
        {
            this.Init();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ShapeCollection"/> class.
        /// </summary>
        /// <param name="collection">The initial collection of elements.</param>
        public ShapeCollection(IEnumerable<IShape> collection)
            : base(collection)
        {
            this.Init();
        }

        /// <summary>
        /// Performs addition initialization for any instance constructors.
        /// </summary>
        private void Init()
        {
            // The constructors call this after the base constructor has copied any initial
            // elements, so the handler sees a filled collection; those initial elements never pass
            // through InsertItem.
            try
            {
                ((InitHandler)Module.Invoke.Invoke(4160)).Invoke(this);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Removes all elements from the <see cref="ObservableCollection{T}"/>.
        /// </summary>
        protected override void ClearItems()
        {
            // The base ClearItems is not called here, so the items are only cleared and the Reset
            // notification only raised if the handler does so itself.
            try
            {
                ((ClearItemsHandler)Module.Invoke.Invoke(4161)).Invoke(this);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts an element into the <see cref="ObservableCollection{T}"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the element should be inserted.</param>
        /// <param name="item">The element to insert.</param>
        protected override void InsertItem(int index, IShape item)
        {
            // Because base.InsertItem is bypassed, bound views see the new item only if the
            // handler raises the change notification.
            try
            {
                ((InsertItemHandler)Module.Invoke.Invoke(4162)).Invoke(this, index, item);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="ObservableCollection{T}"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The index is passed on unchecked; any range check or exception for an invalid index
            // has to come from the handler.
            try
            {
                ((RemoveItemHandler)Module.Invoke.Invoke(4163)).Invoke(this, index);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, IShape item)
        {
            // Replacing goes through the handler instead of base.SetItem, so the Replace
            // notification depends on the handler as well.
            try
            {
                ((SetItemHandler)Module.Invoke.Invoke(4164)).Invoke(this, index, item);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Each handler takes the collection as its first argument, which lets shared code act on
        /// this instance, and the delegate signatures must match what the cast above expects at
        /// each call.
        /// </summary>
        private delegate void InitHandler(ShapeCollection collection);

        private delegate void ClearItemsHandler(ShapeCollection collection);

        private delegate void InsertItemHandler(ShapeCollection collection, int index, IShape item);

        private delegate void RemoveItemHandler(ShapeCollection collection, int index);

        private delegate void SetItemHandler(ShapeCollection collection, int index, IShape item);
    }
}
