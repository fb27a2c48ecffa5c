using System.Reflection;
using System.Text.RegularExpressions;
using Dalraro.Localization;

namespace Dalraro.Tests;

public class StringsTests
{
    [Fact]
    public void EveryMemberOfCopyReadsEnglishTextAndNotItsKey()
    {
        var key = new Regex(@"^[A-Za-z]+\.[A-Za-z]+(#\w+)?$");
        var read = 0;
        foreach (var group in typeof(Copy).GetNestedTypes())
        {
            foreach (var member in group.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.ReturnType == typeof(string)))
            {
                var args = member.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)2 : "x").ToArray();
                var text = (string)member.Invoke(null, args)!;
                Assert.False(key.IsMatch(text) || text.Contains('{'), $"{group.Name}.{member.Name} reads \"{text}\"");
                read++;
            }
        }
        Assert.True(read > 1000);
    }

    [Fact]
    public void FormatFillsPlaceholdersAndPluralPicksTheForm()
    {
        Assert.Equal("3 hours and 5 minutes", Copy.Durations.HoursMinutes("3", "5"));
        Assert.Equal("1 minute", Copy.Durations.MinutesLong(1));
        Assert.Equal("2 minutes", Copy.Durations.MinutesLong(2));
    }
}
