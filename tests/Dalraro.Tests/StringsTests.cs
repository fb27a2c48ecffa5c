using System.Reflection;
using System.Text.RegularExpressions;
using Dalraro.Localization;

namespace Dalraro.Tests;

public class StringsTests
{
    /// <summary>"RemoveList" reads "remove list".</summary>
    private static string Words(string member) => Regex.Replace(member, "(?<=[a-z0-9])(?=[A-Z])", " ").ToLowerInvariant();

    [Fact]
    public void EveryMemberOfCopyReadsEnglishTextAndNotItsKey()
    {
        // Text shaped like "Group.Member", optionally with a "#suffix", is an unresolved key; a
        // '{' is a placeholder left unfilled.
        var key = new Regex(@"^[A-Za-z]+\.[A-Za-z]+(#\w+)?$");
        var line = new Regex("(Detail|Title|Name|Sentence|Question|Answer)$");
        var read = 0;
        foreach (var group in typeof(Copy).GetNestedTypes())
        {
            foreach (var member in group.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.ReturnType == typeof(string)))
            {
                // Ints get 2 so plural forms are taken; strings get "x".
                var args = member.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)2 : "x").ToArray();
                var text = (string)member.Invoke(null, args)!;
                Assert.False(key.IsMatch(text) || text.Contains('{'), $"{group.Name}.{member.Name} reads \"{text}\"");
                // A line with values, or a title, detail or sentence, says more than its own member name.
                if (args.Length > 0 || line.IsMatch(member.Name))
                    Assert.False(Regex.Replace(text, ":.*$", "").ToLowerInvariant() == Words(member.Name),
                        $"{group.Name}.{member.Name} reads \"{text}\"");
                read++;
            }
        }
        // This guards against reflection finding nothing, which would let every check pass without
        // running.
        Assert.True(read > 1000);
    }

    [Fact]
    public void FormatFillsPlaceholdersAndPluralPicksTheForm()
    {
        // Items are joined with commas and an "and" before the last.
        Assert.Equal("Social and News", Formats.List(["Social", "News"]));
        Assert.Equal("Social, News and Games", Formats.List(["Social", "News", "Games"]));
        Assert.Equal("1 minute", Copy.Durations.MinutesLong(1));
        Assert.Equal("2 minutes", Copy.Durations.MinutesLong(2));
        Assert.Equal("1 hour and 12 minutes", Formats.Spoken(TimeSpan.FromMinutes(72)));
        Assert.Equal("1 h 12 min", Formats.Remaining(TimeSpan.FromMinutes(72)));
    }
}
