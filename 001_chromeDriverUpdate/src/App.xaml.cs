/*
 * Declares the WPF application class, whose constructor adds no startup work.
 */
#nullable disable
using System.Windows;

namespace chromeDriverUpdate
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
