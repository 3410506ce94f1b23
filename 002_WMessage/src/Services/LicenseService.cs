/*
 * Talks to a remote licensing API to log in, register, reset a password, report used credit and
 * re-check the license, and loads remote settings and news into static holders. Each request body
 * is JSON encrypted with AES under a key hashed from the machine code. The Base64 ciphertext is
 * wrapped in an envelope that also carries the machine code unencrypted, and license replies come
 * back the same way and are decrypted into CurrentLicense. A successful LoginAsync chains
 * GetSettingsAsync and then GetNewsAsync, so a true result means all three steps succeeded.
 * Non-success statuses from most endpoints go through HandleErrorResponse, and most user messages
 * reach the UI thread through ShowMessageAsync. State is static and shared: the machine code set
 * once, the last e-mail used, the current license and the news list.
 */
using LogicNP.CryptoLicensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using WMessage.Controls;
using WMessage.Models;
using WMessage.Models.Settings;
using WMessage.Properties;
using static WMessage.Controls.CustomMessageBox;
using Application = System.Windows.Application;
using Settings = WMessage.Properties.Settings;

namespace WMessage.Services
{
    public class LicenseService
    {
        #region Constants ve Alanlar
        /// <summary>
        /// One client serves every call; its base address and default headers are fixed once in the
        /// static constructor.
        /// </summary>
        private static readonly HttpClient _httpClient;
        /// <summary>
        /// The trailing slash matters: relative endpoint names such as "login" are appended to it,
        /// giving the path api/login, whereas without it the last segment "api" would be replaced.
        /// </summary>
        private static readonly string _baseUrl = "https://api.license-server.example/api/";
        /// <summary>
        /// Set once and then used twice per request: sent unencrypted as makine_id and used as the
        /// encryption password for the payload, so the server has to derive the same key from it.
        /// </summary>
        private static string _machineCode;
        /// <summary>
        /// Last e-mail given to LoginAsync or ForgotPassword; UpdateCreditAsync and Check send it,
        /// so before either of those runs they send null.
        /// </summary>
        private static string _email;
        #endregion

        #region Public Alanlar
        /// <summary>
        /// Replaced by a successful login, credit update or check; a call that fails before
        /// deserializing keeps the previous license.
        /// </summary>
        public static License CurrentLicense { get; private set; }
        /// <summary>
        /// GetNewsAsync appends to this list and nothing here clears it, so entries accumulate
        /// across calls.
        /// </summary>
        public static ArrayList liste = new ArrayList();
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once before the first member access, so every method can rely on the client and the
        /// machine code without an explicit init call.
        /// </summary>
        static LicenseService()
        {
            _httpClient = new HttpClient { BaseAddress = new Uri(_baseUrl) };
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            _httpClient.DefaultRequestHeaders.Add("User-Agent", "PostmanRuntime/7.29.0");
            InitializeMachineCode();
        }
        #endregion

        #region İnitialization
        private static void InitializeMachineCode()
        {
            var cryptoLicense = new CryptoLicense();
            // Computed only here; every later encryption and envelope uses this same string.
            _machineCode = cryptoLicense.GetLocalMachineCodeAsString(); 
        }
        #endregion

        #region Public Metodlar
        /// <summary>
        /// Returns true only when the credentials are accepted, the license decrypts and both the
        /// settings and news fetches succeed; each failure shows a message and returns false
        /// instead of throwing.
        /// </summary>
        public static async Task<bool> LoginAsync(string email, string password)
        {
            try
            {
                // Null or empty input is rejected before any network call.
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                {
                    await ShowMessageAsync("E-posta ve şifre boş olamaz.", MessageBoxIcon.Warning);
                    return false;
                }
                // Stored before the request, so _email keeps this value even when the login fails.
                _email = email;
                var data = JsonSerializer.Serialize(new { makine_id = _machineCode, email, password });
                // The machine code is the encryption password; the Base64 result is then wrapped
                // in the envelope by SendPostRequestAsync.
                var encryptedData = EncryptString(data, _machineCode);

                var response = await SendPostRequestAsync("login", encryptedData);

                // Status failures such as 401, 403 and 404 are turned into user messages by
                // HandleErrorResponse.
                if (!response.IsSuccessStatusCode)
                {
                    await HandleErrorResponse(response.StatusCode);
                    return false;
                }

                var content = await response.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(content))
                {
                    await ShowMessageAsync("Sunucudan geçersiz yanıt alındı.", MessageBoxIcon.Error);
                    return false;
                }

                // The reply is a wrapper whose license field holds another Base64 ciphertext made
                // with the same key.
                var wrapper = JsonSerializer.Deserialize<LicenseWrapper>(content);
                if (wrapper == null || string.IsNullOrEmpty(wrapper.license))
                {
                    await ShowMessageAsync("Lisans bilgisi alınamadı.", MessageBoxIcon.Error);
                    return false;
                }
                var plainText = DecryptString(wrapper.license, _machineCode);
                // The null-forgiving operator only silences the compiler; a body of JSON null
                // still yields null and is caught by the next check.
                CurrentLicense = JsonSerializer.Deserialize<License>(plainText)!;
                if (CurrentLicense == null)
                {
                    await ShowMessageAsync("Lisans bilgisi çözülemedi.", MessageBoxIcon.Error);
                    return false;
                }
               // Credentials are saved to user settings only after a decodable license came back.
               Settings.Default.eposta = email;
               Settings.Default.sifre = password;
               Settings.Default.Save();
               // Settings and news are fetched inside the same try, so their exceptions also reach
               // the catch below.
               return await GetSettingsAsync();
            }
            catch (Exception ex)
            {
                // Network errors, malformed JSON and decryption failures all end here;
                // DecryptString wraps its own errors, so ex.Message carries its text.
                await ShowMessageAsync($"Giriş işlemi sırasında bir hata oluştu: {ex.Message}", MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// A success returns true without fetching a license; the shown message tells the user that
        /// e-mail confirmation is still needed.
        /// </summary>
        public static async Task<bool> RegisterAsync(string email, string password, string name, string surname)
        {
            try
            {
                var data = JsonSerializer.Serialize(new { makine_id = _machineCode, email, password, name, surname });
                var encryptedData = EncryptString(data, _machineCode);

                var response = await SendPostRequestAsync("register", encryptedData);

                if (!response.IsSuccessStatusCode)
                {
                    // For this endpoint 401 means the machine is already registered, while
                    // HandleErrorResponse would report 401 as an expired license, so it is checked
                    // here directly.
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        await ShowMessageAsync("Bu bilgisayar daha önceden kaydedilmiştir", MessageBoxIcon.Warning);
                        return false;
                    }
                    await ShowMessageAsync("Lisans Sunucusuna erişilemiyor. Lütfen daha sonra tekrar deneyiniz.", MessageBoxIcon.Error);
                    return false;
                }
                Settings.Default.eposta = email;
                Settings.Default.sifre = password;
                Settings.Default.Save();
                await ShowMessageAsync("Kaydınız tamamlanmıştır. Ancak mail adresinize gelen doğrulama kodunu onaylamadan programı kullanamazsınız.\n5 dakika içinde onay kodu gelmez ise lütfen giriş ekranındaki onay kodu gelmedi linkine tıklayın.", MessageBoxIcon.Information);
                return true;
            }
            catch (Exception ex)
            {
                await ShowMessageAsync($"Kayıt işlemi sırasında hata oluştu: {ex.Message}", MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Reports used credit for the stored _email and replaces CurrentLicense with the reply;
        /// with no try/catch, network, JSON and decryption exceptions propagate to the caller.
        /// </summary>
        public static async Task<bool> UpdateCreditAsync(int usedCredit)
        {
            var data = JsonSerializer.Serialize(new { makine_id = _machineCode, email = _email, kredi = usedCredit });
            var encryptedData = EncryptString(data, _machineCode);

            var response = await SendPutRequestAsync("update_credit", encryptedData);

            if (!response.IsSuccessStatusCode)
            {
                await HandleErrorResponse(response.StatusCode);
                return false;
            }

            var content = await response.Content.ReadAsStringAsync();
            var wrapper = JsonSerializer.Deserialize<LicenseWrapper>(content);
            var plainText = DecryptString(wrapper.license, _machineCode);
            CurrentLicense = JsonSerializer.Deserialize<License>(plainText)!;
            return true;
        }

        /// <summary>
        /// Plain GET with no encrypted body; on success it copies the remote values into the static
        /// holders and then chains GetNewsAsync, so it returns true only if both succeed.
        /// </summary>
        public static async Task<bool> GetSettingsAsync()
        {
            var response = await _httpClient.GetAsync("get_settings");

            if (!response.IsSuccessStatusCode)
            {
                await HandleErrorResponse(response.StatusCode);
                return false;
            }

            var content = await response.Content.ReadAsStringAsync();
            // A missing section in the reply makes UpdateSettings throw NullReferenceException,
            // which on the login path is caught and shown by LoginAsync.
            var settings = JsonSerializer.Deserialize<SettingsWrapper>(content);
            UpdateSettings(settings);
            return await GetNewsAsync();
        }

        /// <summary>
        /// Expects a JSON object mapping strings to strings and keeps only the values; for example
        /// {"1":"a","2":"b"} adds "a" and "b" to liste.
        /// </summary>
        private static async Task<bool> GetNewsAsync()
        {
            var response = await _httpClient.GetAsync("get_news");
            if (!response.IsSuccessStatusCode)
            {
                await HandleErrorResponse(response.StatusCode);
                return false;
            }
            var content = await response.Content.ReadAsStringAsync();
            var news = JsonSerializer.Deserialize<Dictionary<string, string>>(content);
            liste.AddRange(news.Values);
            return true;
        }
        #endregion

        #region Private Metodlar
        /// <summary>
        /// Builds the common envelope {makine_id, data}; the machine code travels unencrypted next
        /// to the ciphertext that was keyed from it.
        /// </summary>
        private static async Task<HttpResponseMessage> SendPostRequestAsync(string endpoint, string encryptedData)
        {
            var json = JsonSerializer.Serialize(new { makine_id = _machineCode, data = encryptedData });
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            return await _httpClient.PostAsync(endpoint, content);
        }

        /// <summary>
        /// Same envelope as SendPostRequestAsync sent with PUT; in this class only
        /// UpdateCreditAsync uses it.
        /// </summary>
        private static async Task<HttpResponseMessage> SendPutRequestAsync(string endpoint, string encryptedData)
        {
            var json = JsonSerializer.Serialize(new { makine_id = _machineCode, data = encryptedData });
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            return await _httpClient.PutAsync(endpoint, content);
        }

        /// <summary>
        /// Maps a failed status to a message: 401 expired license, 403 wrong credentials, 404
        /// license not found, anything else server unreachable. Cases 401 and 404 also write the
        /// info file and open a fixed web page; 403 writes the file only.
        /// </summary>
        private static async Task HandleErrorResponse(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.Unauthorized:
                    // This case shows its box through the helper directly, not through
                    // ShowMessageAsync's dispatcher call.
                    CustomMessageBoxHelper.ShowError(Application.Current.MainWindow, "Lisans Hatası", "Uygulama Lisans Süreniz dolmuştur.");
                    CreateInfoFile();
                    // UseShellExecute = true lets the shell open the URL in the default browser;
                    // with false, Process.Start would try to run it as a program.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.vendor-site.example/WMessage") { UseShellExecute = true });
                    break;
                case HttpStatusCode.Forbidden:
                    await ShowMessageAsync("Kullanıcı Adı veya Şifre Hatalı.", MessageBoxIcon.Warning);
                    CreateInfoFile();
                    break;
                case HttpStatusCode.NotFound:
                    await ShowMessageAsync("Uygulama Lisansınız bulunamadı.", MessageBoxIcon.Warning);
                    CreateInfoFile();
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.vendor-site.example/WMessage") { UseShellExecute = true });
                    break;
                default:
                    await ShowMessageAsync("Lisans Sunucusuna erişilemiyor. Lütfen daha sonra tekrar deneyiniz.", MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Writes a contact sheet to the desktop, replacing any earlier file of that name, and
        /// opens it in Notepad. The e-mail and password lines appear only for non-null arguments;
        /// HandleErrorResponse passes neither, so its file holds the machine code and contact lines
        /// only.
        /// </summary>
        public static void CreateInfoFile(string email = null, string password = null)
        {
            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Yazılımcı Bilgileri.txt");
            using (var writer = new StreamWriter(filePath))
            {
                writer.WriteLine($"Makine Lisans Kodunuz: {_machineCode}");
                if (email != null) writer.WriteLine($"Kayıtlı E-Posta Adresiniz: {email}");
                if (password != null) writer.WriteLine($"Şifreniz: {password}");
                writer.WriteLine("\nHer Türlü Soru Ve Görüşleriniz İçin;");
                writer.WriteLine("E-posta Adresi: support@vendor-site.example");
                writer.WriteLine("Telefon Numarası: 05000000000");
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "notepad.exe",
                    Arguments = filePath
                });
            }
        }

        /// <summary>
        /// AES-CBC with a 256-bit key: SHA-256 of the password's ASCII bytes gives 32 key bytes.
        /// With the default PKCS7 padding a 20-byte UTF-8 text becomes 32 cipher bytes, which
        /// Base64 turns into 44 characters.
        /// </summary>
        public static string EncryptString(string plainText, string password)
        {
            // The IV array is never filled, and DecryptString builds an identical one; the two
            // have to stay in step or decryption fails.
            byte[] iv = new byte[16];
            using (SHA256 sha256 = SHA256.Create())
            {
                // Encoding.ASCII turns any non-ASCII character into '?', so such passwords hash as
                // if that character were '?'.
                byte[] passwordBytes = sha256.ComputeHash(Encoding.ASCII.GetBytes(password));
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Key = passwordBytes;
                    aes.IV = iv;

                    using (var ms = new MemoryStream())
                    {
                        using (var encryptor = aes.CreateEncryptor())
                        using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                        {
                            byte[] messageBytes = Encoding.UTF8.GetBytes(plainText);
                            cs.Write(messageBytes, 0, messageBytes.Length);
                            // FlushFinalBlock writes the last padded block; reading ms before it
                            // would miss that block.
                            cs.FlushFinalBlock();
                            byte[] encryptedBytes = ms.ToArray();
                            return Convert.ToBase64String(encryptedBytes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses EncryptString with the same key derivation and IV. Empty arguments throw
        /// ArgumentException before the try; every later failure, including bad Base64, is rethrown
        /// as a plain Exception with a descriptive message.
        /// </summary>
        public static string DecryptString(string cipherText, string password)
        {
            if (string.IsNullOrEmpty(cipherText))
                throw new ArgumentException("Şifrelenmiş metin boş olamaz.", nameof(cipherText));

            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("Şifre boş olamaz.", nameof(password));

            try
            {
                byte[] iv = new byte[16];

                using (SHA256 sha256 = SHA256.Create())
                {
                    byte[] passwordBytes = sha256.ComputeHash(Encoding.ASCII.GetBytes(password));

                    using (Aes aes = Aes.Create())
                    {
                        aes.Mode = CipherMode.CBC;
                        aes.Key = passwordBytes;
                        aes.IV = iv;

                        using (var ms = new MemoryStream())
                        {
                            using (var decryptor = aes.CreateDecryptor())
                            using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                            {
                                byte[] cipherBytes;
                                try
                                {
                                    cipherBytes = Convert.FromBase64String(cipherText);
                                }
                                catch (FormatException)
                                {
                                    // This is caught by the outer catch (Exception) and wrapped
                                    // again, so callers see Exception rather than
                                    // ArgumentException.
                                    throw new ArgumentException("Geçersiz şifrelenmiş metin formatı.", nameof(cipherText));
                                }
                                cs.Write(cipherBytes, 0, cipherBytes.Length);
                                // A wrong key or damaged data typically fails here when padding is
                                // removed, raising CryptographicException and the wrong-password
                                // message.
                                cs.FlushFinalBlock();

                                byte[] decryptedBytes = ms.ToArray();
                                string result = Encoding.UTF8.GetString(decryptedBytes);
                                // Trailing NUL characters and surrounding whitespace are removed
                                // so the JSON parser receives only the text.
                                return result.TrimEnd('\0').Trim();
                            }
                        }
                    }
                }
            }
            catch (CryptographicException ex)
            {
                throw new Exception("Şifre çözme işlemi başarısız oldu: Yanlış şifre veya bozuk veri.", ex);
            }
            catch (Exception ex)
            {
                throw new Exception($"Şifre çözme işlemi sırasında bir hata oluştu: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Copies each field of the Whatsapp, Sms and Duyuru sections into static holders of the
        /// same names, overwriting earlier values, including with null when the reply has none.
        /// </summary>
        private static void UpdateSettings(SettingsWrapper settings)
        {
            WhatsappAyar.WhatsappAyar1 = settings.Whatsapp.WhatsappAyar1;
            WhatsappAyar.WhatsappAyar2 = settings.Whatsapp.WhatsappAyar2;
            WhatsappAyar.WhatsappAyar3 = settings.Whatsapp.WhatsappAyar3;
            WhatsappAyar.WhatsappAyar4 = settings.Whatsapp.WhatsappAyar4;
            WhatsappAyar.WhatsappAyar5 = settings.Whatsapp.WhatsappAyar5;
            WhatsappAyar.WhatsappAyar6 = settings.Whatsapp.WhatsappAyar6;
            WhatsappAyar.WhatsappAyar7 = settings.Whatsapp.WhatsappAyar7;
            WhatsappAyar.WhatsappAyar8 = settings.Whatsapp.WhatsappAyar8;
            WhatsappAyar.WhatsappAyar9 = settings.Whatsapp.WhatsappAyar9;
            WhatsappAyar.WhatsappAyar10 = settings.Whatsapp.WhatsappAyar10;
            WhatsappAyar.WhatsappAyar11 = settings.Whatsapp.WhatsappAyar11;
            WhatsappAyar.WhatsappAyar12 = settings.Whatsapp.WhatsappAyar12;
            WhatsappAyar.WhatsappAyar13 = settings.Whatsapp.WhatsappAyar13;
            WhatsappAyar.WhatsappAyar14 = settings.Whatsapp.WhatsappAyar14;
            WhatsappAyar.WhatsappAyar15 = settings.Whatsapp.WhatsappAyar15;
            WhatsappAyar.WhatsappAyar16 = settings.Whatsapp.WhatsappAyar16;
            WhatsappAyar.WhatsappAyar17 = settings.Whatsapp.WhatsappAyar17;
            WhatsappAyar.WhatsappAyar18 = settings.Whatsapp.WhatsappAyar18;
            WhatsappAyar.WhatsappAyar19 = settings.Whatsapp.WhatsappAyar19;
            WhatsappAyar.AttachButtonXPath = settings.Whatsapp.AttachButtonXPath;
            WhatsappAyar.FileInputXPath = settings.Whatsapp.FileInputXPath;
            WhatsappAyar.MediaUploadXPath = settings.Whatsapp.MediaUploadXPath;
            WhatsappAyar.MediaUploadIconCss = settings.Whatsapp.MediaUploadIconCss;
            WhatsappAyar.MediaUploadCompletedXPath = settings.Whatsapp.MediaUploadCompletedXPath;
            WhatsappAyar.SendButtonXPath = settings.Whatsapp.SendButtonXPath;
            WhatsappAyar.MessageSentIconCss = settings.Whatsapp.MessageSentIconCss;
            SmsAyar.SmsAyar1 = settings.Sms.SmsAyar1;
            SmsAyar.SmsAyar2 = settings.Sms.SmsAyar2;
            SmsAyar.SmsAyar3 = settings.Sms.SmsAyar3;
            DuyuruAyar.YeniDuyuru = settings.Duyuru.YeniDuyuru;
            DuyuruAyar.BirAyet = settings.Duyuru.BirAyet;
            DuyuruAyar.BirHadis = settings.Duyuru.BirHadis;
            DuyuruAyar.GununSozu = settings.Duyuru.GununSozu;
        }

        /// <summary>
        /// Builds the same envelope as SendPostRequestAsync inline and posts it. Any non-success
        /// status shows one generic message with no per-status handling, and the call also sets
        /// _email for later requests.
        /// </summary>
        public static async Task ForgotPassword(string email)
        {
            try
            {
                _email = email;
                var data = JsonSerializer.Serialize(new { makine_id = _machineCode, email });
                var encryptedData = EncryptString(data, _machineCode);
                
                // Şifrelenmiş veriyi de makine kodu ile birlikte gönderiyoruz
                var json = JsonSerializer.Serialize(new { makine_id = _machineCode, data = encryptedData });
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await _httpClient.PostAsync("forgot_password", content);

                if (!response.IsSuccessStatusCode)
                {
                    CustomMessageBoxHelper.ShowError(Application.Current.MainWindow, "Bağlantı Hatası", "Lisans Sunucusuna erişilemiyor. Lütfen daha sonra tekrar deneyiniz.");
                    return;
                }

                CustomMessageBoxHelper.ShowInfo(Application.Current.MainWindow, "Şifre Yenileme", "Yeni şifreniz e-posta adresinize gönderilmiştir.");
            }
            catch (Exception ex)
            {
                CustomMessageBoxHelper.ShowError(Application.Current.MainWindow, "Hata", $"Bir hata oluştu: {ex.Message}");
            }
        }

        /// <summary>
        /// Refreshes CurrentLicense for the machine code and stored _email. Status failures go
        /// through HandleErrorResponse; exceptions, including a null wrapper or a decryption error,
        /// are shown rather than thrown, so callers read CurrentLicense for the outcome.
        /// </summary>
        public static async Task Check()
        {
            try
            {
                var data = JsonSerializer.Serialize(new { makine_id = _machineCode, email = _email });
                var encryptedData = EncryptString(data, _machineCode);
                var response = await SendPostRequestAsync("check", encryptedData);

                if (!response.IsSuccessStatusCode)
                {
                    await HandleErrorResponse(response.StatusCode);
                    return;
                }

                var content = await response.Content.ReadAsStringAsync();
                var wrapper = JsonSerializer.Deserialize<LicenseWrapper>(content);
                CurrentLicense = JsonSerializer.Deserialize<License>(DecryptString(wrapper.license, _machineCode))!;
            }
            catch (Exception ex)
            {
                await ShowMessageAsync($"Lisans kontrolü sırasında bir hata oluştu: {ex.Message}", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs the dialog on the UI thread through Dispatcher.InvokeAsync, so it can be awaited
        /// from continuations on pool threads; icons without a case fall back to the information
        /// box.
        /// </summary>
        private static async Task ShowMessageAsync(string message, MessageBoxIcon icon)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                string title = "WMessage";
                switch (icon)
                {
                    case MessageBoxIcon.Information:
                        CustomMessageBoxHelper.ShowInfo(Application.Current.MainWindow, title, message);
                        break;
                    case MessageBoxIcon.Warning:
                        CustomMessageBoxHelper.ShowWarning(Application.Current.MainWindow, title, message);
                        break;
                    case MessageBoxIcon.Error:
                        CustomMessageBoxHelper.ShowError(Application.Current.MainWindow, title, message);
                        break;
                    case MessageBoxIcon.Question:
                        CustomMessageBoxHelper.ShowQuestion(Application.Current.MainWindow, title, message);
                        break;
                    case MessageBoxIcon.Success:
                        CustomMessageBoxHelper.ShowSuccess(Application.Current.MainWindow, title, message);
                        break;
                    default:
                        CustomMessageBoxHelper.ShowInfo(Application.Current.MainWindow, title, message);
                        break;
                }
            });
        }
        #endregion
    }
}
