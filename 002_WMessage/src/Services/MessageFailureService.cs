/*
 * Handles a failed send to one phone number: it shows a localized suggestion for the failure type,
 * asks whether to retry and, if so, waits with exponential backoff. Retry counts are kept per
 * number in the instance, so the limit spans repeated failures of the same number within one
 * service object.
 */
using System;
using System.Threading.Tasks;
using WMessage.Controls;

namespace WMessage.Services
{
    public class MessageFailureService
    {
        public enum FailureType
        {
            InvalidNumber,
            NetworkError,
            WhatsAppLimit,
            DeviceOffline,
            NotRegistered,
            Unknown
        }

        private const int MAX_RETRY_ATTEMPTS = 3;
        private readonly System.Collections.Generic.Dictionary<string, int> _failureAttempts = new();

        /// <summary>
        /// Returns true when the caller should resend, meaning the user chose Yes and the number
        /// still has retries left.
        /// </summary>
        public async Task<bool> HandleFailure(System.Windows.Window owner, string phoneNumber, FailureType failureType)
        {
            string solution = GetSolutionForFailure(failureType);
            bool shouldRetry = await ShowFailureDialog(owner, phoneNumber, solution);
            
            if (shouldRetry)
            {
                return await RetryWithBackoff(phoneNumber);
            }

            return false;
        }

        private async Task<bool> ShowFailureDialog(System.Windows.Window owner, string phoneNumber, string solution)
        {
            var result = CustomMessageBoxHelper.ShowQuestion(owner,
                "Gönderim Hatası",
                $"Numara: {phoneNumber}\n\nÇözüm Önerisi:\n{solution}\n\nTekrar denemek ister misiniz?"
            );
            
            return result == WMessage.Controls.DialogResult.Yes;
        }

        private string GetSolutionForFailure(FailureType failureType)
        {
            return failureType switch
            {
                FailureType.InvalidNumber => LanguageService.GetString("InvalidNumberSolution"),
                FailureType.NetworkError => LanguageService.GetString("NetworkErrorSolution"),
                FailureType.WhatsAppLimit => LanguageService.GetString("WhatsAppLimitSolution"),
                FailureType.DeviceOffline => LanguageService.GetString("DeviceOfflineSolution"),
                FailureType.NotRegistered => LanguageService.GetString("NotRegisteredSolution"),
                _ => LanguageService.GetString("GeneralErrorSolution")
            };
        }

        /// <summary>
        /// Waits 2^n seconds, where n is the retries already made for this number: 1 s, 2 s, then 4
        /// s, returning true each time. A fourth call finds n = 3, removes the entry and returns
        /// false, so a later failure starts again at 1 s.
        /// </summary>
        private async Task<bool> RetryWithBackoff(string phoneNumber)
        {
            if (!_failureAttempts.ContainsKey(phoneNumber))
            {
                _failureAttempts[phoneNumber] = 0;
            }

            if (_failureAttempts[phoneNumber] >= MAX_RETRY_ATTEMPTS)
            {
                _failureAttempts.Remove(phoneNumber);
                return false;
            }

            var delay = TimeSpan.FromSeconds(Math.Pow(2, _failureAttempts[phoneNumber]));
            await Task.Delay(delay);
            _failureAttempts[phoneNumber]++;
            
            return true;
        }
    }
} 
