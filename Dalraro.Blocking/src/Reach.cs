using System;

namespace Dalraro.Blocking;

/// One reach: the target that was reached, how it is presented, why a room came up
/// for it, and when it happened.
public sealed record Reach(Guid Id, ReachTarget Target, Presentation Presentation, RoomReason RoomReason, DateTimeOffset At)
{
    /// A new reach with a fresh id.
    public static Reach Create(ReachTarget target, Presentation presentation, DateTimeOffset at, RoomReason reason = RoomReason.None)
        => new(Guid.NewGuid(), target, presentation, reason, at);
}
