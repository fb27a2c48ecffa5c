/*
 * Converts an UnlockTarget to and from a JSON object that names either an app id or a website, so
 * {"app":"x"} becomes an app target. Read walks the object's properties, while Write emits exactly
 * one property.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

// Reads and writes an UnlockTarget as a one-property object: app or website.
public sealed class UnlockTargetJsonConverter : JsonConverter<UnlockTarget>
{
    const string AppProperty = "app";
    const string WebsiteProperty = "website";

    public override UnlockTarget Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType is not JsonTokenType.StartObject)
            throw new JsonException("Expected an unlock target object.");

        UnlockTarget? target = null;
        // Each pass takes a property name and then its string value. If more than one known
        // property appears, the last one decides the target, and an unknown name throws.
        while (reader.Read() && reader.TokenType is not JsonTokenType.EndObject)
        {
            var name = reader.GetString();
            reader.Read();
            var value = reader.GetString() ?? throw new JsonException("An unlock target can't be null.");
            target = name switch
            {
                AppProperty => UnlockTarget.ForApp(new AppId(value)),
                WebsiteProperty => UnlockTarget.ForWebsite(value),
                _ => throw new JsonException("Unknown unlock target: " + name),
            };
        }

        // An empty object such as {} leaves target null, so it throws here.
        return target ?? throw new JsonException("An unlock target needs an app or a website.");
    }

    public override void Write(Utf8JsonWriter writer, UnlockTarget value, JsonSerializerOptions options)
    {
        ArgumentNullException.ThrowIfNull(writer);

        writer.WriteStartObject();
        // App takes precedence. Website is written only when App is null.
        if (value.App is { } app)
            writer.WriteString(AppProperty, app.Value);
        else
            writer.WriteString(WebsiteProperty, value.Website);
        writer.WriteEndObject();
    }
}
