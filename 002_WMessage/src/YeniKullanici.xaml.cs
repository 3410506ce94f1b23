/*
 * Registration window that collects name, surname, email and a password typed twice, then passes
 * them to LicenseService.RegisterAsync. Like the password-reset window, it re-reads its texts on
 * each LanguageService.LanguageChanged event and unsubscribes when closed. The three text boxes
 * show grey placeholders that a click, or Tab from the previous box, clears; a language switch
 * replaces a placeholder only while the box still shows it or is empty. The email format is
 * checked when the box loses focus and again on register, and two icons beside the repeat password
 * box show whether the passwords match.
 */
using System;
using System.Windows;
using System.Windows.Controls;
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
    /// Interaction logic for YeniKullanici.xaml
    /// </summary>
    public partial class YeniKullanici : MetroWindow
    {
        // Placeholder rengi tanımlaması
        private readonly System.Drawing.Color _placeholderColor = System.Drawing.ColorTranslator.FromHtml("#FFCAC7C7");
        // The placeholders last put in the boxes, in whichever language was active then.
        private string _namePlaceholder, _surnamePlaceholder, _emailPlaceholder;

        public YeniKullanici()
        {
            InitializeComponent();
            
            // Dil değişikliği olayına abone ol
            EventHandler dilDegisti = (s, e) => UpdateUILanguage();
            LanguageService.LanguageChanged += dilDegisti;
            // The static event would keep the closed window alive, so the handler leaves with it.
            Closed += (s, e) => LanguageService.LanguageChanged -= dilDegisti;
            // UpdateUILanguage runs before InitializePlaceholders, so an empty box has its
            // placeholder recorded in the matching field before InitializePlaceholders writes the
            // same text and greys it.
            UpdateUILanguage();
            InitializePlaceholders();
        }

        /// <summary>
        /// UI'daki metinleri mevcut dile göre günceller
        /// </summary>
        private void UpdateUILanguage()
        {
            // An exception here is only logged to debug output; controls set before it keep the
            // new language and the rest keep the old one.
            try
            {
                // Sayfa başlığını güncelle
                txBolckYeni.Text = LanguageService.GetString("NewUserTitle");
                
                // Butonları güncelle
                btnRegister.Content = LanguageService.GetString("RegisterButton");
                btnCancel.Content = LanguageService.GetString("CancelButton");
                
                // Placeholder metinlerini güncelle
                UpdatePlaceholderTexts();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("UI dili güncellenirken hata: " + ex.Message);
            }
        }

        /// <summary>
        /// Each box gets its own SolidColorBrush built from the ARGB channels of the System.Drawing
        /// color, alpha included.
        /// </summary>
        private void InitializePlaceholders()
        {
            // Metinler gösterilsin
            txtName.Text = LanguageService.GetString("NamePlaceholder");
            txtSurname.Text = LanguageService.GetString("SurnamePlaceholder");
            txtEmail.Text = LanguageService.GetString("EmailPlaceholder");

            // Renk ayarları (opaklık dahil)
            txtName.Foreground = new SolidColorBrush(Color.FromArgb(
                _placeholderColor.A,
                _placeholderColor.R,
                _placeholderColor.G,
                _placeholderColor.B));

            txtSurname.Foreground = new SolidColorBrush(Color.FromArgb(
                _placeholderColor.A,
                _placeholderColor.R,
                _placeholderColor.G,
                _placeholderColor.B));

            txtEmail.Foreground = new SolidColorBrush(Color.FromArgb(
                _placeholderColor.A,
                _placeholderColor.R,
                _placeholderColor.G,
                _placeholderColor.B));
        }

        private void UpdatePlaceholderTexts()
        {
            // Each box keeps user text. Only an empty box or the placeholder it last got gets the
            // placeholder of the current language.
            if (txtName.Text == _namePlaceholder || string.IsNullOrEmpty(txtName.Text))
                txtName.Text = _namePlaceholder = LanguageService.GetString("NamePlaceholder");
                
            // Each box is checked on its own, so typed text in one box does not stop the others'
            // placeholders from being replaced.
            if (txtSurname.Text == _surnamePlaceholder || string.IsNullOrEmpty(txtSurname.Text))
                txtSurname.Text = _surnamePlaceholder = LanguageService.GetString("SurnamePlaceholder");
                
            if (txtEmail.Text == _emailPlaceholder || string.IsNullOrEmpty(txtEmail.Text))
                txtEmail.Text = _emailPlaceholder = LanguageService.GetString("EmailPlaceholder");
        }

        private bool IsValidEmail(string email)
        {
            // Basit e-posta formatı doğrulama
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, matching passwords first and then email format, and only
        /// the first failing check is reported; RegisterAsync is called only when both pass.
        /// </summary>
        private async void btnKayit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Şifreler eşleşiyorsa kayıt olmaya devam et
                if (txtSifre.Password == txtSifre2.Password)
                {
                    // E-posta formatı kontrolü
                    if (IsValidEmail(txtEmail.Text))
                    {
                        // RegisterAsync shows its own error and gives false; the window then stays
                        // open with the entered data. After a successful registration it closes,
                        // which also ends its language handler.
                        if (await LicenseService.RegisterAsync(txtEmail.Text, txtSifre.Password, txtName.Text, txtSurname.Text))
                            Close();
                    }
                    else
                    {
                        CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), LanguageService.GetString("InvalidEmailError"));
                    }
                }
                else
                {
                    CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), LanguageService.GetString("PasswordMismatchError"));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks or from RegisterAsync is logged and reported with
                // the generic registration error, and the window stays open with its data.
                System.Diagnostics.Debug.WriteLine("Kayıt işlemi sırasında hata: " + ex.Message);
                CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), LanguageService.GetString("RegistrationError"));
            }
        }

        /// <summary>
        /// Worked case: first box "abc", repeat "ab" means no match with a non-empty repeat, so the
        /// cancel icon shows and the OK icon hides; with both boxes empty neither shows, because a
        /// match also needs a non-empty password.
        /// </summary>
        private void txtSifre2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Şifre doğrulama için görsel kontrol
            bool sifreEslesiyor = txtSifre.Password == txtSifre2.Password && !string.IsNullOrEmpty(txtSifre.Password);
            // Hidden rather than Collapsed keeps the icons' layout space, so the form does not
            // shift as they toggle.
            imgOk.Visibility = sifreEslesiyor ? Visibility.Visible : Visibility.Hidden;
            imgCancel.Visibility = !string.IsNullOrEmpty(txtSifre2.Password) && !sifreEslesiyor ? Visibility.Visible : Visibility.Hidden;
        }

        private void txtName_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleTextBoxFocus(txtName, LanguageService.GetString("NamePlaceholder"));
        }

        private void txtSurname_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleTextBoxFocus(txtSurname, LanguageService.GetString("SurnamePlaceholder"));
        }

        private void txtEmail_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleTextBoxFocus(txtEmail, LanguageService.GetString("EmailPlaceholder"));
        }

        /// <summary>
        /// Callers read the placeholder from LanguageService at call time, so only the
        /// current-language placeholder is cleared and any other text stays; clearing also turns
        /// the text black to mark it as user input.
        /// </summary>
        private void HandleTextBoxFocus(TextBox textBox, string placeholder)
        {
            if (textBox.Text == placeholder)
            {
                textBox.Text = string.Empty;
                textBox.Foreground = Brushes.Black;
            }
        }

        /// <summary>
        /// Tab in the name box clears the surname box's placeholder as its click handler would,
        /// since a keyboard focus change does not raise that mouse handler.
        /// </summary>
        private void txtName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab tuşu ile sonraki alana geçiş
            if (e.Key == Key.Tab)
                HandleTextBoxFocus(txtSurname, LanguageService.GetString("SurnamePlaceholder"));
        }

        /// <summary>
        /// Same step one box further: Tab here clears the email placeholder.
        /// </summary>
        private void txtSurname_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab tuşu ile sonraki alana geçiş
            if (e.Key == Key.Tab)
                HandleTextBoxFocus(txtEmail, LanguageService.GetString("EmailPlaceholder"));
        }
        
        /// <summary>
        /// Only real user text is checked: an empty box or the current placeholder is skipped. The
        /// invalid text stays in the box, and btnKayit_Click checks the format again before
        /// registering.
        /// </summary>
        private void txtEmail_LostFocus(object sender, RoutedEventArgs e)
        {
            // E-posta boş değilse ve formatı yanlışsa uyarı göster
            if (!string.IsNullOrEmpty(txtEmail.Text) && 
                txtEmail.Text != LanguageService.GetString("EmailPlaceholder") && 
                !IsValidEmail(txtEmail.Text))
            {
                CustomMessageBoxHelper.ShowError(this, LanguageService.GetString("Error"), LanguageService.GetString("InvalidEmailError"));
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
            // Close also raises Closed, which removes the language handler subscribed in the
            // constructor.
            this.Close();
        }
    }
}
