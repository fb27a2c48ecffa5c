using System.Text.Json;
using System.Text.Json.Serialization;
using Dalraro.Domain;
using Dalraro.Data;

namespace Dalraro.AppCore;

/// <summary>
/// The mutable half of Settings: what should happen rather than what is true now. Persisted under
/// the "settings" key.
/// </summary>
public sealed record WindowsSettings
{
    /// <summary>The stored file.</summary>
    public static StoredKey<WindowsSettings> Key { get; } = new("settings", AppCoreJsonContext.Default.WindowsSettings);

    public WindowsSettings() { }

    /// <summary>The largest number of zoom steps away from 100%.</summary>
    public const int MaximumTextZoom = 8;

    public bool StartWithWindows { get; set; } = true;
    public Hotkey BreatheShortcut { get; set; } = Hotkey.BreatheNow;
    public Hotkey FocusShortcut { get; set; } = Hotkey.FocusNow;
    public string Language { get; set; } = "system";                         // a culture id
    /// <summary>
    /// Clamped by callers to at most MaximumTextZoom steps either side of zero.
    /// </summary>
    public int TextZoom { get; set; } = 0;                                    // steps from 100%

    // Blocking
    public Mode NewBlockMode { get; set; } = Mode.Firm;
    public bool MinimiseOnStayOff { get; set; } = true;
    public bool BlockUncoveredBrowsers { get; set; }

    // Session sound, used by Breathe Now and Focus Now alike
    public BreathStyle Style { get; set; }
    public BreathLength Length { get; set; } = BreathLength.Five;
    public Voice? Voice { get; set; } = null;
    public Ambience Ambience { get; set; } = Ambience.None;
    public CaptionsSetting Captions { get; set; } = CaptionsSetting.WhenNoHeadphones;

    // Notifications
    public bool BreatheBreak { get; set; }
    public bool NotifyOneMinuteLeft { get; set; } = true;
    public bool NotifyFocusDone { get; set; } = true;
    public bool NotifyWeeklyRecap { get; set; } = true;
    public bool OneMinuteThroughDoNotDisturb { get; set; } = true;

    // Windows focus
    public bool FollowWindowsFocus { get; set; }

    /// <summary>The lists used while following Windows focus.</summary>
    public ListChoice WindowsFocusLists { get; set; } = ListChoice.None;

    // Updates
    public bool AutomaticUpdateChecks { get; set; } = true;

    // Guidance
    public bool FirstRunCompleted { get; set; } = false;
    public string LastSettingsPane { get; set; } = "general";
    public bool OrbNoticeDismissed { get; set; } = false;
    public bool StillRunningShown { get; set; } = false;

    /// <summary>How long continuous work lasts before a breathing break is offered.</summary>
    public static readonly TimeSpan BreatheBreakAfter = TimeSpan.FromMinutes(90);

    // Derived values, never persisted.
    [JsonIgnore]
    public bool SoundOn => Voice != null || Ambience != Ambience.None;

    /// <summary>
    /// Computed on every read from Style and Length and skipped by the serialiser, so it can never
    /// disagree with the stored values.
    /// </summary>
    [JsonIgnore]
    public SessionKey Session => new(Style, Length);                           // the one preset this sound configuration stands for
}

/// <summary>
/// A choice of lists by id. A default array is normalised to an empty one, and two choices are
/// equal when they hold the same ids in the same order.
/// </summary>
public sealed record ListChoice(System.Collections.Immutable.ImmutableArray<Guid> Ids)
{
    /// <summary>
    /// A default (uninitialised) ImmutableArray throws on most member access, so both the
    /// positional value and later init assignments are normalised to Empty; Equals and GetHashCode
    /// rely on this.
    /// </summary>
    private readonly System.Collections.Immutable.ImmutableArray<Guid> _ids = Ids.IsDefault ? System.Collections.Immutable.ImmutableArray<Guid>.Empty : Ids;

    public System.Collections.Immutable.ImmutableArray<Guid> Ids
    {
        get => _ids;
        init => _ids = value.IsDefault ? System.Collections.Immutable.ImmutableArray<Guid>.Empty : value;
    }

    /// <summary>
    /// Replaces the record's generated equality, which would compare the arrays by reference and
    /// treat equal id lists as different.
    /// </summary>
    public bool Equals(ListChoice? other) => other is not null && Ids.SequenceEqual(other.Ids);

    /// <summary>
    /// Seeding with the length keeps the hash in step with the order-sensitive Equals; two choices
    /// holding the same ids in a different order compare unequal and usually hash differently.
    /// </summary>
    public override int GetHashCode() => Ids.Aggregate(Ids.Length, (hash, id) => HashCode.Combine(hash, id));

    public static ListChoice None { get; } = new(System.Collections.Immutable.ImmutableArray<Guid>.Empty);
}

/// <summary>One shortcut: its modifiers and its virtual-key code.</summary>
public sealed record Hotkey(HotkeyModifiers Modifiers, int VirtualKey)
{
    public static Hotkey BreatheNow { get; } = new(HotkeyModifiers.Control | HotkeyModifiers.Alt | HotkeyModifiers.Shift, 0x42);  // Ctrl+Alt+Shift+B
    public static Hotkey FocusNow { get; } = new(HotkeyModifiers.Control | HotkeyModifiers.Alt | HotkeyModifiers.Shift, 0x46);    // Ctrl+Alt+Shift+F

    /// <summary>The shortcut's modifiers then its key's name, in a fixed modifier order.</summary>
    public System.Collections.Immutable.ImmutableArray<string> KeyNames
    {
        // Modifiers always come first in Ctrl, Alt, Shift, Win order whatever order the flags were
        // combined in, and the key name is always last, so the list is never empty.
        get
        {
            var names = System.Collections.Immutable.ImmutableArray.CreateBuilder<string>();
            if (Modifiers.HasFlag(HotkeyModifiers.Control)) names.Add("Ctrl");
            if (Modifiers.HasFlag(HotkeyModifiers.Alt)) names.Add("Alt");
            if (Modifiers.HasFlag(HotkeyModifiers.Shift)) names.Add("Shift");
            if (Modifiers.HasFlag(HotkeyModifiers.Windows)) names.Add("Win");
            names.Add(KeyName(VirtualKey));
            return names.ToImmutable();
        }
    }

    /// <summary>
    /// Joins the key names with '+', so the BreatheNow default reads "Ctrl+Alt+Shift+B".
    /// </summary>
    public override string ToString() => string.Join('+', KeyNames);

    /// <summary>
    /// Letters and digits map straight to their character, so 0x42 gives "B"; function keys count
    /// up from 0x70, so 0x75 gives "F6"; any other key falls back to its hex code, such as "0xBA".
    /// </summary>
    private static string KeyName(int key) => key switch
    {
        >= 0x30 and <= 0x39 or >= 0x41 and <= 0x5A => ((char)key).ToString(),        // digits and letters are their own ASCII value
        >= 0x70 and <= 0x87 => System.FormattableString.Invariant($"F{key - 0x6F}"),  // F1's 0x70 upward
        0x20 => "Space",
        _ => System.FormattableString.Invariant($"0x{key:X2}"),
    };
}

public sealed record ShortcutRegistrations(HotkeyRegistration? Breathe = null, HotkeyRegistration? Focus = null);
