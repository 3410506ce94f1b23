/*
 * Normalizes raw phone input to an international form, defaulting to the +90 country code, then
 * validates it and shows a warning when it fails.
 */
using System.Linq;
using System.Text.RegularExpressions;
using WMessage.Controls;

namespace WMessage.Services
{
    public class PhoneNumberService
    {
        private static readonly Regex NumberPattern = new Regex(@"^\+?[1-9]\d{1,14}$");

        /// <summary>
        /// Non-digits, including a leading '+', are stripped first, so the last line always
        /// prepends '+'. "532 123 45 67" gives "+905321234567", and "05321234567" becomes "+9" plus
        /// its digits, the same result; null input throws in Where.
        /// </summary>
        public string FormatPhoneNumber(string number)
        {
            number = new string(number.Where(char.IsDigit).ToArray());
            
            if (number.Length == 10) return "+90" + number;
            if (number.Length == 11 && number.StartsWith("0")) return "+9" + number;
            if (number.Length == 12 && number.StartsWith("90")) return "+" + number;
            
            return number.StartsWith("+") ? number : "+" + number;
        }

        /// <summary>
        /// The ref argument is replaced by the formatted value even when validation fails.
        /// </summary>
        public bool ValidateNumber(System.Windows.Window owner, ref string number)
        {
            number = FormatPhoneNumber(number);
            
            if (!IsValidPhoneNumber(number))
            {
                ShowFormatWarning(owner, number);
                return false;
            }
            
            return true;
        }

        private bool IsValidPhoneNumber(string number)
        {
            if (string.IsNullOrWhiteSpace(number)) return false;
            if (!NumberPattern.IsMatch(number)) return false;
            
            // +90 numbers need 13 characters with '5' after the code, as in +905321234567; others
            // need 11 to 15 characters.
            if (number.StartsWith("+90"))
            {
                return number.Length == 13 && number[3] == '5';
            }
            
            return number.Length >= 11 && number.Length <= 15;
        }

        private void ShowFormatWarning(System.Windows.Window owner, string number)
        {
            string message = $"Geçersiz numara formatı: {number}\n\n" +
                             "Önerilen format:\n" +
                             "• +90 ile başlayan 13 haneli numara\n" +
                             "• Örnek: +905XXXXXXXXX\n\n" +
                             "Düzeltme önerileri:\n" +
                             "1. Başına +90 ekleyin\n" +
                             "2. Baştaki 0'ı kaldırın\n" +
                             "3. Boşlukları silin";
            
            CustomMessageBoxHelper.ShowWarning(owner, "Numara Format Uyarısı", message);
        }
    }
} 
