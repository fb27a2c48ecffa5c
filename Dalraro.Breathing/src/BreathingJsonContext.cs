namespace Dalraro.Breathing;

using System.Text.Json.Serialization;

/// <summary>Source-generated JSON context.</summary>
[JsonSourceGenerationOptions(RespectNullableAnnotations = true, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
[JsonSerializable(typeof(SessionScript))]
public sealed partial class BreathingJsonContext : JsonSerializerContext
{
}
