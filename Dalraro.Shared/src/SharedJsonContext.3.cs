using System.Text.Json.Serialization;

namespace Dalraro.Shared;

[JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, WriteIndented = false)]
[JsonSerializable(typeof(KeepAliveState))]
[JsonSerializable(typeof(WidgetSnapshot))]
[JsonSerializable(typeof(GuardRequest))]
[JsonSerializable(typeof(GuardResponse))]
public sealed partial class SharedJsonContext : JsonSerializerContext;
