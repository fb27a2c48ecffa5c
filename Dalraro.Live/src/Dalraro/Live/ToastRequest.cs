namespace Dalraro.Live;

/// <remarks>
/// A request, not a notification: the toast XML, the tag and group it is
/// filed under, and the point in time after which it is no longer shown.
/// </remarks>
internal sealed record ToastRequest(string Xml, string Tag, string Group, DateTimeOffset Expires);
