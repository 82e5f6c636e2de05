/*
 * Checks that AddInConfigFile.GetInfoOfAllAvailableAddins reads every file matching the pattern in
 * a folder, keeps the one that passes validation, drops the one without FullClassName, and maps
 * each element of the kept file onto an AddInItemConfig. The test writes both files into a new
 * temporary folder and deletes that folder with its contents whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Agilent.Vee.AddIn.Utilities;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class AddInConfigFileTests
    {
        private static string Config(string body)
        {
            // Wraps the given elements in the root and Addin elements with the namespace the
            // reader expects, so each test file differs only in its body.
            return "<Extensibility xmlns=\"http://www.agilent.com/Schemas/AutomationExtensibility\"><Addin>" + body + "</Addin></Extensibility>";
        }

        [Fact]
        public void ReadsTheAddInsOfAFolderAndSkipsAnInvalidFile()
        {
            // A GUID suffix stops separate runs from sharing a folder.
            string folder = Path.Combine(Path.GetTempPath(), "addins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "good.addin"), Config(
                    "<FriendlyName>Sample</FriendlyName><Description>Counts objects</Description>" +
                    "<Assembly>bin/Sample.dll</Assembly><FullClassName>Samples.Counter</FullClassName>" +
                    "<StartUp>1</StartUp><CreateMenu>0</CreateMenu>"));
                // No FullClassName: the schema rejects it.
                File.WriteAllText(Path.Combine(folder, "bad.addin"), Config(
                    "<FriendlyName>Broken</FriendlyName><Description /><Assembly>b.dll</Assembly><StartUp>0</StartUp>"));

                // Both files match *.addin, so the single item shows that the invalid one was
                // skipped and not reported as an item.
                List<AddInItemConfig> items = AddInConfigFile.GetInfoOfAllAvailableAddins(folder, "*.addin");

                AddInItemConfig item = Assert.Single(items);
                Assert.Equal(Path.Combine(folder, "good.addin"), item.ConfigurationFilePath);
                Assert.Equal("Sample", item.FriendlyName);
                Assert.Equal("Counts objects", item.Description);
                Assert.Equal("Samples.Counter", item.FullClassName);
                // The assertion expects the folder and the relative Assembly value joined by a
                // backslash, with the forward slash from the file left as written.
                Assert.Equal(folder + "\\bin/Sample.dll", item.AssemblyFilePath);
                // StartUp 1 is expected to map to true and CreateMenu 0 to false.
                Assert.True(item.Startup);
                Assert.False(item.CreateMenu);
                // No Icon element was written, so Icon is expected to be null; Modifiable is
                // expected to be true although the file does not set it.
                Assert.Null(item.Icon);
                Assert.True(item.Modifiable);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
