/*
 * Checks that both RelayCommand forms call their action, the generic one with its text parameter
 * converted to int, and that every resource key used in the sources is in both language
 * dictionaries.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;
using ZaldeVia.MVVM.Command;

/// <summary>
/// What the screens rest on: the commands behind their buttons and the language dictionaries.
/// </summary>
public class ScreenTests
{
    int ran;
    int port = -1;

    void Run() => ran++;

    void Open(int number) => port = number;

    [Fact]
    public void CommandsRunTheirActionWithTheButtonsParameter()
    {
        new RelayCommand(Run).Execute(null);
        // A button's CommandParameter "5" is text.
        new RelayCommand<int>(Open).Execute("5");
        Assert.Equal(1, ran);
        Assert.Equal(5, port);
    }

    [Fact]
    public void BothDictionariesHoldEveryKeyTheCodeAndTheViewsRead()
    {
        string src = Frames.Repo("src");
        string[] Matches(string pattern, string regex) => Directory.GetFiles(src, pattern, SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), regex).Select(m => m.Groups[1].Value)).ToArray();
        // Keys come from resourceDictionary["…"] in .cs files and {DynamicResource …} in .xaml
        // files; the two Contains asserts show that the patterns found keys.
        string[] keys = Matches("*.cs", "resourceDictionary\\[\"([^\"]+)\"\\]").Concat(Matches("*.xaml", "\\{DynamicResource ([^}]+)\\}")).Distinct().ToArray();
        Assert.Contains("Not Connected", keys);
        Assert.Contains("OrderNo", keys);

        XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        foreach (string language in new[] { "ChineseLibrary.xaml", "EnglishLibrary.xaml" })
        {
            XDocument dictionary = XDocument.Load(Path.Combine(src, "Library", "Dictionary", language));
            // Except leaves any key that has no x:Key in this dictionary, and that fails the test.
            Assert.Empty(keys.Except(dictionary.Root.Elements().Select(e => (string)e.Attribute(x + "Key"))));
        }
    }
}
