using LANVELIN.Json;
using LANVELIN.Licensing;
using System;
using System.IO;

namespace Example
{
    // prints the licence found, then the JSON in FILE pretty with sorted members, or the node that PATH finds in it
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Without FILE there is nothing to parse, so print usage and return 1.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example FILE [PATH]");
                return 1;
            }

            // The using block disposes the licence once its line is printed, before the file is
            // read.
            using (ILicense license = LicenseLoader.Load())
                Console.WriteLine($"Licence: {license.GetType().Name}, active: {license.IsActive}, company: {license.CompanyInformation.Replace("\r\n", ", ")}");

            Node root = Parser.Parse(File.ReadAllText(args[0]));
            if (args.Length > 1)
                Console.WriteLine(root.Find(args[1]).ToJson(JsonOptions.Pretty));
            else
                Console.WriteLine(root.ToJson(JsonOptions.Pretty | JsonOptions.SortMembers));
            return 0;
        }
    }
}
