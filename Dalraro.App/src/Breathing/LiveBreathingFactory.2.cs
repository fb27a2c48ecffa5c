using Microsoft.UI.Dispatching;
using Dalraro.Domain;
using Dalraro.Localization;

namespace Dalraro.App.Breathing;

/// <summary>
/// The OS-hosted front that supplies the live breathing host's services.
/// </summary>
internal sealed class LiveBreathingFactory(DispatcherQueue ui) : Dalraro.Breathing.IBreathingFactory
{
    /// <summary>Where the sessions live: beside the executable.</summary>
    public static string Root => Path.Combine(AppContext.BaseDirectory, "Sessions");

    /// <summary>The session library, in the current language with an English fallback.</summary>
    public static Dalraro.Breathing.SessionLibrary Library()
    {
        // Folder order is lookup priority.
        var folders = new List<string>();
        var tongue = Strings.Language;
        // English is never added twice: the localized folder is skipped when the language is "en"
        // or has no folder, so English always comes last as the fallback.
        if (tongue != "en" && Directory.Exists(Path.Combine(Root, tongue))) folders.Add(Path.Combine(Root, tongue));
        folders.Add(Path.Combine(Root, "en"));
        return new Dalraro.Breathing.SessionLibrary(folders, ".m4a", ".aac");
    }

    /// <summary>
    /// Each call builds a fresh library, so the language is read again; the player is bound to the
    /// UI dispatcher.
    /// </summary>
    public Dalraro.Breathing.ISessionAudio MakeAudio() => new WindowsSessionAudio(Library(), ui);
    public Dalraro.Breathing.IPhaseAnnouncer MakeAnnouncer() => new NarratorAnnouncer();
    public Dalraro.Breathing.SessionScript Script(SessionKey key, Dalraro.Breathing.SessionVariant variant = Dalraro.Breathing.SessionVariant.Full)
        => Library().Script(key, variant);
}
