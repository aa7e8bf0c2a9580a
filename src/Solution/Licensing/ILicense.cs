/*
 * Describes a loaded licence: whether it is active, product lookup by id, company text, serials
 * and the path it came from, and it must be disposed.
 */
using System;
using System.Collections.Generic;

namespace LANVELIN.Licensing
{
	public interface ILicense : IDisposable
	{
		bool IsActive { get; }

		ProductRecord this[string productId] { get; }

		string CompanyInformation { get; }

		IReadOnlyList<string> Serials { get; }

		string FilePath { get; }
	}
}
