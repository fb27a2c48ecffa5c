namespace Dalraro.Blocking.Browsers;

/// How a tab page looks: its title, its background, whether it is dark, and
/// its language.
public sealed record TabPageLook(string Title, string Background, bool Dark, string Language = "en");
