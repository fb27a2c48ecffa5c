using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// The defaults a newly created block starts from.
/// </summary>
public static class BlockDefaults
{
    /// <summary>
    /// New blocks start at the firm level.
    /// </summary>
    public const Mode Mode = Dalraro.Domain.Mode.Firm;

    /// <summary>
    /// New blocks start without Ultra Hard.
    /// </summary>
    public const bool UltraHard = false;
}
