using Dalraro.Data;
using Dalraro.Domain;
using static Dalraro.Localization.Copy;

namespace Dalraro.AppCore;

/// <summary>
/// Ready-made app lists (plan G) — the seed for a fresh install. These are the out-of-the-box
/// names of the seeded lists, localized in <c>Copy/ReadyMade</c>.
/// </summary>
public static class ReadyMadeNames
{
  /// <summary>
  /// Any value other than Social, Chat, Video or News falls through to the Games name, so a newly
  /// added list id needs its own arm here.
  /// </summary>
  extension(ReadyMadeListId id)
  {
    /// <summary>The out-of-the-box name of a seeded list — localized.</summary>
    public string DisplayName => id switch
    {
      ReadyMadeListId.Social => ReadyMade.Social,
      ReadyMadeListId.Chat => ReadyMade.Chat,
      ReadyMadeListId.Video => ReadyMade.Video,
      ReadyMadeListId.News => ReadyMade.News,
      _ => ReadyMade.Games
    };
  }
}
