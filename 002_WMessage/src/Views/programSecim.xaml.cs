/*
 * Shows a welcome line built from the current license, fixed announcement texts and a rotating
 * feature label, and sends the user on to the WhatsApp or SMS screen. The constructor fills the
 * texts, builds the greeting and starts a background loop that calls kayan every 17 seconds. That
 * loop and kayan share the duyuruSirasi counter. A language change rebuilds the greeting.
 */
using System;
using System.Diagnostics;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using System.Threading;
using System.Windows.Threading;
using WMessage.Services;
using WMessage.Models.Settings;

namespace WMessage.Views
{
    /// <summary>
    /// programSecim.xaml etkileşim mantığı
    /// </summary>
    public partial class programSecim : MetroWindow
    {
        public string veri = "aa";
        public int duyuruSirasi = 0;
        public programSecim()
        {
            InitializeComponent();
            // The rotating label needs no handler here, because kayan looks up its text again on
            // every pass.
            LanguageService.LanguageChanged += (s, e) => UpdateUILanguage();
            LicenseService.Check();
            txtDuyuru.Text = DuyuruAyar.YeniDuyuru;
            txtAyet.Text = DuyuruAyar.BirAyet;
            txtHadis.Text = DuyuruAyar.BirHadis;
            txtGununSozu.Text = DuyuruAyar.GununSozu;
            // girisBilgileri reads LicenseService.CurrentLicense, so it runs after the Check call
            // above.
            girisBilgileri();
            DispatcherTimer tm = new DispatcherTimer();
            tm.Interval = TimeSpan.FromSeconds(16); // Burada tick aralığını belirliyoruz.
            tm.Tick += Tm_Tick;
            
            Thread someThread = new Thread(() => {
                while (true)
                {
                    // The first call happens at once, so the label is filled before the first
                    // 17-second pause.
                    kayan();
                    Thread.Sleep(17000); // 17 saniye bekle
                }
            });
            // A background thread, so the loop does not keep the process alive once the windows close.
            someThread.IsBackground = true;
            someThread.Start();

        }
        private void Tm_Tick(object sender, EventArgs e)
        {
        }

        private void kayan()
        {
            
            // With an empty list duyuruSirasi is reset on every pass, so Duyuru1 is always shown.
            if (duyuruSirasi > LicenseService.liste.Count - 1)
            {
                duyuruSirasi = 0;
            }
            
            // kayan runs on the worker thread, so the label is set through the dispatcher. Invoke
            // blocks until the UI thread has applied the text.
            lblOzellik.Dispatcher.Invoke(() =>
            {
                // The key is built from a one-based index: with liste.Count of 3, the counter goes
                // 0, 1, 2, giving Duyuru1 to Duyuru3, and then wraps to 0.
                string duyuruStr = "Duyuru" + (duyuruSirasi + 1);
                lblOzellik.Text = LanguageService.GetString(duyuruStr);
            });

            // The counter is advanced only after the label has been updated, so the next pass
            // shows the next key.
            duyuruSirasi++;
        }

        private void girisBilgileri()
        {
            try
            {
                DateTime today = DateTime.Now;
                DateTime createdAt = LicenseService.CurrentLicense.CreatedAt;
                TimeSpan time = today - createdAt;
                // Days counts only whole elapsed days, and gun makes the first day number 1. A
                // license created 2.5 days ago gives Days 2 and gun 3.
                int gun = time.Days + 1;
                // Less than 24 hours since CreatedAt gives the first-day message, which takes only
                // the name and surname.
                if (time.Days.ToString() == "0")
                {
                    this.lblHitap.Text = string.Format(LanguageService.GetString("WelcomeMessageFirstDay"), LicenseService.CurrentLicense!.Name, LicenseService.CurrentLicense.Surname);
                }
                else
                {
                    lblHitap.Text = string.Format(LanguageService.GetString("WelcomeMessageWithDays"),
                        LicenseService.CurrentLicense!.Name,
                        LicenseService.CurrentLicense.Surname,
                        gun,
                        LicenseService.CurrentLicense.ReamingDay);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing license, leaves lblHitap as it was and only
                // writes debug output.
                Debug.WriteLine("Karşılama mesajı oluşturulurken hata: " + ex.Message);
            }
        }
        
        private void btnWhatsapp_Click(object sender, RoutedEventArgs e)
        {
            AnaEkran main = new AnaEkran();
            main.Show();
            // The window is hidden, not closed, so it stays alive behind the opened screen.
            this.Hide();

        }

        private void btnSms_Click(object sender, RoutedEventArgs e)
        {
            // Without the add-on, the message is shown, an info file is written from the saved
            // e-mail and password, and the SMS screen is not opened.
            if (LicenseService.CurrentLicense!.AdditionStatus == false)
            {
                // Mesaj kutusunu göster
                WMessage.Controls.CustomMessageBoxHelper.ShowConfirmation(
                    this, 
                    "Uyarı", 
                    "Bu eklentiyi henüz satın almamışsınız. Satın almak için bizimle iletişime geçebilirsiniz.");
                LicenseService.CreateInfoFile(Properties.Settings.Default.eposta, Properties.Settings.Default.sifre);
                return;
            }
            
            Sms main = new Sms();
            main.Show();
            this.Hide();
        }
        
        /// <summary>
        /// UI'daki metinleri seçilen dile göre günceller
        /// </summary>
        private void UpdateUILanguage()
        {
            try
            {
                // Başlık ve diğer metinleri güncelle
                girisBilgileri();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("UI dili güncellenirken hata: " + ex.Message);
            }
        }
    }
}
