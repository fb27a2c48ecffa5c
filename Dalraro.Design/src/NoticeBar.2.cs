using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// The incomplete-settings notice above the time-choice chips, with a message
/// and an action text that opens the settings.
/// </summary>
public partial class NoticeBar : Control
{
    /// <summary>
    /// Every property shares OnBindPropertyChanged, so any change, even to empty or false,
    /// refreshes the template parts.
    /// </summary>
    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
        nameof(Message),
        typeof(string),
        typeof(NoticeBar),
        new PropertyMetadata(string.Empty, OnBindPropertyChanged));

    public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(
        nameof(ActionText),
        typeof(string),
        typeof(NoticeBar),
        new PropertyMetadata(string.Empty, OnBindPropertyChanged));

    /// <summary>
    /// False by default, so the action text does nothing until the owner enables it.
    /// </summary>
    public static readonly DependencyProperty OpensSettingsProperty = DependencyProperty.Register(
        nameof(OpensSettings),
        typeof(bool),
        typeof(NoticeBar),
        new PropertyMetadata(false, OnBindPropertyChanged));

    /// <summary>
    /// The secondary line naming the blocking spot, or empty when the setting is
    /// simply not complete yet.
    /// </summary>
    public static readonly DependencyProperty SecondaryTextProperty = DependencyProperty.Register(
        nameof(SecondaryText),
        typeof(string),
        typeof(NoticeBar),
        new PropertyMetadata(string.Empty, OnBindPropertyChanged));

    /// <summary>
    /// An empty Message or SecondaryText can be collapsed with TextToVisibility instead of leaving
    /// a blank row.
    /// </summary>
    public string Message
    {
        get => (string)GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public string ActionText
    {
        get => (string)GetValue(ActionTextProperty);
        set => SetValue(ActionTextProperty, value);
    }

    public bool OpensSettings
    {
        get => (bool)GetValue(OpensSettingsProperty);
        set => SetValue(OpensSettingsProperty, value);
    }

    public string SecondaryText
    {
        get => (string)GetValue(SecondaryTextProperty);
        set => SetValue(SecondaryTextProperty, value);
    }
}
