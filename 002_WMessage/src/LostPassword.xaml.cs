/*
 * Window where a user enters an email address to ask for a password reset. The constructor builds
 * the UI, subscribes to the static LanguageService.LanguageChanged event so the labels, buttons
 * and placeholder are re-read on every language switch, and drops that subscription when the
 * window closes. The email box starts with a grey placeholder that a click clears; the send button
 * treats that placeholder as no entry, calls LicenseService.ForgotPassword and closes once it
 * completes. The help link opens a prefilled WhatsApp chat, and the remaining handlers move,
 * minimize, maximize and close the window.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using WMessage.Controls;
using WMessage.Properties;
using WMessage.Services;

namespace WMessage
{
    /// <summary>
    /// LostPassword.xaml etkileşim mantığı
    /// </summary>
    public partial class LostPassword : MetroWindow
    {
        // Placeholder rengi tanımlaması
        private readonly System.Drawing.Color _placeholderColor = System.Drawing.ColorTranslator.FromHtml("#FFCAC7C7");
        // The placeholder last put in the box, in whichever language was active then.
        private string _emailPlaceholder;

        public LostPassword()
        {
            InitializeComponent();
            
            // Dil değişikliği olayına abone ol
            EventHandler dilDegisti = (s, e) => UpdateUILanguage();
            LanguageService.LanguageChanged += dilDegisti;
            // The static event would keep the closed window alive, so the handler leaves with it.
            Closed += (s, e) => LanguageService.LanguageChanged -= dilDegisti;
            // UpdateUILanguage runs first, so if the box is empty at this point its placeholder is
            // recorded in _emailPlaceholder; InitializePlaceholders then writes the same text into
            // the box and makes it grey.
            UpdateUILanguage();
            InitializePlaceholders();
        }

        /// <summary>
        /// UI'daki metinleri mevcut dile göre günceller
        /// </summary>
        private void UpdateUILanguage()
        {
            // Any exception while setting the texts is only written to debug output, so a language
            // switch does not bring the window down; texts set before the failure keep the new
            // language.
            try
            {
                // Sayfa başlığını güncelle
                txBlockLostPassword.Text = LanguageService.GetString("ForgotPasswordTitle");
                txBlockPasswordInfo.Text = LanguageService.GetString("ResetPasswordEmailInfo");
                txBlockHelp.Text = LanguageService.GetString("NeedHelpTitle");
                
                // Hyperlink içeriğini güncelle
                hypContact.Inlines.Clear();
                // Inlines is cleared first so each language switch replaces the link text instead
                // of appending another run.
                hypContact.Inlines.Add(LanguageService.GetString("ContactUsButton"));
                
                // Butonları güncelle
                btnSend.Content = LanguageService.GetString("SendButton");
                btnCancel.Content = LanguageService.GetString("CancelButton");
                
                // Placeholder metinlerini güncelle
                UpdatePlaceholderText();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("UI dili güncellenirken hata: " + ex.Message);
            }
        }

        /// <summary>
        /// Color.FromArgb copies all four channels of the System.Drawing color into a WPF color, so
        /// the placeholder's alpha is kept along with its RGB values.
        /// </summary>
        private void InitializePlaceholders()
        {
            // Metinler gösterilsin
            txtEmail.Text = LanguageService.GetString("EmailPlaceholder");

            // Renk ayarları (opaklık dahil)
            txtEmail.Foreground = new SolidColorBrush(Color.FromArgb(
                _placeholderColor.A,
                _placeholderColor.R,
                _placeholderColor.G,
                _placeholderColor.B));
        }

        private void UpdatePlaceholderText()
        {
            // Typed text is kept. Only an empty box or the placeholder it last got is replaced
            // with the placeholder of the current language.
            if (txtEmail.Text == _emailPlaceholder || string.IsNullOrEmpty(txtEmail.Text))
                txtEmail.Text = _emailPlaceholder = LanguageService.GetString("EmailPlaceholder");
        }

        private async void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // The entry counts as missing when it is blank or still equals the placeholder of the
            // current language; either case shows a warning and returns before any request is
            // made.
            try
            {
                // E-posta adresinin doldurulduğunu kontrol et
                if (string.IsNullOrWhiteSpace(txtEmail.Text) || txtEmail.Text == LanguageService.GetString("EmailPlaceholder"))
                {
                    CustomMessageBoxHelper.ShowWarning(this, LanguageService.GetString("Warning"), LanguageService.GetString("EmailRequired"));
                    return;
                }

                // Close runs only after ForgotPassword completes without throwing; an exception
                // skips Close, the catch shows the generic reset error, and the typed address
                // stays in the box.
                await LicenseService.ForgotPassword(txtEmail.Text);
                Close();
            }
            catch (Exception)
            {
                CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), LanguageService.GetString("PasswordResetError"));
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, which also removes the language handler added in the
            // constructor.
            Close();
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            // The localized template gets Settings.Default.eposta as its {0} argument, and
            // Uri.EscapeDataString percent-encodes the result so spaces and symbols survive in the
            // text query parameter.
            try
            {
                // WhatsApp mesajını çok dilli değiştir
                string message = string.Format(LanguageService.GetString("WhatsAppHelpMessage"), Settings.Default.eposta);
                var query = "https://api.whatsapp.com/send/?phone=900000000000&text="+ Uri.EscapeDataString(message);
                // UseShellExecute hands the URL to the operating system's default handler; without
                // it Process.Start on .NET Core would try to run the URL as an executable.
                var sInfo = new ProcessStartInfo(query)
                {
                    UseShellExecute = true,
                };
                Process.Start(sInfo);
            }
            catch (Exception exception)
            {
                // The exception is written to the console and then rethrown unchanged, so it
                // leaves this click handler.
                Console.WriteLine(exception);
                throw;
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Holding the left button on the border drags the window; other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            // The icon always shows what the next click will do: restore while maximized, maximize
            // otherwise.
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

        private void AnaEkran_OnClosed(object? sender, RoutedEventArgs e)
        {
            // Close also raises Closed, which unsubscribes the language handler.
            this.Close();
        }

        private void txtEmail_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the current-language placeholder is cleared, and the text turns black so typed
            // input differs from the grey placeholder; any other content is left untouched.
            if (txtEmail.Text == LanguageService.GetString("EmailPlaceholder"))
            {
                txtEmail.Text = string.Empty;
                txtEmail.Foreground = Brushes.Black;
            }
        }
    }
}
