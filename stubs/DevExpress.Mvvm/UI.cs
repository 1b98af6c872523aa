// Stand-in for the DevExpress MVVM library: the WPF services (message box, file dialogs, windows), written from GaldeDex's callers.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// A service placed in a view's Interaction.Behaviors. It registers itself, under its Name
    /// (x:Name), in the service container of the view's DataContext when that is ISupportServices.
    /// </summary>
    [RuntimeNameProperty("Name")]
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(ServiceBase), new PropertyMetadata(null, (d, e) => ((ServiceBase)d).Reregister()));

        private ISupportServices registeredWith;

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>The window of the view this service is attached to, if any.</summary>
        protected Window OwnerWindow => AssociatedObject == null ? null : Window.GetWindow(AssociatedObject);

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Reregister();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            registeredWith?.ServiceContainer.UnregisterService(this);
            registeredWith = null;
            base.OnDetaching();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) => Reregister();

        private void Reregister()
        {
            registeredWith?.ServiceContainer.UnregisterService(this);
            registeredWith = AssociatedObject?.DataContext as ISupportServices;
            registeredWith?.ServiceContainer.RegisterService(Name, this);
        }
    }

    public class MessageBoxService : ServiceBase, IMessageBoxService
    {
        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            var b = (MessageBoxButton)button;
            var i = (MessageBoxImage)icon;
            var d = (MessageBoxResult)defaultResult;
            Window owner = OwnerWindow;
            return (MessageResult)(owner != null
                ? MessageBox.Show(owner, messageBoxText, caption ?? string.Empty, b, i, d)
                : MessageBox.Show(messageBoxText, caption ?? string.Empty, b, i, d));
        }
    }

    public abstract class FileDialogServiceBase : ServiceBase, IFileDialogServiceBase
    {
        public string Filter { get; set; }
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; private set; }

        protected bool Run(Microsoft.Win32.FileDialog dialog, Action<CancelEventArgs> fileOK)
        {
            if (!string.IsNullOrEmpty(Filter)) dialog.Filter = Filter;
            if (!string.IsNullOrEmpty(Title)) dialog.Title = Title;
            if (!string.IsNullOrEmpty(InitialDirectory)) dialog.InitialDirectory = InitialDirectory;
            if (fileOK != null) dialog.FileOk += (s, e) => fileOK(e);
            Window owner = OwnerWindow;
            bool ok = (owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog()) == true;
            if (ok) FileName = dialog.FileName;
            return ok;
        }
    }

    public class OpenFileDialogService : FileDialogServiceBase, IOpenFileDialogService
    {
        public bool ShowDialog(Action<CancelEventArgs> fileOK) => Run(new Microsoft.Win32.OpenFileDialog(), fileOK);
    }

    public class SaveFileDialogService : FileDialogServiceBase, ISaveFileDialogService
    {
        public bool ShowDialog(Action<CancelEventArgs> fileOK) => Run(new Microsoft.Win32.SaveFileDialog(), fileOK);
    }

    /// <summary>A folder dialog a view declares; nothing in the program asks it for a folder.</summary>
    public class FolderBrowserDialogService : ServiceBase
    {
    }

    /// <summary>
    /// Shows each view model in a new window (CreateWindow makes it) owned by the view's window. The
    /// window's content and DataContext are the view model (a DataTemplate for its type draws it); an
    /// IDocumentContent gives the title, is asked on closing (OnClose) unless the program closes it
    /// through its owner, and is told when closed (OnDestroy).
    /// </summary>
    public abstract class WindowService : ServiceBase, IWindowService
    {
        protected abstract IWindowSurrogate CreateWindow(object view);

        public void Show(object viewModel, object parameter, object parentViewModel)
        {
            if (parameter != null && viewModel is ISupportParameter p) p.Parameter = parameter;
            if (parentViewModel != null && viewModel is ISupportParentViewModel pvm) pvm.ParentViewModel = parentViewModel;
            IWindowSurrogate surrogate = CreateWindow(viewModel);
            Window window = surrogate.RealWindow;
            window.Content = viewModel;
            window.DataContext = viewModel;
            Window owner = OwnerWindow;
            if (owner != null && owner != window) window.Owner = owner;
            if (viewModel is IDocumentContent document)
            {
                if (document.Title != null) window.Title = document.Title.ToString();
                var documentOwner = new WindowDocumentOwner(surrogate);
                document.DocumentOwner = documentOwner;
                surrogate.Closing += (s, e) => { if (!documentOwner.Forced) document.OnClose(e); };
                surrogate.Closed += (s, e) => document.OnDestroy();
            }
            surrogate.Show();
        }

        /// <summary>Closes the window that shows the document without asking it.</summary>
        private sealed class WindowDocumentOwner : IDocumentOwner
        {
            private readonly IWindowSurrogate surrogate;

            public WindowDocumentOwner(IWindowSurrogate surrogate) { this.surrogate = surrogate; }

            public bool Forced { get; private set; }

            public void Close(IDocumentContent documentContent) { Forced = true; surrogate.Close(); }
        }
    }
}

namespace DevExpress.Mvvm.UI.Native
{
    /// <summary>A window as WindowService handles it.</summary>
    public interface IWindowSurrogate
    {
        Window RealWindow { get; }
        void Show();
        void Close();
        event CancelEventHandler Closing;
        event EventHandler Closed;
    }
}
