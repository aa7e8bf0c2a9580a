using System.Collections.Generic;

namespace LANVELIN.Licensing
{
    /// <summary>
    /// Fixed-value ILicense: IsActive is always true, the indexer always returns
    /// default(ProductRecord), text members are empty, and Serials always holds exactly one
    /// element. Dispose has nothing to release, so it is fine to call any number of times.
    /// </summary>
    public class LicenseEmpty : ILicense
    {
        /// <summary>
        /// Determines if a license exists and is valid only to that license on that machine.
        /// </summary>
        public bool IsActive => true;

        /// <summary>
        /// Returns the license record for the given product or a default record if no license for that product exists.
        /// </summary>
        /// <param name="productId">The required product, not case sensitive.</param>
        /// <returns>Returns the license record for the given product or a default record if no license for that product exists.</returns>
        public ProductRecord this[string productId] => default(ProductRecord);

        /// <summary>
        /// The text that a user wants displayed with the cmpany relating to this project/entitlements.  
        /// Is the individual or company licensed when using a local license, whatever they enter.  
        /// With a network key it is generated on the server and is the company set for that network.
        /// </summary>
        public string CompanyInformation => "";

        /// <summary>
        /// The one or more serial numbers used for licensing, use this where available so as not to relicense the same product numerous times.
        /// </summary>
        public IReadOnlyList<string> Serials => new string[] { "" };

        /// <summary>
        /// If using a local license: the file which contains the licensing information for the active license.
        /// If using a network bundle entitlteents, the location where the project was added from.
        /// </summary>
        public string FilePath => "";

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Dispose()
        {
            return;
        }
    }
}
