/*
 * Provides System.Text.Json metadata for several Dalraro.Domain types: three screen-time events
 * that carry only a timestamp, a session key built from a breath style and a breath length, a
 * camel-case enum, and a time of day. Public properties fetch each JsonTypeInfo through the
 * context's Options on first use and cache it. The Create_ methods build that metadata either from
 * a converter already registered on the options or from the property, constructor-parameter and
 * serialize-handler pieces defined next to them. Reads rebuild objects through constructors,
 * because each described setter either throws or is absent. Writes go through handlers that emit
 * fixed property names.
 */
#pragma warning disable CS8618, CS9264, CS0618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable, Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable, Obsolete

namespace Dalraro.Domain
{
    using System;
    using System.Collections.Immutable;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;
    
    public sealed partial class DomainJsonContext : JsonSerializerContext
    {

        #nullable disable annotations // Lazy member initialization

        /// <summary>
        /// Returns metadata for Unlocked: while the backing field is null, a read asks
        /// Options.GetTypeInfo, casts the result to the typed JsonTypeInfo and stores it, and later
        /// reads reuse the stored value. Nothing locks the field, so concurrent first reads may
        /// each do the lookup, and the last assignment stays.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.504")]
        public JsonTypeInfo<ScreenTimeEvent.Unlocked> Unlocked
        {
            get => _Unlocked ?? (_Unlocked = (JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Unlocked>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.ScreenTimeEvent.Unlocked)));
        }

        /// <summary>
        /// Same lazy lookup-and-cache pattern as Unlocked, for the Woke event.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.504")]
        public JsonTypeInfo<ScreenTimeEvent.Woke> Woke
        {
            get => _Woke ?? (_Woke = (JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Woke>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.ScreenTimeEvent.Woke)));
        }

        /// <summary>
        /// Same lazy lookup-and-cache pattern, for SessionKey; the cast must match the type passed
        /// to GetTypeInfo or the first read throws.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.504")]
        public JsonTypeInfo<SessionKey> SessionKey
        {
            get => _SessionKey ?? (_SessionKey = (JsonTypeInfo<global::Dalraro.Domain.SessionKey>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.SessionKey)));
        }

        /// <summary>
        /// Same lazy lookup-and-cache pattern, for the StayedOffSource enum, whose metadata wraps a
        /// custom converter rather than object properties.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.504")]
        public JsonTypeInfo<StayedOffSource> StayedOffSource
        {
            get => _StayedOffSource ?? (_StayedOffSource = (JsonTypeInfo<global::Dalraro.Domain.StayedOffSource>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.StayedOffSource)));
        }

        /// <summary>
        /// Same lazy lookup-and-cache pattern, for TimeOfDay.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.504")]
        public JsonTypeInfo<TimeOfDay> TimeOfDay
        {
            get => _TimeOfDay ?? (_TimeOfDay = (JsonTypeInfo<global::Dalraro.Domain.TimeOfDay>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.TimeOfDay)));
        }

        #nullable restore annotations

        /// <summary>
        /// Builds the one-entry property list for Stopped, which exposes only the At timestamp
        /// inherited from ScreenTimeEvent; the entry is bound to the supplied options.
        /// </summary>
        private static JsonPropertyInfo[] StoppedPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            // DeclaringType and the getter cast use the base ScreenTimeEvent, so the same getter
            // body serves every event subtype. The setter throws because At is init-only, which
            // leaves the constructor parameter as the only way to fill it on read.
            var info0 = new JsonPropertyInfoValues<System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.ScreenTimeEvent),
                Converter = null,
                Getter = static obj => ((Dalraro.Domain.ScreenTimeEvent)obj).At,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "At",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.ScreenTimeEvent).GetProperty("At", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.DateTimeOffset), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SetterContextFactory = null,
            };

            // CreatePropertyInfo turns the plain description into a live JsonPropertyInfo tied to
            // these options, so naming policy and other option settings apply to it.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            return properties;
        }

        /// <summary>
        /// Writes a Stopped event directly, without going through the per-property metadata: a null
        /// reference becomes JSON null, anything else becomes an object with a single timestamp
        /// member.
        /// </summary>
        private void StoppedSerializeHandler(Utf8JsonWriter writer, ScreenTimeEvent.Stopped? value)
        {
            // The parameter is nullable, so this branch keeps a missing event from dereferencing
            // value.At and writes a literal null in its place.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // The member name comes from the shared PropName_at field rather than the "At" string
            // above, so renaming one does not rename the other. WriteString on a DateTimeOffset
            // emits a date-time string that includes the offset.
            writer.WriteString(PropName_at, value.At);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the single constructor parameter that deserialization fills. Position 0 is the
        /// index the creator reads from its args array.
        /// </summary>
        private static JsonParameterInfoValues[] StoppedCtorParamInit() => [
            new JsonParameterInfoValues
            {
                // The parameter name has to match the property name "At" so the value read for
                // that property lands in this constructor slot. HasDefaultValue false means no
                // fallback value is declared for it.
                Name = "At",
                ParameterType = typeof(System.DateTimeOffset),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        ];

        /// <summary>
        /// Produces Unlocked metadata when the resolver is asked for it. A converter registered on
        /// the options for Unlocked wins; otherwise object metadata is assembled from the Unlocked*
        /// pieces below.
        /// </summary>
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Unlocked> Create_Unlocked(JsonSerializerOptions options)
        {
            // TryGetTypeInfoForRuntimeCustomConverter succeeds only when the options hold a
            // converter for this exact type; in that case the object description below is skipped
            // entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Unlocked> jsonTypeInfo))
            {
                // ObjectCreator is null, so no parameterless path exists and every read goes
                // through the constructor taking one DateTimeOffset. For example, an args array
                // holding one timestamp value becomes new Unlocked(that timestamp).
                JsonObjectInfoValues<global::Dalraro.Domain.ScreenTimeEvent.Unlocked> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new Dalraro.Domain.ScreenTimeEvent.Unlocked((System.DateTimeOffset)args[0]),
                    PropertyMetadataInitializer = _ => UnlockedPropInit(options),
                    ConstructorParameterMetadataInitializer = UnlockedCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dalraro.Domain.ScreenTimeEvent.Unlocked).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] {typeof(System.DateTimeOffset)}, modifiers: null),
                    SerializeHandler = UnlockedSerializeHandler
                };

                // Combines the creator, the lazily invoked property and parameter initializers,
                // and the fast-path writer into one type info for these options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ScreenTimeEvent.Unlocked>(options, objectInfo);
                // Null leaves number handling to whatever the options specify instead of fixing it
                // for this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so converter-based and object-based metadata both report this
            // context as their source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Same single At property as the Stopped list, described for Unlocked; the getter still
        /// casts to the base event type.
        /// </summary>
        private static JsonPropertyInfo[] UnlockedPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            var info0 = new JsonPropertyInfoValues<System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.ScreenTimeEvent),
                Converter = null,
                Getter = static obj => ((Dalraro.Domain.ScreenTimeEvent)obj).At,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "At",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.ScreenTimeEvent).GetProperty("At", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.DateTimeOffset), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SetterContextFactory = null,
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            return properties;
        }

        /// <summary>
        /// Same shape as the Stopped writer: null becomes JSON null, otherwise an object with just
        /// the timestamp under PropName_at.
        /// </summary>
        private void UnlockedSerializeHandler(Utf8JsonWriter writer, ScreenTimeEvent.Unlocked? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_at, value.At);
            writer.WriteEndObject();
        }

        /// <summary>
        /// One constructor parameter named At at position 0, matching args[0] in Create_Unlocked's
        /// creator.
        /// </summary>
        private static JsonParameterInfoValues[] UnlockedCtorParamInit() => [
            new JsonParameterInfoValues
            {
                Name = "At",
                ParameterType = typeof(System.DateTimeOffset),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        ];

        /// <summary>
        /// Builds Woke metadata the same way as Create_Unlocked: use a registered converter if
        /// present, otherwise construct through the one-DateTimeOffset constructor with the Woke*
        /// pieces.
        /// </summary>
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Woke> Create_Woke(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Woke> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dalraro.Domain.ScreenTimeEvent.Woke> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new Dalraro.Domain.ScreenTimeEvent.Woke((System.DateTimeOffset)args[0]),
                    PropertyMetadataInitializer = _ => WokePropInit(options),
                    ConstructorParameterMetadataInitializer = WokeCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dalraro.Domain.ScreenTimeEvent.Woke).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] {typeof(System.DateTimeOffset)}, modifiers: null),
                    SerializeHandler = WokeSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ScreenTimeEvent.Woke>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Single At property for Woke, read through the base ScreenTimeEvent getter; the setter
        /// throws because the value can only arrive through the constructor.
        /// </summary>
        private static JsonPropertyInfo[] WokePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            var info0 = new JsonPropertyInfoValues<System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.ScreenTimeEvent),
                Converter = null,
                Getter = static obj => ((Dalraro.Domain.ScreenTimeEvent)obj).At,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "At",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.ScreenTimeEvent).GetProperty("At", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.DateTimeOffset), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SetterContextFactory = null,
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            return properties;
        }

        /// <summary>
        /// Null becomes JSON null; otherwise a one-member object holding the timestamp, named by
        /// PropName_at like the other two event writers.
        /// </summary>
        private void WokeSerializeHandler(Utf8JsonWriter writer, ScreenTimeEvent.Woke? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_at, value.At);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The constructor parameter list for Woke: At at position 0, with no declared default.
        /// </summary>
        private static JsonParameterInfoValues[] WokeCtorParamInit() => [
            new JsonParameterInfoValues
            {
                Name = "At",
                ParameterType = typeof(System.DateTimeOffset),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        ];

        /// <summary>
        /// Builds SessionKey metadata. Unlike the events, the creator uses the parameterless
        /// constructor plus an object initializer, so Style and Length are treated as initializer
        /// members rather than true constructor arguments.
        /// </summary>
        private JsonTypeInfo<global::Dalraro.Domain.SessionKey> Create_SessionKey(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dalraro.Domain.SessionKey> jsonTypeInfo))
            {
                // The args array is ordered by the Position values in SessionKeyCtorParamInit:
                // args[0] is cast to BreathStyle and args[1] to BreathLength, giving new
                // SessionKey { Style = args[0], Length = args[1] }. Reordering either list without
                // the other would make these casts fail.
                JsonObjectInfoValues<global::Dalraro.Domain.SessionKey> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new SessionKey { Style = (global::Dalraro.Domain.BreathStyle)args[0], Length = (global::Dalraro.Domain.BreathLength)args[1] },
                    PropertyMetadataInitializer = _ => SessionKeyPropInit(options),
                    ConstructorParameterMetadataInitializer = SessionKeyCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dalraro.Domain.SessionKey).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = SessionKeySerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SessionKey>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the three SessionKey properties: Style and Length take part in reading and
        /// writing, while FileStem is listed only so it can be excluded.
        /// </summary>
        private static JsonPropertyInfo[] SessionKeyPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[3];

            // Style's getter reads SessionKey.Style, and its setter throws because the value is
            // set through the object initializer during creation instead.
            var info0 = new JsonPropertyInfoValues<global::Dalraro.Domain.BreathStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.SessionKey),
                Converter = null,
                Getter = static obj => ((Dalraro.Domain.SessionKey)obj).Style,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Style",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.SessionKey).GetProperty("Style", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::Dalraro.Domain.BreathStyle), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SetterContextFactory = null,
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Length follows the same rule as Style: it is readable for writing and supplied only
            // through the initializer on read.
            var info1 = new JsonPropertyInfoValues<global::Dalraro.Domain.BreathLength>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.SessionKey),
                Converter = null,
                Getter = static obj => ((Dalraro.Domain.SessionKey)obj).Length,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Length",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.SessionKey).GetProperty("Length", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::Dalraro.Domain.BreathLength), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SetterContextFactory = null,
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // FileStem has no getter or setter, and IgnoreCondition Always keeps it out of both
            // reading and writing; it is described only so the property set matches the type.
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.SessionKey),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FileStem",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.SessionKey).GetProperty("FileStem", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SetterContextFactory = null,
            };

            // The ignored FileStem entry is still stored at index 2, so the array length of 3 must
            // stay in step with the number of entries.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Marks FileStem's getter as non-nullable, which keeps its nullability metadata in
            // line with its string type even though it is never read.
            properties[2].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes a SessionKey as an object with two members. Unlike the event writers, there is no
        /// null branch here.
        /// </summary>
        private void SessionKeySerializeHandler(Utf8JsonWriter writer, global::Dalraro.Domain.SessionKey value)
        {
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_style);
            // Style and Length are handed to the BreathStyle and BreathLength type infos of this
            // context, so their JSON form (name or number) follows those types' converters rather
            // than being fixed here.
            JsonSerializer.Serialize(writer, value.Style, BreathStyle);
            writer.WritePropertyName(PropName_length);
            JsonSerializer.Serialize(writer, value.Length, BreathLength);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Both entries set IsMemberInitializer, which tells the serializer these are filled
        /// through the object initializer in the creator. Position 0 and 1 give the args indexes
        /// that Create_SessionKey reads.
        /// </summary>
        private static JsonParameterInfoValues[] SessionKeyCtorParamInit() => [
            new JsonParameterInfoValues
            {
                Name = "Style",
                ParameterType = typeof(global::Dalraro.Domain.BreathStyle),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new JsonParameterInfoValues
            {
                Name = "Length",
                ParameterType = typeof(global::Dalraro.Domain.BreathLength),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            }
        ];

        /// <summary>
        /// StayedOffSource is treated as a single value, not an object. When the options supply no
        /// converter of their own, a CamelCaseEnumConverter for the enum becomes its converter.
        /// </summary>
        private JsonTypeInfo<global::Dalraro.Domain.StayedOffSource> Create_StayedOffSource(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dalraro.Domain.StayedOffSource> jsonTypeInfo))
            {
                // ExpandConverter prepares the new CamelCaseEnumConverter for these options before
                // it is wrapped in value metadata by the next line.
                JsonConverter converter = ExpandConverter(typeof(global::Dalraro.Domain.StayedOffSource), new global::Dalraro.Domain.CamelCaseEnumConverter<global::Dalraro.Domain.StayedOffSource>(), options, true);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<StayedOffSource>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds TimeOfDay metadata with the same converter-first rule, creating instances through
        /// the constructor that takes two ints.
        /// </summary>
        private JsonTypeInfo<global::Dalraro.Domain.TimeOfDay> Create_TimeOfDay(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dalraro.Domain.TimeOfDay> jsonTypeInfo))
            {
                // The two args are unboxed as int in positional order: for example, args of 7 and
                // 30 yield new TimeOfDay(7, 30). The parameter list that fixes which JSON members
                // feed positions 0 and 1 must agree with this order.
                JsonObjectInfoValues<global::Dalraro.Domain.TimeOfDay> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new Dalraro.Domain.TimeOfDay((int)args[0], (int)args[1]),
                    PropertyMetadataInitializer = _ => TimeOfDayPropInit(options),
                    ConstructorParameterMetadataInitializer = TimeOfDayCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dalraro.Domain.TimeOfDay).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, new global::System.Type[] {typeof(int), typeof(int)}, modifiers: null),
                    SerializeHandler = TimeOfDaySerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<TimeOfDay>(options, objectInfo);
                // As with the other object types, number handling is left to the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Recorded on both paths so TimeOfDay metadata always points back to this context as
            // its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
