using System;
using Dalraro.Copy;
using Microsoft.UI;
using Microsoft.UI.Xaml;

namespace Dalraro.Design;

using Settings = Dalraro.Copy.App.Settings;
using Sys = Dalraro.Copy.System;

/// <summary>
/// Converts a boolean flag into XAML's Visibility enum: true is Visible,
/// anything else Collapsed.
/// </summary>
public sealed class BoolToVisibility : Microsoft.UI.Xaml.Data.IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        string language)
    {
        // Null, a non-bool value or false all give Collapsed.
        return (value is bool shown ? shown : false)
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        string language)
    {
        // Only one-way bindings are supported; a TwoWay binding throws here.
        throw new NotSupportedException();
    }
}

/// <summary>
/// One open-now length tile: the length phrase, its name row, and the key
/// legend the platform shell supplied for the tile's shortcut.
/// </summary>
public sealed record LengthChoice(
    Settings.Length Length,
    string Phrase,
    string Name,
    string Key);

/// <summary>
/// Collapses a template field whose bound string is empty, instead of holding
/// an empty row.
/// </summary>
public sealed class TextToVisibility : Microsoft.UI.Xaml.Data.IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        string language)
    {
        // Null, a non-string value and an empty string all collapse. A whitespace-only string
        // stays visible.
        return value is string text && text.Length > 0
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        string language)
    {
        throw new NotSupportedException();
    }
}

/// <summary>
/// The availability roles used on time, room, and expiry controls:
/// Room-selective, Veil-confrontative, and Sanctum-readiness.
/// </summary>
public static class AvailabilityRole
{
    /// <summary>
    /// These strings are read by assistive technology, so renaming one changes what users hear.
    /// </summary>
    public const string Selective = "Room-selective";
    public const string Confrontative = "Veil-confrontative";
    public const string Readiness = "Sanctum-readiness";
}

/// <summary>
/// One spot whose setting is still incomplete: its settings row label and the
/// secondary line for a blocked cut-off.
/// </summary>
public sealed record SpotSetting(Sys.Sum.Spot Spot, string Label, string NeededRequestText);
