using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>Reads and writes a schedule's days as a full English weekday-name array.</summary>
/// <remarks>
/// A persisted or wireline day set is a text array of full English weekday names, case-insensitive on
/// input and canonical-cased on output. An unknown or missing name is rejected with a
/// <see cref="JsonException"/>.
/// </remarks>
/// <seealso cref="Schedule.Days"/>
public sealed class DaySetJsonConverter : JsonConverter<ImmutableHashSet<DayOfWeek>>
{
    /// <summary>
    /// The names are indexed by the DayOfWeek value, so their order must stay Sunday through
    /// Saturday.
    /// </summary>
    private static readonly string[] Names =
        [
            "sunday", "monday", "tuesday", "wednesday", "thursday", "friday", "saturday",
        ];

    /// <summary>Reads a day set from a JSON array of full weekday names.</summary>
    /// <param name="reader">The JSON reader, positioned at the start of an array.</param>
    /// <param name="typeToConvert">The day-set type to produce.</param>
    /// <param name="options">The serializer options in effect.</param>
    /// <returns>The immutable day set; unknown names are rejected with a JsonException.</returns>
    public override ImmutableHashSet<DayOfWeek> Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        // The reader starts on the array token and ends on the matching EndArray, as a
        // JsonConverter must leave it.
        if (reader.TokenType != JsonTokenType.StartArray)
        {
            throw new JsonException("days must be a JSON array.");
        }

        // Repeated names collapse into one entry in the set.
        ImmutableHashSet<DayOfWeek>.Builder builder = ImmutableHashSet.CreateBuilder<DayOfWeek>();
        while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
        {
            if (reader.TokenType != JsonTokenType.String)
            {
                throw new JsonException("days entries must be JSON strings.");
            }

            var day = (reader.GetString() ?? string.Empty).Trim();
            int index = Array.FindIndex(Names, name => string.Equals(name, day, StringComparison.OrdinalIgnoreCase));
            // An unknown name finds no index and is rejected as invalid JSON content.
            if (index < 0)
            {
                throw new JsonException("days entries must be full weekday names.");
            }

            builder.Add((DayOfWeek)index);
        }

        return builder.ToImmutable();
    }

    /// <summary>Writes a day set as canonical full weekday names, Sunday through Saturday.</summary>
    /// <param name="writer">The JSON writer.</param>
    /// <param name="value">The day set to write.</param>
    /// <param name="options">The serializer options in effect.</param>
    public override void Write(Utf8JsonWriter writer, ImmutableHashSet<DayOfWeek> value, JsonSerializerOptions options)
    {
        ArgumentNullException.ThrowIfNull(writer);
        ArgumentNullException.ThrowIfNull(value);

        writer.WriteStartArray();
        // Names come out in the hash set's enumeration order.
        foreach (DayOfWeek day in value)
        {
            // Output uses the lowercase names from Names.
            writer.WriteStringValue(Names[(int)day]);
        }

        writer.WriteEndArray();
    }
}
