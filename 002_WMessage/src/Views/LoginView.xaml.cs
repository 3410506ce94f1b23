/*
 * Runs the login window. The constructor hooks a resolver that loads an embedded licensing
 * assembly from resources, localises the buttons, builds two links in one text block and fills the
 * fields from saved settings. Once the window is loaded, it shows a tutorial question unless a
 * registry flag is already set. A login attempt, from the button or Enter in the password box,
 * stores the e-mail and checks the credentials through LicenseService. It then writes the
 * remember-me choice to the genelayar table, loads database settings into static models and
 * Settings, opens a programSecim window and closes this one. Settings.Default is the state most
 * steps share, and one SqliteConnection field is opened and closed around each query.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;
using WMessage.Controls;
using WMessage.Models.Settings;
using WMessage.Properties;
using WMessage.Services;

namespace WMessage.Views;

public partial class LoginView : MetroWindow
{
    /// <summary>
    /// Created once in the constructor and shared by every query method; each of them opens it
    /// before its command and closes it afterwards.
    /// </summary>
    private readonly SqliteConnection _connection;
    /// <summary>
    /// The relative data source makes SQLite resolve the file against the process's current
    /// directory.
    /// </summary>
    private const string CONNECTION_STRING = "Data Source=ayar.db";
    private const string YOUTUBE_REGISTRY_PATH = @"SOFTWARE\WMessage";
    private const string YOUTUBE_PLAYLIST_URL = "https://www.youtube.com/watch?v=VIDEO_ID&list=PLAYLIST_ID";

    public LoginView()
    {
        // Hooked first, before anything in the window needs the embedded licensing assembly; the
        // handler stays attached to the app domain after the window closes.
        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        InitializeComponent();

        // LanguageService'i başlat
        LanguageService.Initialize();
        // Kept in a variable so that the Closed handler can remove this same delegate instance.
        EventHandler dilDegisti = (s, e) => UpdateUILanguage();
        LanguageService.LanguageChanged += dilDegisti;
        // The static event would keep the closed window alive, so the handler leaves with it.
        Closed += (s, e) => LanguageService.LanguageChanged -= dilDegisti;
        
        // Called once directly so the buttons get their text without waiting for a language
        // change.
        UpdateUILanguage();

        // Both methods append to the same prgSatinAl text block, so this order puts the purchase
        // link and its two line breaks before the approval link.
        prgSatinAll();
        onayGelmedi();

        _connection = new SqliteConnection(CONNECTION_STRING);
        // The tutorial question is owned by this window, which WPF allows only once it is shown.
        Loaded += (s, e) => InitializeYoutubeRegistry();
        // Fills the boxes with whatever the last login attempt left in Settings.
        LoadUserSettings();
        SetVersionInfo();
    }

    private void prgSatinAll()
    {
        // The link text is read only here, so UpdateUILanguage does not translate it on a later
        // language change.
        var run = new System.Windows.Documents.Run(LanguageService.GetString("BuyProgramText") + "\n\n");
        var hyperlink = new System.Windows.Documents.Hyperlink(run);
        hyperlink.NavigateUri = new Uri("https://www.vendor-site.example/WMessage");
        hyperlink.RequestNavigate += Hyper_RequestNavigate;
        hyperlink.Foreground = System.Windows.Media.Brushes.SteelBlue;
        prgSatinAl.Inlines.Add(hyperlink);
    }
    private void onayGelmedi()
    {
        var run = new System.Windows.Documents.Run(LanguageService.GetString("ApprovalText"));
        var hyperlink = new System.Windows.Documents.Hyperlink(run);
        // The message carries the e-mail saved by the last login attempt, read once when the
        // window is built.
        string whatsappLink = "https://api.whatsapp.com/send/?phone=905550000000&text=Merhaba, programa üye oldum ama mail adresime onay kodu gelmedi. Mail Adresim: " + Settings.Default.eposta;
        hyperlink.NavigateUri = new Uri(whatsappLink);
        hyperlink.RequestNavigate += Hyper2_RequestNavigate;
        hyperlink.Foreground = System.Windows.Media.Brushes.SteelBlue;
        prgSatinAl.Inlines.Add(hyperlink);
    }


    private void Hyper2_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
        // UseShellExecute hands the URL to the shell's default handler instead of trying to run it
        // as an executable.
        Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
    }
    /// <summary>
    /// Does the same as Hyper2_RequestNavigate; it is attached to the purchase link.
    /// </summary>
    private void Hyper_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
        Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
    }

    private void InitializeYoutubeRegistry()
    {
        // Opened writable because the prompt writes the flag back; the key is created on first
        // run.
        // ShowYoutubePrompt awaits nothing, so it is done with the key before it is disposed.
        using var key = Registry.CurrentUser.OpenSubKey(YOUTUBE_REGISTRY_PATH, true)
                 ?? Registry.CurrentUser.CreateSubKey(YOUTUBE_REGISTRY_PATH);
        // Any value other than the string "1", including a missing one, shows the question.
        if (key.GetValue("Youtube")?.ToString() != "1")
        {
            ShowYoutubePrompt(key);
        }
    }

    /// <summary>
    /// The flag is written whatever the answer, so the question appears once per Windows user for
    /// as long as the value stays in the registry.
    /// </summary>
    private async void ShowYoutubePrompt(RegistryKey key)
    {
        var result = CustomMessageBoxHelper.ShowQuestion(
            this,
            LanguageService.GetString("Question"),
            LanguageService.GetString("WatchTutorialPrompt")
        );

        if (result == WMessage.Controls.DialogResult.Yes)
        {
            Process.Start(new ProcessStartInfo(YOUTUBE_PLAYLIST_URL) { UseShellExecute = true });
        }

        key.SetValue("Youtube", "1");
        CustomMessageBoxHelper.ShowInfo(
            this,
            LanguageService.GetString("Information"),
            LanguageService.GetString("TutorialPromptWontShow")
        );
    }

    private void LoadUserSettings()
    {
        chkcBeniHatirla.IsChecked = Settings.Default.RemindMe;
        txtKullaniciAdi.Text = Settings.Default.eposta;
        txtSifre.Password = Settings.Default.sifre;
    }

    private void SetVersionInfo()
    {
        var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        lblVersion.Text = $"v{version}";
    }

    /// <summary>
    /// The runtime calls this when it cannot find an assembly; returning null for every other name
    /// lets the normal load failure surface.
    /// </summary>
    private System.Reflection.Assembly? CurrentDomain_AssemblyResolve(object? sender, ResolveEventArgs args)
    {
        if (!args.Name.Contains("LogicNP.CryptoLicensing")) return null;

        var resourceName = System.Reflection.Assembly.GetExecutingAssembly()
            .GetManifestResourceNames()
            .FirstOrDefault(res => res.EndsWith("LogicNP.CryptoLicensing.dll"));

        if (resourceName == null) return null;

        using var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        // The resource is copied into a byte array and loaded from memory, so nothing is written
        // to disk.
        byte[] assemblyData = new byte[stream!.Length];
        stream.Read(assemblyData, 0, assemblyData.Length);
        return System.Reflection.Assembly.Load(assemblyData);
    }

    private async Task LoadDatabaseSettings()
    {
        try
        {
            // Both loads run together; if either throws, the awaited exception is shown and
            // SistemeGiris still goes on to open the next window.
            await Task.WhenAll(
                LoadSmsSettings(),
                LoadGeneralSettings()
            );
        }
        catch (Exception ex)
        {
            CustomMessageBoxHelper.ShowError(
                this,
                "Hata",
                "Dosya yüklenirken bir hata oluştu:\n" + ex.Message
            );
        }
    }

    private async Task LoadSmsSettings()
    {
        await using var command = new SqliteCommand(
            "SELECT * FROM smsayar",
            _connection
        );

        await _connection.OpenAsync();
        // Closed even when a value does not convert, so LoadGeneralSettings can open it again.
        try
        {
            using var reader = await command.ExecuteReaderAsync();

            if (await reader.ReadAsync())
            {
                // Only the first row is read; if the table is empty, SmsAyar keeps the values it
                // already had.
                SmsAyar.SmsSureAyar1 = Convert.ToInt32(reader["sure1"]);
                SmsAyar.SmsSureAyar2 = Convert.ToInt32(reader["sure2"]);
                SmsAyar.SmsSureAyar3 = Convert.ToInt32(reader["sure3"]);
                SmsAyar.SmsSureAyar4 = Convert.ToInt32(reader["sure4"]);
            }
        }
        finally
        {
            await _connection.CloseAsync();
        }
    }

    private async Task LoadGeneralSettings()
    {
        await using var command = new SqliteCommand(
            "SELECT * FROM genelayar",
            _connection
        );

        await _connection.OpenAsync();
        using var reader = await command.ExecuteReaderAsync();

        if (await reader.ReadAsync())
        {
            UpdateGeneralSettings(reader);
        }
        await _connection.CloseAsync();
        // These copies come from Settings, not the database, and are reached only when the query
        // above did not throw.
        WhatsappAyar.MesajAyari1 = Settings.Default.mesaj1;
        WhatsappAyar.MesajAyari2 = Settings.Default.mesaj2;
        WhatsappAyar.MesajAyari3 = Settings.Default.mesaj3;

    }

    private void UpdateGeneralSettings(SqliteDataReader reader)
    {
        Settings.Default.gelenVeri = reader["gelenveri"].ToString();
        // The column value must convert to a single char; otherwise the exception ends up in
        // LoadDatabaseSettings' error box.
        Settings.Default.ColumnDelimiter = Convert.ToChar(reader["ayrac"]);
        // Any text other than "0" counts as true, so "1" or "yes" gives true, and a DBNull, whose
        // text is empty, gives true as well.
        Settings.Default.MaskedTCKN = reader["MaskedTCKN"].ToString() != "0";
        Settings.Default.MaskedName = reader["MaskedName"].ToString() != "0";
        Settings.Default.RemindMe = reader["RemindMe"].ToString() != "0";
        Settings.Default.rastgeleVeri = reader["rastgele"].ToString() != "0";
        // RemindMe saved here is reset again by UpdateUserSettings when the box is unticked.
        Settings.Default.Save();
    }

    private async Task SistemeGiris()
    {
        // Runs before the licence check, so a failed attempt still overwrites the stored e-mail.
        // The password is cleared; only Beni Hatırla stores it, after a successful login.
        Settings.Default.eposta = txtKullaniciAdi.Text;
        Settings.Default.sifre = "";
        Settings.Default.Save();

        // On failure the e-mail box is focused and its text selected, and the window stays open.
        if (!await LicenseService.LoginAsync(txtKullaniciAdi.Text, txtSifre.Password))
        {
            txtKullaniciAdi.Focus();
            txtKullaniciAdi.SelectAll();
            return;
        }

        // The tick state goes into the table before the settings load, so UpdateGeneralSettings
        // reads the current choice back into Settings.
        await UpdateRememberMeSettings();
        await LoadDatabaseSettings();
        // Without Beni Hatırla the stored e-mail and password are cleared again.
        UpdateUserSettings(chkcBeniHatirla.IsChecked.GetValueOrDefault());

        // The next window is shown before this one closes, so the application always has a window
        // open.
        var main = new programSecim();
        main.Show();
        Close();
    }

    private void SaveLoginCredentials()
    {
        Settings.Default.eposta = txtKullaniciAdi.Text;
        Settings.Default.sifre = txtSifre.Password;
        Settings.Default.Save();
    }

    private async Task UpdateRememberMeSettings()
    {
        // There is no WHERE clause, so every row of genelayar receives the value.
        await using var command = new SqliteCommand(
            "UPDATE genelayar SET RemindMe = @RemindMe",
            _connection
        );
        // Stored as the text "1" or "0", the form UpdateGeneralSettings compares against; an
        // indeterminate box counts as unticked.
        command.Parameters.AddWithValue("@RemindMe", chkcBeniHatirla.IsChecked.GetValueOrDefault() ? "1" : "0");
        try
        {
            await _connection.OpenAsync();
            await command.ExecuteNonQueryAsync();
        }
        catch (Exception ex)
        {
            // As with the settings load, the error is shown and login continues.
            CustomMessageBoxHelper.ShowError(
                this,
                "Hata",
                "Ayar kaydedilirken bir hata oluştu:\n" + ex.Message
            );
        }
        finally
        {
            await _connection.CloseAsync();
        }
    }

    private void UpdateUserSettings(bool rememberMe)
    {
        if (rememberMe)
        {
            SaveLoginCredentials();
        }
        else
        {
            // RemindMe is also reset here because UpdateGeneralSettings has just loaded it from
            // the table.
            Settings.Default.eposta = "";
            Settings.Default.sifre = "";
            Settings.Default.RemindMe = false;
            Settings.Default.Save();
        }
    }

    private async void btnGiris_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        await SistemeGiris();
    }

    private void btnYeniUye_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        var newUser = new YeniKullanici();
        // Shown modally, so this window waits until the new-user window closes.
        newUser.ShowDialog();
    }

    private void btnLostPassword_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        var lostPassword = new LostPassword();
        lostPassword.ShowDialog();
    }

    private async void txtSifre_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (e.Key == System.Windows.Input.Key.Enter)
        {
            // Enter in the password box takes the same login path as the button.
            await SistemeGiris();
        }
    }

    private void UpdateUILanguage()
    {
        try
        {
            btnGiris.Content = LanguageService.GetString("LoginButton");
            btnYeniUye.Content = LanguageService.GetString("NewMemberButton");
            btnLostPassword.Content = LanguageService.GetString("ForgotPasswordButton");
            chkcBeniHatirla.Content = LanguageService.GetString("RememberMeLabel");
        }
        catch (Exception ex)
        {
            // Failures only reach debug output, and the buttons keep their previous texts.
            Debug.WriteLine("UI dili güncellenirken hata: " + ex.Message);
        }
    }

    private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        // DragMove throws unless the left button is pressed, which this check ensures.
        if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            DragMove();
    }

    private void MinimizeButton_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        WindowState = System.Windows.WindowState.Minimized;
    }

    private void MaximizeRestoreButton_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        // The icon always shows the action the next click will take.
        if (WindowState == System.Windows.WindowState.Maximized)
        {
            WindowState = System.Windows.WindowState.Normal;
            MaximizeIcon.Kind = PackIconMaterialKind.WindowMaximize;
        }
        else
        {
            WindowState = System.Windows.WindowState.Maximized;
            MaximizeIcon.Kind = PackIconMaterialKind.WindowRestore;
        }
    }

    private void AnaEkran_OnClosed(object sender, System.Windows.RoutedEventArgs e)
    {
        // Closing this way also fires Closed, which removes the language handler.
        Close();
    }
}
