// Stand-in for MahApps.Metro's CustomDialog and DialogManager (not served here): the dialog is
// shown modally in a small window owned by the MetroWindow, and hidden by closing that window.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public class CustomDialog : ContentControl
    {
        private readonly TaskCompletionSource<bool> _unloaded = new();

        public string Title { get; set; }

        internal Window Host { get; set; }

        /// <summary>
        /// Completes once the dialog is gone.
        /// </summary>
        public Task WaitUntilUnloadedAsync() => _unloaded.Task;

        internal void OnHostClosed() => _unloaded.TrySetResult(true);
    }

    public static class DialogManager
    {
        /// <summary>
        /// Completes once the dialog is on screen; ShowDialog keeps the window blocked until the
        /// dialog is hidden.
        /// </summary>
        public static Task ShowMetroDialogAsync(this MetroWindow window, CustomDialog dialog)
        {
            var host = new Window
            {
                Owner = window,
                Title = dialog.Title,
                Content = dialog,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false
            };
            dialog.Host = host;
            host.Closed += (s, e) => dialog.OnHostClosed();

            var shown = new TaskCompletionSource<bool>();
            host.Loaded += (s, e) => shown.TrySetResult(true);
            window.Dispatcher.BeginInvoke(new Action(() => host.ShowDialog()));
            return shown.Task;
        }

        public static Task HideMetroDialogAsync(this MetroWindow window, CustomDialog dialog)
        {
            dialog.Host?.Close();
            return dialog.WaitUntilUnloadedAsync();
        }
    }
}
