using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>An enum written as its camel-case name, "ultraHard" for UltraHard, and read in any case.</summary>
public sealed class CamelCaseEnumConverter<T>() : JsonStringEnumConverter<T>(JsonNamingPolicy.CamelCase)
    where T : struct, Enum;

/// <summary>A value written as one string, as a value and as a dictionary key.</summary>
public abstract class StringJsonConverter<T>(string nullMessage) : JsonConverter<T>
{
    private protected abstract T From(string text);

    private protected abstract string Text(T value);

    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        From(reader.GetString() ?? throw new JsonException(nullMessage));

    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) =>
        writer.WriteStringValue(Text(value));

    public override T ReadAsPropertyName(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        Read(ref reader, typeToConvert, options);

    public override void WriteAsPropertyName(Utf8JsonWriter writer, T value, JsonSerializerOptions options) =>
        writer.WritePropertyName(Text(value));
}

/// <summary>An app id written as its spelling.</summary>
public sealed class AppIdJsonConverter() : StringJsonConverter<AppId>("An app id can't be null.")
{
    private protected override AppId From(string text) => new(text);

    private protected override string Text(AppId value) => value.Value;
}

/// <summary>An app category written as its identifier.</summary>
public sealed class AppCategoryJsonConverter() : StringJsonConverter<AppCategory>("An app category can't be null.")
{
    private protected override AppCategory From(string text) => new(text);

    private protected override string Text(AppCategory value) => value.Identifier;
}
