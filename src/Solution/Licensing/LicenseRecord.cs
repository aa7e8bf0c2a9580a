/*
 * Holds a company, its serials and a product table looked up by id without regard to case. The
 * constructor copies both collections, so later changes made by the caller do not reach the
 * record.
 */
using System;
using System.Collections.Generic;

namespace LANVELIN.Licensing
{
	public class LicenseRecord
	{
		private readonly Dictionary<string, ProductRecord> products;

		public CompanyRecord Company { get; private set; }
		public IReadOnlyList<string> Serials { get; private set; }

		// not case sensitive; a product it does not hold gives a default record
		public ProductRecord this[string productId]
		{
			get
			{
				products.TryGetValue(productId, out ProductRecord product);
				return product;
			}
		}

		public LicenseRecord(CompanyRecord company, IEnumerable<string> serials, Dictionary<string, ProductRecord> products)
		{
			Company = company;
			Serials = new List<string>(serials);
			// Two keys that differ only in case make this copy throw an ArgumentException.
			this.products = new Dictionary<string, ProductRecord>(products, StringComparer.OrdinalIgnoreCase);
		}
	}
}
