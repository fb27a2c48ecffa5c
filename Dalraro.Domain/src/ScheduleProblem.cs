using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>The structured reason a schedule can't hold, for the view to phrase.</summary>
/// <remarks>
/// Serializable as the enum's name, the same as the other structured domain problems.
/// </remarks>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ScheduleProblem
{
    /// <summary>No days are set.</summary>
    ScheduleInvalid,
}
