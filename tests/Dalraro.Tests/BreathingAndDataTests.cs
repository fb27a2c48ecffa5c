using System.Text.Json;
using Dalraro.Breathing;
using Dalraro.Data;
using Dalraro.Domain;

namespace Dalraro.Tests;

/// <summary>A clock the test moves by hand.</summary>
internal sealed class HandClock : ISessionClock
{
    /// <summary>
    /// Set by the test. Start, Pause, Resume and Stop do nothing.
    /// </summary>
    public double Elapsed { get; set; }
    public void Start() { }
    public void Pause() { }
    public void Resume() { }
    public void Stop() { }
}

internal sealed class SilentAnnouncer : IPhaseAnnouncer
{
    public List<BreathCue> Cues { get; } = [];
    public void Announce(BreathCue cue) => Cues.Add(cue);
}

public sealed class BreathingAndDataTests : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Sound and captions are off and audio is null, so the session runs on timing alone.
    /// </summary>
    private static BreathSession Session(HandClock clock) =>
        new(new SessionLibrary().Script(SessionKey.Default), BreathEntry.Breathe, Voice.Lower, Ambience.None,
            soundOn: false, captionsOn: false, audio: null, new SilentAnnouncer(), wallClock: () => clock,
            now: DomainTests.Monday10);

    [Fact]
    public void ASessionRunToItsEndRecordsACompletedBreath()
    {
        var clock = new HandClock();
        var session = Session(clock);
        BreathRecord? finished = null;
        session.Finished += (_, record) => finished = record;
        session.Start();
        clock.Elapsed = 30;
        session.Tick();
        Assert.Null(finished);
        // 61 seconds is past the 60-second default script, yet the record holds 60 seconds
        // breathed.
        clock.Elapsed = 61;
        session.Tick();
        Assert.True(session.IsFinished);
        // The Id is copied from the result because the session makes its own.
        Assert.Equal(new BreathRecord(SessionKey.Default, BreathEntry.Breathe, DomainTests.Monday10, 60, true) { Id = finished!.Id }, finished);
    }

    [Fact]
    public void ASessionStoppedEarlyRecordsAnIncompleteBreath()
    {
        var clock = new HandClock();
        var session = Session(clock);
        BreathRecord? finished = null;
        session.Finished += (_, record) => finished = record;
        session.Start();
        clock.Elapsed = 20;
        session.Tick();
        session.End();
        Assert.False(finished!.Completed);
        // Ending at 20 seconds records 20 seconds, not completed.
        Assert.Equal(20, finished.SecondsBreathed);
    }

    [Fact]
    public void TheLibraryFallsBackToTheStandardScriptThenToASettleSpan()
    {
        var key = new SessionKey(BreathStyle.Reset, BreathLength.Three);
        var library = new SessionLibrary(_folder);
        // The folder does not exist yet, so the script falls back to one settle span. Length Three
        // gives 180 seconds.
        var settle = library.Script(key, SessionVariant.Pause);
        Assert.Equal(180, settle.Duration);
        Assert.Equal(BreathPhase.Settle, Assert.Single(settle.Markers).Phase);

        Directory.CreateDirectory(_folder);
        var standard = new SessionScript(key, 150, [new PhaseMarker(0, BreathPhase.Inhale), new PhaseMarker(4, BreathPhase.Exhale)], []);
        // Only the Standard script is written. The Pause request must fall back to it.
        File.WriteAllBytes(Path.Combine(_folder, SessionLibrary.Stem(key, SessionVariant.Standard) + ".json"),
            JsonSerializer.SerializeToUtf8Bytes(standard, BreathingJsonContext.Default.SessionScript));
        var script = library.Script(key, SessionVariant.Pause);
        Assert.Equal(150, script.Duration);
        Assert.Equal(2, script.Markers.Length);
    }

    [Fact]
    public void AFileStoreKeepsWhatItSavedAcrossARestartUntilErased()
    {
        var list = AppList.FromReadyMade(ReadyMadeListId.News, "News", DomainTests.Monday10);
        var block = BlockTemplate.DeepWork.MakeBlock("Deep Work", [list.Id], DomainTests.Monday10);
        var breath = new BreathRecord(SessionKey.Default, BreathEntry.Pause, DomainTests.Monday10, 60, true);
        var store = new FileStore(_folder);
        store.Save(list);
        store.Save(block);
        // A second save of the same block replaces the first. Only "Mornings" comes back.
        store.Save(block with { Name = "Mornings" });
        store.Append(new ActivityEvent.Breath(breath));
        // UpdateBreath rewrites the appended event instead of adding one.
        store.UpdateBreath(breath with { Mood = Mood.Calmer });
        store.Set(Keys.FocusMemory, new FocusMemory([list.Id], FocusDuration.Ninety, false));

        var reopened = new FileStore(_folder);
        Assert.Equal([block with { Name = "Mornings" }], reopened.LoadBlocks());
        Assert.Equal([list], reopened.LoadLists());
        var stored = Assert.IsType<ActivityEvent.Breath>(Assert.Single(reopened.Events(DomainTests.Monday10)));
        Assert.Equal(Mood.Calmer, stored.Record.Mood);
        // Events at Monday10 includes the 10:00 event. One second later excludes it.
        Assert.Empty(reopened.Events(DomainTests.Monday10.AddSeconds(1)));
        Assert.Equal(FocusDuration.Ninety, reopened.Value(Keys.FocusMemory)!.Duration);

        // Setting null removes the value.
        reopened.Set(Keys.FocusMemory, null);
        Assert.Null(reopened.Value(Keys.FocusMemory));
        reopened.EraseEverything();
        // Fresh stores check that the erase reached the disk.
        Assert.Empty(new FileStore(_folder).LoadLists());
        Assert.Empty(new FileStore(_folder).Events(DateTimeOffset.MinValue));
    }
}
