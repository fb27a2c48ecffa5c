namespace Dalraro.Blocking.Veil;

/// <summary>Something the veil window can ask to take the keyboard.</summary>
public interface IKeyboardTarget
{
    /// <summary>
    /// Called when the veil gives the keyboard to its default control.
    /// </summary>
    void FocusDefault();
}
