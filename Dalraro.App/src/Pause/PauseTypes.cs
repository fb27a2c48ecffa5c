/*
 * Declares the calls a pause flow makes on its handler, three strictness modes and the steps the
 * flow can be in.
 */
namespace Dalraro.App.Pause;

public interface IPauseActions
{
    void SelectLength(int index);
    void Begin();
    void StayOff();
    void BreatheAgain();
    void Open(int minutes);
    /// <summary>
    /// Unlike the breathing call, this mood index cannot be null.
    /// </summary>
    void ChooseMood(int index);
    void EndBreath();
    void TogglePause();
}

public enum PauseMode
{
    Gentle,
    Firm,
    UltraHard,
}

public enum PauseStep
{
    Picker,
    Player,
    CheckIn,
    Ended,
    StayedOff,
    Resting,
}
