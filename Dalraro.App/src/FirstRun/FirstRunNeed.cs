/*
 * Immutable record holding the icon, title, detail and chip text of one first-run need.
 */
namespace Dalraro.App.FirstRun;

internal sealed record FirstRunNeed(string Icon, string Title, string Detail, string Chip);
