// Stand-in for the DevExpress MVVM library: the message-box, file-dialog and window service contracts, written from GaldeDex's callers.
using System;
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Mvvm
{
    // The values are those of System.Windows' MessageBoxButton, MessageBoxImage and
    // MessageBoxResult, so each converts to and from its twin by a cast.
    public enum MessageButton { OK = 0, YesNoCancel = 3, YesNo = 4 }

    public enum MessageIcon { None = 0, Error = 16, Question = 32, Warning = 48, Information = 64 }

    public enum MessageResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public interface IMessageBoxService
    {
        MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult);
    }

    public static class MessageBoxServiceExtensions
    {
        public static void ShowMessage(this IMessageBoxService service, string messageBoxText)
        {
            service.Show(messageBoxText, string.Empty, MessageButton.OK, MessageIcon.None, MessageResult.None);
        }

        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption, MessageButton button, MessageIcon icon)
        {
            return service.Show(messageBoxText, caption, button, icon, MessageResult.None);
        }
    }

    /// <summary>The same calls in System.Windows' own message-box terms.</summary>
    public static class MessageBoxServicePlatformExtensions
    {
        public static MessageBoxResult Show(this IMessageBoxService service, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return (MessageBoxResult)service.Show(messageBoxText, caption, (MessageButton)button, (MessageIcon)icon, MessageResult.None);
        }
    }

    public interface IFileDialogServiceBase
    {
        string Filter { get; set; }
        string Title { get; set; }
        string InitialDirectory { get; set; }
    }

    public interface IOpenDialogServiceBase : IFileDialogServiceBase
    {
        /// <summary>Shows the dialog; fileOK may cancel the choice. True when a choice was made.</summary>
        bool ShowDialog(Action<CancelEventArgs> fileOK);
    }

    public interface IOpenFileDialogService : IOpenDialogServiceBase
    {
        /// <summary>The chosen file's full path.</summary>
        string FileName { get; }
    }

    public interface ISaveFileDialogService : IFileDialogServiceBase
    {
        bool ShowDialog(Action<CancelEventArgs> fileOK);
        string FileName { get; }
    }

    public static class OpenFileDialogServiceExtensions
    {
        public static bool ShowDialog(this IOpenDialogServiceBase service) => service.ShowDialog(null);

        public static string GetFullFileName(this IOpenFileDialogService service) => service.FileName;
    }

    public static class SaveFileDialogServiceExtensions
    {
        public static bool ShowDialog(this ISaveFileDialogService service) => service.ShowDialog(null);

        public static string GetFullFileName(this ISaveFileDialogService service) => service.FileName;
    }

    public interface IWindowService
    {
        /// <summary>Shows a window for viewModel; parameter and parentViewModel are handed on when not null.</summary>
        void Show(object viewModel, object parameter, object parentViewModel);
    }

    public static class WindowServiceExtensions
    {
        public static void Show(this IWindowService service, object viewModel)
        {
            service.Show(viewModel, null, null);
        }
    }
}
