using Dalraro.Domain;

namespace Dalraro.AppCore;

/// <summary>
/// What the child's day is made of — things that <i>happened</i>, with the time they happened
/// (plan A): which app got the front, keyboard or mouse, the screen going to sleep or waking,
/// the session being locked or resuming.
/// </summary>
public abstract record ActivityFact(DateTimeOffset At)
{
  /// <summary>A new app has the front. <c>App</c> is <c>null</c> on the desktop.</summary>
  public sealed record Frontmost(AppId? App, DateTimeOffset At) : ActivityFact(At);

  /// <summary>Keyboard or mouse — activity is heartbeats of this, not inferred.</summary>
  public sealed record Input(DateTimeOffset At) : ActivityFact(At);

  /// <summary>The screen went to sleep — time is no longer spent.</summary>
  public sealed record Sleep(DateTimeOffset At) : ActivityFact(At);

  /// <summary>The screen is back — time is being spent again.</summary>
  public sealed record Wake(DateTimeOffset At) : ActivityFact(At);

  /// <summary>The session was locked.</summary>
  public sealed record Locked(DateTimeOffset At) : ActivityFact(At);

  /// <summary>The session was unlocked.</summary>
  public sealed record Unlocked(DateTimeOffset At) : ActivityFact(At);
}

/// <summary>
/// A test sampler: reports exactly what it's handed.
/// </summary>
public sealed class FakeActivitySampler : IActivitySampler
{
  /// <summary>
  /// Null means stopped; Report drops facts while it is null instead of queueing them.
  /// </summary>
  private Action<ActivityFact>? _report;

  public bool IsRunning => _report is not null;

  /// <summary>
  /// Starting again replaces the previous callback, so only the latest caller hears reported facts.
  /// </summary>
  public void Start(Action<ActivityFact> report) => _report = report;
  /// <summary>
  /// After Stop, Report is a no-op, which lets tests check that facts arriving after shutdown are
  /// ignored.
  /// </summary>
  public void Stop() => _report = null;

  /// <summary>Heard a fact from the OS (test driver).</summary>
  public void Report(ActivityFact fact) => _report?.Invoke(fact);
}
