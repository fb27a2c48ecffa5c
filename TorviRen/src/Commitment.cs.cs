/*
 * Describes a commitment for an app path, with its start time, remaining and capped remaining time
 * and a checkpoint reading, and declares source-generated camelCase, unindented JSON for it.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Dalraro.Shared;

namespace TorviRen;

internal sealed partial class GuardCommitment
{
    public required string AppPath { get; init; }
    public required DateTimeOffset StartedWall { get; init; }
    public required TimeSpan Remaining { get; init; }
    public required TimeSpan CapRemaining { get; init; }
    public required GuardReading Checkpoint { get; init; }
}

/// <summary>
/// Ties a boot ID to the time elapsed since that boot and the wall clock time.
/// </summary>
internal sealed record GuardReading(string BootId, TimeSpan SinceBoot, DateTimeOffset Wall);

[JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, WriteIndented = false)]
[JsonSerializable(typeof(GuardCommitment))]
internal sealed partial class GuardJsonContext : JsonSerializerContext;
