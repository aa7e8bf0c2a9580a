namespace LANVELIN.Licensing
{
	// Subscription comes first: a type that does not parse falls back to a dated subscription
	public enum LicenseType
	{
		/// <summary>
		/// Value zero, so default(LicenseType) is Subscription too.
		/// </summary>
		Subscription,
		Forever,
		Trial,
		Version
	}
}
