/*
 * Edits the message-sending options: three message texts, three wait times, a column delimiter,
 * masking and random-data flags, a contact check flag and whether incoming data is CSV or TXT. The
 * values are read into the controls when the window opens. BtnKaydet_Click writes them back to
 * Settings.Default and WhatsappAyar, updates the main window's save button, saves the settings
 * file and then starts SaveDatabaseSettings, which copies a subset into the genelayar row with id
 * 1 of a SQLite file. The other handlers keep the two format check boxes exclusive, toggle a help
 * flyout and drive the custom title bar.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Data.Sqlite;
using WMessage.Controls;
using WMessage.Models.Settings;
using WMessage.Properties;
using WMessage.Services;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;

namespace WMessage.Views
{
    public partial class mesajGondermeAyarlari : MetroWindow
    {
        /// <summary>
        /// Created in the constructor but opened only inside SaveDatabaseSettings and closed in its
        /// finally block, so between saves it stays closed.
        /// </summary>
        private readonly SqliteConnection _connection;

        public mesajGondermeAyarlari()
        {
            InitializeComponent();
            _connection = new SqliteConnection("Data Source=ayar.db");
            UpdateUILanguage();
            LoadSettings();
        }

        private void UpdateUILanguage()
        {
            // An exception stops at the failing line, so later labels keep their XAML text; the
            // window still opens because the error only goes to the debug output.
            try
            {
                Title = LanguageService.GetString("MessageSettingsTitle");
                btnKaydet.Content = LanguageService.GetString("SaveButton");
                btnHelp.Content = LanguageService.GetString("HelpButton");
                txBlockMesaj1.Text = LanguageService.GetString("MessageSettings1Label");
                txBlockMesaj2.Text = LanguageService.GetString("MessageSettings2Label");
                txBlockMesaj3.Text = LanguageService.GetString("MessageSettings3Label");
                txBlockBeklemeSuresi.Text = LanguageService.GetString("WaitTimeLabel");
                txBlockDirektMesaj.Text = LanguageService.GetString("DirectWaitLabel");
                txBlockMesajBeklemeSuresi.Text = LanguageService.GetString("MessageWaitLabel");
                txBlockYardim.Text = LanguageService.GetString("MessageSettingsHelpText");
                txBlockAyrac.Text = LanguageService.GetString("DelimiterLabel");
                chkTcNo.Content = LanguageService.GetString("MaskTCKNLabel");
                chkIsim.Content = LanguageService.GetString("MaskNameLabel");
                chkRastgeleVeri.Content = LanguageService.GetString("RandomDataLabel");
                chkRehberKontrol.Content = LanguageService.GetString("ContactCheckLabel");
                txBlockDosyaTuru.Text = LanguageService.GetString("FileTypeLabel");
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"UI dili güncellenirken hata: {ex.Message}");
            }
        }

        private void LoadSettings()
        {
            // The message texts are read from WhatsappAyar; a save also writes them to
            // Settings.Default.mesaj1 to mesaj3, which this method does not read.
            txtMesajAyari1.Text = WhatsappAyar.MesajAyari1;
            txtMesajAyari2.Text = WhatsappAyar.MesajAyari2;
            txtMesajAyari3.Text = WhatsappAyar.MesajAyari3;
            txtBeklemeSuresi.Text = Settings.Default.BeklemeSuersi.ToString();
            txtDirektBekleme.Text = Settings.Default.DirektBeklemeSuresi.ToString();
            txtMesajBeklemeSuresi.Text = Settings.Default.MesajBeklemeSuresi.ToString();
            txtAyrac.Text = Settings.Default.ColumnDelimiter.ToString();

            chkTcNo.IsChecked = Settings.Default.MaskedTCKN;
            chkIsim.IsChecked = Settings.Default.MaskedName;
            chkRastgeleVeri.IsChecked = Settings.Default.rastgeleVeri;
            chkRehberKontrol.IsChecked = Settings.Default.RehberKontrol;

            // When gelenVeri is neither "csv" nor "txt", both boxes stay unchecked, and a later
            // save records "txt" because only a checked CSV box gives "csv".
            if (Settings.Default.gelenVeri == "csv")
            {
                chkCSV.IsChecked = true;
            }
            else if (Settings.Default.gelenVeri == "txt")
            {
                chkTXT.IsChecked = true;
            }
        }

        /// <summary>
        /// Declared async void, so BtnKaydet_Click cannot await it and moves on to its success
        /// message while this runs; any failure here is shown in its own error box.
        /// </summary>
        private async void SaveDatabaseSettings()
        {
            try
            {
                // Updates only the row with id 1, and only these five columns; if that row is
                // absent, the command changes nothing and raises no error.
                using var cmd = new SqliteCommand(
                    "update genelayar set gelenveri=@p1,MaskedTCKN=@p2,MaskedName=@p3,ayrac=@p4,rastgele=@p5 where id=@id",
                    _connection);

                cmd.Parameters.AddWithValue("@id", 1);
                cmd.Parameters.AddWithValue("@p1", chkCSV.IsChecked == true ? "csv" : "txt");
                // Check boxes are stored as 1 or 0, and an unset (null) IsChecked counts as 0.
                cmd.Parameters.AddWithValue("@p2", chkTcNo.IsChecked == true ? 1 : 0);
                cmd.Parameters.AddWithValue("@p3", chkIsim.IsChecked == true ? 1 : 0);
                cmd.Parameters.AddWithValue("@p4", txtAyrac.Text);
                cmd.Parameters.AddWithValue("@p5", chkRastgeleVeri.IsChecked == true ? 1 : 0);

                // The connection is opened only after the command is built, and the finally block
                // closes it whether the update succeeds or throws.
                _connection.Open();
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception ex)
            {
                CustomMessageBoxHelper.ShowError(this,
                    LanguageService.GetString("DatabaseError"),
                    string.Format(LanguageService.GetString("SettingsSaveError"), ex.Message));
            }
            finally
            {
                if (_connection.State == ConnectionState.Open)
                    _connection.Close();
            }
        }

        private async void BtnKaydet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each assignment changes the in-memory settings at once; if a later conversion
                // throws, the catch shows the error and Settings.Default.Save is never reached, so
                // the file on disk keeps its old values.
                Settings.Default.MaskedName = chkIsim.IsChecked == true;
                Settings.Default.MaskedTCKN = chkTcNo.IsChecked == true;
                Settings.Default.rastgeleVeri = chkRastgeleVeri.IsChecked == true;
                Settings.Default.RehberKontrol = chkRehberKontrol.IsChecked == true;
                // Convert.ToChar needs a string of exactly one character: "," gives ',', while ""
                // or ";;" throws and ends in the catch below.
                Settings.Default.ColumnDelimiter = Convert.ToChar(txtAyrac.Text);
                Settings.Default.mesaj1 = txtMesajAyari1.Text;
                Settings.Default.mesaj2 = txtMesajAyari2.Text;
                Settings.Default.mesaj3 = txtMesajAyari3.Text;
                // int.Parse rejects empty or non-numeric text such as "2s", which also ends in the
                // catch.
                Settings.Default.BeklemeSuersi = int.Parse(txtBeklemeSuresi.Text);
                Settings.Default.DirektBeklemeSuresi = int.Parse(txtDirektBekleme.Text);
                Settings.Default.MesajBeklemeSuresi = int.Parse(txtMesajBeklemeSuresi.Text);

                WhatsappAyar.MesajAyari1 = txtMesajAyari1.Text;
                WhatsappAyar.MesajAyari2 = txtMesajAyari2.Text;
                WhatsappAyar.MesajAyari3 = txtMesajAyari3.Text;

                Settings.Default.gelenVeri = chkCSV.IsChecked == true ? "csv" : "txt";

                // Enables the open main window's save button only when CSV is chosen.
                UpdateMainWindowButtons();

                Settings.Default.Save();
                // Not awaited, so the database row is written after the settings file, while the
                // success message is already showing.
                SaveDatabaseSettings();

                CustomMessageBoxHelper.ShowSuccessAutoClose(this,
                    LanguageService.GetString("Success"),
                    LanguageService.GetString("SettingsSaved"),
                    TimeSpan.FromSeconds(2));

                // Hide leaves this window instance in place instead of closing it.
                Hide();
            }
            catch (Exception ex)
            {
                CustomMessageBoxHelper.ShowError(this,
                    LanguageService.GetString("Error"),
                    string.Format(LanguageService.GetString("SettingsSaveError"), ex.Message));
            }
        }

        private void UpdateMainWindowButtons()
        {
            bool isCSV = chkCSV.IsChecked == true;

            // The window is looked up through Application.Current.Windows; if none is open,
            // nothing changes.
            if (Tools.IsWindowOpen<AnaEkran>(""))
            {
                var anaEkran = Application.Current.Windows.OfType<AnaEkran>().FirstOrDefault();
                if (anaEkran != null)
                {
                    anaEkran.btnSave.IsEnabled = isCSV;
                }
            }
        }

        private void chkCSV_Checked(object sender, RoutedEventArgs e)
        {
            // Checking one format box clears the other; unchecking a box directly leaves both
            // clear, which then saves as "txt".
            if (chkCSV.IsChecked == true)
            {
                chkTXT.IsChecked = false;
            }
        }

        private void chkTXT_Checked(object sender, RoutedEventArgs e)
        {
            if (chkTXT.IsChecked == true)
            {
                chkCSV.IsChecked = false;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first, and Escape is marked handled only while the flyout is
            // open, so otherwise it passes on unchanged.
            base.OnKeyDown(e);

            if (e.Key == Key.F1)
            {
                helpFlyout.IsOpen = !helpFlyout.IsOpen;
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && helpFlyout.IsOpen)
            {
                helpFlyout.IsOpen = false;
                e.Handled = true;
            }
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            helpFlyout.IsOpen = !helpFlyout.IsOpen;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles maximize like the title-bar button and starts no drag.
            if (e.ClickCount == 2)
            {
                MaximizeRestoreButton_Click(sender, e);
                return;
            }
            if (WindowState == WindowState.Maximized)
            {
                var mousePosition = PointToScreen(e.GetPosition(this));
                // In a maximized window, only a press within the top 30 pixels of screen space
                // restores and drags it; presses lower down do nothing.
                if (mousePosition.Y < 30)
                {
                    WindowState = WindowState.Normal;
                    // Keeps the cursor at the same relative spot across the window: with a
                    // 1920-pixel work area, cursor X 960 and ActualWidth 800, Left = 960 - 800 *
                    // 0.5 = 560, so the cursor sits at the window's middle.
                    Left = mousePosition.X - ActualWidth * (mousePosition.X / SystemParameters.WorkArea.Width);
                    Top = 0;
                    DragMove();
                }
            }
            else
            {
                DragMove();
            }
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
                // As in the profile window, the icon shows the action the next click will take.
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
