using System.Text.Json.Serialization;

namespace Dalraro.Shared;

// Source-generated (AOT-safe) contract for the JSON that crosses the process
// boundary.
[JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, WriteIndented = false)]
[JsonSerializable(typeof(KeepAliveState))]
[JsonSerializable(typeof(WidgetSnapshot))]
[JsonSerializable(typeof(GuardRequest))]
[JsonSerializable(typeof(GuardResponse))]
public sealed partial class SharedJsonContext : JsonSerializerContext;
