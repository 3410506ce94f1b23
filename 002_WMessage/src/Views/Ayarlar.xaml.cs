/*
 * Drives the settings window, which shows the current licence and lets the user reset the delivery
 * report table, open other settings windows and open help. The constructor first runs
 * LicenseService.Check through LoadLicenseInfo, then fills every label through UpdateUILanguage.
 * UpdateUILanguage runs again on each LanguageChanged event. Because it ends by calling
 * UpdateLicenseDisplay, the licence texts, whose wording also comes from LanguageService, change
 * language along with the labels. The window draws its own title bar, so dragging, minimising and
 * maximising are handled by the TitleBar Events handlers, and the Z key toggles the help flyout.
 */
using System;
using System.Diagnostics;
using Microsoft.Data.Sqlite;
using System.Windows;
using System.Windows.Input;
using LogicNP.CryptoLicensing;
using MahApps.Metro.Controls;
using WMessage.Controls;
using WMessage.Models;
using WMessage.Services;

namespace WMessage.Views
{
    public partial class Ayarlar
    {
        private readonly SqliteConnection _connection;
        public Ayarlar()
        {
            InitializeComponent();
            _connection = new SqliteConnection("Data Source=rapor.db");
            // The handler is kept in a local so that the same delegate instance can later be
            // removed from the static event; a second lambda would not match it.
            EventHandler dilDegisti = (s, e) => UpdateUILanguage();
            LanguageService.LanguageChanged += dilDegisti;
            // The static event would keep the closed window alive, so the handler leaves with it.
            Closed += (s, e) => LanguageService.LanguageChanged -= dilDegisti;
            // Check runs before the first display so that CurrentLicense is loaded. If Check
            // throws, an error box is shown, and the later display call inside UpdateUILanguage
            // fails quietly into its own catch.
            LoadLicenseInfo();
            UpdateUILanguage();
        }

        private void AnaEkran_OnClosed(object sender, EventArgs e)
        {
            Close();
        }

        private void UpdateUILanguage()
        {
            try
            {
                Title = LanguageService.GetString("SettingsTitle");
                txBlockWhatsapp.Text = LanguageService.GetString("WhatsAppSettingsButton");
                txBlockRapor.Text = LanguageService.GetString("ResetReportsButton");
                txBlockYoutube.Text = LanguageService.GetString("YouTubeHelpButton");
                txBlockDil.Text = LanguageService.GetString("LanguageSettingsButton");
                
                txBlockLisansTip.Text = LanguageService.GetString("LicenseTypeLabel");
                txBlockBaslamaTarihi.Text = LanguageService.GetString("StartDateLabel");
                txBlockBitisTarihi.Text = LanguageService.GetString("EndDateLabel");
                txBlockKalanGun.Text = LanguageService.GetString("RemainingLabel");
                TxBlockHelpBaslik.Text = LanguageService.GetString("SettingsHelpTitle");
                txBlockSureUzat.Text = LanguageService.GetString("ExtendLicenseButton");
                txBlockHizliAyar.Text = LanguageService.GetString("QuickSettingsTitle");
                txBlockYardim.Text = LanguageService.GetString("SettingsHelpText");
                
                // The licence lines contain localized words and format strings, so they are
                // rebuilt here rather than only at load.
                UpdateLicenseDisplay();
            }
            catch (Exception ex)
            {
                // A failure only reaches the debug output, so any labels set before the failing
                // call keep their new text and the rest keep the old text.
                Debug.WriteLine($"UI dili güncellenirken hata: {ex.Message}");
            }
        }

        private void LoadLicenseInfo()
        {
            try
            {
                LicenseService.Check();
                UpdateLicenseDisplay();
            }
            catch (Exception)
            {
                CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), LanguageService.GetString("LicenseLoadError"));
            }
        }
        
        /// <summary>
        /// Credit-based licences show the credit count and time-based ones show the remaining days.
        /// Each value fills the placeholder of the localized format, so a licence with Credit 250
        /// puts 250 where that format's {0} sits.
        /// </summary>
        private void UpdateLicenseDisplay()
        {
            License license = LicenseService.CurrentLicense;
            txBlockName.Text = $"{license.Name} {license.Surname}";
            txBlockRegister.Text = license.LicenseType;
            txBlockLisanstipiCevap.Text = license.CreditsEnable 
                ? LanguageService.GetString("CreditBasedLicense") 
                : LanguageService.GetString("TimeBasedLicense");
            // ToLongDateString follows the thread's current culture, not the language chosen in
            // LanguageService.
            txBlockBaslamaTarihiCevap.Text = license.StartDate.ToLongDateString();
            txBlockBitisTarihiCevap.Text = license.EndDate.ToLongDateString();
            txBlockKalanGunCevap.Text = license.CreditsEnable 
                ? string.Format(LanguageService.GetString("RemainingMessages"), license.Credit) 
                : string.Format(LanguageService.GetString("RemainingDays"), license.ReamingDay);
        }

        private void BtnWhatsAppAyarlari_Click(object sender, RoutedEventArgs e)
        {
            // Opened without an owner and not modal, so it can stay open after this window closes.
            mesajGondermeAyarlari whatsappAyarlari = new mesajGondermeAyarlari();
            whatsappAyarlari.Show();
        }

        private void BtnRaporSifirla_Click(object sender, RoutedEventArgs e)
        {
            var result = CustomMessageBoxHelper.ShowQuestion(this, LanguageService.GetString("Confirmation"), LanguageService.GetString("ResetReportsConfirmation"));
            
            // Nothing is deleted unless the user answers Yes.
            if (result == WMessage.Controls.DialogResult.Yes)
            {
                try
                {
                    // A fresh connection is opened for each reset and disposed when the block
                    // ends.
                    using (var connection = new SqliteConnection("Data Source=rapor.db"))
                    {
                        connection.Open();
                        using (var transaction = connection.BeginTransaction())
                        {
                            try
                            {
                                // Removing the durumRapor row from SQLite's AUTOINCREMENT counter
                                // table makes new report ids start again from 1. Both deletes
                                // share one transaction, so the counter and the rows are cleared
                                // together or not at all.
                                using (var cmd = new SqliteCommand("delete from sqlite_sequence where name='durumRapor'", connection, transaction))
                                using (var cmd2 = new SqliteCommand("delete from durumRapor", connection, transaction))
                                {
                                    cmd.ExecuteNonQuery();
                                    cmd2.ExecuteNonQuery();
                                }
                                
                                transaction.Commit();
                                CustomMessageBoxHelper.ShowInfo(this, LanguageService.GetString("Information"), LanguageService.GetString("ReportsResetSuccess"));
                            }
                            catch
                            {
                                // After the rollback the exception is rethrown, so the outer catch
                                // shows its message in the DatabaseError text.
                                transaction.Rollback();
                                throw;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), string.Format(LanguageService.GetString("DatabaseError"), ex.Message));
                }
            }
        }

        private void BtnYoutubeYardim_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path is built from the application's base directory rather than the working
                // directory. A missing file makes Process.Start throw, and the error box reports
                // it.
                Process.Start(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Helpers.exe"));
            }
            catch (Exception ex)
            {
                CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), string.Format(LanguageService.GetString("HelpFileError"), ex.Message));
            }
        }
        
        private void BtnProfilAyarlari_Click(object sender, RoutedEventArgs e)
        {
            ProfilAyarlari profilAyarlari = new ProfilAyarlari();
            // With an owner set, the modal profile window stays above this one and blocks it until
            // it closes.
            profilAyarlari.Owner = this;
            profilAyarlari.ShowDialog();
        }
        
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute is needed so that the shell opens the web address in the default
            // browser instead of trying to run it as a program.
            Process.Start(new ProcessStartInfo("https://www.vendor-site.example/WMessage") { UseShellExecute = true });
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first. Handled then stops the key from routing further only in
            // the two cases below.
            base.OnKeyDown(e);

            // Z tuşu ile helpFlyout'u toggle et
            if (e.Key == Key.Z)
            {
                helpFlyout.IsOpen = !helpFlyout.IsOpen;
                e.Handled = true;
            }
            // Enter tuşu ile helpFlyout'u kapat
            else if (e.Key == Key.Enter && helpFlyout.IsOpen)
            {
                helpFlyout.IsOpen = false;
                e.Handled = true;
            }
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            helpFlyout.IsOpen = !helpFlyout.IsOpen;
        }
        
        private void BtnDilAyarlari_Click(object sender, RoutedEventArgs e)
        {
            var languageSettings = new LanguageSettings
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            languageSettings.ShowDialog();
        }
        
        #region TitleBar Events
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles maximise and skips the drag logic.
            if (e.ClickCount == 2)
            {
                MaximizeRestoreButton_Click(sender, e);
                return;
            }

            if (WindowState == WindowState.Maximized)
            {
                // The point is converted to screen coordinates, so the 30-unit limit means the top
                // band of the screen. When the window is maximised, presses lower than that do
                // nothing.
                Point relativeMousePosition = PointToScreen(e.GetPosition(this));
                if (relativeMousePosition.Y < 30)
                {
                    this.WindowState = WindowState.Normal;
                    MaximizeIcon.Kind = MahApps.Metro.IconPacks.PackIconMaterialKind.WindowMaximize;
                    // Keeps the cursor at the same relative spot across the restored width. For
                    // example, with X 960 on a 1920-wide work area and an 800-wide window, Left =
                    // 960 - 800 * 960 / 1920 = 560, so the cursor ends up over the window's
                    // middle.
                    Left = relativeMousePosition.X - (ActualWidth * relativeMousePosition.X / SystemParameters.WorkArea.Width);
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

        /// <summary>
        /// The icon shows the action the next click will take: restore while maximised, maximise
        /// otherwise.
        /// </summary>
        private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
                MaximizeIcon.Kind = MahApps.Metro.IconPacks.PackIconMaterialKind.WindowMaximize;
            }
            else
            {
                WindowState = WindowState.Maximized;
                MaximizeIcon.Kind = MahApps.Metro.IconPacks.PackIconMaterialKind.WindowRestore;
            }
        }
        #endregion
    }
}
