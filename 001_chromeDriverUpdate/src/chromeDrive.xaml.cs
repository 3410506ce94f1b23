/*
 * Finds the installed Chrome version, asks the Chrome for Testing service which chromedriver
 * matches its build, downloads that zip and writes its chromedriver.exe next to the program. The
 * work starts when the window's Loaded event fires and runs as one async sequence in
 * GuncelleAsync, each step reporting text and a percentage through DurumGoster. The HttpClient and
 * the zip archive live only for that one run. Any exception from any step ends the run in the
 * catch block, which shows the message and leaves the window open.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace chromeDriverUpdate
{
    /// <summary>
    /// Puts the chromedriver.exe that the installed Chrome needs into this program's folder,
    /// replacing the old one, then closes.
    /// </summary>
    public partial class chromeDrive : Window
    {
        private const string SonSurumAdresi = "https://googlechromelabs.github.io/chrome-for-testing/LATEST_RELEASE_{0}";
        private const string IndirmeAdresi = "https://storage.googleapis.com/chrome-for-testing-public/{0}/win64/chromedriver-win64.zip";

        public chromeDrive()
        {
            InitializeComponent();
            Loaded += async (s, e) => await GuncelleAsync();
        }

        private async Task GuncelleAsync()
        {
            try
            {
                DurumGoster("Yüklü Chrome sürümü okunuyor...", 10);
                var chromeSurumu = string.Empty;
                WMessage.Tools.ChromeVersiyonKontrolEt(ref chromeSurumu);
                // The ref argument starts empty, so an empty result here means no version was
                // filled in.
                if (string.IsNullOrEmpty(chromeSurumu))
                    throw new InvalidOperationException("Yüklü Chrome bulunamadı.");

                // Chrome for Testing names the newest driver of a build by its first three parts,
                // e.g. 120.0.6099.109 gives 120.0.6099.
                var build = chromeSurumu.Substring(0, chromeSurumu.LastIndexOf('.'));
                DurumGoster($"Chrome {chromeSurumu} için chromedriver sürümü soruluyor...", 25);
                using var client = new HttpClient();
                // Trim removes surrounding whitespace, such as a trailing newline, so the version
                // fits cleanly into the download address.
                var driverSurumu = (await client.GetStringAsync(string.Format(SonSurumAdresi, build))).Trim();

                DurumGoster($"chromedriver {driverSurumu} indiriliyor...", 50);
                var zip = await client.GetByteArrayAsync(string.Format(IndirmeAdresi, driverSurumu));

                DurumGoster("chromedriver.exe değiştiriliyor...", 80);
                using var arsiv = new ZipArchive(new MemoryStream(zip));
                var driver = arsiv.Entries.FirstOrDefault(e => e.Name.Equals("chromedriver.exe", StringComparison.OrdinalIgnoreCase))
                             ?? throw new InvalidDataException("İndirilen dosyada chromedriver.exe yok.");
                // Passing true overwrites an existing chromedriver.exe in the program's base
                // folder instead of throwing.
                driver.ExtractToFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "chromedriver.exe"), true);

                DurumGoster($"chromedriver {driverSurumu} yüklendi.", 100);
                MessageBox.Show($"chromedriver {driverSurumu} sürümü yüklendi.", "Tamamlandı", MessageBoxButton.OK, MessageBoxImage.Information);
                // The window closes only on success; after an error it stays open with the message
                // shown.
                Close();
            }
            catch (Exception ex)
            {
                txtDurum.Text = $"Hata: {ex.Message}";
                MessageBox.Show($"chromedriver güncellenemedi: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Callers pass rising percentages 10, 25, 50, 80, 100 as the steps advance.
        /// </summary>
        private void DurumGoster(string durum, int yuzde)
        {
            txtDurum.Text = durum;
            prgDurum.Value = yuzde;
        }
    }
}
