using System.Xml.Linq;
using Dalraro.AppCore;
using Dalraro.Live;
using Dalraro.Live.Platform;
using Dalraro.Shared;
using NotificationSetting = Windows.UI.Notifications.NotificationSetting;

namespace Dalraro.Tests;

internal sealed class HeldToasts : IToastPlatform
{
    /// <summary>
    /// At is null for a toast shown at once and set for one that is scheduled.
    /// </summary>
    public List<(ToastRequest Toast, DateTimeOffset? At)> Posted { get; } = [];
    public List<string> Removed { get; } = [];
    public NotificationSetting Setting => NotificationSetting.Enabled;
    public void Show(ToastRequest toast) => Posted.Add((toast, null));
    public void Schedule(ToastRequest toast, DateTimeOffset at) => Posted.Add((toast, at));
    /// <summary>
    /// Only the tag is recorded.
    /// </summary>
    public void Remove(string tag, string group) => Removed.Add(tag);
    public void Clear() => Removed.Clear();
}

public class LiveTests
{
    private static readonly DateTimeOffset Now = DomainTests.Monday10;

    [Fact]
    public void AppSourcesFindWhatAShortcutStarts()
    {
        // The name after --processStart or --processStartAndWait is returned without its quotes;
        // later flags are ignored, and with no such switch the result is null.
        Assert.Equal("Discord.exe", AppSources.ProcessStart("--processStart Discord.exe"));
        Assert.Equal("My App.exe", AppSources.ProcessStart("--processStartAndWait \"My App.exe\" --flag"));
        Assert.Null(AppSources.ProcessStart("--other"));
        // C:\WindowsApps shares a prefix with C:\Windows but is not under it; a trailing separator
        // on the folder makes no difference.
        Assert.True(AppSources.IsUnder(@"C:\Windows\System32\notepad.exe", @"C:\Windows\"));
        Assert.False(AppSources.IsUnder(@"C:\WindowsApps\x.exe", @"C:\Windows"));
        Assert.Null(AppSources.Executable("readme.txt", ""));
        Assert.Null(AppSources.Executable("/nowhere/app.exe", ""));
        Assert.True(AppSources.IsUninstaller("unins000.exe"));
        // A classic id is the lower-cased file name; a packaged id keeps the part before the first
        // underscore.
        Assert.Equal("slack.exe", AppIds.Classic("/Apps/Slack/Slack.EXE").Value);
        Assert.Equal("Microsoft.BingNews", AppIds.Packaged("Microsoft.BingNews_4.1.0_x64__8wekyb3d8bbwe").Value);
    }

    [Fact]
    public void PngFitsAnImageInsideItsTileAndCentresIt()
    {
        // Fitted within 64 with the ratio kept: 400×200 gives 64×32, 1000×1 keeps one row, and a
        // zero side falls back to the full tile.
        Assert.Equal((64, 32), Png.Fit(400, 200, 64));
        Assert.Equal((64, 1), Png.Fit(1000, 1, 64));
        Assert.Equal((64, 64), Png.Fit(0, 10, 64));

        var dot = new Pixels([1, 2, 3, 4], 1, 1, false);
        // BGRA uses 4 bytes per pixel, so centring 1×1 in 3×3 puts it at pixel 4, bytes 16–19,
        // with zero bytes before it.
        var padded = Png.Pad(dot, 3);
        Assert.Equal((3, 3), (padded.Width, padded.Height));
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, padded.Bgra[16..20]);
        Assert.All(padded.Bgra[..16], value => Assert.Equal(0, value));
    }

    [Fact]
    public void TaskFoldersAreNormalisedAndTheWatcherTasksStartWhatTheyShould()
    {
        // Spaces and the trailing backslash are removed and a leading one is added; empty means
        // the root folder.
        Assert.Equal(@"\A\B", ScheduledTasks.Normalize(@"  A\B\ "));
        Assert.Equal(@"\", ScheduledTasks.Normalize(""));
        Assert.Equal((@"\Dalraro", "Start"), ScheduledTasks.Split(@"\Dalraro\Start"));
        Assert.Equal((@"\", "Dalraro"), ScheduledTasks.Split(@"\Dalraro"));

        XNamespace task = "http://schemas.microsoft.com/windows/2004/02/mit/task";
        // The ampersand must be escaped for XDocument.Parse to succeed.
        var start = XDocument.Parse(WatcherTasks.Start(@"\Dalraro", @"C:\Apps\Dalraro & Co\Dalraro.exe", "--relaunched", "S-1-5-21-1"));
        Assert.Equal(@"C:\Apps\Dalraro & Co\Dalraro.exe", start.Descendants(task + "Command").Single().Value);
        Assert.Equal("--relaunched", start.Descendants(task + "Arguments").Single().Value);
        Assert.Equal(@"\Dalraro\Start", start.Descendants(task + "URI").Single().Value);
        // With no triggers, the Start task runs only when asked.
        Assert.Empty(start.Descendants(task + "Triggers").Single().Elements());

        var watcher = XDocument.Parse(WatcherTasks.Watcher(@"\Dalraro", @"C:\Apps\BrilaTec.exe", "S-1-5-21-1", TimeSpan.FromMinutes(1)));
        Assert.Equal(@"C:\Apps\BrilaTec.exe", watcher.Descendants(task + "Command").Single().Value);
        // The interval is written as an ISO 8601 duration.
        Assert.Equal("PT1M", watcher.Descendants(task + "Interval").Single().Value);
        Assert.Equal("S-1-5-21-1", watcher.Descendants(task + "LogonTrigger").Single().Element(task + "UserId")!.Value);
        // IgnoreNew keeps Task Scheduler from starting a second watcher while one runs.
        Assert.Equal("IgnoreNew", watcher.Descendants(task + "MultipleInstancesPolicy").Single().Value);
    }

    [Fact]
    public void TheNotifierTagsExpiresAndLinksItsToasts()
    {
        var toasts = new HeldToasts();
        var clocks = new PinnedClocks(Now, runs: false);
        var notifier = new Notifier(new NotifierOptions { AppUserModelId = "Dalraro", Register = false, Clocks = clocks }, toasts);

        notifier.Schedule(new DalraroNotification("breatheBreak", "Breathe", "A minute?", Now.AddHours(1), new DalraroLink.Today()));
        var (scheduled, at) = Assert.Single(toasts.Posted);
        Assert.Equal(Now.AddHours(1), at);
        // It expires 30 minutes after the time it is due.
        Assert.Equal(Now.AddHours(1).AddMinutes(30), scheduled.Expires);
        // The same tag is removed before posting, so rescheduling replaces a toast rather than
        // doubling it.
        Assert.Equal(["breatheBreak"], toasts.Removed);
        var xml = XElement.Parse(scheduled.Xml);
        Assert.Equal("dalraro://today", xml.Attribute("launch")!.Value);
        Assert.Equal(["Breathe", "A minute?"], xml.Descendants("text").Select(text => text.Value));

        notifier.Schedule(new DalraroNotification("unlock.1", "One minute", "left", Now.AddSeconds(1)));
        // A time one second ahead is shown at once rather than scheduled, and it expires a minute
        // from now.
        Assert.Null(toasts.Posted[1].At);
        Assert.Equal(Now.AddMinutes(1), toasts.Posted[1].Toast.Expires);
        // Tags over 64 characters come out 64 long; a tag of exactly 64 is kept as is.
        Assert.Equal(64, Notifier.Tag(new string('x', 65)).Length);
        Assert.Equal(new string('x', 64), Notifier.Tag(new string('x', 64)));
    }

    [Fact]
    public void UpdatesReadVersionsAndFeeds()
    {
        // The display version and build number come from "version (build)"; a missing or
        // non-numeric build gives null.
        Assert.Equal(("2.2.0.9", "90"), PendingInstaller.ParseVersion("2.2.0.9 (90)"));
        Assert.Null(PendingInstaller.ParseVersion("2.2.0.9"));
        Assert.Null(PendingInstaller.ParseVersion("2.2 (beta)"));
        // Builds compare as numbers: 90.1 is newer than 90 and 90.0 is not; an unreadable current
        // build never counts as older.
        Assert.True(PendingInstaller.IsNewer("90.1", "90"));
        Assert.False(PendingInstaller.IsNewer("90.0", "90"));
        Assert.False(PendingInstaller.IsNewer("91", "x"));
        // "de" has its own feed; "fr" falls back to the default one.
        Assert.Equal("https://f/appcast.de.xml", UpdatesOptions.FeedFor("https://f", "de"));
        Assert.Equal("https://f/appcast.xml", UpdatesOptions.FeedFor("https://f", "fr"));
    }

    [Fact]
    public void TheUninstallWaitsOnlyForAnUltraHardCommitment()
    {
        var state = new KeepAliveState
        {
            UltraHard = true, CommitmentUntil = Now.AddHours(5), BootId = "boot-1",
            UntilSinceBoot = TimeSpan.FromHours(8), UltraHardStarted = Now.AddHours(-1),
        };
        // On the same boot, an end at 8 h of uptime with 3 h gone leaves 5 h.
        Assert.Equal(Now.AddHours(5), UninstallCheck.WaitsUntil(state, Now, new BootReading("boot-1", TimeSpan.FromHours(3))));
        // After a restart the wall clock decides, bounded by a day from the commitment's start.
        Assert.Equal(Now.AddHours(5), UninstallCheck.WaitsUntil(state, Now, new BootReading("boot-2", TimeSpan.FromHours(1))));
        // With no boot reading, a three-day end is cut to one day from a start an hour ago: Now +
        // 23 h.
        Assert.Equal(Now.AddHours(23), UninstallCheck.WaitsUntil(state with { CommitmentUntil = Now.AddDays(3) }, Now, null));
        Assert.Null(UninstallCheck.WaitsUntil(state with { UltraHard = false }, Now, null));
        Assert.Null(UninstallCheck.WaitsUntil(state with { CommitmentUntil = Now.AddHours(-1) }, Now, null));
    }

    [Fact]
    public void InputAgeWrapsWithTheTickCount()
    {
        Assert.Equal(TimeSpan.FromSeconds(5), ActivitySampler.SinceInput(10_000, 5_000));
        // The tick count wrapped: 10 ms before zero plus 10 ms after it gives 20 ms.
        Assert.Equal(TimeSpan.FromMilliseconds(20), ActivitySampler.SinceInput(10, uint.MaxValue - 9));
    }
}
