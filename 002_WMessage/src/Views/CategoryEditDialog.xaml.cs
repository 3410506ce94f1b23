/*
 * Dialog that adds a template category, or edits one that is passed in, and writes it to ayar.db
 * through TemplateService. A null argument puts it in add mode with a "Kaydet" button. A given
 * category fills the name and description fields and switches the titles to edit mode. Saving
 * needs a non-blank name, then calls SaveCategoryAsync or UpdateCategoryAsync. It then sets
 * DialogResult to true, which closes the dialog and tells the caller of ShowDialog that it was
 * saved; Cancel sets false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.IconPacks;
using Microsoft.Data.Sqlite;
using MahApps.Metro.Controls;
using WMessage.Utilities;

namespace WMessage.Views
{
    public partial class CategoryEditDialog : MetroWindow
    {
        /// <summary>
        /// Null in add mode. The same object is updated in edit mode.
        /// </summary>
        private readonly TemplateCategory _category;

        public CategoryEditDialog(TemplateCategory category = null)
        {
            InitializeComponent();
            _category = category;
            
            if (category != null)
            {
                Title = "Kategori Düzenle";
                txblockBaslik.Text = "Kategori Düzenle";
                // The button's text is changed only when btnSave exists.
                if (btnSave != null)
                {
                    btnSave.Content = "Güncelle";
                }
                LoadCategory();
            }
            else
            {
                Title = "Kategori Ekle";
                txblockBaslik.Text = "Kategori Ekle";
                if (btnSave != null)
                {
                    btnSave.Content = "Kaydet";
                }
            }
        }

        private void LoadCategory()
        {
            txtCategoryName.Text = _category.Name;
            txtDescription.Text = _category.Description;
        }

        private async void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A name made only of spaces counts as missing, and nothing is written to the
                // database.
                if (string.IsNullOrWhiteSpace(txtCategoryName.Text))
                {
                    MessageBox.Show("Lütfen kategori adını giriniz.", "Uyarı", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // In edit mode the caller's own object gets the new values in place, before the
                // database call runs.
                var category = _category ?? new TemplateCategory();
                category.Name = txtCategoryName.Text;
                category.Description = txtDescription.Text;

                // The connection is disposed only after the awaited save or update has finished.
                using (var connection = new SqliteConnection("Data Source=ayar.db"))
                {
                    var service = new TemplateService(connection);
                    if (_category == null)
                    {
                        await service.SaveCategoryAsync(category);
                    }
                    else
                    {
                        await service.UpdateCategoryAsync(category);
                    }
                    // Setting DialogResult closes a window opened with ShowDialog. Any exception
                    // here or in the service lands in the catch below, and the dialog stays open.
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Kategori kaydedilirken hata oluştu: " + ex.Message, "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #region TitleBar Events
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only for the left button.
            if (e.ChangedButton == MouseButton.Left) DragMove();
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
            this.Close();
        }
        #endregion
    }
}
