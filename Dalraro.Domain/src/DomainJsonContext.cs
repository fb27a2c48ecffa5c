/*
 * Supplies System.Text.Json metadata for the Dalraro domain types: each public property lazily
 * asks Options.GetTypeInfo for one type and caches the cast result, and the Create_ methods build
 * that metadata from the options they are given. Every Create_ method first lets a converter
 * supplied at runtime through the options take over. Otherwise it describes the type either as a
 * plain value with a built-in converter, or as an object through a property initializer, a
 * constructor delegate with its parameter list and, for some types, a direct write handler. Each
 * result is stamped with this context as its originating resolver. Nullable reference annotations
 * are enabled so the null checks in the write handlers line up with the non-null property
 * declarations.
 */
#nullable enable
#pragma warning disable CS0618 // Suppress obsolescence warnings for Required properties with SetsRequiredMembers.
#pragma warning disable CA1507 // Use nameof to express symbol names
#pragma warning disable SA1118 // Parameter should not span multiple lines

namespace Dalraro.Domain
{
    using global::System;
    using global::System.Buffers;
    using global::System.Collections.Generic;
    using global::System.Collections.Immutable;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Linq;
    using global::System.Reflection;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Converters;
    using global::System.Text.Json.Serialization.Metadata;
    using JsonCodeGenerationException = global::System.Text.Json.JsonException;

    // These options apply to every type in this context. CLR property names are camel-cased, so
    // Record is written as "record" and Date would be "date", while dictionary keys are written
    // unchanged. Nullable annotations are enforced on both read and write, and a constructor
    // parameter without a default must be present in the JSON. Each JsonSerializable entry
    // registers a root type, including several ImmutableArray collections of domain records, that
    // callers can pass straight to JsonSerializer together with this context.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.504")]
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, DictionaryKeyPolicy = JsonKnownNamingPolicy.Unspecified, RespectNullableAnnotations = true, RespectRequiredConstructorParameters = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.Block))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.Block>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.AppList))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.AppList>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.FocusSession))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.FocusSetup))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.FocusMemory))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.FocusFilter))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.UnlockGrant))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UnlockGrant>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.EndedOccurrence))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.EndedOccurrence>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.UltraHardRun))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UltraHardRun>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.PendingTurnOff))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.TrustedCheckpoint))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.EmergencyExitLedger))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.ActivityEvent))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.ActivityEvent>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.ScreenTimeEvent))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.ScreenTimeEvent>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.ScreenTime))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.BreathRecord))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.BreathRecord>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dalraro.Domain.BlockInput))]
    public sealed partial class DomainJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        // Cache for the bool metadata; null means it has not been resolved yet through the Boolean
        // property.
        private JsonTypeInfo<bool>? _Boolean;
        // The first read resolves the metadata through Options, which routes back to the resolver
        // chain, and stores it with ??=; later reads return the stored instance without another
        // lookup. The cast assumes Options hands back metadata typed exactly as
        // JsonTypeInfo<bool>.
        public JsonTypeInfo<bool> Boolean => _Boolean ??= (JsonTypeInfo<bool>)Options.GetTypeInfo(typeof(bool));

        // Builds bool metadata for the given options: a runtime converter wins if there is one,
        // otherwise the built-in Boolean converter is used.
        private JsonTypeInfo<bool> Create_Boolean(JsonSerializerOptions options)
        {
            // When the helper returns true, jsonTypeInfo already wraps the converter from the
            // options, and the built-in converter below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out JsonTypeInfo<bool> jsonTypeInfo))
            {
                // Value metadata carries no properties or constructor; the converter alone reads
                // and writes the JSON token.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<bool>(options, JsonMetadataServices.BooleanConverter);
            }

            // Marks this context as the source of the metadata, whichever branch produced it,
            // before it is handed back.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private JsonTypeInfo<double>? _Double;
        // Same lazy pattern as Boolean: the first read resolves through Options and caches the
        // result in _Double.
        public JsonTypeInfo<double> Double => _Double ??= (JsonTypeInfo<double>)Options.GetTypeInfo(typeof(double));

        // Mirrors Create_Boolean for double, with the built-in Double converter as the fallback.
        private JsonTypeInfo<double> Create_Double(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<double>(options, out JsonTypeInfo<double> jsonTypeInfo))
            {
                // Without a runtime converter, doubles use the built-in number converter, subject
                // to whatever number handling the options define.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<double>(options, JsonMetadataServices.DoubleConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // Cache for the ActivityEvent metadata, filled on the first read of the ActivityEvent
        // property below.
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent>? _ActivityEvent;
        public JsonTypeInfo<global::Dalraro.Domain.ActivityEvent> ActivityEvent => _ActivityEvent ??= (JsonTypeInfo<global::Dalraro.Domain.ActivityEvent>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.ActivityEvent));

        // Describes ActivityEvent as an object whose only listed member is Date, and that member
        // is excluded from JSON.
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent> Create_ActivityEvent(JsonSerializerOptions options)
        {
            // As with the value types, a converter supplied at runtime replaces everything built
            // in this branch.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dalraro.Domain.ActivityEvent>(options, out JsonTypeInfo<global::Dalraro.Domain.ActivityEvent> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::Dalraro.Domain.ActivityEvent>
                {
                    // No parameterless or parameterized creator is supplied, so this metadata
                    // gives the library no way to construct an ActivityEvent when reading. There
                    // is no write handler either, so writing goes through the property list from
                    // ActivityEventPropInit.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ActivityEventPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = null,
                };

                // The property initializer is stored as a delegate here, so ActivityEventPropInit
                // runs only when the library asks for the property list.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dalraro.Domain.ActivityEvent>(options, objectInfo);
                // A null NumberHandling makes the type fall back to the number handling set on the
                // options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set in both branches, so even a runtime-converter result is attributed to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // Returns a one-element array holding the Date property, which carries no getter or setter
        // because it is ignored.
        private static JsonPropertyInfo[] ActivityEventPropInit(JsonSerializerOptions options)
        {
            // The array size equals the number of described properties; adding a property means
            // enlarging it and filling the new slot.
            var properties = new JsonPropertyInfo[1];

            // Date is marked JsonIgnoreCondition.Always, so it is never written or read for
            // ActivityEvent; the null Getter and Setter are never needed for that reason.
            // AttributeProviderFactory looks the property up by name and type with
            // InstanceMemberBindingFlags, so renaming or retyping Date would make that lookup
            // return null.
            var info0 = new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.ActivityEvent),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Date",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.ActivityEvent).GetProperty("Date", InstanceMemberBindingFlags, binder: null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The library turns the values into a property descriptor bound to these options;
            // nothing in it touches an ActivityEvent instance.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset>(options, info0);

            return properties;
        }

        // Cache for the metadata of the nested ActivityEvent.Breath type.
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.Breath>? _Breath;
        public JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.Breath> Breath => _Breath ??= (JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.Breath>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.ActivityEvent.Breath));

        // Describes Breath as an object built through its single-argument constructor and written
        // by BreathSerializeHandler.
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.Breath> Create_Breath(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dalraro.Domain.ActivityEvent.Breath>(options, out JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.Breath> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::Dalraro.Domain.ActivityEvent.Breath>
                {
                    // Reading collects the constructor arguments first and then calls the
                    // parameterized creator. For example, a JSON object {"record": {...}} yields
                    // args[0] as the deserialized BreathRecord and then new Breath(thatRecord).
                    // The ConstructorAttributeProviderFactory finds the (BreathRecord) constructor
                    // by reflection so its attributes can be read.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::Dalraro.Domain.ActivityEvent.Breath((global::Dalraro.Domain.BreathRecord)args[0]),
                    PropertyMetadataInitializer = _ => BreathPropInit(options),
                    ConstructorParameterMetadataInitializer = BreathCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dalraro.Domain.ActivityEvent.Breath).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, new[] { typeof(global::Dalraro.Domain.BreathRecord), }, modifiers: null),
                    SerializeHandler = BreathSerializeHandler,
                };

                // A runtime converter from the options would bypass the constructor delegate and
                // the write handler set up here.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dalraro.Domain.ActivityEvent.Breath>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // Lists Record, which is read through its getter and filled only through the constructor,
        // followed by the inherited Date, which stays ignored.
        private static JsonPropertyInfo[] BreathPropInit(JsonSerializerOptions options)
        {
            // Two slots: index 0 for Record and index 1 for the Date declared on ActivityEvent.
            var properties = new JsonPropertyInfo[2];

            // Record's setter throws InvalidOperationException because the property is init-only,
            // so any value read from JSON must flow through constructor parameter 0 instead of a
            // property assignment.
            var info0 = new JsonPropertyInfoValues<global::Dalraro.Domain.BreathRecord>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.ActivityEvent.Breath),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.ActivityEvent.Breath)obj).Record,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Record",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.ActivityEvent.Breath).GetProperty("Record", InstanceMemberBindingFlags, binder: null, typeof(global::Dalraro.Domain.BreathRecord), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Record is typed as a non-null BreathRecord, so no default null handling is added at
            // this point.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::Dalraro.Domain.BreathRecord>(options, info0);
            // Along with RespectNullableAnnotations, these two flags make the library reject a
            // null Record: a write of null fails, and a JSON "record": null fails on read.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // The inherited Date is described again for Breath with the same Always ignore
            // condition, so a Breath never carries a "date" member in its JSON.
            var info1 = new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.ActivityEvent),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Date",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.ActivityEvent).GetProperty("Date", InstanceMemberBindingFlags, binder: null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Last slot filled; the array now holds exactly the two descriptors allocated above.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset>(options, info1);

            return properties;
        }

        // Writes a Breath straight to the writer without consulting the property list: null
        // becomes a JSON null, and anything else becomes an object with a single "record" member.
        private void BreathSerializeHandler(Utf8JsonWriter writer, global::Dalraro.Domain.ActivityEvent.Breath? value)
        {
            // A null Breath reference is itself allowed and becomes the JSON literal null, unlike
            // a null Record inside it.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // The object is opened before the null check on Record, so a thrown exception leaves a
            // partly written object in the writer.
            writer.WriteStartObject();

            // The value is read once into a local so the null check and the write see the same
            // instance.
            global::Dalraro.Domain.BreathRecord valueRecord = value.Record;
            // The declared type is non-null, but this still catches a null that reached the object
            // at runtime and refuses to write it.
            if (valueRecord is null)
            {
                ThrowPropertyNullException("record");
            }

            // The pre-encoded camel-cased name is written, matching the "record" name used when
            // reading.
            writer.WritePropertyName(PropName_record);
            // The nested record is written inline by its own handler rather than through another
            // metadata lookup; Date is left out because it is ignored.
            BreathRecordSerializeHandler(writer, valueRecord);

            // Closes the object opened above; on the normal path exactly one member was written
            // between the two.
            writer.WriteEndObject();

            // DoesNotReturn tells the nullable flow analysis that valueRecord is non-null after
            // the check, so the write below raises no warning.
            [DoesNotReturn]
            static void ThrowPropertyNullException(string propertyName)
            {
                // The message names the JSON property and the type, for example "record" on
                // "Breath", so the failing member can be found from the exception alone.
                throw new JsonCodeGenerationException(@"The property or field '" + propertyName + "' on type '" + @"Breath" + "' doesn't allow getting null values. Consider updating its nullability annotation.");
            }
        }

        // The single parameter is matched by name to the Record property and supplies args[0] to
        // the creator.
        private static JsonParameterInfoValues[] BreathCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                // Position 0 must line up with the args index used by the creator. HasDefaultValue
                // false, together with RespectRequiredConstructorParameters, means JSON without
                // "record" fails to deserialize, and IsNullable false rejects an explicit null.
                Name = "Record",
                ParameterType = typeof(global::Dalraro.Domain.BreathRecord),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
        };

        // Cache for ActivityEvent.EmergencyExit metadata, resolved lazily like the other
        // properties.
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.EmergencyExit>? _EmergencyExit;
        public JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.EmergencyExit> EmergencyExit => _EmergencyExit ??= (JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.EmergencyExit>)Options.GetTypeInfo(typeof(global::Dalraro.Domain.ActivityEvent.EmergencyExit));

        // Builds EmergencyExit metadata around a two-argument constructor and the EmergencyExit
        // property initializer, write handler and parameter list.
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.EmergencyExit> Create_EmergencyExit(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dalraro.Domain.ActivityEvent.EmergencyExit>(options, out JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.EmergencyExit> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::Dalraro.Domain.ActivityEvent.EmergencyExit>
                {
                    // The creator casts args[0] to string and args[1] to DateTimeOffset, so the
                    // parameter list must give them positions 0 and 1 in that order. The
                    // constructor lookup uses the same (string, DateTimeOffset) signature and
                    // would return null if the signature changed.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::Dalraro.Domain.ActivityEvent.EmergencyExit((string)args[0], (global::System.DateTimeOffset)args[1]),
                    PropertyMetadataInitializer = _ => EmergencyExitPropInit(options),
                    ConstructorParameterMetadataInitializer = EmergencyExitCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dalraro.Domain.ActivityEvent.EmergencyExit).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, new[] { typeof(string), typeof(global::System.DateTimeOffset), }, modifiers: null),
                    SerializeHandler = EmergencyExitSerializeHandler,
                };

                // From here the metadata behaves like Breath's: the constructor delegate is used
                // for reading and the dedicated handler for writing.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dalraro.Domain.ActivityEvent.EmergencyExit>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Stamped with this context in both branches, as in every other Create_ method here.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // Shared by the property attribute lookups so public and non-public instance properties
        // are both found.
        private const BindingFlags InstanceMemberBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Cache slots, one per type, of the same nullable form as _Boolean; each stays null until
        // the metadata for its type is first resolved. The Nullable-prefixed fields hold metadata
        // for the Nullable<T> form of a struct, distinct from the slot for the plain type.
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.EndedEarly>? _EndedEarly;
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.ReachedFor>? _ReachedFor;
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.StayedOff>? _StayedOff;
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.UltraHardBypassed>? _UltraHardBypassed;
        private JsonTypeInfo<global::Dalraro.Domain.ActivityEvent.Unlock>? _Unlock;
        private JsonTypeInfo<global::Dalraro.Domain.AppCategory>? _AppCategory;
        private JsonTypeInfo<global::Dalraro.Domain.AppId>? _AppId;
        private JsonTypeInfo<global::Dalraro.Domain.AppId?>? _NullableAppId;
        private JsonTypeInfo<global::Dalraro.Domain.AppList>? _AppList;
        private JsonTypeInfo<global::Dalraro.Domain.AppRef>? _AppRef;
        private JsonTypeInfo<global::Dalraro.Domain.Block>? _Block;
        private JsonTypeInfo<global::Dalraro.Domain.BlockInput>? _BlockInput;
        private JsonTypeInfo<global::Dalraro.Domain.BlockTemplate>? _BlockTemplate;
        private JsonTypeInfo<global::Dalraro.Domain.BlockTemplate?>? _NullableBlockTemplate;
        private JsonTypeInfo<global::Dalraro.Domain.BreathEntry>? _BreathEntry;
        private JsonTypeInfo<global::Dalraro.Domain.BreathLength>? _BreathLength;
        private JsonTypeInfo<global::Dalraro.Domain.BreathRecord>? _BreathRecord;
        private JsonTypeInfo<global::Dalraro.Domain.BreathStyle>? _BreathStyle;
        private JsonTypeInfo<global::Dalraro.Domain.EmergencyExitLedger>? _EmergencyExitLedger;
        private JsonTypeInfo<global::Dalraro.Domain.EndedOccurrence>? _EndedOccurrence;
        private JsonTypeInfo<global::Dalraro.Domain.FocusDuration>? _FocusDuration;
        private JsonTypeInfo<global::Dalraro.Domain.FocusFilter>? _FocusFilter;
        private JsonTypeInfo<global::Dalraro.Domain.FocusMemory>? _FocusMemory;
        private JsonTypeInfo<global::Dalraro.Domain.FocusSession>? _FocusSession;
        private JsonTypeInfo<global::Dalraro.Domain.FocusSetup>? _FocusSetup;
        private JsonTypeInfo<global::Dalraro.Domain.IdentityColor>? _IdentityColor;
        private JsonTypeInfo<global::Dalraro.Domain.IdentitySymbol>? _IdentitySymbol;
        private JsonTypeInfo<global::Dalraro.Domain.Look>? _Look;
        private JsonTypeInfo<global::Dalraro.Domain.Mode>? _Mode;
        private JsonTypeInfo<global::Dalraro.Domain.Mood>? _Mood;
        private JsonTypeInfo<global::Dalraro.Domain.Mood?>? _NullableMood;
        private JsonTypeInfo<global::Dalraro.Domain.PendingTurnOff>? _PendingTurnOff;
        private JsonTypeInfo<global::Dalraro.Domain.ReadyMadeListId>? _ReadyMadeListId;
        private JsonTypeInfo<global::Dalraro.Domain.ReadyMadeListId?>? _NullableReadyMadeListId;
        private JsonTypeInfo<global::Dalraro.Domain.RunSource>? _RunSource;
        private JsonTypeInfo<global::Dalraro.Domain.RunSourceKind>? _RunSourceKind;
        private JsonTypeInfo<global::Dalraro.Domain.Schedule>? _Schedule;
        private JsonTypeInfo<global::Dalraro.Domain.ScheduleWindow>? _ScheduleWindow;
        private JsonTypeInfo<global::Dalraro.Domain.ScheduleWindowKind>? _ScheduleWindowKind;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTime>? _ScreenTime;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent>? _ScreenTimeEvent;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Activity>? _Activity;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Frontmost>? _Frontmost;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Locked>? _Locked;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Slept>? _Slept;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Started>? _Started;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Stopped>? _Stopped;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Unlocked>? _Unlocked;
        private JsonTypeInfo<global::Dalraro.Domain.ScreenTimeEvent.Woke>? _Woke;
        private JsonTypeInfo<global::Dalraro.Domain.SessionKey>? _SessionKey;
        private JsonTypeInfo<global::Dalraro.Domain.StayedOffSource>? _StayedOffSource;
        private JsonTypeInfo<global::Dalraro.Domain.TimeOfDay>? _TimeOfDay;
        private JsonTypeInfo<global::Dalraro.Domain.TrustedCheckpoint>? _TrustedCheckpoint;
        private JsonTypeInfo<global::Dalraro.Domain.TrustedInstant>? _TrustedInstant;
        private JsonTypeInfo<global::Dalraro.Domain.TrustedInstant?>? _NullableTrustedInstant;
        private JsonTypeInfo<global::Dalraro.Domain.UltraHardRun>? _UltraHardRun;
        private JsonTypeInfo<global::Dalraro.Domain.UnlockGrant>? _UnlockGrant;
        private JsonTypeInfo<global::Dalraro.Domain.UnlockTarget>? _UnlockTarget;
        private JsonTypeInfo<global::Dalraro.Domain.UnlockTarget?>? _NullableUnlockTarget;
        private JsonTypeInfo<global::Dalraro.Domain.UnlockWindow>? _UnlockWindow;
        // Collection slots: each ImmutableArray type gets its own metadata, distinct from the
        // metadata of its element type.
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.ActivityEvent>>? _ImmutableArrayActivityEvent;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.AppList>>? _ImmutableArrayAppList;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.AppRef>>? _ImmutableArrayAppRef;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.Block>>? _ImmutableArrayBlock;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.BreathRecord>>? _ImmutableArrayBreathRecord;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.EndedOccurrence>>? _ImmutableArrayEndedOccurrence;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.ScreenTimeEvent>>? _ImmutableArrayScreenTimeEvent;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UltraHardRun>>? _ImmutableArrayUltraHardRun;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UnlockGrant>>? _ImmutableArrayUnlockGrant;
        // ImmutableArray metadata for framework element types, kept separately from the domain
        // collections above.
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::System.DateTimeOffset>>? _ImmutableArrayDateTimeOffset;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<global::System.Guid>>? _ImmutableArrayGuid;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableArray<string>>? _ImmutableArrayString;
        // A per-app map of TimeSpan values. With DictionaryKeyPolicy unspecified, the AppId keys
        // are written exactly as their key conversion produces them, with no camel-casing.
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableDictionary<global::Dalraro.Domain.AppId, global::System.TimeSpan>>? _ImmutableDictionaryAppIdTimeSpan;
        // A nested map from DateOnly to the per-app TimeSpan map, so it needs metadata for the
        // outer dictionary as well as the inner one in the slot above.
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableDictionary<global::System.DateOnly, global::System.Collections.Immutable.ImmutableDictionary<global::Dalraro.Domain.AppId, global::System.TimeSpan>>>? _ImmutableDictionaryDateOnlyImmutableDictionaryAppIdTimeSpan;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableHashSet<global::Dalraro.Domain.AppCategory>>? _ImmutableHashSetAppCategory;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableHashSet<global::Dalraro.Domain.AppId>>? _ImmutableHashSetAppId;
        private JsonTypeInfo<global::System.Collections.Immutable.ImmutableHashSet<global::System.DayOfWeek>>? _ImmutableHashSetDayOfWeek;
        // Framework value types; DateTimeOffset and Guid each also have a separate Nullable slot
        // for optional members.
        private JsonTypeInfo<global::System.DateOnly>? _DateOnly;
        private JsonTypeInfo<global::System.DateTimeOffset>? _DateTimeOffset;
        private JsonTypeInfo<global::System.DateTimeOffset?>? _NullableDateTimeOffset;
        private JsonTypeInfo<global::System.DayOfWeek>? _DayOfWeek;
        private JsonTypeInfo<global::System.Guid>? _Guid;
        private JsonTypeInfo<global::System.Guid?>? _NullableGuid;
        private JsonTypeInfo<global::System.TimeSpan>? _TimeSpan;
        private JsonTypeInfo<int>? _Int32;
        // String metadata, shared wherever a string member or ImmutableArray<string> element is
        // resolved through this context.
        private JsonTypeInfo<string>? _String;
    }
}
