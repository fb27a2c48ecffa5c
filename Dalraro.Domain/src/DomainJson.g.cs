#pragma warning disable CS0618
#nullable disable annotations
#nullable enable warnings

namespace Dalraro.Domain
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Collections.Immutable;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::Dalraro.Domain;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.504")]
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, RespectNullableAnnotations = true, RespectRequiredConstructorParameters = true)]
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
        private JsonTypeInfo<global::Dalraro.Domain.BlockInput>? Create_BlockInput(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dalraro.Domain.BlockInput>(options, out JsonTypeInfo<global::Dalraro.Domain.BlockInput> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dalraro.Domain.BlockInput> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::Dalraro.Domain.BlockInput((global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.Block>)args[0], (global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.AppList>)args[1], (global::Dalraro.Domain.FocusSession)args[2], (global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UnlockGrant>)args[3], (global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.EndedOccurrence>)args[4], (global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UltraHardRun>)args[5], (global::System.Nullable<global::Dalraro.Domain.TrustedInstant>)args[6], (bool)args[7], (global::System.Collections.Immutable.ImmutableHashSet<global::Dalraro.Domain.AppId>)args[8], (string)args[9], (global::Dalraro.Domain.FocusFilter)args[10], (string)args[11]),
                    PropertyMetadataInitializer = _ => BlockInputPropInit(options),
                    ConstructorParameterMetadataInitializer = BlockInputCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, [typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.Block>), typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.AppList>), typeof(global::Dalraro.Domain.FocusSession), typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UnlockGrant>), typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.EndedOccurrence>), typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UltraHardRun>), typeof(global::System.Nullable<global::Dalraro.Domain.TrustedInstant>), typeof(bool), typeof(global::System.Collections.Immutable.ImmutableHashSet<global::Dalraro.Domain.AppId>), typeof(string), typeof(global::Dalraro.Domain.FocusFilter), typeof(string)], null),
                    SerializeHandler = BlockInputSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] BlockInputPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[13];

            var info0 = new JsonPropertyInfoValues<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.Block>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).Blocks,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Blocks",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("Blocks", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.Block>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.AppList>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).Lists,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Lists",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("Lists", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.AppList>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<global::Dalraro.Domain.FocusSession>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).Focus,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Focus",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("Focus", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::Dalraro.Domain.FocusSession), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UnlockGrant>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).Grants,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Grants",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("Grants", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UnlockGrant>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.EndedOccurrence>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).EndedOccurrences,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EndedOccurrences",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("EndedOccurrences", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.EndedOccurrence>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UltraHardRun>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).Runs,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Runs",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("Runs", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Immutable.ImmutableArray<global::Dalraro.Domain.UltraHardRun>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<global::System.Nullable<global::Dalraro.Domain.TrustedInstant>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).LastLook,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LastLook",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("LastLook", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::Dalraro.Domain.TrustedInstant>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).ClockSteady,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClockSteady",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("ClockSteady", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new JsonPropertyInfoValues<global::System.Collections.Immutable.ImmutableHashSet<global::Dalraro.Domain.AppId>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).AlwaysOpen,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AlwaysOpen",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("AlwaysOpen", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Immutable.ImmutableHashSet<global::Dalraro.Domain.AppId>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            properties[8].IsGetNullable = false;
            properties[8].IsSetNullable = false;

            var info9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).FocusName,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FocusName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("FocusName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
            properties[9].IsGetNullable = false;
            properties[9].IsSetNullable = false;

            var info10 = new JsonPropertyInfoValues<global::Dalraro.Domain.FocusFilter>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).FocusFilter,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FocusFilter",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("FocusFilter", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::Dalraro.Domain.FocusFilter), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            var info11 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = static obj => ((global::Dalraro.Domain.BlockInput)obj).FocusFilterName,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FocusFilterName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dalraro.Domain.BlockInput).GetProperty("FocusFilterName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);
            properties[11].IsGetNullable = false;
            properties[11].IsSetNullable = false;

            var info12 = new JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dalraro.Domain.BlockInput),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ListsById",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);
            properties[12].IsGetNullable = false;

            return properties;
        }

        private void BlockInputSerializeHandler(Utf8JsonWriter writer, global::Dalraro.Domain.BlockInput? value)
        {
            static void ThrowPropertyNullException(string propertyName)
            {
                throw new global::System.Text.Json.JsonException($"The property or field '{propertyName}' on type 'BlockInput' doesn't allow getting null values. Consider updating its nullability annotation.");
            }

            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_blocks);
            ImmutableArrayBlockSerializeHandler(writer, value.Blocks);
            writer.WritePropertyName(PropName_lists);
            ImmutableArrayAppListSerializeHandler(writer, value.Lists);
            writer.WritePropertyName(PropName_focus);
            FocusSessionSerializeHandler(writer, value.Focus);
            writer.WritePropertyName(PropName_grants);
            ImmutableArrayUnlockGrantSerializeHandler(writer, value.Grants);
            writer.WritePropertyName(PropName_endedOccurrences);
            ImmutableArrayEndedOccurrenceSerializeHandler(writer, value.EndedOccurrences);
            writer.WritePropertyName(PropName_runs);
            ImmutableArrayUltraHardRunSerializeHandler(writer, value.Runs);
            writer.WritePropertyName(PropName_lastLook);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.LastLook, NullableTrustedInstant);
            writer.WriteBoolean(PropName_clockSteady, value.ClockSteady);
            global::System.Collections.Immutable.ImmutableHashSet<global::Dalraro.Domain.AppId> __value_alwaysOpen = value.AlwaysOpen;
            if (__value_alwaysOpen == null)
            {
                ThrowPropertyNullException("alwaysOpen");
            }

            writer.WritePropertyName(PropName_alwaysOpen);
            ImmutableHashSetAppIdSerializeHandler(writer, __value_alwaysOpen);
            string __value_focusName = value.FocusName;
            if (__value_focusName == null)
            {
                ThrowPropertyNullException("focusName");
            }

            writer.WriteString(PropName_focusName, __value_focusName);
            writer.WritePropertyName(PropName_focusFilter);
            FocusFilterSerializeHandler(writer, value.FocusFilter);
            string __value_focusFilterName = value.FocusFilterName;
            if (__value_focusFilterName == null)
            {
                ThrowPropertyNullException("focusFilterName");
            }

            writer.WriteString(PropName_focusFilterName, __value_focusFilterName);
            writer.WriteEndObject();
        }
    }
}
