/*
 * Checks which licence LicenseLoader.Load returns, how LicenseFile treats a file it cannot use,
 * how LicenseRecord looks up products, and the text a CompanyRecord makes.
 */
using LANVELIN.Licensing;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TalraTor.Tests
{
    // no licence file is made: these run behind the check as it stands
    public class LicensingTests
    {
        [Fact]
        public void LoadFallsBackToLicenseEmpty()
        {
            using (ILicense license = LicenseLoader.Load())
            {
                Assert.IsType<LicenseEmpty>(license);
                // Load returns a LicenseEmpty here, and that licence still reports itself active.
                Assert.True(license.IsActive);
            }
        }

        [Theory]
        [InlineData("NOLICENSE!0123456789012345")]
        [InlineData("SRPLICENSE12345")]
        public void AFileWithoutTheHeaderOrThatDoesNotDecryptLeavesLicenseFileInactive(string content)
        {
            // The file goes into the test output folder as test.srplic, and the finally block
            // deletes it so later tests find no file there.
            string path = Path.Combine(AppContext.BaseDirectory, "test.srplic");
            File.WriteAllText(path, content);
            try
            {
                LicenseFile file = new LicenseFile();
                Assert.False(file.IsActive);
                // An unusable file leaves FilePath empty, and Load still falls back to
                // LicenseEmpty.
                Assert.Equal("", file.FilePath);
                Assert.IsType<LicenseEmpty>(LicenseLoader.Load());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LicenseRecordFindsProductsIgnoringCase()
        {
            var products = new Dictionary<string, ProductRecord> { { "LANVELIN Core", new ProductRecord("LANVELIN Core", true) } };
            // The serials array is copied, so record.Serials matches it item for item.
            LicenseRecord record = new LicenseRecord(new CompanyRecord(), new[] { "S-1" }, products);

            Assert.True(record["lanvelin core"].Forever);
            // A product id missing from the table gives default(ProductRecord), with a null Name
            // and every other field at its default.
            Assert.Equal(default(ProductRecord), record["Other"]);
            Assert.Equal(new[] { "S-1" }, record.Serials);
        }

        [Fact]
        public void CompanyInformationListsTheCompanyAndItsPhones()
        {
            CompanyRecord company = new CompanyRecord("Acme", new[] { "1 Main St" }, "Town", "ST", "12345",
                new[] { new PhoneRecord(null, "555-0100"), new PhoneRecord("Fax", "555-0101") });

            // Lines are joined with \r\n in this order: the name, each street line, then "City,
            // State Zip", then one line per phone. A null label reads as Phone, and any other
            // label is used as it stands.
            Assert.Equal("Acme\r\n1 Main St\r\nTown, ST 12345\r\nPhone: 555-0100\r\nFax: 555-0101", company.ToString());
        }
    }
}
