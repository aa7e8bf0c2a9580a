/*
 * LicenseLoader returns the first active license source, and PhoneRecord and CompanyRecord hold
 * the contact data read from a license file.
 */
using System;

namespace LANVELIN.Licensing
{
	public static class LicenseLoader
	{
		/// <summary>
		/// Tries LicenseFile, then LicenseDLL, and falls back to LicenseEmpty when neither is
		/// active.
		/// </summary>
		public static ILicense Load()
		{
			ILicense l = new LicenseFile();
			if (!l.IsActive)
				l = new LicenseDLL();
			if (!l.IsActive)
				l = new LicenseEmpty();
			return l;
		}
	}

	public struct PhoneRecord
	{
		public string Type { get; private set; }
		public string Number { get; private set; }

		public PhoneRecord(string type, string number)
		{
			Type = type;
			Number = number;
		}

		public override string ToString()
		{
			// A null Number gives an empty string, and a null Type is shown as "Phone".
			return Number != null ? ((Type ?? "Phone") + ": " + Number) : "";
		}
	}

	public struct CompanyRecord
	{
		public string Name { get; private set; }
		public System.Collections.Generic.IReadOnlyList<string> Address { get; private set; }
		public String City { get; private set; }
		public String State { get; private set; }
		public String Zip { get; private set; }
		public System.Collections.Generic.IReadOnlyList<PhoneRecord> Phones { get; private set; }

		public CompanyRecord(string name, System.Collections.Generic.IEnumerable<string> address, string city, string state, string zip,
			System.Collections.Generic.IEnumerable<PhoneRecord> phones)
		{
			Name = name;
			// Copies into new lists, so later changes to the passed sequences do not reach the
			// record.
			Address = new System.Collections.Generic.List<string>(address);
			City = city;
			State = state;
			Zip = zip;
			Phones = new System.Collections.Generic.List<PhoneRecord>(phones);
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			sb.Append(Name);
			foreach (string line in Address)
				sb.Append("\r\n" + line);
			// The city line is skipped when City is empty, even if State or Zip are set.
			if (!String.IsNullOrEmpty(City))
				sb.Append("\r\n" + City + ", " + State + " " + Zip);
			foreach (PhoneRecord phone in Phones)
				sb.Append($"\r\n{phone}");
			return sb.ToString();
		}
	}
}
