using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>An enum written as its camel-case name, "ultraHard" for UltraHard, and read in any case.</summary>
public sealed class CamelCaseEnumConverter<T>() : JsonStringEnumConverter<T>(JsonNamingPolicy.CamelCase)
    where T : struct, Enum;

/// <summary>An app id written as its spelling, as a value and as a dictionary key.</summary>
public sealed class AppIdJsonConverter : JsonConverter<AppId>
{
    public override AppId Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        new(reader.GetString() ?? throw new JsonException("An app id can't be null."));

    public override void Write(Utf8JsonWriter writer, AppId value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.Value);

    public override AppId ReadAsPropertyName(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        Read(ref reader, typeToConvert, options);

    public override void WriteAsPropertyName(Utf8JsonWriter writer, AppId value, JsonSerializerOptions options) =>
        writer.WritePropertyName(value.Value);
}

/// <summary>An app category written as its identifier, as a value and as a dictionary key.</summary>
public sealed class AppCategoryJsonConverter : JsonConverter<AppCategory>
{
    public override AppCategory Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        new(reader.GetString() ?? throw new JsonException("An app category can't be null."));

    public override void Write(Utf8JsonWriter writer, AppCategory value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.Identifier);

    public override AppCategory ReadAsPropertyName(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        Read(ref reader, typeToConvert, options);

    public override void WriteAsPropertyName(Utf8JsonWriter writer, AppCategory value, JsonSerializerOptions options) =>
        writer.WritePropertyName(value.Identifier);
}
