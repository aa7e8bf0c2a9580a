/*
 * Describes one licensed product. Each constructor fills only its own fields and leaves the rest
 * at their defaults: new ProductRecord("X", 3) has Forever false, Expiry DateTime.MinValue and
 * Trial false.
 */
using System;

namespace LANVELIN.Licensing
{
	public struct ProductRecord
	{
		public string Name { get; private set; }
		public bool Forever { get; private set; }
		public DateTime Expiry { get; private set; }
		public bool Trial { get; private set; }
		public int MajorVersion { get; private set; }

		public ProductRecord(string name, bool forever)
		{
			Name = name;
			Forever = forever;
		}

		public ProductRecord(string name, DateTime expiry, bool trial)
		{
			Name = name;
			Expiry = expiry;
			Trial = trial;
		}

		public ProductRecord(string name, int majorVersion)
		{
			Name = name;
			MajorVersion = majorVersion;
		}
	}
}
