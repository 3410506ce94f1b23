/*
 * Manages named browser profile folders kept under the user's local application data in
 * WMessage\ChromeProfiles, where each subfolder is one profile and the text file AktifProfil.txt
 * in the same directory holds the name of the active one. The constructor builds both paths, makes
 * sure the root exists and fills the list. Every add, delete or activate handler changes the disk
 * first, then calls ProfilleriYukle again, so the list and its selection are rebuilt from the
 * folders and that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using WMessage.Controls;

namespace WMessage.Views
{
    public partial class ProfilAyarlari : MetroWindow
    {
        /// <summary>
        /// Root folder whose direct subfolders are the profiles; it is created in the constructor
        /// so later directory calls find it.
        /// </summary>
        private readonly string profilesRoot;
        private readonly string aktifProfilPath;
        /// <summary>
        /// Profile names from the last reload; btnEkle_Click checks a new name against this list.
        /// </summary>
        private List<string> profiller = new List<string>();

        public ProfilAyarlari()
        {
            InitializeComponent();
            profilesRoot = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "WMessage", "ChromeProfiles");
            aktifProfilPath = Path.Combine(profilesRoot, "AktifProfil.txt");
            // CreateDirectory does not fail when the folder already exists, so opening the window
            // again works.
            Directory.CreateDirectory(profilesRoot);

            ProfilleriYukle();
        }

        private void ProfilleriYukle()
        {
            // Path.GetFileName keeps only the last path segment, so a folder
            // ...\ChromeProfiles\Work becomes Work, the same form that is written to
            // AktifProfil.txt and joined back onto profilesRoot.
            profiller = Directory.GetDirectories(profilesRoot)
                                 .Select(Path.GetFileName)
                                 .Where(x => x != null && x != "AktifProfil.txt")
                                 .ToList();
            lstProfiller.ItemsSource = profiller;
            // Selects the stored active name; when the file is missing (null) or names no listed
            // folder, no item matches and nothing is selected.
            lstProfiller.SelectedItem = AktifProfilAdiniGetir();
        }

        private void btnEkle_Click(object sender, RoutedEventArgs e)
        {
            // Trimming means " Work " is created and compared as Work.
            var yeniAd = txtProfilAdi.Text.Trim();
            if (string.IsNullOrWhiteSpace(yeniAd))
            {
                lblDurum.Text = "Profil adı boş olamaz.";
                return;
            }
            // The name is one folder under profilesRoot, so characters a file name cannot hold are
            // refused before CreateDirectory would throw.
            if (yeniAd.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                lblDurum.Text = "Profil adı geçersiz karakter içeriyor.";
                return;
            }
            // Windows folder names ignore letter case, so the check does too.
            if (profiller.Contains(yeniAd, StringComparer.OrdinalIgnoreCase))
            {
                lblDurum.Text = "Bu isimde bir profil zaten var.";
                return;
            }
            Directory.CreateDirectory(Path.Combine(profilesRoot, yeniAd));
            lblDurum.Text = $"'{yeniAd}' profili oluşturuldu.";
            txtProfilAdi.Text = string.Empty;
            // The reload re-reads the folders, so the new profile appears and the selection
            // returns to the active one.
            ProfilleriYukle();
        }

        private void btnSil_Click(object sender, RoutedEventArgs e)
        {
            if (lstProfiller.SelectedItem is string silinecek)
            {
                var onay = CustomMessageBoxHelper.ShowQuestion(this,
                    "Profil Sil",
                    $"'{silinecek}' profilini silmek istediğinize emin misiniz?");
                if (onay == WMessage.Controls.DialogResult.Yes)
                {
                    var path = Path.Combine(profilesRoot, silinecek);
                    try
                    {
                        // The recursive delete removes the profile folder with everything inside
                        // it; any failure lands in the catch below and leaves the list as it was.
                        Directory.Delete(path, true);
                        lblDurum.Text = $"'{silinecek}' profili silindi.";

                        // This check runs after the delete, so the active name is cleared only
                        // once the folder is gone; the file then holds an empty string, which
                        // AktifProfilAdiniGetir returns as "" rather than null.
                        if (AktifProfilAdiniGetir() == silinecek)
                            File.WriteAllText(aktifProfilPath, "");

                        ProfilleriYukle();
                    }
                    catch (Exception ex)
                    {
                        lblDurum.Text = $"Silme hatası: {ex.Message}";
                    }
                }
            }
            else
            {
                lblDurum.Text = "Lütfen silmek için bir profil seçin.";
            }
        }

        private void btnAktifYap_Click(object sender, RoutedEventArgs e)
        {
            if (lstProfiller.SelectedItem is string aktif)
            {
                // Overwrites the file with the bare name, and the reload then selects that name
                // again.
                File.WriteAllText(aktifProfilPath, aktif);
                lblDurum.Text = $"'{aktif}' aktif profil olarak ayarlandı.";
                ProfilleriYukle();
            }
            else
            {
                lblDurum.Text = "Lütfen aktif yapmak için bir profil seçin.";
            }
        }

        private string AktifProfilAdiniGetir()
        {
            // Trim drops surrounding whitespace such as a trailing newline, so the result compares
            // equal to a folder name.
            return File.Exists(aktifProfilPath) ? File.ReadAllText(aktifProfilPath).Trim() : null;
        }

        /// <summary>
        /// Only the left button starts DragMove, which moves the window while the button is held.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { if (e.ChangedButton == MouseButton.Left) DragMove(); }
        private void MinimizeButton_Click(object sender, RoutedEventArgs e) { WindowState = WindowState.Minimized; }
        private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
                // The icon shows what the next click will do: maximize while the window is normal,
                // restore while it is maximized.
                MaximizeIcon.Kind = PackIconMaterialKind.WindowMaximize;
            }
            else
            {
                WindowState = WindowState.Maximized;
                MaximizeIcon.Kind = PackIconMaterialKind.WindowRestore;
            }
        }
        private void AnaEkran_OnClosed(object sender, RoutedEventArgs e) { Close(); }
    }
}
