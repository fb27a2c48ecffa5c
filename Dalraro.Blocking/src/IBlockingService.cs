namespace Dalraro.Blocking;

/// <summary>The blocking service as the rest of the program sees it.</summary>
public interface IBlockingService
{
    IBlockingPolicy? Policy { get; set; }

    BlockingHealth Health { get; }

    event EventHandler<BlockingHealth>? HealthChanged;

    void Start();

    void Stop();

    void Refresh();

    /// <summary>
    /// Ends a go for a reach that the service started.
    /// </summary>
    void Finish(Reach reach, PauseOutcome outcome);

    /// <summary>
    /// Health is worked out again and HealthChanged raised if it differs.
    /// </summary>
    void RecheckHealth();
}
