/*
 * Edits an existing message template, or creates one when the constructor gets null. Categories
 * are loaded asynchronously from ayar.db and the form fields are filled from the template. On
 * save, the name, content and category are validated in that order. A checked media file is then
 * copied into a sablon_medya folder beside the executable under a unique name. The template is
 * inserted or updated, and each comma- or semicolon-separated tag is saved and mapped to the
 * template's id. DialogResult reports success to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using WMessage.Utilities;

namespace WMessage.Views
{
    public partial class TemplateEditDialog : MetroWindow
    {
        /// <summary>
        /// Null means create mode. When it is set, BtnSave_Click writes the form values into this
        /// same object, so the caller's instance is changed even if a later database step fails.
        /// </summary>
        private readonly MessageTemplate _template;
        /// <summary>
        /// Set from the template, from the file dialog, or cleared to null when media is unchecked.
        /// </summary>
        private string _mediaPath;

        public TemplateEditDialog(MessageTemplate template = null)
        {
            InitializeComponent();
            _template = template;
            // LoadCategories is async void, so the constructor does not wait for it. LoadTemplate
            // runs before the categories arrive, which is why the category is selected inside
            // LoadCategories.
            LoadCategories();

            if (template != null)
            {
                LoadTemplate();
            }
        }

        private async void LoadCategories()
        {
            try
            {
                // A relative Data Source is resolved against the process's current directory. Each
                // load and each save opens its own connection.
                using var connection = new SqliteConnection("Data Source=ayar.db");
                var service = new TemplateService(connection);
                var categories = await service.GetCategoriesAsync();
                cmbCategory.ItemsSource = categories;

                if (_template != null)
                {
                    // If no category matches, FirstOrDefault yields null and nothing is selected,
                    // so saving will ask the user to pick one.
                    cmbCategory.SelectedItem = categories.FirstOrDefault(c => c.CategoryId == _template.CategoryId);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Kategoriler yüklenirken hata oluştu: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LoadTemplate()
        {
            txtTemplateName.Text = _template.Name;
            txtTemplateContent.Text = _template.Content;
            chkHasMedia.IsChecked = _template.HasMedia;
            chkIsFavorite.IsChecked = _template.IsFavorite;
            _mediaPath = _template.MediaPath;
            btnSelectMedia.IsEnabled = _template.HasMedia;

            // For example, tags "a" and "b" become "a, b", which the split in BtnSave_Click turns
            // back into the two names.
            if (_template.Tags != null && _template.Tags.Any())
            {
                txtTags.Text = string.Join(", ", _template.Tags.Select(t => t.Name));
            }
        }

        private void ChkHasMedia_Checked(object sender, RoutedEventArgs e)
        {
            btnSelectMedia.IsEnabled = true;
        }

        private void ChkHasMedia_Unchecked(object sender, RoutedEventArgs e)
        {
            btnSelectMedia.IsEnabled = false;
            // Unchecking discards the chosen file, so checking again requires picking it anew.
            _mediaPath = null;
        }

        private void BtnSelectMedia_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Tüm Desteklenen Dosyalar|*.jpg;*.jpeg;*.png;*.gif;*.mp4;*.pdf;*.doc;*.docx|" +
                        "Resim Dosyaları|*.jpg;*.jpeg;*.png;*.gif|" +
                        "Video Dosyaları|*.mp4|" +
                        "PDF Dosyaları|*.pdf|" +
                        "Word Dosyaları|*.doc;*.docx|" +
                        "Tüm Dosyalar|*.*"
            };

            // ShowDialog returns a nullable bool, and only true means a file was chosen.
            // Cancelling keeps the previous path.
            if (dialog.ShowDialog() == true)
            {
                _mediaPath = dialog.FileName;
            }
        }

        private async void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The first failing check shows a warning and returns before anything on the
                // template is changed.
                if (string.IsNullOrWhiteSpace(txtTemplateName.Text))
                {
                    MessageBox.Show("Lütfen şablon adını giriniz.", "Uyarı", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (string.IsNullOrWhiteSpace(txtTemplateContent.Text))
                {
                    MessageBox.Show("Lütfen şablon içeriğini giriniz.", "Uyarı", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (cmbCategory.SelectedItem == null)
                {
                    MessageBox.Show("Lütfen bir kategori seçiniz.", "Uyarı", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                var template = _template ?? new MessageTemplate();
                template.Name = txtTemplateName.Text;
                template.Content = txtTemplateContent.Text;
                template.CategoryId = ((TemplateCategory)cmbCategory.SelectedItem).CategoryId;
                template.HasMedia = chkHasMedia.IsChecked == true;
                // The file is copied only when media is checked and the path names an existing
                // file. Otherwise the path is stored unchanged, and it may be null.
                if (template.HasMedia && !string.IsNullOrEmpty(_mediaPath) && File.Exists(_mediaPath))
                {
                    // Medya klasörünü EXE'nin bulunduğu dizinde oluştur
                    string mediaFolder = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + "\\sablon_medya\\";
                    mediaFolder = Path.GetFullPath(mediaFolder);
                    
                    if (!Directory.Exists(mediaFolder))
                        Directory.CreateDirectory(mediaFolder);

                    // Dosya adını benzersiz yap
                    string ext = Path.GetExtension(_mediaPath);
                    // The name is a millisecond timestamp, an underscore, the first 8 characters
                    // of a new GUID, and the original extension. Because File.Copy is called with
                    // overwrite false, a name clash would throw into the catch below.
                    string uniqueName = $"{DateTime.Now:yyyyMMddHHmmssfff}_{Guid.NewGuid().ToString().Substring(0, 8)}{ext}";
                    string destPath = Path.Combine(mediaFolder, uniqueName);

                    // Eğer kaynak ve hedef farklıysa kopyala
                    if (!_mediaPath.Equals(destPath, StringComparison.OrdinalIgnoreCase))
                        File.Copy(_mediaPath, destPath, false);

                    // MediaPath'i EXE ile uygulama dizinine göre kaydet
                    template.MediaPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + "\\sablon_medya\\" + uniqueName;
                }
                else
                {
                    template.MediaPath = _mediaPath;
                }
                template.IsFavorite = chkIsFavorite.IsChecked == true;

                // For example, "a; b,,  ,c" splits into "a", " b", "  ", "c", which trim and
                // filter to "a", "b", "c". Duplicates are kept.
                var tagNames = txtTags.Text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                                         .Select(t => t.Trim())
                                         .Where(t => !string.IsNullOrWhiteSpace(t))
                                         .ToList();

                using var connection = new SqliteConnection("Data Source=ayar.db");
                var service = new TemplateService(connection);

                if (_template == null)
                {
                    // A new template takes its id from the insert, and the tag mappings below
                    // depend on that id.
                    template.TemplateId = await service.SaveTemplateAsync(template);
                }
                else
                {
                    await service.UpdateTemplateAsync(template);
                }

                if (tagNames.Any())
                {
                    foreach (var tagName in tagNames)
                    {
                        // Each tag name is saved first to get its id, then that id is linked to
                        // the template.
                        var tagId = await service.SaveTagAsync(tagName);
                        await service.SaveTemplateTagMappingAsync(template.TemplateId, tagId);
                    }
                }

                // Setting DialogResult closes a window shown with ShowDialog and returns this
                // value to the caller.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Şablon kaydedilirken hata oluştu: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The dialog closes with false, and the template is left untouched.
            DialogResult = false;
        }

        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                this.DragMove();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            // The icon is switched together with the window state so that it always offers the
            // opposite action.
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
