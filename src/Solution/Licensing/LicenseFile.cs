/*
 * Finds a license file by searching several directories, decrypts it with AES and parses the JSON
 * inside into a LicenseRecord, whose products are then reached through the indexer. The
 * constructor tries the application base directory, the current directory, the system directory,
 * the Windows folder and then each PATH entry. It stops at the first directory that yields a valid
 * file, and IsActive records whether any did. LoadFrom checks a ten-byte ASCII header, decrypts
 * the rest of the file and passes the text to Parse, which builds the company info, serials and
 * products. Exceptions are caught, so a failure only moves the search on.
 */
using Json = LANVELIN.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LANVELIN.Licensing
{
	public class LicenseFile : ILicense, IDisposable
	{
		public bool IsActive { get; private set; }

		public LicenseRecord Record { get; private set; }

		/// <summary>
		/// The five alias ids are matched case-insensitively and resolve, through a recursive call,
		/// to the "LANVELIN Core" entry. Any other id goes to Record unchanged, so its case must
		/// match the stored product name.
		/// </summary>
		public ProductRecord this[string productId]
		{
			get
			{
				string id = productId.ToLower();
				if (id == "lanvelin ole button")
					return this["LANVELIN Core"];
				if (id == "lanvelin ole hyperlink")
					return this["LANVELIN Core"];
				if (id == "lanvelin ole picture")
					return this["LANVELIN Core"];
				if (id == "lanvelin ole statusbar")
					return this["LANVELIN Core"];
				if (id == "lanvelin ole tab")
					return this["LANVELIN Core"];
				return Record[productId];
			}
		}
		public string CompanyInformation { get { return Record.Company.ToString(); } }
		public IReadOnlyList<string> Serials { get { return Record.Serials; } }

		public string FilePath { get; private set; } = "";

		public LicenseFile()
		{
			// Search order decides which file wins when several exist; FilePath reflects the first
			// that loads.
			IsActive = LoadFrom(AppDomain.CurrentDomain.BaseDirectory);
			if (!IsActive)
				IsActive = LoadFrom(Environment.CurrentDirectory);
			if (!IsActive)
				IsActive = LoadFrom(Environment.SystemDirectory);
			if (!IsActive)
				IsActive = LoadFrom(Environment.GetFolderPath(Environment.SpecialFolder.Windows));
			if (!IsActive)
			{
				// Each PATH entry is tried in order until one loads.
				foreach (string dir in Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator))
				{
					IsActive = LoadFrom(dir);
					if (IsActive)
						break;
				}
			}
		}

		/// <summary>
		/// Directory.GetFiles sets the order in which the files are tried. An exception ends the
		/// scan of this directory and yields false.
		/// </summary>
		private bool LoadFrom(string dir)
		{
			try
			{
				foreach (string path in Directory.GetFiles(dir, "*.srplic"))
				{
					using (Stream s = File.OpenRead(path))
					using (BinaryReader br = new BinaryReader(s))
					{
						byte[] hdr = br.ReadBytes(10);
						string hdrs = Encoding.ASCII.GetString(hdr);
						if (hdrs == "SRPLICENSE")
						{
							using (MemoryStream ms = new MemoryStream())
							{
								// The reader has already consumed the 10 header bytes, so only the
								// encrypted body is copied.
								s.CopyTo(ms);
								string decrypted = DecryptStringAES(ms.ToArray());
								if (Parse(decrypted))
								{
									FilePath = path;
									return true;
								}
							}
						}
					}
				}
			}
			catch { }
			return false;
		}

		private bool Parse(string json)
		{
			try
			{
				Json.Node root = Json.Parser.Parse(json);
				// A null root makes Parse return false and leaves Record unchanged.
				if (root != null)
				{
					Record = new LicenseRecord(ParseCompanyInfo(root["company-info"]), root["serials"].TranslateArray(n => n.StringValue), ParseProducts(root["licenses"]));
					return true;
				}
			}
			catch { }
			return false;
		}

		/// <summary>
		/// When "company-info" is absent, a default CompanyRecord is returned.
		/// </summary>
		private CompanyRecord ParseCompanyInfo(Json.Node info)
		{
			if (info != null)
			{
				return new CompanyRecord((string)info["name"], info["address"].TranslateArray(n => n.StringValue),
					(string)info["city"], (string)info["state"], (string)info["zip"], info["phones"].TranslateArray(n => new PhoneRecord((string)n["type"], (string)n["number"])));
			}
			return new CompanyRecord();
		}

		private string[] ParseSerials(Json.Node node)
		{
			List<string> res = new List<string>();
			foreach (Json.Node i in node)
				res.Add(i.StringValue);
			return res.ToArray();
		}

		private Dictionary<string, ProductRecord> ParseProducts(Json.Node node)
		{
			Dictionary<string, ProductRecord> res = new Dictionary<string, ProductRecord>();
			// Null entries are skipped. Dictionary.Add throws on a duplicate name, which makes
			// Parse return false.
			foreach (Json.Node i in node)
			{
				if (i == null)
					continue;

				string name = (string)i["name"];
				string type = (string)i["type"];
				string date = (string)i["expiry"];
				string version = (string)i["version"];
				DateTime d;
				// The expiry must be in the form yyyy-MM-ddTHH:mm:ss. If it is missing or
				// malformed, d stays DateTime.MinValue.
				DateTime.TryParseExact(date, "yyyy-MM-dd\\THH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out d);
				Version v = null;
				if (!string.IsNullOrEmpty(version))
				{
					try
					{
						v = new Version(version);
					}
					catch { /* ignore */ }
				}
				LicenseType t = LicenseType.Subscription;
				// Enum.TryParse here is case-sensitive. On failure it writes default(LicenseType)
				// to t.
				Enum.TryParse(type, out t);
				switch (t)
				{
					case LicenseType.Forever:
						res.Add(name, new ProductRecord(name, true));
						break;
					case LicenseType.Subscription:
						res.Add(name, new ProductRecord(name, d, false));
						break;
					case LicenseType.Trial:
						res.Add(name, new ProductRecord(name, d, true));
						break;
					case LicenseType.Version:
						// Only the major number is kept, so "3.2.1" gives 3.
						res.Add(name, new ProductRecord(name, v.Major));
						break;
					default:
						break;
				}
			}
			return res;
		}

		private static string DecryptStringAES(byte[] cipherText)
		{
			if (cipherText == null)
				throw new ArgumentNullException("cipherText");

			RijndaelManaged rijAlg = null;
			string plaintext = null;
			try
			{
				using (MemoryStream msDecrypt = new MemoryStream(cipherText))
				{
					// RijndaelManaged defaults to CBC mode with PKCS7 padding, and a 32-byte key
					// selects a 256-bit key size.
					rijAlg = new RijndaelManaged();
					rijAlg.Key = new byte[32] /* key placeholder */;
					rijAlg.IV = new byte[16] /* IV placeholder */;
					ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
					using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
					{
						// StreamReader decodes the plaintext as UTF-8 unless a byte order mark
						// says otherwise.
						using (StreamReader srDecrypt = new StreamReader(csDecrypt))
							plaintext = srDecrypt.ReadToEnd();
					}
				}
			}
			finally
			{
				// Clear runs in finally, so key material is released even when decryption throws.
				rijAlg?.Clear();
			}

			return plaintext;
		}

		public void Dispose()
		{
		}
	}
}
