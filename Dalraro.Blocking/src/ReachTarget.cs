namespace Dalraro.Blocking;

/// The thing a sitting is about — a product (an app) or a website. A target
/// is exactly one of the two: it is never both, and there is no in-between.
public abstract record ReachTarget
{
    /// What to name the room after. An app's own name; a website's host.
    public abstract string DisplayName { get; }

    /// Kinds are fixed: only the two nested kinds can derive from a target.
    private ReachTarget() { }

    /// A product — an app, known by its identity.
    public sealed record App(AppIdentity Identity) : ReachTarget
    {
        /// <summary>
        /// The app's own name stands as the display name, so two apps that share a name show the
        /// same room title.
        /// </summary>
        public override string DisplayName => Identity.Name;
    }

    /// A website, with the browser it was asked in.
    public sealed record Website(string Host, KnownBrowser Browser) : ReachTarget
    {
        /// <summary>
        /// A website shows only its host; the browser is left out, so one host reached in two
        /// browsers reads the same.
        /// </summary>
        public override string DisplayName => Host;
    }
}
