using Dalraro.Design;

namespace Dalraro.Tests;

public class DesignTests
{
    [Fact]
    public void TheTokensHoldBothAppearancesAndEveryContrastRoleNamesAToken()
    {
        // Text on the background reads at a contrast of at least 4.5 in both appearances.
        foreach (var dark in new[] { true, false })
            Assert.True(Rgba.Contrast(DalraroTokens.Colors.TextPrimary.For(dark), DalraroTokens.Colors.Bg.For(dark)) >= 4.5);

        var tokens = DalraroResources.Tokens().Select(token => token.Name).ToHashSet();
        Assert.All(DalraroTokens.ContrastRoles.ByName, role =>
        {
            Assert.Contains(role.Key, tokens);
            // Each role must map to one of the Windows high-contrast system colours.
            Assert.Contains(role.Value, new[] { "Window", "WindowText", "Highlight", "HighlightText", "Hotlight", "GrayText" });
        });
    }

    [Fact]
    public void EasingStartsAndEndsInPlaceAndAHalfwaySymmetricCurveIsHalfway()
    {
        var breath = DalraroTokens.Easing.EaseBreath;
        Assert.Equal(0, breath.Ease(0), 6);
        Assert.Equal(1, breath.Ease(1), 6);
        Assert.Equal(0.5, breath.Ease(0.5), 3);
        // Below the diagonal at a quarter: the breath curve starts slowly.
        Assert.True(breath.Ease(0.25) < 0.25);
        Assert.Equal(0.3, CubicBezier.Linear.Ease(0.3), 6);
        // Input past 1 is held at 1.
        Assert.Equal(1, DalraroTokens.Easing.EaseFade.Ease(2), 6);
    }
}
