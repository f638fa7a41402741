using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Calvovex.Tests
{
    /// <summary>
    /// The language switch: every key that the program's code reads with Application.Current.Resources["..."]
    /// and its XAML with {DynamicResource ...} is in the German and in the English dictionary (WPF does not
    /// run here; on Windows a missing key shows nothing or throws).
    /// </summary>
    public class StringResourcesTests
    {
        [Fact]
        public void EveryKeyTheProgramLooksUp_IsInBothDictionaries()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "Languages")))
            {
                dir = Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(dir));
            }
            string src = Path.Combine(dir, "src");

            var lookedUp = new HashSet<string>();
            foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
            {
                lookedUp.UnionWith(Regex.Matches(File.ReadAllText(file), @"Resources\[""([^""]+)""\]").Select(m => m.Groups[1].Value));
            }
            foreach (string file in Directory.GetFiles(src, "*.xaml", SearchOption.AllDirectories))
            {
                lookedUp.UnionWith(Regex.Matches(File.ReadAllText(file), @"\{DynamicResource ([^}\s]+)\}").Select(m => m.Groups[1].Value));
            }
            Assert.Contains("StatusConnected", lookedUp);
            Assert.Contains("SearchButton", lookedUp);

            foreach (string language in new[] { "de", "en" })
            {
                XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
                var keys = XDocument.Load(Path.Combine(src, "Languages", "StringResources." + language + ".xaml"))
                    .Root.Elements().Select(e => (string)e.Attribute(x + "Key")).ToHashSet();
                Assert.Empty(lookedUp.Where(k => !keys.Contains(k)).Select(k => language + ": " + k));
            }
        }
    }
}
