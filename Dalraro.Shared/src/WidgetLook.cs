namespace Dalraro.Shared;
/// <summary>Colour token and glyph for a widget state.</summary>
public sealed record WidgetLook(string Color, string Symbol);
