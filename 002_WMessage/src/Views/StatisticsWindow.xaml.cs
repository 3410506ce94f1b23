/*
 * Shows message counts per category and per date in two charts, using a StatisticsService built
 * from the two SQLite connections the caller passes in. The data is queried once, when the
 * window's Loaded event fires, and any failure appears as an error message box. The remaining
 * handlers drive the custom title bar: dragging the window, minimizing, toggling maximize/restore,
 * and closing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Data.Sqlite;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using WMessage.Views;

namespace WMessage.Views
{
    public partial class StatisticsWindow : MetroWindow
    {
        private readonly StatisticsService _statisticsService;

        /// <summary>
        /// Both connections go straight to the service, and this class neither opens nor disposes
        /// them.
        /// </summary>
        public StatisticsWindow(SqliteConnection ayarConnection, SqliteConnection raporConnection)
        {
            InitializeComponent();
            _statisticsService = new StatisticsService(ayarConnection, raporConnection);
            // Loading waits for Loaded so that the constructor returns without awaiting any
            // database work.
            Loaded += StatisticsWindow_Loaded;
        }

        /// <summary>
        /// The catch here is the only place where errors from LoadStatistics are handled, because
        /// an async void handler has no caller to pass them to.
        /// </summary>
        private async void StatisticsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await LoadStatistics();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"İstatistikler yüklenirken hata oluştu: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The two queries run one after the other. Each result is projected into anonymous objects
        /// whose property names (Category, Date, Count) are what the chart bindings must use. Dates
        /// are formatted with the current culture's short date pattern.
        /// </summary>
        private async Task LoadStatistics()
        {
            var categoryStats = await _statisticsService.GetMessageStatsByCategory();
            var dateStats = await _statisticsService.GetMessageStatsByDate();

            // Kategori istatistikleri
            categoryChart.ItemsSource = categoryStats.Select(x => new { Category = x.Key, Count = x.Value });

            // Tarih istatistikleri
            dateChart.ItemsSource = dateStats.Select(x => new { Date = x.Key.ToShortDateString(), Count = x.Value });
        }

        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove is called only for the left button, since it requires that button to be
            // pressed.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                this.DragMove();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            // The icon shows the action the next click will perform.
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
                MaximizeIcon.Kind = PackIconMaterialKind.WindowMaximize;
            }
            else
            {
                WindowState = WindowState.Maximized;
                MaximizeIcon.Kind = PackIconMaterialKind.WindowRestore;
            }
        }

        private void AnaEkran_OnClosed(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
} 
