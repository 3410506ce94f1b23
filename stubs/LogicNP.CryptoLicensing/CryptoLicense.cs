// Stand-in for LogicNP.CryptoLicensing.CryptoLicense (not served here): only the machine code
// that LicenseService sends to the licence server. It opens nothing past the licence check.
using System;
using System.Security.Cryptography;
using System.Text;

namespace LogicNP.CryptoLicensing
{
    public class CryptoLicense
    {
        /// <summary>
        /// A code computed from this machine: the same on every call, another on another machine.
        /// </summary>
        public string GetLocalMachineCodeAsString()
        {
            var machine = string.Join("|", Environment.MachineName, Environment.ProcessorCount,
                Environment.OSVersion.VersionString, Environment.Is64BitOperatingSystem);
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(machine));
            return Convert.ToBase64String(hash, 0, 16);
        }
    }
}
