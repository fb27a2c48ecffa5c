using System.Collections.Generic;
using Dalraro.Breathing;
using Dalraro.Domain;
using Dalraro.Localization;

namespace Dalraro.App.Breathing;

internal sealed class LiveBreathingFactory(Microsoft.UI.Dispatching.DispatcherQueue ui) : IBreathingFactory
{
    // Where the audio lives: beside the app, under Sessions\<language>\ then
    // Sessions\en\, so a translated session wins and the English one is the fallback.
    public static string Root => System.IO.Path.Combine(System.AppContext.BaseDirectory, "Sessions");

    /// <summary>
    /// Builds a fresh library on every call, so a change to Strings.Language is picked up by the
    /// next audio or script request.
    /// </summary>
    public static SessionLibrary Library()
    {
        List<string> roots = [];
        string language = Strings.Language;
        // English is skipped here and added last, so "en" never appears twice and a language
        // without a Sessions folder falls back to English alone.
        if (language != "en" && System.IO.Directory.Exists(System.IO.Path.Combine(Root, language)))
            roots.Add(System.IO.Path.Combine(Root, language));
        // The English root is always present, so the root list is never empty.
        roots.Add(System.IO.Path.Combine(Root, "en"));
        // Roots are searched in list order; the user's language comes before English.
        return new SessionLibrary(roots, ".m4a", ".aac");
    }

    /// <summary>
    /// Audio is given the UI dispatcher queue this factory was built with.
    /// </summary>
    public ISessionAudio MakeAudio() => new WindowsSessionAudio(Library(), ui);

    public IPhaseAnnouncer MakeAnnouncer() => new NarratorAnnouncer();

    public SessionScript Script(SessionKey key, SessionVariant variant = SessionVariant.Standard)
        => Library().Script(key, variant);
}
