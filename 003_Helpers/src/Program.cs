/*
 * Loads help topics as JSON from a remote service and plays the chosen topic's YouTube video in an
 * embedded WebView2 browser. The constructor starts WebView2 setup and the data fetch without
 * awaiting either. The fetch fills the shared _pairs list and binds its keys to the topic list;
 * selecting a topic looks up its link in _pairs and shows generated HTML that embeds the video.
 * Errors while loading data or a video appear in message boxes instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;

namespace Helpers
{
    public partial class App : Application
    {
    }

    public partial class MainWindow : Window
    {
        private const string LicenseServerEndpoint = "http://api.vendor.example/api/";
        /// <summary>
        /// Topic name to video link pairs, in the order the server returned them.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _pairs = [];
        private readonly double _screenHeight;

        public MainWindow()
        {
            InitializeComponent();
            _screenHeight = SystemParameters.PrimaryScreenHeight;

            // Both calls are async void, so the constructor returns before either finishes;
            // LoadYoutubeVideo awaits setup again, so an early selection still works.
            InitializeWebView();
            LoadData();
        }

        private async void InitializeWebView()
        {
            try
            {
                // CoreWebView2 is null until this completes, so the settings must follow the
                // await.
                await webView.EnsureCoreWebView2Async();
                webView.CoreWebView2.Settings.IsStatusBarEnabled = false;
                webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            }
            catch (Exception)
            {
                MessageBox.Show("WebView2 Runtime yüklü değil. Lütfen Edge WebView2 Runtime'ı yükleyin.",
                    "Runtime Gerekli", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Each call builds a new client, which the caller must dispose.
        /// </summary>
        private static HttpClient GetClient(Uri uri)
        {
            var client = new HttpClient
            {
                BaseAddress = uri
            };

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.29.0");

            return client;
        }

        private async void LoadData()
        {
            try
            {
                // The trailing slash on the base address makes "youtube" resolve under the api
                // path instead of replacing its last segment.
                using var client = GetClient(new Uri(LicenseServerEndpoint));
                var response = await client.GetAsync("youtube");

                if (!response.IsSuccessStatusCode)
                {
                    HandleErrorResponse(response.StatusCode);
                    return;
                }

                var jsonContent = await response.Content.ReadAsStringAsync();
                // Expects a flat JSON object with string values; any other value type makes
                // Deserialize throw into the catch, and a literal null body leaves the list empty.
                var retDic = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent);

                if (retDic != null)
                {
                    _pairs.AddRange(retDic.Select(item => new KeyValuePair<string, string>(item.Key, item.Value)));
                    // The source is a lazy projection of _pairs, so the list box shows only keys
                    // and a selection maps back to a link by key.
                    lstHelpTopics.ItemsSource = _pairs.Select(p => p.Key);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Veri yüklenirken hata oluştu: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void HandleErrorResponse(System.Net.HttpStatusCode statusCode)
        {
            // Only 401, 403 and 404 get specific messages; any other failure, such as 500, gets
            // the generic one.
            string message = statusCode switch
            {
                System.Net.HttpStatusCode.Unauthorized => "Yetkisiz erişim.",
                System.Net.HttpStatusCode.Forbidden => "Erişim reddedildi.",
                System.Net.HttpStatusCode.NotFound => "Kaynak bulunamadı.",
                _ => "Bir hata oluştu."
            };

            MessageBox.Show(message, "Hata", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private async void LoadYoutubeVideo(string selectedKey)
        {
            try
            {
                // KeyValuePair is a struct, so when nothing matches, FirstOrDefault returns a pair
                // with a null Key, which the next check treats as a miss.
                var selectedPair = _pairs.FirstOrDefault(p => p.Key == selectedKey);
                if (selectedPair.Key != null)
                {
                    var mylink = selectedPair.Value;
                    // Keeps everything after the first 32 characters and HTML-encodes it for the
                    // src attribute; for example, a 43-character link yields 11 characters. A link
                    // shorter than 32 characters makes Substring throw, which the catch reports.
                    var videoLink = System.Net.WebUtility.HtmlEncode(mylink.Substring(32, mylink.Length - 32));

                    // HTML5 Video Player kullanarak embed
                    var embedHtml = $@"
                <html>
                <head>
                    <meta charset='utf-8'>
                    <meta http-equiv='X-UA-Compatible' content='IE=edge'>
                    <style>
                        body {{ margin: 0; background-color: #F8F9FA; }}
                        .video-container {{
                            position: relative;
                            width: 100%;
                            height: 100vh;
                        }}
                        iframe {{
                            position: absolute;
                            top: 0;
                            left: 0;
                            width: 100%;
                            height: 100%;
                            border: none;
                        }}
                    </style>
                </head>
                <body>
                    <div class='video-container'>
                        <iframe 
                            src='https://www.youtube.com/embed/{videoLink}?autoplay=1&rel=0'
                            allow='accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture'
                            allowfullscreen>
                        </iframe>
                    </div>
                </body>
                </html>";

                    // WebView2'yi HTML içeriğiyle yükle
                    await webView.EnsureCoreWebView2Async();
                    webView.CoreWebView2.NavigateToString(embedHtml);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Video yüklenirken hata oluştu: {ex.Message}", "Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LstHelpTopics_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null when nothing is selected, for example after the selection is cleared, so no
            // video loads.
            var selectedKey = lstHelpTopics.SelectedItem as string;
            if (selectedKey != null)
            {
                LoadYoutubeVideo(selectedKey);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // The temp-file cleanup runs after the base handler, and any exception it raises is
            // swallowed so that it cannot disrupt closing.
            base.OnClosed(e);
            try
            {
                var tempFile = Path.Combine(Path.GetTempPath(), "youtube.html");
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
            }
            catch { }
        }
    }
}
