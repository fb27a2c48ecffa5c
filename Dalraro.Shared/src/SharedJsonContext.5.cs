using System.Text.Json.Serialization;

namespace Dalraro.Shared;

/// <summary>Source-generated serializer for the types sent over the pipe.</summary>
[JsonSourceGenerationOptions(WriteIndented = false, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
[JsonSerializable(typeof(KeepAliveState))]
[JsonSerializable(typeof(WidgetSnapshot))]
[JsonSerializable(typeof(GuardRequest))]
[JsonSerializable(typeof(GuardResponse))]
public sealed partial class SharedJsonContext : JsonSerializerContext;
