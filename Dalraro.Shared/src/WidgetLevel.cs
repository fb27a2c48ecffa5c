/*
 * Declares three widget levels, which JSON reads and writes as their member names rather than
 * numbers.
 */
using System.Text.Json.Serialization;

namespace Dalraro.Shared;

[JsonConverter(typeof(JsonStringEnumConverter<WidgetLevel>))]
public enum WidgetLevel
{
    Gentle,

    Firm,

    UltraHard
}
