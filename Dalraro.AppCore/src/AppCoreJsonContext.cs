using System.Collections.Generic;
using System.Text.Json.Serialization;
using Dalraro.Domain;

namespace Dalraro.AppCore;

// Source-generated [JsonSerializable] just for AppCore's own persisted shapes - keeps AppCore
// free of reflection-based serialization.
[JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
[JsonSerializable(typeof(WindowsSettings))]
[JsonSerializable(typeof(System.DateTimeOffset?))]
[JsonSerializable(typeof(UnlockWindow?))]
[JsonSerializable(typeof(Dictionary<string, System.DateTimeOffset>))]
public sealed partial class AppCoreJsonContext : JsonSerializerContext;
