using System;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>One thing a pass can open: either an app or a website.</summary>
[JsonConverter(typeof(UnlockTargetJsonConverter))]
public readonly struct UnlockTarget : IEquatable<UnlockTarget>, IComparable<UnlockTarget> {
  private readonly AppId _app;
  private readonly string? _website;

  /// <summary>
  /// An app target is marked by a null website, so the app field is ignored whenever a website is
  /// set.
  /// </summary>
  private UnlockTarget(AppId app, string? website) {
    _app = app;
    _website = website;
  }

  public static UnlockTarget ForApp(AppId app) => new(app, null);

  public static UnlockTarget ForWebsite(string domain) {
    ArgumentNullException.ThrowIfNull(domain);
    // The app slot is left at its default and never read for websites.
    return new(default, domain);
  }

  /// <summary>The app, when it is one - <see langword="null"/> when it is a website.</summary>
  public AppId? App => _website is null ? _app : null;

  /// <summary>The website, when it is one - <see langword="null"/> when it is an app.</summary>
  public string? Website => _website;

  public bool IsWebsite => _website is not null;

  public bool Opens(AppId app) => _website is null && _app == app;

  /// <summary>
  /// A website target matches through Websites.Covers rather than equality, so it may open more
  /// than the exact domain.
  /// </summary>
  public bool Opens(string domain) => _website is not null && Websites.Covers(_website, domain);

  /// <summary>
  /// Apps sort before websites; apps compare by AppId, websites by ordinal string order.
  /// </summary>
  public int CompareTo(UnlockTarget other) => (_website, other._website) switch {
    (null, null) => _app.CompareTo(other._app),
    var (_, b) when b is null => 1,
    (null, _) => -1,
    var (a, b) => string.CompareOrdinal(a, b!),
  };

  /// <summary>
  /// Equality checks the app only for app targets, matching the hash, which tags each kind with 0
  /// or 1 so an app and a website never collide by kind.
  /// </summary>
  public bool Equals(UnlockTarget other) => _website is null
    ? other._website is null && _app == other._app
    : _website == other._website;

  public override bool Equals(object? obj) => obj is UnlockTarget other && Equals(other);

  public override int GetHashCode() => _website is null ? HashCode.Combine(0, _app) : HashCode.Combine(1, _website);

  /// <summary>Identity, bare: the domain itself, or the app's own value.</summary>
  public override string ToString() => _website ?? _app.Value;

  public static bool operator ==(UnlockTarget left, UnlockTarget right) => left.Equals(right);

  public static bool operator !=(UnlockTarget left, UnlockTarget right) => !left.Equals(right);

  public static bool operator <(UnlockTarget left, UnlockTarget right) => left.CompareTo(right) < 0;

  public static bool operator >(UnlockTarget left, UnlockTarget right) => left.CompareTo(right) > 0;

  public static bool operator <=(UnlockTarget left, UnlockTarget right) => left.CompareTo(right) <= 0;

  public static bool operator >=(UnlockTarget left, UnlockTarget right) => left.CompareTo(right) >= 0;
}
