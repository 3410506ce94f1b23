// Stand-in for MahApps.Metro's Flyout and FlyoutsControl (not served here): an open flyout shows
// its content at the window edge that Position names, a closed one is collapsed.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom
    }

    public class Flyout : ContentControl
    {
        /// <summary>
        /// Opening only switches Visibility in this stub; MahApps' Flyout slides in and out with an
        /// animation.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(Flyout),
            new PropertyMetadata(false, (d, e) =>
                ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        private Position _position;

        /// <summary>
        /// The template here draws only a padded background around the content, with no header or
        /// close button as MahApps' Flyout has.
        /// </summary>
        public Flyout()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(Flyout)) { VisualTree = border };
            Background = Brushes.White;
            Padding = new Thickness(10);
            Visibility = Visibility.Collapsed;
            Position = Position.Right;
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public Position Position
        {
            get => _position;
            set
            {
                _position = value;
                HorizontalAlignment = value switch
                {
                    Position.Left => HorizontalAlignment.Left,
                    Position.Right => HorizontalAlignment.Right,
                    _ => HorizontalAlignment.Stretch
                };
                VerticalAlignment = value switch
                {
                    Position.Top => VerticalAlignment.Top,
                    Position.Bottom => VerticalAlignment.Bottom,
                    _ => VerticalAlignment.Stretch
                };
            }
        }
    }

    public class FlyoutsControl : ItemsControl
    {
        public FlyoutsControl()
        {
            // One grid cell for all flyouts, so each lies at its own edge of the window.
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }
    }
}
