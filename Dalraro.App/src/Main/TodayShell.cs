/*
 * Immutable view data for the Today screen: TodayAppRow describes one app line, and TodayState
 * holds every string and list the screen shows, filled through object initializers or `with`
 * copies.
 */
using System.Text.Json;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Data;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Shared;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FontWeights = Microsoft.UI.Text.FontWeights;
using Windows.Globalization.DateTimeFormatting;
using Windows.UI;

namespace Dalraro.App.Main;

/// <summary>
/// Time and Sentence are carried as display strings, while Share stays numeric for the consumer to
/// scale or render.
/// </summary>
internal sealed record TodayAppRow(AppId App, string Name, string Time, double Share, string Sentence);

internal sealed record TodayState
{
/// <summary>
/// Text and list properties default to empty values, so an unset one reads as blank rather than
/// null.
/// </summary>
public string Greeting { get; init; } = "";
public string Date { get; init; } = "";
public string FocusNow { get; init; } = "";
public string FocusNowReason { get; init; } = "";
public IReadOnlyList<TodayNotice> Notices { get; init; } = [];
/// <summary>
/// The null-forgiving default means Now and Empty stay null unless the creator sets them, so
/// consumers fail on a state built without them.
/// </summary>
public TodayNow Now { get; init; } = null!;
public TodayEmpty Empty { get; init; } = null!;
public IReadOnlyList<TodayNumber> Numbers { get; init; } = [];
public string NumbersSentence { get; init; } = "";
public string BreatheNow { get; init; } = "";
public string BreatheKey { get; init; } = "";
public string BreatheShortcut { get; init; } = "";
public string BlocksTitle { get; init; } = "";
public IReadOnlyList<TodayBlockRow> Blocks { get; init; } = [];
public string ScreenTimeTitle { get; init; } = "";
public string ScreenTime { get; init; } = "";
public string ScreenTimeLine { get; init; } = "";
public string Measured { get; init; } = "";
public string LearnMore { get; init; } = "";
public string WhereTitle { get; init; } = "";
public IReadOnlyList<TodayAppRow> Apps { get; init; } = [];
}
