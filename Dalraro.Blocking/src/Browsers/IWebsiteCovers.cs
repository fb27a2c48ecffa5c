namespace Dalraro.Blocking.Browsers;

/// <summary>The covers shown over a blocked website.</summary>
public interface IWebsiteCovers
{
    /// <summary>
    /// Present is the first showing of a cover; Show shows it again after Hide.
    /// </summary>
    void Present(WebsiteVisit visit, bool keyboard);

    void Show(WebsiteVisit visit, bool keyboard);

    void Hide(WebsiteVisit visit);

    /// <summary>
    /// Lift ends the cover for good, unlike Hide.
    /// </summary>
    void Lift(WebsiteVisit visit);

    void Minimize(nint window);
}
