/*
 * Loads a contact list into a WPF grid, then sends each unsent row as a text message by driving a
 * Chrome session on the Google Messages web page through Selenium. Rows come from numara.csv in
 * the program folder, from a picked text file or from a dropped file. Every load builds a
 * DataTable with four data columns plus Durum and Gönderim Zamanı, and SendSms uses Durum to skip
 * rows already handled. The Aç button must open the browser before Gönder is used, and a
 * one-second timer plus counters shared with the send path feed the status line. Each sent row is
 * also logged to the durumRapor table in rapor.db, and closing the window ends chromedriver,
 * Chrome and the whole process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using WMessage.Controls;
using WMessage.Properties;
using WMessage.Services;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace WMessage.Views;

public partial class Sms : MetroWindow
{
    /// <summary>
    /// Relative data source, so SQLite resolves rapor.db against the process's working directory
    /// rather than the program folder used for numara.csv. It is opened only around each insert.
    /// </summary>
    private SqliteConnection _connection;
    /// <summary>
    /// Set by btnAc_Click and null until then, which SendSmsToProvider turns into an exception.
    /// </summary>
    private IWebDriver _driver;
    /// <summary>
    /// Ticks on the UI dispatcher, so Timer_Tick and the awaited send loop touch the counters on
    /// the same thread.
    /// </summary>
    private DispatcherTimer _timer;
    /// <summary>
    /// Rows still to send: set to the grid's row count on load, lowered by one per sent or failed
    /// row, and zeroed by Temizle.
    /// </summary>
    private int _totalPeople;
    private int _sentMessages;
    private int _failedMessages;
    /// <summary>
    /// Elapsed send time, advanced by UpdateTimer and reset by ResetCounters.
    /// </summary>
    private int _seconds;
    private int _minutes;
    private int _hours;
    /// <summary>
    /// Checked once per row by SendSms and set by the İptal button.
    /// </summary>
    private bool _cancelRequested;
    private List<string> _numbers;
    private string _maskedName = string.Empty;
    private string _maskedTc = string.Empty;
    private string _countryCode = string.Empty;

    public Sms()
    {
        // Must run first, because InitializeUI reads btnKaydet and the status controls that it
        // creates.
        InitializeComponent();
        InitializeFields();
        InitializeUI();
        SetupEventHandlers();
    }

    private void InitializeFields()
    {
        _connection = new SqliteConnection("Data Source=rapor.db");
        _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        _numbers = new List<string>();
    }

    private void InitializeUI()
    {
        // Saving writes numara.csv, so it is offered only when the list source is that CSV.
        btnKaydet.IsEnabled = Settings.Default.gelenVeri == "csv";
        UpdateUI();
    }

    private void SetupEventHandlers()
    {
        _timer.Tick += Timer_Tick;
        txtMessage.TextChanged += TxtMessage_TextChanged;
        txtSearch.TextChanged += TxtSearch_TextChanged;
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
        UpdateTimer();
        UpdateUI();
    }

    private void UpdateTimer()
    {
        // Carries upward like a clock: after 59 seconds the next tick gives 0 seconds and one more
        // minute, and 60 minutes likewise become one hour; hours have no limit.
        _seconds++;
        if (_seconds == 60)
        {
            _seconds = 0;
            _minutes++;
        }
        if (_minutes == 60)
        {
            _minutes = 0;
            _hours++;
        }
    }

    private void UpdateUI()
    {
        UpdateCharacterCount();
        // Kalan shows _totalPeople; minutes and seconds are padded to two digits, so 1 hour 5
        // minutes 7 seconds reads 1:05:07.
        statusMessage.Text = $"Gönderilen: {_sentMessages}   Geçersiz: {_failedMessages}   Kalan: {_totalPeople}   Süre: {_hours}:{_minutes:D2}:{_seconds:D2}";
    }

    private void UpdateCharacterCount()
    {
        // Guards calls that could arrive before the named controls exist.
        if (txtMessage == null) return;
        
        var charCount = txtMessage.Text.Length;
        txtCharCount.Text = charCount.ToString();
        // Integer division plus one: an empty box gives 1, 159 characters give 1 and 200 give 2.
        txtSmsCount.Text = ((charCount / 160) + 1).ToString();
    }

    private async Task LoadData()
    {
        try
        {
            var dt = new DataTable();
            SetupDataTableColumns(dt);

            // The source setting picks the reader: csv reads numara.csv from the program folder,
            // and any other value asks the user for a file.
            if (Settings.Default.gelenVeri == "csv")
            {
                await LoadFromCsv(dt);
            }
            else
            {
                await LoadFromTxt(dt);
            }

            // The status columns are added, and the grid replaced, only when a row was read. An
            // empty file or a cancelled dialog leaves the current grid as it is, though the count
            // is still refreshed from it.
            if (dt.Rows.Count > 0)
            {
                dt.Columns.Add("Durum");
                dt.Columns.Add("Gönderim Zamanı");
                dtgridNumberDatas.ItemsSource = dt.DefaultView;
            }

            UpdateTotalCount();
        }
        catch (Exception ex)
        {
            // Errors from reading or parsing, such as a header that names no table column, are
            // shown here rather than thrown, since BtnYukle_Click discards the task.
            await ShowError("Veri yükleme hatası", ex.Message);
        }
    }

    private async Task SendSms()
    {
        try
        {
            // Each run clears an earlier cancel and restarts the timer; BtnGonder_Click has
            // already zeroed the time.
            _cancelRequested = false;
            _timer.Start();
            const string sql = "INSERT INTO durumRapor (numara, mesaj, gonderimZamani, gonderimDurumu, gonderimTuru) VALUES (@p1, @p2, @p3, @p4, @p5)";
            
            // One command is reused for every row; UpdateSuccessStatus clears and refills its
            // parameters each time.
            await using var command = new SqliteCommand(sql, _connection);
            // Items follows the grid's view, so a search filter active at this moment limits which
            // rows are sent.
            foreach (DataRowView rowView in dtgridNumberDatas.Items)
            {
                // A row with any status is skipped, so pressing Gönder again after a cancel
                // resumes at the first untouched row.
                if (!string.IsNullOrEmpty(rowView["Durum"].ToString())) continue;
                // İptal ends the run here, after the row in hand.
                if (_cancelRequested) break;

                // Per row the text is built, sent and then logged. A send failure is rethrown,
                // which skips the log, ends the loop and lands in HandleSendingError, so the
                // success box is not shown.
                var messageText = await PrepareMessageText(rowView, txtMessage.Text);
                await SendSmsToProvider(rowView, messageText);
                await UpdateSuccessStatus(rowView, messageText, command);
            }

            _timer.Stop();
            await ShowSuccess("İşlem başarıyla tamamlandı");
        }
        catch (Exception ex)
        {
            await HandleSendingError(ex);
        }
    }

    internal static async Task<string> PrepareMessageText(DataRowView rowView, string messageText)
    {
        // The masked name and then the masked ID follow the typed message, each after a space.
        if (Settings.Default.MaskedName)
        {
            messageText += " " + await MaskName(rowView["Ad Soyad"].ToString()!);
        }

        if (Settings.Default.MaskedTCKN)
        {
            messageText += " " + await MaskTckn(rowView["Tc Kimlik No"].ToString()!);
        }

        // The placeholder is replaced after masking, so it is filled in the typed text and in any
        // appended part alike; for "Merhaba {diğer}" with Diger "X" the result starts "Merhaba X".
        return messageText.Replace("{diğer}", rowView["Diger"].ToString());
    }

    private async Task SendSmsToProvider(DataRowView rowView, string messageText)
    {
        try
        {
            // Four configured pauses give the page time to react: before starting, after opening a
            // new chat, after entering the number and after sending.
            await Task.Delay(Models.Settings.SmsAyar.SmsSureAyar1);

            // The message goes through the Messages page that btnAc opened: start a chat, type
            // the number, then the text. A missing driver or element throws.
            if (_driver == null)
                throw new InvalidOperationException("Önce Aç ile Messages sayfasını açınız.");
            _driver.FindElement(By.XPath(Models.Settings.SmsAyar.SmsAyar1)).Click();
            await Task.Delay(Models.Settings.SmsAyar.SmsSureAyar2);
            var numberInput = _driver.FindElement(By.XPath(Models.Settings.SmsAyar.SmsAyar2));
            numberInput.SendKeys(rowView["Numara"].ToString());
            numberInput.SendKeys(Keys.Enter);
            await Task.Delay(Models.Settings.SmsAyar.SmsSureAyar3);
            var messageInput = _driver.FindElement(By.XPath(Models.Settings.SmsAyar.SmsAyar3));
            messageInput.SendKeys(messageText);
            messageInput.SendKeys(Keys.Enter);
            await Task.Delay(Models.Settings.SmsAyar.SmsSureAyar4);

            // The row counts as sent once Enter has been pressed in the message box without an
            // exception.
            _sentMessages++;
            _totalPeople--;
            rowView["Durum"] = "Gönderildi";
            rowView["Gönderim Zamanı"] = DateTime.Now.ToString();
            
            UpdateUI();
        }
        catch (Exception)
        {
            // Any failure, including the missing-driver case, marks this row invalid and counts
            // it, and then the rethrow stops SendSms.
            await HandleInvalidNumber(rowView);
            throw;
        }
    }

    private async Task HandleInvalidNumber(DataRowView rowView)
    {
        // Writes the same two status columns as a success, so later runs skip the row; nothing is
        // written to rapor.db for it.
        rowView["Durum"] = "Numara Geçersiz";
        rowView["Gönderim Zamanı"] = DateTime.Now.ToString();
        _failedMessages++;
        _totalPeople--;
        UpdateUI();
    }

    private async Task HandleSendingError(Exception ex)
    {
        // Stops the clock so the status line keeps the time at which the run broke off.
        _timer.Stop();
        await ShowError("Gönderim hatası", ex.Message);
    }

    private void BtnGonder_Click(object sender, RoutedEventArgs e)
    {
        // Only the time is reset; the sent and invalid totals keep growing across runs until the
        // window closes.
        ResetCounters();
        // The task is discarded, because SendSms catches its own exceptions and reports them in a
        // message box.
        _ = SendSms();
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        // SendSms clears this when a run starts, so with no run going it has no effect.
        _cancelRequested = true;
    }

    private void ResetCounters()
    {
        _seconds = 0;
        _minutes = 0;
        _hours = 0;
    }

    private void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
    {
        UpdateCharacterCount();
    }

    internal static void SetupDataTableColumns(DataTable dt)
    {
        // These data column names are used throughout. File headers must match them exactly, since
        // rows are filled by header name.
        dt.Columns.Add("Numara");
        dt.Columns.Add("Ad Soyad");
        dt.Columns.Add("Tc Kimlik No");
        dt.Columns.Add("Diger");
    }

    internal static async Task LoadFromCsv(DataTable dt)
    {
        var csvPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "numara.csv");
        // ISO-8859-9 is the Latin alphabet with Turkish letters, and SaveToCsv writes with the
        // same encoding.
        var lines = await File.ReadAllLinesAsync(csvPath, Encoding.GetEncoding("iso-8859-9"));
        
        if (lines.Length == 0) return;

        var headerLine = lines[0];
        // The first line names the columns in file order, and each later line is split the same
        // way with its values placed under those names. For the header "Numara;Ad Soyad" and the
        // line "555;Ali" with ';' as the delimiter, Numara gets 555 and Ad Soyad gets Ali.
        var headers = headerLine.Split(Settings.Default.ColumnDelimiter);

        for (int i = 1; i < lines.Length; i++)
        {
            var values = lines[i].Split(Settings.Default.ColumnDelimiter);
            var dr = dt.NewRow();
            
            var columnIndex = 0;
            foreach (var header in headers)
            {
                // A line with fewer values than headers throws here, and a header outside the four
                // columns throws on the assignment; extra values are ignored.
                dr[header] = values[columnIndex++];
            }
            
            dt.Rows.Add(dr);
        }
    }

    internal static async Task LoadFromTxt(DataTable dt)
    {
        var openFileDialog = new OpenFileDialog
        {
            Filter = "TXT Dosyası (*.txt)|*.txt|Tüm Dosyalar (*.*)|*.*",
            RestoreDirectory = true
        };

        // A cancelled dialog leaves the table empty, so LoadData keeps the current grid.
        if (openFileDialog.ShowDialog() != true) return;

        var lines = await File.ReadAllLinesAsync(openFileDialog.FileName, Encoding.GetEncoding("iso-8859-9"));
        
        if (lines.Length == 0) return;

        var headerLine = lines[0];
        // Parsed exactly like LoadFromCsv, with the same header rules.
        var headers = headerLine.Split(Settings.Default.ColumnDelimiter);

        for (int i = 1; i < lines.Length; i++)
        {
            var values = lines[i].Split(Settings.Default.ColumnDelimiter);
            var dr = dt.NewRow();
            
            var columnIndex = 0;
            foreach (var header in headers)
            {
                dr[header] = values[columnIndex++];
            }
            
            dt.Rows.Add(dr);
        }
    }

    private static async Task<string> MaskName(string fullName)
    {
        // Splits on single spaces; each word keeps its first two characters and the rest become
        // dots, so "Ali Veli" gives "Al. Ve..". Words of two characters or fewer stay whole, and
        // the trailing space is trimmed.
        var words = fullName.Split(' ');
        var maskedName = new StringBuilder();

        foreach (var word in words)
        {
            var characterIndex = 0;
            foreach (var character in word)
            {
                maskedName.Append(characterIndex < 2 ? character : '.');
                characterIndex++;
            }
            maskedName.Append(' ');
        }

        return maskedName.ToString().TrimEnd();
    }

    private static async Task<string> MaskTckn(string tckn)
    {
        // Keeps the first two characters and the three from index 8, with five dots between, so
        // the 11-character "12345678901" gives "12.....901". A shorter value throws inside
        // SendSms, which ends the run without marking the row.
        return tckn.Substring(0, 2) + "....." + tckn.Substring(8, 3);
    }

    private void UpdateTotalCount()
    {
        // Counts the grid's items, which after a fresh load are all rows, and also refreshes the
        // shown-rows count.
        _totalPeople = dtgridNumberDatas.Items.Count;
        UpdateSelectedCount();
        UpdateUI();
    }

    private async Task UpdateSuccessStatus(DataRowView rowView, string messageText, SqliteCommand command)
    {
        // Parameters stay on a reused command, so they are cleared before each row is bound.
        command.Parameters.Clear();
        command.Parameters.AddWithValue("@p1", rowView["Numara"].ToString());
        command.Parameters.AddWithValue("@p2", messageText);
        // The time is stored as local-culture text, in the same format shown in the grid.
        command.Parameters.AddWithValue("@p3", DateTime.Now.ToString());
        command.Parameters.AddWithValue("@p4", "Gönderildi");
        command.Parameters.AddWithValue("@p5", "SMS");

        // The connection is opened and closed around each insert, so it is never left open between
        // rows or after a failure, here or elsewhere in the loop.
        await _connection.OpenAsync();
        try
        {
            await command.ExecuteNonQueryAsync();
        }
        finally
        {
            await _connection.CloseAsync();
        }
    }

    internal static async Task ShowError(string title, string message)
    {
        // Shown synchronously; the Task return lets callers await it like the other helpers.
        MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    internal static async Task ShowSuccess(string message)
    {
        MessageBox.Show(message, "Başarılı", MessageBoxButton.OK, MessageBoxImage.Information);
    }

    private void BtnYukle_Click(object sender, RoutedEventArgs e)
    {
        // LoadData reports its own errors, so the task is discarded.
        _ = LoadData();
    }

    private async void BtnKaydet_Click(object sender, RoutedEventArgs e)
    {
        // With nothing loaded there is nothing to save.
        if (dtgridNumberDatas.ItemsSource is not DataView dataView) return;

        try
        {
            await SaveToCsv(dataView.Table);
            await ShowSuccess("Liste numara.csv dosyasına kaydedildi");
        }
        catch (Exception ex)
        {
            await ShowError("Kaydetme hatası", ex.Message);
        }
    }

    /// <summary>
    /// Writes the four data columns of every row, header first, to numara.csv in the program
    /// folder, with the delimiter and encoding that LoadFromCsv reads back.
    /// </summary>
    internal static async Task SaveToCsv(DataTable dt)
    {
        var columns = new[] { "Numara", "Ad Soyad", "Tc Kimlik No", "Diger" };
        var delimiter = Settings.Default.ColumnDelimiter.ToString();
        var lines = new List<string> { string.Join(delimiter, columns) };
        // The status and send-time columns are not written, so a reload starts every row as
        // unsent.
        lines.AddRange(dt.Rows.Cast<DataRow>().Select(row => string.Join(delimiter, columns.Select(c => row[c].ToString()))));

        var csvPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "numara.csv");
        await File.WriteAllLinesAsync(csvPath, lines, Encoding.GetEncoding("iso-8859-9"));
    }

    private void BtnTemizle_Click(object sender, RoutedEventArgs e)
    {
        // Clears the list and the remaining count; the time and the sent and invalid totals are
        // left as they are.
        dtgridNumberDatas.ItemsSource = null;
        _totalPeople = 0;
        UpdateUI();
    }

    private async void btnAc_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Chrome windows are closed first, because the driver then starts Chrome on the user's
            // own profile folder.
            await CloseExistingChromeProcesses();
            await InitializeChromeDriver();
        }
        catch (Exception)
        {
            // Any failure in either step is treated as a driver version mismatch, which shows the
            // versions and starts the updater.
            await HandleChromeDriverVersionMismatch(this);
        }
    }

    internal static async Task CloseExistingChromeProcesses()
    {
        // CloseMainWindow asks each window to close and does not wait, so Chrome may still be
        // running when the driver starts.
        var chromeProcesses = Process.GetProcessesByName("chrome");
        foreach (var process in chromeProcesses)
        {
            try
            {
                process.CloseMainWindow();
            }
            catch { /* Process already closed */ }
        }
    }

    private async Task InitializeChromeDriver()
    {
        var userDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Google\\Chrome\\User Data"
        );

        var options = new ChromeOptions();
        // Excluding this switch removes Chrome's automated-software info bar, and notifications
        // are turned off so no prompt covers the page.
        options.AddExcludedArgument("enable-automation");
        // Points Chrome at the user's normal profile, so its cookies and sign-ins are available to
        // the Messages page.
        options.AddArguments("--disable-notifications", $"--user-data-dir={userDataPath}");

        var service = ChromeDriverService.CreateDefaultService();
        // Keeps the chromedriver console window from appearing.
        service.HideCommandPromptWindow = true;

        _driver = new ChromeDriver(service, options);
        // Navigation runs on a pool thread so the window stays responsive while the page loads.
        await Task.Run(() => _driver.Navigate().GoToUrl("https://messages.google.com/web/"));
    }

    internal static async Task HandleChromeDriverVersionMismatch(Window owner)
    {
        // Either version may be empty when a lookup fails; the message and the update still go
        // ahead.
        var currentVersion = await GetCurrentChromeDriverVersion();
        var requiredVersion = await GetRequiredChromeVersion();
        
        await ShowVersionMismatchMessage(owner, currentVersion, requiredVersion);
        await UpdateChromeDriver();
    }

    private static async Task<string> GetCurrentChromeDriverVersion()
    {
        var baseDir = AppDomain.CurrentDomain.BaseDirectory;
        // Runs chromedriver.exe -v through cmd in the program folder with a hidden window and
        // captured output, so the driver next to the program is the one checked.
        var process = new Process
        {
            StartInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = "/C chromedriver.exe -v",
                WorkingDirectory = baseDir,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            }
        };

        process.Start();
        await process.WaitForExitAsync();
        
        var output = await process.StandardOutput.ReadToEndAsync();
        // The offset 13 skips "ChromeDriver" plus the following space. The version is the text up
        // to the next "(", for example "ChromeDriver A.B.C (…)" gives "A.B.C". A missing driver, or
        // output without a version, gives an empty version, and the updater still runs.
        var driverIndex = output.IndexOf("ChromeDriver");
        var startIndex = driverIndex + 13;
        var endIndex = driverIndex < 0 || startIndex > output.Length ? -1 : output.IndexOf("(", startIndex);
        if (endIndex < 0) return string.Empty;
        
        return output.Substring(startIndex, endIndex - startIndex).Trim();
    }

    private static async Task<string> GetRequiredChromeVersion()
    {
        var version = string.Empty;
        // The helper fills the string through ref; it starts empty, so a failed lookup leaves it
        // empty.
        Tools.ChromeVersiyonKontrolEt(ref version);
        // This drops the last dot-separated part, so "A.B.C.D" becomes "A.B.C". A version without
        // any dot, or none when Chrome is not found, is returned as it is.
        var lastDotIndex = version.LastIndexOf('.');
        return lastDotIndex < 0 ? version : version.Substring(0, lastDotIndex);
    }

    private static async Task ShowVersionMismatchMessage(Window owner, string currentVersion, string requiredVersion)
    {
        var message = $"Kullandığınız chromedriver sürümü {currentVersion} eski sürümüdür. " +
                     $"İndirmeniz gereken chromedriver {requiredVersion} sürümüdür. " +
                     "5 saniye sonra yeni sürüm indirilecektir...";
                     
        // The box closes itself after five seconds, matching its text.
        CustomMessageBoxHelper.ShowErrorAutoClose(owner, "WMessage", message, TimeSpan.FromSeconds(5));
    }

    private static async Task UpdateChromeDriver()
    {
        // Running chromedriver processes are ended before the updater is started.
        await KillChromeDriverProcesses();
        
        var updaterPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "chromeDriverUpdate.exe");
        Process.Start(updaterPath);
    }

    internal static async Task KillChromeDriverProcesses()
    {
        var processes = Process.GetProcessesByName("chromedriver");
        foreach (var process in processes)
        {
            try
            {
                process.Kill();
            }
            catch { /* Process already closed */ }
        }
    }

    private async Task KillChromedriverProcesses()
    {
        var processes = Process.GetProcessesByName("chromedriver");
        foreach (var process in processes)
        {
            try
            {
                process.Kill();
            }
            catch { /* Process already closed */ }
        }
    }

    private async void Sms_OnClosed(object? sender, EventArgs e)
    {
        // Ends chromedriver first, then asks Chrome windows to close, and then ends the whole
        // process with code 0, whatever other windows are open.
        await KillChromedriverProcesses();
        await CloseExistingChromeProcesses();
        Environment.Exit(0);
    }

    private void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Filtering applies only once a table is bound, and the combo choice is read each time the
        // search text changes.
        if (dtgridNumberDatas.ItemsSource is DataView dataView)
        {
            var filterValue = (cmbFilter.SelectedItem as ComboBoxItem)?.Content.ToString();
            dataView.RowFilter = BuildRowFilter(txtSearch.Text, filterValue);
            UpdateSelectedCount();
        }
    }

    /// <summary>
    /// The search matches the number or the name; a status other than Tümü must match Durum.
    /// </summary>
    internal static string BuildRowFilter(string searchText, string filterValue)
    {
        // Lower-cased and then escaped for use inside a LIKE pattern.
        var searchTerm = EscapeLikeValue(searchText.ToLower());
        var filterQuery = new StringBuilder();
            
        if (!string.IsNullOrEmpty(searchTerm))
        {
            filterQuery.Append($"(Numara LIKE '%{searchTerm}%' OR [Ad Soyad] LIKE '%{searchTerm}%')");
        }

        // Any value other than Tümü adds a Durum condition, including null when nothing is
        // selected, which gives Durum = ''.
        if (filterValue != "Tümü")
        {
            if (filterQuery.Length > 0)
            {
                filterQuery.Append(" AND ");
            }
            filterQuery.Append($"Durum = '{filterValue?.Replace("'", "''")}'");
        }

        // For the search "ab" and the status Gönderildi this returns (Numara LIKE '%ab%' OR [Ad
        // Soyad] LIKE '%ab%') AND Durum = 'Gönderildi'. An empty search with Tümü returns an empty
        // string, which removes the filter.
        return filterQuery.ToString();
    }

    private static string EscapeLikeValue(string value)
    {
        // Wraps brackets and the LIKE wildcards in brackets so DataView matches them literally,
        // and doubles single quotes for the string literal; "50%" becomes "50[%]" and "a'b"
        // becomes "a''b".
        var escaped = new StringBuilder(value.Length);
        foreach (var character in value)
        {
            switch (character)
            {
                case '[':
                case ']':
                case '%':
                case '*':
                    escaped.Append('[').Append(character).Append(']');
                    break;
                case '\'':
                    escaped.Append("''");
                    break;
                default:
                    escaped.Append(character);
                    break;
            }
        }
        return escaped.ToString();
    }

    private void UpdateSelectedCount()
    {
        if (dtgridNumberDatas.ItemsSource is DataView dataView)
        {
            // DataView.Count counts only the rows that pass the current RowFilter.
            txtSelectedCount.Text = dataView.Count.ToString();
        }
    }

    private async void DropZone_Drop(object sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            // Only the first dropped file is used, and the extension test ignores case.
            var files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (files.Length > 0)
            {
                var extension = Path.GetExtension(files[0]).ToLower();
                if (extension == ".csv" || extension == ".txt")
                {
                    await LoadDataFromFile(files[0]);
                }
                else
                {
                    await ShowError("Hata", "Sadece CSV veya TXT dosyaları desteklenmektedir.");
                }
            }
        }
        // The highlight from DragEnter is reset whether or not a file was loaded.
        dropZone.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#DDDDDD");
    }

    private void DropZone_DragEnter(object sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            dropZone.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#007AFF");
        }
    }

    private async Task LoadDataFromFile(string filePath)
    {
        try
        {
            var dt = new DataTable();
            SetupDataTableColumns(dt);

            // Read with the default encoding, unlike the ISO-8859-9 readers used by LoadData.
            var lines = await File.ReadAllLinesAsync(filePath);
            
            if (lines.Length == 0) return;

            var headerLine = lines[0];
            var headers = headerLine.Split(Settings.Default.ColumnDelimiter);

            for (int i = 1; i < lines.Length; i++)
            {
                var values = lines[i].Split(Settings.Default.ColumnDelimiter);
                var dr = dt.NewRow();
                
                var columnIndex = 0;
                foreach (var header in headers)
                {
                    // Short lines are accepted here: missing values leave the column empty instead
                    // of throwing. A header outside the four columns still throws.
                    if (columnIndex < values.Length)
                    {
                        dr[header] = values[columnIndex];
                    }
                    columnIndex++;
                }
                
                dt.Rows.Add(dr);
            }

            // Unlike LoadData, this replaces the grid even when only a header line was read,
            // giving an empty list.
            dt.Columns.Add("Durum");
            dt.Columns.Add("Gönderim Zamanı");
            dtgridNumberDatas.ItemsSource = dt.DefaultView;
            UpdateTotalCount();
        }
        catch (Exception ex)
        {
            await ShowError("Dosya yükleme hatası", ex.Message);
        }
    }
} 
