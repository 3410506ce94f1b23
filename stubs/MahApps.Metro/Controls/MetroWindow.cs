// Stand-in for MahApps.Metro's MetroWindow (not served here): a plain Window with the members
// WMessage sets, and its flyouts laid over the content.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        private bool _showTitleBar = true;

        /// <summary>
        /// False hides the system title bar; the windows that set it draw their own header.
        /// </summary>
        public bool ShowTitleBar
        {
            get => _showTitleBar;
            set
            {
                _showTitleBar = value;
                if (!value) WindowStyle = WindowStyle.None;
            }
        }

        public bool ShowCloseButton { get; set; } = true;
        public bool ShowMinButton { get; set; } = true;
        public bool ShowMaxRestoreButton { get; set; } = true;
        public FlyoutsControl Flyouts { get; set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (Flyouts == null || Content is not UIElement content) return;

            // The flyouts share one cell with the content and lie above it.
            Content = null;
            var layer = new Grid();
            layer.Children.Add(content);
            layer.Children.Add(Flyouts);
            Content = layer;
        }
    }
}
