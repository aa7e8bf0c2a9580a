// Stand-in for the licence DLL / network licence provider, which can't be had here.
// It always refuses: IsActive is false and it holds no records, so LicenseLoader goes on to LicenseEmpty.
using System.Collections.Generic;

namespace LANVELIN.Licensing
{
	public class LicenseDLL : ILicense
	{
		public bool IsActive => false;

		public ProductRecord this[string productId] => default(ProductRecord);

		public string CompanyInformation => "";

		public IReadOnlyList<string> Serials => new string[0];

		public string FilePath => "";

		public void Dispose()
		{
		}
	}
}
