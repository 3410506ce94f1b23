// Stand-in for MahApps.Metro's TextBoxHelper (not served here): the Watermark attached property
// is kept on the box; nothing draws it.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached(
            "Watermark", typeof(string), typeof(TextBoxHelper), new PropertyMetadata(null));

        public static string GetWatermark(DependencyObject element) => (string)element.GetValue(WatermarkProperty);

        public static void SetWatermark(DependencyObject element, string value) => element.SetValue(WatermarkProperty, value);
    }
}
