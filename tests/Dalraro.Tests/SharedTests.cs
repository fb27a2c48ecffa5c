using System.IO.Pipes;
using Dalraro.Shared;

namespace Dalraro.Tests;

public class SharedTests
{
    private static readonly DateTimeOffset Now = new(2026, 3, 2, 10, 0, 0, TimeSpan.Zero);

    [Fact]
    public async Task GuardRequestAndResponseCrossAStreamAndAnOverlongLineIsDropped()
    {
        using var pipe = new AnonymousPipeServerStream(PipeDirection.Out);
        using var client = new AnonymousPipeClientStream(PipeDirection.In, pipe.ClientSafePipeHandle);
        var request = new GuardRequest { Command = GuardCommand.Begin, AppPath = @"C:\Dalraro.exe", Until = Now };
        await GuardProtocol.WriteRequestAsync(pipe, request);
        await GuardProtocol.WriteResponseAsync(pipe, new GuardResponse { Holding = true, Until = Now });
        // MaxLineBytes + 1 bytes with no line end, read after the two valid lines.
        await pipe.WriteAsync(new byte[GuardProtocol.MaxLineBytes + 1].Select(_ => (byte)'x').ToArray());
        // Closing lets the reader reach the end of the stream instead of waiting for more.
        pipe.Close();

        Assert.Equal(request, await GuardProtocol.ReadRequestAsync(client));
        Assert.Equal(new GuardResponse { Holding = true, Until = Now }, await GuardProtocol.ReadResponseAsync(client));
        // The overlong line gives null rather than a partial request.
        Assert.Null(await GuardProtocol.ReadRequestAsync(client));
    }

    [Fact]
    public void KeepAliveRelaunchesOnlyAnUncleanEndWhileTheCommitmentHolds()
    {
        // On the same boot, uptime of 2 h against an end at 3 h leaves an hour.
        var boot = new BootReading("boot-1", TimeSpan.FromHours(2));
        var state = new KeepAliveState
        {
            CommitmentUntil = Now.AddHours(1), BootId = "boot-1", UntilSinceBoot = TimeSpan.FromHours(3), UpdatedAt = Now,
        };
        Assert.True(state.ShouldRelaunch(Now, boot));
        Assert.False((state with { Clean = true }).ShouldRelaunch(Now, boot));
        // The same boot counts by uptime, so a wall clock moved forward does not end it.
        Assert.True(state.ShouldRelaunch(Now.AddDays(1), boot));
        // Another boot counts by the wall clock.
        Assert.False(state.ShouldRelaunch(Now.AddHours(2), boot with { BootId = "boot-2" }));
        // With no commitment there is nothing to relaunch for.
        Assert.False((state with { CommitmentUntil = null }).ShouldRelaunch(Now, boot));
    }

    [Fact]
    public void KeepAliveCallsAnUltraHardRunShutBeforeItsEndABypass()
    {
        // An ultra-hard run left unclean; only the watcher's own relaunch, a clean end or a
        // non-ultra-hard run keeps it from counting as a bypass.
        var shut = KeepAliveState.SeededBypass(Now);
        Assert.True(shut.WasBypassed(relaunchedByWatcher: false, Now));
        Assert.False(shut.WasBypassed(relaunchedByWatcher: true, Now));
        Assert.False((shut with { Clean = true }).WasBypassed(false, Now));
        Assert.False((shut with { UltraHard = false }).WasBypassed(false, Now));
    }

    public static TheoryData<DalraroLink> Links() =>
    [
        new DalraroLink.Today(), new DalraroLink.Main(), new DalraroLink.Focus(), new DalraroLink.Insights(),
        new DalraroLink.Breathe(), new DalraroLink.Breathe("calm", 3), new DalraroLink.Settings("browsers"),
    ];

    [Theory]
    [MemberData(nameof(Links))]
    public void EveryLinkSurvivesTheRoundTrip(DalraroLink link)
    {
        // Both the release and the debug scheme must parse back to an equal link.
        Assert.Equal(link, DalraroLink.TryParse(link.ToUri("dalraro").OriginalString));
        Assert.Equal(link, DalraroLink.TryParse(link.ToUri("dalraro-debug").OriginalString));
    }

    [Theory]
    [InlineData("https://example.com/today")]
    [InlineData("dalraro://nowhere")]
    [InlineData("--background")]
    public void TryParseRefusesWhatIsNoDalraroLink(string text) => Assert.Null(DalraroLink.TryParse(text));

    [Fact]
    public void SharedFileReadsBackWhatItWroteAndNullWhenMissing()
    {
        // Each run uses a fresh folder, deleted with its contents afterwards.
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        try
        {
            var file = SharedFolder.KeepAlive(folder);
            Assert.Null(file.Read());
            var state = new KeepAliveState { ProcessId = 42, AppPath = "Dalraro.exe", CommitmentUntil = Now, UpdatedAt = Now };
            file.Write(state);
            // A second instance for the same folder must see what the first one wrote.
            Assert.Equal(state, SharedFolder.KeepAlive(folder).Read());
        }
        finally
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
