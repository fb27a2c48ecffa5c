using System.Runtime.CompilerServices;

namespace Dalraro.AppCore;

/// <summary>
/// A model whose properties can be observed while the software is running:
/// <c>INotifyPropertyChanged</c> for the pages, and <see cref="Changed"/> for anything that
/// gathers every change up and repaints.
/// </summary>
public abstract class ObservableModel : System.ComponentModel
    .INotifyPropertyChanged
{
    /// <summary>Fires when a named property changes.</summary>
    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    /// <summary>Fires with every change there is to anything here, whichever it is.</summary>
    public event System.EventHandler? Changed;

    /// <summary>
    /// Stores a new value in a field and says so about it. Hands back whether it actually moved,
    /// which is how any one setter knows it has something left to do about it.
    /// </summary>
    protected bool Set<T>(ref T field, T value,
        [CallerMemberName] string? name = null)
    {
        // Equal values store nothing and announce nothing, so a setter that gets false has no
        // follow-on work.
        if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
            return false;
        field = value;
        Announce(name);
        return true;
    }

    /// <summary>
    /// Says a named property is different now, for when it isn't held in a field here at all,
    /// or with no name, that anything is.
    /// </summary>
    protected void Announce([CallerMemberName] string? name = null)
    {
        // The named event goes first, then the catch-all, so the pages see their property before
        // anything repaints all of it.
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        Changed?.Invoke(this, System.EventArgs.Empty);
    }
}
