/*
 * Declares the domain's shared vocabulary as enums, plus a name and version constant. Most enums
 * carry a JsonConverter attribute naming CamelCaseEnumConverter for that enum, so System.Text.Json
 * routes them through it. UnlockWindow, FocusDuration, PauseVariant, BreathLength and
 * InsightsRange carry no such attribute.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

public static class DalraroDomainInfo
{
    public const string Name = "Dalraro.Domain";
    public const int Version = 1;
}

[JsonConverter(typeof(CamelCaseEnumConverter<Strictness>))]
public enum Strictness { Gentle, Firm, UltraHard }

[JsonConverter(typeof(CamelCaseEnumConverter<Mode>))]
public enum Mode { Gentle, Firm }

[JsonConverter(typeof(CamelCaseEnumConverter<SourceType>))]
public enum SourceType { Block, Focus, FocusFilter }

/// <summary>
/// Members have explicit values, so a cast yields that number: (int)UnlockWindow.Ten is 10. An
/// unlisted value such as (UnlockWindow)7 also casts without error.
/// </summary>
public enum UnlockWindow { Five = 5, Ten = 10, Fifteen = 15 }
public enum FocusDuration { TwentyFive = 25, Fifty = 50, Ninety = 90 }

[JsonConverter(typeof(CamelCaseEnumConverter<RunSourceKind>))]
public enum RunSourceKind { Block, Focus }
/// <summary>
/// This repeats the three Strictness names and adds NotBlocked, so any mapping from this enum to
/// Strictness needs a case for NotBlocked.
/// </summary>
public enum PauseVariant { Gentle, Firm, UltraHard, NotBlocked }

[JsonConverter(typeof(CamelCaseEnumConverter<BreathStyle>))]
public enum BreathStyle { Calm, Reset, Ground }

[JsonConverter(typeof(CamelCaseEnumConverter<Mood>))]
public enum Mood { Calmer, Same, Restless }

[JsonConverter(typeof(CamelCaseEnumConverter<StayedOffSource>))]
public enum StayedOffSource { Picker, CheckIn }

[JsonConverter(typeof(CamelCaseEnumConverter<BreathEntry>))]
public enum BreathEntry { Pause, Breathe, FirstRun, Arrive, EndEarly, EmergencyExit, Widget }
/// <summary>
/// Uses the same explicit-value pattern: (int)BreathLength.Three is 3.
/// </summary>
public enum BreathLength { One = 1, Three = 3, Five = 5 }

[JsonConverter(typeof(CamelCaseEnumConverter<ReadyMadeListId>))]
public enum ReadyMadeListId { Social, Chat, Video, News, Games }

[JsonConverter(typeof(CamelCaseEnumConverter<IdentitySymbol>))]
public enum IdentitySymbol
{
    Sun, Sunrise, Moon, MoonStars, Book, Leaf, Cup, Walk, House, Briefcase,
    Bed, Heart, Social, Chat, Video, News, Games, Shopping, Mail
}

[JsonConverter(typeof(CamelCaseEnumConverter<IdentityColor>))]
public enum IdentityColor
{
    Lavender, Periwinkle, Sky, Teal, Sage, Sand, Rose, Mauve
}

[JsonConverter(typeof(CamelCaseEnumConverter<Voice>))]
public enum Voice { Lower, Higher }

[JsonConverter(typeof(CamelCaseEnumConverter<ScheduleWindowKind>))]
public enum ScheduleWindowKind { AllDay, Range }
/// <summary>
/// This enum has no converter attribute, so its JSON form depends on the serializer options in use.
/// </summary>
public enum InsightsRange { Week, ThirtyDays }
