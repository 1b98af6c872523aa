// Stand-in for the DevExpress MVVM library: ViewModelBase, the view-model contracts and the POCO/Native helpers, written from GaldeDex's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }

    public interface ISupportParameter
    {
        object Parameter { get; set; }
    }

    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    /// <summary>Whoever shows a document; content asks it to close the document.</summary>
    public interface IDocumentOwner
    {
        void Close(IDocumentContent documentContent);
    }

    public interface IDocumentContent
    {
        IDocumentOwner DocumentOwner { get; set; }
        object Title { get; }
        void OnClose(CancelEventArgs e);
        void OnDestroy();
    }

    public abstract class ViewModelBase : BindableBase, ISupportParentViewModel, ISupportServices, ISupportParameter
    {
        private static bool? isInDesignMode;
        private IServiceContainer serviceContainer;

        /// <summary>True only inside a XAML designer; false at run time and where WPF is absent.</summary>
        public static bool IsInDesignMode
        {
            get
            {
                if (isInDesignMode == null)
                {
                    try { isInDesignMode = DesignModeFromWpf(); }
                    catch (Exception) { isInDesignMode = false; }
                }
                return isInDesignMode.Value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool DesignModeFromWpf()
        {
            return (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(System.Windows.FrameworkElement)).DefaultValue;
        }

        /// <summary>This view model's own services (the views' named services); lookups fall back to the parent view model, then ServiceContainer.Default.</summary>
        protected IServiceContainer ServiceContainer
        {
            get { return serviceContainer ?? (serviceContainer = new ServiceContainer(this)); }
        }

        IServiceContainer ISupportServices.ServiceContainer => ServiceContainer;

        object ISupportParentViewModel.ParentViewModel { get; set; }

        protected object Parameter { get; set; }

        object ISupportParameter.Parameter
        {
            get { return Parameter; }
            set { Parameter = value; }
        }

        public T GetService<T>() where T : class
        {
            return ServiceContainer.GetService<T>();
        }

        public T GetService<T>(string key) where T : class
        {
            return ServiceContainer.GetService<T>(key);
        }
    }
}

namespace DevExpress.Mvvm.POCO
{
    public static class POCOViewModelExtensions
    {
        /// <summary>The nearest view model of type T up the ParentViewModel chain, or null.</summary>
        public static T GetParentViewModel<T>(this object viewModel) where T : class
        {
            var seen = new HashSet<object>();
            object parent = (viewModel as ISupportParentViewModel)?.ParentViewModel;
            while (parent != null && seen.Add(parent))
            {
                if (parent is T found) return found;
                parent = (parent as ISupportParentViewModel)?.ParentViewModel;
            }
            return null;
        }
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source) action(item);
        }
    }
}
