using System.Collections.Immutable;
using System.Text.Json.Serialization.Metadata;
using Dalraro.Domain;

namespace Dalraro.Data;

/// <summary>A value kept under a name, with the JSON contract it is stored in.</summary>
public sealed class StoredKey<T>(string name, JsonTypeInfo<T> type)
{
    public string Name { get; } = name;
    public JsonTypeInfo<T> Type { get; } = type;
}

/// <summary>The stored keys of the domain's own state.</summary>
public static class Keys
{
    public static StoredKey<FocusSession?> Focus { get; } = new("focus", DomainJsonContext.Default.FocusSession!);
    public static StoredKey<ImmutableArray<UnlockGrant>> UnlockGrants { get; } = new("unlockGrants", DomainJsonContext.Default.ImmutableArrayUnlockGrant);
    public static StoredKey<ImmutableArray<EndedOccurrence>> EndedOccurrences { get; } = new("endedOccurrences", DomainJsonContext.Default.ImmutableArrayEndedOccurrence);
    public static StoredKey<ImmutableArray<UltraHardRun>> UltraHardRuns { get; } = new("ultraHardRuns", DomainJsonContext.Default.ImmutableArrayUltraHardRun);
    public static StoredKey<TrustedCheckpoint?> TrustedCheckpoint { get; } = new("trustedCheckpoint", DomainJsonContext.Default.TrustedCheckpoint!);
    public static StoredKey<ScreenTime?> ScreenTime { get; } = new("screenTime", DomainJsonContext.Default.ScreenTime!);
    public static StoredKey<FocusMemory?> FocusMemory { get; } = new("focusMemory", DomainJsonContext.Default.FocusMemory!);
    public static StoredKey<FocusFilter?> FocusFilter { get; } = new("focusFilter", DomainJsonContext.Default.FocusFilter!);
}
