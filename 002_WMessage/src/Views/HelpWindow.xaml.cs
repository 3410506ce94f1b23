/*
 * Shows a help window that loads Markdown guides from a Documentation folder next to the
 * application, lists them in a fixed topic tree and renders the chosen one as styled HTML in the
 * embedded browser. The constructor fills _helpContent first, keyed as "prefix_filename", and then
 * builds the tree, whose item Tags must match those keys exactly. When the selection changes, the
 * Tag is looked up and converted through MarkdownSharp. A missing key or a failed conversion falls
 * back to a placeholder page. The remaining handlers drive the custom title bar: drag, minimize,
 * maximize/restore and close.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MarkdownSharp;

namespace WMessage.Views;

/// <summary>
/// HelpWindow.xaml etkileşim mantığı
/// </summary>
[SuppressMessage("Usage", "MA0048:Dosya türünüz ana tür adıyla eşleşmelidir", Justification = "<Beklemede>")]
public partial class HelpWindow : MetroWindow
{
  /// <summary>
  /// Maps "prefix_filename" keys to raw Markdown text. The default string comparer is
  /// case-sensitive, so "firstrun.md" would not match the Tag "Setup_FirstRun".
  /// </summary>
  private readonly System.Collections.Generic.Dictionary<string, string> _helpContent;
  /// <summary>
  /// One MarkdownSharp converter, reused for every topic the user selects.
  /// </summary>
  private readonly Markdown _markdown;

  public HelpWindow()
  {
    InitializeComponent();
    _helpContent = [];
    _markdown = new Markdown();
    // Content must be loaded before the tree exists, because selecting a tree item reads
    // _helpContent straight away.
    LoadHelpContents();
    InitializeTreeView();
  }

  private void LoadHelpContents()
  {
    try
    {
      var baseDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Documentation");
      // If the folder is missing, nothing is loaded, so every topic later shows the placeholder
      // page.
      if (!Directory.Exists(baseDir))
      {
        MessageBox.Show("Dokümantasyon klasörü bulunamadı.", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      // Kurulum bölümü
      LoadMarkdownFiles(baseDir, "UserGuide/Setup", "Setup");

      // Temel Kullanım bölümü
      LoadMarkdownFiles(baseDir, "UserGuide/BasicUsage", "BasicUsage");

      // İleri Seviye Özellikler bölümü
      LoadMarkdownFiles(baseDir, "UserGuide/AdvancedFeatures", "Advanced");

      // Sorun Giderme bölümü
      LoadMarkdownFiles(baseDir, "UserGuide/Troubleshooting", "Troubleshooting");

      // En İyi Pratikler bölümü
      LoadMarkdownFiles(baseDir, "UserGuide/BestPractices", "BestPractices");
    }
    catch (Exception ex)
    {
      // Any failure stops loading at that section, but keys already stored by earlier sections
      // stay usable.
      MessageBox.Show($"Yardım dosyaları yüklenirken hata oluştu: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
    }
  }

  /// <summary>
  /// Reads every .md file under baseDir/subFolder into _helpContent. For example,
  /// Documentation/UserGuide/Setup/FirstRun.md becomes the key "Setup_FirstRun".
  /// </summary>
  private void LoadMarkdownFiles(string baseDir, string subFolder, string prefix)
  {
    var folderPath = Path.Combine(baseDir, subFolder);
    if (!Directory.Exists(folderPath))
    {
      // A missing section folder is created empty and then skipped, so its topics show the
      // placeholder until files are added.
      Directory.CreateDirectory(folderPath);
      return;
    }

    // The search includes nested folders, but the key uses only the file name. Two files with the
    // same name in one section share a key, and the one read last wins.
    var files = Directory.GetFiles(folderPath, "*.md", SearchOption.AllDirectories);
    foreach (var file in files)
    {
      var fileName = Path.GetFileNameWithoutExtension(file);
      var key = $"{prefix}_{fileName}";
      // The indexer overwrites existing keys instead of throwing on duplicates.
      _helpContent[key] = File.ReadAllText(file);
    }
  }

  /// <summary>
  /// Builds a fixed five-section tree. Only leaf items carry a Tag. Each Tag has to equal the
  /// section prefix plus a file name without its extension, or that leaf shows the placeholder.
  /// </summary>
  private void InitializeTreeView()
  {
    var mainTreeViewItem = new TreeViewItem { Header = "Kullanıcı Kılavuzu" };

    // Kurulum bölümü
    var setupItem = new TreeViewItem { Header = "Kurulum" };
    setupItem.Items.Add(new TreeViewItem { Header = "Sistem Gereksinimleri", Tag = "Setup_SystemRequirements" });
    setupItem.Items.Add(new TreeViewItem { Header = "Kurulum Adımları", Tag = "Setup_InstallationSteps" });
    setupItem.Items.Add(new TreeViewItem { Header = "İlk Çalıştırma", Tag = "Setup_FirstRun" });
    setupItem.Items.Add(new TreeViewItem { Header = "Güncelleme", Tag = "Setup_Updates" });

    // Temel Kullanım bölümü
    var basicUsageItem = new TreeViewItem { Header = "Temel Kullanım" };
    basicUsageItem.Items.Add(new TreeViewItem { Header = "Ana Ekran", Tag = "BasicUsage_MainScreen" });
    basicUsageItem.Items.Add(new TreeViewItem { Header = "Mesaj Gönderme", Tag = "BasicUsage_MessageTemplates" });
    basicUsageItem.Items.Add(new TreeViewItem { Header = "Medya Gönderme", Tag = "BasicUsage_MediaAttachment" });
    basicUsageItem.Items.Add(new TreeViewItem { Header = "Numara Listesi Hazırlama", Tag = "BasicUsage_NumberListPreparation" });

    // İleri Seviye Özellikler bölümü
    var advancedItem = new TreeViewItem { Header = "İleri Seviye Özellikler" };
    // The "Advanced" prefix matches the one passed for the UserGuide/AdvancedFeatures folder in
    // LoadHelpContents, not the folder name.
    advancedItem.Items.Add(new TreeViewItem { Header = "Toplu Mesaj", Tag = "Advanced_BulkMessaging" });
    advancedItem.Items.Add(new TreeViewItem { Header = "Özel Mesaj Formatları", Tag = "Advanced_CustomMessageFormats" });
    advancedItem.Items.Add(new TreeViewItem { Header = "Veritabanı Yönetimi", Tag = "Advanced_DatabaseManagement" });
    advancedItem.Items.Add(new TreeViewItem { Header = "Raporlama", Tag = "Advanced_Reporting" });

    // Sorun Giderme bölümü
    var troubleshootingItem = new TreeViewItem { Header = "Sorun Giderme" };
    troubleshootingItem.Items.Add(new TreeViewItem { Header = "Sık Karşılaşılan Sorunlar", Tag = "Troubleshooting_CommonErrors" });
    troubleshootingItem.Items.Add(new TreeViewItem { Header = "Hata Kodları Rehberi", Tag = "Troubleshooting_ErrorCodeGuide" });
    troubleshootingItem.Items.Add(new TreeViewItem { Header = "Çözüm Önerileri", Tag = "Troubleshooting_Solutions" });
    troubleshootingItem.Items.Add(new TreeViewItem { Header = "Destek Alma", Tag = "Troubleshooting_Support" });

    // En İyi Pratikler bölümü
    var bestPracticesItem = new TreeViewItem { Header = "En İyi Pratikler" };
    bestPracticesItem.Items.Add(new TreeViewItem { Header = "Numara Formatı", Tag = "BestPractices_NumberFormat" });
    bestPracticesItem.Items.Add(new TreeViewItem { Header = "Mesaj Hazırlama", Tag = "BestPractices_MessagePreparation" });
    bestPracticesItem.Items.Add(new TreeViewItem { Header = "Performans İpuçları", Tag = "BestPractices_PerformanceTips" });
    bestPracticesItem.Items.Add(new TreeViewItem { Header = "Güvenlik Önerileri", Tag = "BestPractices_SecurityGuidelines" });

    mainTreeViewItem.Items.Add(setupItem);
    mainTreeViewItem.Items.Add(basicUsageItem);
    mainTreeViewItem.Items.Add(advancedItem);
    mainTreeViewItem.Items.Add(troubleshootingItem);
    mainTreeViewItem.Items.Add(bestPracticesItem);

    // treeViewContents is declared in the XAML; this single root holds all sections.
    treeViewContents.Items.Add(mainTreeViewItem);
  }

  /// <summary>
  /// Renders the selected topic. Clicking the root or a section header has no Tag, so the pattern
  /// fails and the displayed page stays unchanged.
  /// </summary>
  private void TreeViewContents_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
  {
    try
    {
      if (e.NewValue is TreeViewItem { Tag: { } tag })
      {
        var contentKey = tag.ToString();
        // A Tag with no loaded file falls through to the placeholder instead of throwing on a
        // missing key.
        if (_helpContent.ContainsKey(contentKey))
        {
          var markdown = _helpContent[contentKey];
          var html = ConvertMarkdownToHtml(markdown);
          webBrowserContent.NavigateToString(html);
        }
        else
        {
          webBrowserContent.NavigateToString(GetDefaultContent(contentKey));
        }
      }
    }
    catch (Exception ex)
    {
      MessageBox.Show($"İçerik yüklenirken hata oluştu: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
    }
  }

  /// <summary>
  /// Builds a self-contained placeholder page whose heading shows the given key.
  /// </summary>
  private string GetDefaultContent(string contentKey)
  {
    // The $$ raw string keeps the single CSS braces literal, so only {{contentKey}} is
    // interpolated.
    return $$"""

            <!DOCTYPE html>
            <html>
            <head>
                <meta charset='utf-8'>
                <style>
                    body { 
                        font-family: Arial, sans-serif; 
                        margin: 20px;
                        line-height: 1.6;
                    }
                    h1 { color: #2c3e50; }
                </style>
            </head>
            <body>
                <h1>{{contentKey}} İçeriği Hazırlanıyor</h1>
                <p>Bu bölümün içeriği henüz hazırlanmaktadır. Lütfen daha sonra tekrar kontrol ediniz.</p>
            </body>
            </html>
        """;
  }

  /// <summary>
  /// Converts Markdown to an HTML fragment and embeds it in a full page with its own stylesheet,
  /// because NavigateToString renders only the string it is given.
  /// </summary>
  private string ConvertMarkdownToHtml(string markdown)
  {
    try
    {
      var html = _markdown.Transform(markdown);
      return $$"""

              <!DOCTYPE html>
              <html>
              <head>
                  <meta charset='utf-8'>
                  <style>
                      body { 
                          font-family: Arial, sans-serif; 
                          margin: 20px;
                          line-height: 1.6;
                          color: #333;
                      }
                      h1 { 
                          color: #2c3e50;
                          border-bottom: 2px solid #eee;
                          padding-bottom: 10px;
                      }
                      h2 { 
                          color: #34495e;
                          margin-top: 25px;
                      }
                      code { 
                          background-color: #f8f9fa;
                          padding: 2px 4px;
                          border-radius: 3px;
                          font-family: Consolas, monospace;
                      }
                      pre { 
                          background-color: #f8f9fa;
                          padding: 15px;
                          border-radius: 5px;
                          overflow-x: auto;
                      }
                      table { 
                          border-collapse: collapse;
                          width: 100%;
                          margin: 15px 0;
                      }
                      th, td { 
                          border: 1px solid #ddd;
                          padding: 8px;
                          text-align: left;
                      }
                      th { 
                          background-color: #f8f9fa;
                          font-weight: bold;
                      }
                      ul, ol { 
                          margin: 10px 0;
                          padding-left: 20px;
                      }
                      li { 
                          margin: 5px 0;
                      }
                      blockquote { 
                          border-left: 4px solid #2196F3;
                          margin: 15px 0;
                          padding: 10px 20px;
                          background-color: #f8f9fa;
                          font-style: italic;
                      }
                  </style>
              </head>
              <body>
                  {{html}}
              </body>
              </html>
          """;
    }
    catch (Exception)
    {
      // Conversion failures show the placeholder page with a fixed title instead of the topic key.
      return GetDefaultContent("Markdown Dönüştürme Hatası");
    }
  }

  private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
  {
    // DragMove works only while the left button is pressed, so the button is checked first.
    if (e.ChangedButton == MouseButton.Left) DragMove();
  }

  private void MinimizeButton_Click(object sender, RoutedEventArgs e)
  {
    WindowState = WindowState.Minimized;
  }

  /// <summary>
  /// Toggles the window state and switches the icon to show what the next click will do: restore
  /// while maximized, maximize otherwise.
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

  /// <summary>
  /// Handler for the custom close button. It closes only this help window.
  /// </summary>
  private void AnaEkran_OnClosed(object sender, RoutedEventArgs e)
  {
    Close();
  }
}
