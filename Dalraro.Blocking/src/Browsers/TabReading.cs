using Dalraro.Blocking.Platform;

namespace Dalraro.Blocking.Browsers;

/// One read of a browser's address.
/// `Found` distinguishes "read the address, it was empty" from "could not see
/// the address at all".
public sealed record TabReading(nint Window, KnownBrowser Browser, bool Found, string? Address = null, bool Typing = false, PixelRect? Content = null);
