/*
 * Lets the user choose the interface language from a combo box, pre-selecting the saved culture
 * when the window opens. A user selection stores the culture from the item's TextBlock Tag. Apply
 * hands that culture to LanguageService, saves it to settings and offers to restart the
 * application.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using WMessage.Controls;
using WMessage.Services;

namespace WMessage.Views;

public partial class LanguageSettings : MetroWindow
{
  /// <summary>
  /// Stays null until the user changes the selection, so pressing Apply without a change does
  /// nothing.
  /// </summary>
  private string _selectedCulture;

  public LanguageSettings()
  {
    InitializeComponent();
    LoadCurrentLanguage();
  }

  private void LoadCurrentLanguage()
  {
    try
    {
      var savedLanguage = Properties.Settings.Default.Language;
      
      // The cast in foreach and the Children[1] index throw if the XAML items differ from this
      // layout; the catch below only logs it.
      foreach (ComboBoxItem item in LanguageComboBox.Items)
      {
        var textBlock = (item.Content as StackPanel)?.Children[1] as TextBlock;
        if (textBlock?.Tag?.ToString() == savedLanguage)
        {
          // The handler is detached while selecting, so the pre-selection does not count as a user
          // choice in _selectedCulture.
          LanguageComboBox.SelectionChanged -= LanguageComboBox_SelectionChanged;
          LanguageComboBox.SelectedItem = item;
          LanguageComboBox.SelectionChanged += LanguageComboBox_SelectionChanged;
          break;
        }
      }
    }
    catch (Exception ex)
    {
      Debug.WriteLine($"Dil yüklenirken hata: {ex.Message}");
    }
  }

  private void LanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
  {
    if (LanguageComboBox.SelectedItem is ComboBoxItem selectedItem)
    {
      var stackPanel = selectedItem.Content as StackPanel;
      var textBlock = stackPanel?.Children.OfType<TextBlock>().FirstOrDefault();
      
      // Items whose Tag is missing or empty leave the previous choice in place.
      if (textBlock?.Tag?.ToString() is string culture && !string.IsNullOrEmpty(culture))
      {
        _selectedCulture = culture;
      }
    }
  }

  private void BtnApply_Click(object sender, RoutedEventArgs e)
  {
    if (!string.IsNullOrEmpty(_selectedCulture))
    {
      ApplyLanguageChange(_selectedCulture);
    }
  }

  private void BtnCancel_Click(object sender, RoutedEventArgs e)
  {
    Close();
  }

  private void ApplyLanguageChange(string cultureName)
  {
    try
    {
      // Dili değiştir
      LanguageService.SetLanguage(cultureName);
      
      // Ayarı kaydet
      Properties.Settings.Default.Language = cultureName;
      // The culture is saved before asking about a restart, so it persists even if the user
      // declines.
      Properties.Settings.Default.Save();
      
      // Pencerenin görünür olduğundan emin ol
      if (!IsVisible)
      {
        Show();
      }
      
      // Dil dosyasından metinleri getir
      var result = CustomMessageBoxHelper.ShowQuestion(this, LanguageService.GetString("LanguageChange"), LanguageService.GetString("RestartRequired"));
      // On Yes, a new WMessage.exe instance is started from the base directory before this one
      // shuts down. If starting it throws, the catch reports the error and the current instance
      // keeps running.
      if (result == WMessage.Controls.DialogResult.Yes)
      {
        // Uygulamayı yeniden başlat
        var exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WMessage.exe");
        var startInfo = new ProcessStartInfo
        {
          FileName = exePath,
          UseShellExecute = true,
          WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
        };
        
        Process.Start(startInfo);
        Application.Current.Shutdown();
      }
    }
    catch (Exception ex)
    {
      Debug.WriteLine($"Dil değişikliği uygulanırken hata: {ex.Message}");
      CustomMessageBoxHelper.ShowError(this, "Hata", $"Uygulama yeniden başlatılamadı: {ex.Message}");
    }
  }
}
