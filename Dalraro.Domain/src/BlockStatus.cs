using System;
using System.Collections.Immutable;

namespace Dalraro.Domain;

/// <summary>A block's state, for the UI.</summary>
public abstract record BlockStatus {
  /// <summary>
  /// The private constructor keeps the case set closed to the nested records.
  /// </summary>
  private BlockStatus() {
  }

  public sealed record Active(DateTimeOffset Until) : BlockStatus;
  /// <summary>Enabled, but neither running nor the next block to start.</summary>
  public sealed record Scheduled : BlockStatus;
  public sealed record NextUp(DateTimeOffset StartsAt) : BlockStatus;
  public sealed record Off : BlockStatus;
}
