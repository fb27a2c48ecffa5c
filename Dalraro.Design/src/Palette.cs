using System;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.UI;
using Dalraro.Design;

namespace Dalraro.Design;

/// <summary>
/// Resolves the design's brush keys, swapping in system colours while high contrast is on.
/// </summary>
public static class Palette
{
    /// <summary>The colour for a named theme value in the current appearance.</summary>
    public static Brush Brush(string key)
    {
        // Only keys shaped like Dalraro…Brush are remapped, and only while high contrast is on;
        // all other keys come straight from application resources.
        if (Appearance.IsContrast && key.StartsWith("Dalraro", StringComparison.Ordinal)
            && key.EndsWith("Brush", StringComparison.Ordinal))
        {
            // Drops "Dalraro" before and "Brush" after, leaving the role-map key.
            var name = key["Dalraro".Length..^"Brush".Length];
            if (DalraroTokens.ContrastRoles.ByName.TryGetValue(name, out var role))
                return new SolidColorBrush(System(role));
        }
        // A missing key gives null, and the cast passes it through.
        return (Brush)Application.Current.Resources[key];
    }

    /// <summary>The system colour for a contrast role name.</summary>
    public static Color System(string role) => role switch
    {
        "Window" => Appearance.Contrast.Window,
        "Highlight" => Appearance.Contrast.Highlight,
        "HighlightText" => Appearance.Contrast.HighlightText,
        "Hotlight" => Appearance.Contrast.Hotlight,
        "GrayText" => Appearance.Contrast.GrayText,
        _ => Appearance.Contrast.WindowText,
    };
}
