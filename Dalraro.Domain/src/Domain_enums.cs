using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// Confirm only follows a completed breathing session.
/// </summary>
public enum AfterBreath { Confirm, Cancelled }


/// <summary>
/// The ambience a profile plays while a block is on.
/// </summary>
[JsonConverter(typeof(CamelCaseEnumConverter<Ambience>))]
public enum Ambience
{
    None,
    Rain,
    Ocean,
    RoomTone
}

/// <summary>
/// The starting point for a new block.
/// </summary>
[JsonConverter(typeof(CamelCaseEnumConverter<BlockTemplate>))]
public enum BlockTemplate
{
    DeepWork,
    WindDown,
    WeekendOff,
    Blank
}
