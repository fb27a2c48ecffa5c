using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

[JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
    RespectNullableAnnotations = true, RespectRequiredConstructorParameters = true)]
[JsonSerializable(typeof(Block))]
[JsonSerializable(typeof(ImmutableArray<Block>))]
[JsonSerializable(typeof(AppList))]
[JsonSerializable(typeof(ImmutableArray<AppList>))]
[JsonSerializable(typeof(FocusSession))]
[JsonSerializable(typeof(FocusSetup))]
[JsonSerializable(typeof(FocusMemory))]
[JsonSerializable(typeof(FocusFilter))]
[JsonSerializable(typeof(UnlockGrant))]
[JsonSerializable(typeof(ImmutableArray<UnlockGrant>))]
[JsonSerializable(typeof(EndedOccurrence))]
[JsonSerializable(typeof(ImmutableArray<EndedOccurrence>))]
[JsonSerializable(typeof(UltraHardRun))]
[JsonSerializable(typeof(ImmutableArray<UltraHardRun>))]
[JsonSerializable(typeof(PendingTurnOff))]
[JsonSerializable(typeof(TrustedCheckpoint))]
[JsonSerializable(typeof(EmergencyExitLedger))]
[JsonSerializable(typeof(ActivityEvent))]
[JsonSerializable(typeof(ImmutableArray<ActivityEvent>))]
[JsonSerializable(typeof(ScreenTimeEvent))]
[JsonSerializable(typeof(ImmutableArray<ScreenTimeEvent>))]
[JsonSerializable(typeof(ScreenTime))]
[JsonSerializable(typeof(BreathRecord))]
[JsonSerializable(typeof(ImmutableArray<BreathRecord>))]
[JsonSerializable(typeof(BlockInput))]
public sealed partial class DomainJsonContext : JsonSerializerContext
{
}
