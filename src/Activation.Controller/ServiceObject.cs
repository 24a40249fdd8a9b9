/*
 * Loads and saves each app code's ActivationData as an encrypted file in AppInfo.CommonDataDir,
 * and derives a PC code from the machine name.
 */
using System;
using System.IO;
using Activation.Shared;
using ActivationLib;
using Mars.Common;

namespace Activation.Controller
{
    // Keeps the activation data of each app code in a file of its own in AppInfo.CommonDataDir.
    public class ServiceObject
    {
        private const string Password = "{3F1B6E2A-58C4-4D0F-9E7B-A2C51D8E4F60}";

        public void ReadActivationData(int appCode, out ActivationData data)
        {
            var file = GetDataFile(appCode);
            // A missing file yields a new ActivationData with all fields false or null, which
            // reads as not activated.
            data = File.Exists(file) ? Cryptography.DecryptFromFile<ActivationData>(file, Password) : new ActivationData();
        }

        public void WriteActivationData(int appCode, ActivationData data)
        {
            Cryptography.EncryptToFile(GetDataFile(appCode), Password, data);
        }

        public string GetPcCode()
        {
            // FNV-1a over the characters of the machine name, printed as eight uppercase hex
            // digits with leading zeros.
            uint hash = 2166136261;
            foreach (var c in Environment.MachineName)
                hash = (hash ^ c) * 16777619;
            return hash.ToString("X8");
        }

        private static string GetDataFile(int appCode)
        {
            // App code 7 maps to "~act7.dat".
            return Path.Combine(AppInfo.CommonDataDir, string.Format("~act{0}.dat", appCode));
        }
    }
}
