/*
 * Declares three sizes for the breathing view and the calls that can be made on whatever handles
 * it.
 */
namespace Dalraro.App.Breathe;

internal enum BreatheLayout
{
    Window,
    Large,
    FullScreen,
}

internal interface IBreatheActions
{
    void SelectStyle(int index);
    void SelectLength(int index);
    void Begin();
    void ChangeSettings();
    void TogglePause();
    void ToggleCaptions();
    void EndBreath();
    void Shrink(bool keyboard);
    void Expand();
    void EndFromOrb();
    /// <summary>
    /// The index is nullable, so null can be passed in place of a chosen mood.
    /// </summary>
    void ChooseMood(int? index);
    void Done();
    void AnotherMinute();
    void ToggleFullScreen();
}
