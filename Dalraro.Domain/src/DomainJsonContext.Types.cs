using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// The reflection-free serializer for every persisted domain shape. A
/// Native AOT build cannot reflect, so every value that is ever written to
/// the shared container, or read back, is registered here. Property names
/// are written in camel case and dictionary keys are left as they are. There
/// is no null suppression, so optional fields keep their explicit
/// `"field":null` encoding.
/// </summary>
[JsonSourceGenerationOptions(
	PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
	DictionaryKeyPolicy = JsonKnownNamingPolicy.Unspecified,
	RespectNullableAnnotations = true,
	RespectRequiredConstructorParameters = true)]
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
public sealed partial class DomainJsonContext : JsonSerializerContext;
