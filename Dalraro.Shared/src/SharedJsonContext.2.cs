using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Shared;

[JsonSourceGenerationOptions(
    WriteIndented = false,
    PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
[JsonSerializable(typeof(WidgetSnapshot))]
[JsonSerializable(typeof(KeepAliveState))]
[JsonSerializable(typeof(GuardRequest))]
[JsonSerializable(typeof(GuardResponse))]
public sealed partial class SharedJsonContext : JsonSerializerContext;
