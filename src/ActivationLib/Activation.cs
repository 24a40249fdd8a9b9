/*
 * Stores strings or serializable objects in password-encrypted files and reads a serial number
 * back from one such file. An object is binary-serialized, Base64-encoded, then written as text
 * through a Rijndael encryptor, and reading undoes those steps in reverse. Both directions derive
 * the key and IV from the password the same way, so a file decrypts only with the password it was
 * written with. OemLicenseReader uses the plain string overload, so its file holds the serial text
 * directly.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using Activation.Shared;
using Activation.Controller;

using Mars.Common;
using Mars.Common.Logging;


namespace ActivationLib
{
	internal static class Cryptography
	{
		/// <summary>
		/// Expects a file written by EncryptToFile&lt;T&gt;: the decrypted text must be Base64,
		/// else Convert.FromBase64String throws FormatException.
		/// </summary>
		internal static T DecryptFromFile<T>(string fileName, string password)
		{
			var bytes = Convert.FromBase64String(DecryptFromFile(fileName, password));
			return BytesToObject<T>(bytes);
		}

		internal static string DecryptFromFile(string fileName, string password)
		{
			using (var innerStream = new FileStream(fileName, FileMode.Open))
			{
				using (var symm = InitCryptoAlgorithm(password))
				{
					using (var cryptoStream = new CryptoStream(innerStream, symm.CreateDecryptor(), CryptoStreamMode.Read))
					{
						using (var reader = new StreamReader(cryptoStream))
							return reader.ReadToEnd();
					}
				}
			}
		}

	    internal static void EncryptToFile<T>(string fileName, string password, T data)
	    {
	        var inStr = Convert.ToBase64String(ObjectToBytes(data));
	        EncryptToFile(fileName, password, inStr);
	    }

	    internal static void EncryptToFile(string fileName, string password, string data)
		{
			using (var innerStream = new FileStream(fileName, FileMode.Create))
			{
				using (var symm = InitCryptoAlgorithm(password))
				{
					using (var cryptoStream = new CryptoStream(innerStream, symm.CreateEncryptor(), CryptoStreamMode.Write))
					{
						using (var writer = new StreamWriter(cryptoStream))
						{
							writer.Write(data);
							writer.Flush();
							// Writes the final PKCS7-padded block into the file; Flush on the
							// writer only pushes buffered text into the cipher stream.
							cryptoStream.FlushFinalBlock();
						}
					}
				}
			}
		}

		/// <summary>
		/// The key (32 bytes) and IV (16 bytes, Rijndael's default 128-bit block) come from one
		/// Rfc2898DeriveBytes stream with a fixed salt, so a given password yields the same pair
		/// each time; swapping the two GetBytes calls would change both and stop existing files
		/// from decrypting.
		/// </summary>
		private static SymmetricAlgorithm InitCryptoAlgorithm(string password)
		{
			var rgbSalt = Encoding.UTF8.GetBytes("846C03DF6E24");
            var pdb = new Rfc2898DeriveBytes(password, rgbSalt);

			const int keySize = 256;
			var csp = new RijndaelManaged();
			csp.Key = pdb.GetBytes(keySize / 8);
			csp.IV = pdb.GetBytes(csp.BlockSize / 8);
            csp.Padding = PaddingMode.PKCS7;
			return csp;
		}

        private static byte[] ObjectToBytes<T>(T data)
        {
            using (var s = new MemoryStream())
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(s, data);
                return s.ToArray();
            }
        }

        private static T BytesToObject<T>(byte[] bytes)
        {
            using (var s = new MemoryStream(bytes))
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                return (T)formatter.Deserialize(s);
            }
        }
	}

	public class OemLicenseReader
	{
        private const string OlfFileName = "~olf.conf";

        public string SerialNumber { get; private set; }

        /// <summary>
        /// Returns false and leaves SerialNumber unchanged when the file is absent or cannot be
        /// decrypted; decryption errors are logged, not thrown.
        /// </summary>
        public bool Read()
	    {
	        var file = Path.Combine(AppInfo.CommonDataDir, OlfFileName);
	        if (!File.Exists(file))
	        {
	            return false;
	        }
	        try
	        {
	            SerialNumber = Cryptography.DecryptFromFile(file, Password);
	        }
	        catch (Exception e)
	        {
	            Log.ErrorFormat("Error loading OEM file: {0}", e.Message);
	            return false;
	        }
	        
	        return true;
	    }

        private const string Password = "{6C388455-4841-4A69-9AAD-F62E1FADCF92}";
	}
}
