using Dalraro.AppCore;
using Dalraro.Domain;

namespace Dalraro.App.Main;

internal sealed class ListDraft
{
    private readonly AppModel _model;

    public ListDraft(AppModel model, Editor editor, string? pendingWebsite = null)
    {
        _model = model;
        switch (editor)
        {
            // An edit whose list no longer exists falls through to the default and starts a fresh
            // list.
            case Editor.EditList edit when model.List(edit.ListId) is { } existing:
                Original = existing;
                List = existing;
                break;
            case Editor.NewList created:
                ForBlock = created.ForBlock;
                List = New(model);
                break;
            default:
                List = New(model);
                break;
        }
        Name = List.Name;
        // A website handed in on opening is entered straight away, as if typed and added.
        if (pendingWebsite is not null)
        {
            WebsiteText = pendingWebsite;
            AddWebsites();
        }
    }

    private static AppList New(AppModel model) => new("", new Look(IdentityColor.Periwinkle, IdentitySymbol.Sun), model.Now.Wall);

    /// <summary>Null until the list has been saved for the first time.</summary>
    public AppList? Original { get; }

    public AppList List { get; private set; }
    public bool IsNew => Original is null;
    public Guid? ForBlock { get; }
    public string Name { get; set; }
    public string WebsiteText { get; set; } = "";
    public bool Invalid { get; private set; }
    public string? Suggestion { get; private set; }
    public int Overflow { get; private set; }

    /// <summary>Set once the user has tried to save, so guidance is shown after an attempt rather than while typing.</summary>
    public bool ShowsProblems { get; private set; }

    /// <summary>
    /// Ready-made lists keep their own name, so only other lists need a non-blank one.
    /// </summary>
    public bool NameProblem => !List.IsReadyMade && Name.Trim().Length == 0;

    /// <summary>Why the list is locked from editing, if it is.</summary>
    public (string Title, string Message)? Guard => Original is { } list ? ListsText.Guard(_model, list) : null;

    /// <summary>
    /// A locked list may gain entries but never lose them.
    /// </summary>
    public bool CanRemove => Guard is null;

    public void SetLook(Look look) => List = List with { Look = look };

    public bool Add(AppRef app)
    {
        if (List.Contains(app.Id))
        {
            return false;
        }
        List = List.WithApp(app);
        return true;
    }

    /// <summary>Removes every entry for the same program by any route, so a duplicate left from an older version
    /// goes with it.</summary>
    public void Remove(AppRef app)
    {
        if (!CanRemove)
        {
            return;
        }
        // Matching is by name, ignoring case, rather than by id.
        foreach (var entry in List.Apps.Where(entry => string.Equals(entry.Name, app.Name, StringComparison.OrdinalIgnoreCase)).ToList())
        {
            List = List.WithoutApp(entry.Id);
        }
    }

    public void AddWebsites()
    {
        var parsed = Websites.Parse(WebsiteText);
        // At most 40 websites are kept; the count of those that did not fit is held in Overflow.
        var (added, overflow) = Websites.Merge(List.Websites, parsed.Domains, 40);
        List = List with { Websites = added };
        Overflow = overflow.Length;
        if (parsed.Rejected.IsEmpty)
        {
            WebsiteText = "";
            Invalid = false;
            Suggestion = null;
        }
        else
        {
            // Rejected pieces stay in the box, joined by spaces, so they can be corrected.
            WebsiteText = string.Join(' ', parsed.Rejected);
            Invalid = true;
            Suggestion = SuggestionFor(WebsiteText);
        }
    }

    /// <summary>Entering text clears the rejection, so the field never reads as invalid while someone is correcting it.</summary>
    public void Typed(string text)
    {
        WebsiteText = text;
        Invalid = false;
    }

    /// <summary>When each thing typed turns out valid, offers the whole thing as what was meant.</summary>
    public static string? SuggestionFor(string text)
    {
        var pieces = text.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // For example "example com" becomes "example.com" before cleaning; a single piece gives no
        // suggestion.
        return pieces.Length > 1 ? Websites.Clean(string.Join('.', pieces)) : null;
    }

    public void RemoveWebsite(string website)
    {
        if (CanRemove)
        {
            List = List with { Websites = List.Websites.Remove(website) };
        }
    }

    /// <summary>Puts both defaults back, alongside whatever was added since.</summary>
    public void ResetToDefault()
    {
        if (!CanRemove)
        {
            return;
        }
        List = List.WithDefaultWebsites().WithDefaultApps();
    }

    public bool Save()
    {
        ShowsProblems = true;
        // A half-typed address left in the box would be thrown away by saving, so it is entered as one first.
        if (WebsiteText.Trim().Length > 0)
        {
            AddWebsites();
        }
        if (NameProblem || Invalid)
        {
            return false;
        }
        // Trimmed name is saved, but a ready-made list is saved unchanged.
        var saved = List.IsReadyMade ? List : List with { Name = Name.Trim() };
        // A non-null result from the model is a failure, and the draft keeps its unsaved state.
        if (_model.Save(saved) is not null)
        {
            return false;
        }
        List = saved;
        // A list created from a schedule joins that schedule only if it still exists.
        if (ForBlock is { } blockId && _model.Block(blockId) is not null)
        {
            _model.Add(List.Id, blockId);
        }
        return true;
    }
}
