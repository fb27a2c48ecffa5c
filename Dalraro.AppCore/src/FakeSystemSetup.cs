using Dalraro.Blocking;

namespace Dalraro.AppCore;

/// <summary>
/// Made-up windows settings for walking the tests and the demo (<c>--demo</c>). Nothing on the
/// machine changes.
/// </summary>
/// <param name="blocking">Its blocking side, for the parts of its health both share.</param>
public sealed class FakeSystemSetup(FakeBlockingService? blocking = null) : ISystemSetup
{
    /// <summary>Every call the app made to it, in order, for the tests to read.</summary>
    public List<SetupCall> Calls { get; } = [];

    /// <summary>Whether a toggle gets past the token's ask.</summary>
    public bool ApprovesGuard { get; set; } = true;

    /// <summary>
    /// Whether the guard answers at all. When it doesn't, everything asked of it gets
    /// <see cref="GuardReply.Silent"/> back, the way <c>silent</c> in the <c>--demo</c> has it.
    /// </summary>
    public bool GuardAnswers { get; set; } = true;

    /// <summary>Whether the sidecar takes the plan it's given at the start.</summary>
    public bool GuardAccepts { get; set; } = true;

    /// <inheritdoc />
    public bool IsAdministrator { get; set; } = true;

    /// <inheritdoc />
    public event System.EventHandler? StartupStateChanged;

    /// <inheritdoc />
    public string AppPath { get; set; } =
        @"C:\Users\Someone\AppData\Local\Programs\Dalraro\Dalraro.exe";

    /// <inheritdoc />
    public StartupState StartupState { get { StartupReads++; return _startup; } }

    /// <summary>
    /// Starts from the blocking side's health when there is one, so both agree on startup from the
    /// first read.
    /// </summary>
    private StartupState _startup = blocking?.Health.Startup ?? StartupState.Enabled;

    /// <summary>How many readings the app took of <see cref="StartupState"/>.</summary>
    public int StartupReads { get; private set; }

    /// <summary>What <see cref="SetStartWithWindows"/> may be answered after asking.</summary>
    public StartupState StartupAnswer { get; set; }

    /// <inheritdoc />
    public Task<StartupState> SetStartWithWindows(bool on)
    {
        // Recorded before anything else, so a call shows up in Calls even when the answer it gets
        // is a denial.
        Calls.Add(new SetupCall.StartWithWindows(on));
        // Turning it on lands on whatever StartupAnswer holds, which may not be On; turning it off
        // always reads as the user refusing, never as a quiet off.
        Move(on ? StartupAnswer : StartupState.TurnedOff);
        // Hands back the state just moved to, the same one StartupState reads, without counting as
        // one of StartupReads.
        return Task.FromResult(_startup);
    }

    /// <inheritdoc />
    public void TurnOffInStartupApps() { Move(StartupState.TurnedOff); }

    /// <inheritdoc />
    public void TurnBackOnInStartupApps() { Move(StartupState.Enabled); }

    /// <summary>
    /// The one way startup moves, so the field, the shared health and the event never drift apart.
    /// </summary>
    private void Move(StartupState state)
    {
        // Worked out before the field is overwritten; afterwards the two would always match.
        var changed = state != _startup;
        _startup = state;
        // Health is written even when nothing moved, but the event below fires only on a real
        // change.
        ChangeHealth(health => health with { Startup = state });
        if (changed) StartupStateChanged?.Invoke(this, System.EventArgs.Empty);
    }

    /// <inheritdoc />
    public bool WatcherRegistered { get; private set; } = blocking?.Health.WatcherRegistered ?? true;

    /// <inheritdoc />
    public Task SetWatcher(bool on)
    {
        Calls.Add(new SetupCall.Watcher(on));
        WatcherRegistered = on;
        // Mirrors the watcher into the blocking side's health, the same way Move does for startup.
        ChangeHealth(health => health with { WatcherRegistered = on });
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public GuardState GuardState { get; set; }

    /// <summary>
    /// Whether the attention token's ask sits unanswered until the test comes along with the
    /// answer, the way the real one sits while its dialog is open.
    /// </summary>
    public bool HoldsGuardPrompt { get; set; }

    /// <summary>The window the sidecar is holding for it, for the tests to read.</summary>
    public (DateTimeOffset Until, DateTimeOffset Started)? GuardHolding { get; private set; }

    /// <summary>
    /// Only set while SetUpGuard is waiting on a held prompt; null otherwise, so an answer with
    /// nothing pending does nothing.
    /// </summary>
    private TaskCompletionSource<bool>? _pendingSetUp;

    /// <inheritdoc />
    public async Task<GuardState> SetUpGuard()
    {
        Calls.Add(new SetupCall.SetUpGuard());
        // A guard already running is left as it is, and no prompt is held.
        if (GuardState == GuardState.Running) return GuardState;
        var approved = ApprovesGuard;
        if (HoldsGuardPrompt)
        {
            // Shows waiting for as long as the prompt is held, the state tests can look at before
            // answering.
            GuardState = GuardState.WaitingForAdministrator;
            _pendingSetUp = new TaskCompletionSource<bool>();
            // Awaits whatever AnswerGuardPrompt gives it; ApprovesGuard counts for nothing on this
            // path.
            approved = await _pendingSetUp.Task.ConfigureAwait(true);
            _pendingSetUp = null;
        }
        // A refusal leaves the guard missing rather than stopped.
        GuardState = approved ? GuardState.Running : GuardState.NotInstalled;
        return GuardState;
    }

    /// <summary>Answers the prompt <see cref="SetUpGuard"/> is sitting on.</summary>
    /// <param name="approved">Whether to approve.</param>
    public void AnswerGuardPrompt(bool approved) => _pendingSetUp?.TrySetResult(approved);

    /// <inheritdoc />
    public Task<GuardState> LetGuardGo()
    {
        Calls.Add(new SetupCall.LetGuardGo());
        GuardState = GuardState.NotInstalled;
        GuardHolding = null;
        return Task.FromResult(GuardState);
    }

    /// <inheritdoc />
    public Task<GuardReply> GuardBegin(string appPath, DateTimeOffset until,
        DateTimeOffset started)
    {
        Calls.Add(new SetupCall.GuardBegin(until, started));
        // A guard that isn't running and one that won't answer look the same from here: Silent,
        // with nothing held.
        if (GuardState != GuardState.Running || !GuardAnswers) return Task.FromResult(GuardReply.Silent);
        // Running and answering but turning the plan away still replies, unlike the silent case.
        if (!GuardAccepts) return Task.FromResult(GuardReply.NotHolding);
        GuardHolding = (until, started);
        return Task.FromResult(GuardReply.Holding);
    }

    /// <inheritdoc />
    public Task<GuardReply> GuardHeartbeat()
    {
        Calls.Add(new SetupCall.GuardHeartbeat());
        if (GuardState != GuardState.Running || !GuardAnswers) return Task.FromResult(GuardReply.Silent);
        // Holding depends only on whether GuardBegin was taken and not since ended, forgotten or
        // stopped.
        return Task.FromResult(GuardHolding is null
            ? GuardReply.NotHolding : GuardReply.Holding);
    }

    /// <inheritdoc />
    public Task<GuardReply> GuardEnd()
    {
        Calls.Add(new SetupCall.GuardEnd());
        if (GuardState != GuardState.Running || !GuardAnswers) return Task.FromResult(GuardReply.Silent);
        GuardHolding = null;
        return Task.FromResult(GuardReply.NotHolding);
    }

    /// <inheritdoc />
    public void GuardSessionEnding() { Calls.Add(new SetupCall.GuardSessionEnding()); }

    /// <inheritdoc />
    public void GuardForgets() { GuardHolding = null; }

    /// <inheritdoc />
    public void AdministratorStopsGuard()
    {
        GuardState = GuardState.StoppedByAdministrator;
        GuardHolding = null;
    }

    /// <summary>
    /// Sets the guard to one of the states the demo spells out, without any windows settings to
    /// come and change it: <c>on</c>, <c>silent</c> for a guard that's supposed to be answering
    /// while it isn't, <c>waiting</c>, <c>stopped</c>, or anything else for one that isn't there
    /// at all.
    /// </summary>
    /// <param name="name">Which one, as the demo has it.</param>
    public void PretendGuard(string name)
    {
        // Only silent stops answers; every other name answers, including a guard that isn't there,
        // where the state check catches it.
        GuardAnswers = name != "silent";
        GuardState = name switch
        {
            "on" or "silent" => GuardState.Running,
            "waiting" => GuardState.WaitingForAdministrator,
            "stopped" => GuardState.StoppedByAdministrator,
            _ => GuardState.NotInstalled,
        };
    }

    /// <summary>
    /// Makes the account running the app one that isn't an administrator's with <c>standard</c>,
    /// and an administrator's with anything else.
    /// </summary>
    /// <param name="name"><c>standard</c>, or <c>administrator</c>.</param>
    public void PretendAccount(string name) { IsAdministrator = name != "standard"; }

    /// <inheritdoc />
    public OrbVisibility OrbVisibility { get; set; }

    /// <inheritdoc />
    public void Open(WindowsSettingsPage page) { Calls.Add(new SetupCall.Open(page)); }

    /// <inheritdoc />
    public void Open(System.Uri link) { Calls.Add(new SetupCall.OpenLink(link)); }

    private void ChangeHealth(System.Func<BlockingHealth, BlockingHealth> change)
    {
        // Without a blocking side, health changes are dropped and only this object's own state
        // moves.
        if (blocking is not null) blocking.SetHealth(change(blocking.Health));
    }
}
