// Stand-in for the DevExpress MVVM library: attached behaviors (Interaction.Behaviors, Behavior<T>), written from GaldeDex's callers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// A piece of behavior attached to one DependencyObject. A Freezable so that bindings on its
    /// properties see the owner's DataContext.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        private readonly Type associatedType;

        protected Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject { get; private set; }

        public bool IsAttached => AssociatedObject != null;

        public void Attach(DependencyObject obj)
        {
            if (obj == AssociatedObject) return;
            if (IsAttached) throw new InvalidOperationException("The behavior is already attached to another object.");
            if (obj == null || !associatedType.IsInstanceOfType(obj))
                throw new InvalidOperationException(GetType().Name + " can only be attached to a " + associatedType.Name + ".");
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            if (!IsAttached) return;
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>The behaviors of one object; each is attached while it is in the collection.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> attached = new List<Behavior>();
        private DependencyObject owner;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnChanged;
        }

        internal void AttachTo(DependencyObject obj)
        {
            owner = obj;
            Sync();
        }

        private void OnChanged(object sender, NotifyCollectionChangedEventArgs e) => Sync();

        private void Sync()
        {
            foreach (Behavior b in attached.Where(b => !Contains(b)).ToList())
            {
                b.Detach();
                attached.Remove(b);
            }
            if (owner == null) return;
            foreach (Behavior b in this.Where(b => !attached.Contains(b)).ToList())
            {
                b.Attach(owner);
                attached.Add(b);
            }
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public static class Interaction
    {
        // Registered under another name than "Behaviors" so that XAML goes through GetBehaviors,
        // which creates the collection on demand.
        public static readonly DependencyProperty BehaviorCollectionProperty =
            DependencyProperty.RegisterAttached("BehaviorCollection", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorCollectionProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorCollectionProperty, behaviors);
                behaviors.AttachTo(obj);
            }
            return behaviors;
        }
    }
}
