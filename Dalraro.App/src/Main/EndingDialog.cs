using Dalraro.AppCore;
using Dalraro.App.Breathing;
using Dalraro.Breathing;
using Dalraro.Design;
using Dalraro.Domain;
using Localization = Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.App.Main;

/// <summary>
/// One sitting of “End early” and “Use an emergency exit”, which share everything but the words.
/// Step one is always the breath. When it ends, the question follows. “Keep it going” just closes this.
/// </summary>
internal sealed class EndingDialog : IDisposable
{
    /// <summary>The two endings this runs: <see cref="Kind.EndEarly"/> and <see cref="Kind.Emergency"/>.</summary>
    public enum Kind { EndEarly, Emergency }

    /// <summary>Where the dialog is: breath, question, exits spent, already ended.</summary>
    public enum Step { Breath, Question, NoneLeft, Ended }

    private readonly XamlRoot _root;
    private readonly AppModel _model;
    private readonly Kind _kind;
    private readonly Guid? _block;
    private readonly Guid? _focus;
    private readonly double? _previewElapsed;

    private ContentDialog _dialog = null!;
    private TextBlock _title = null!;
    private Step _step;
    private BreathPlayer? _player;
    private string _name = "";

    private EndingDialog(XamlRoot root, AppModel model, Kind kind, Guid? block, Guid? focus, double? previewElapsed)
    {
        _root = root;
        _model = model;
        _kind = kind;
        _block = block;
        _focus = focus;
        _previewElapsed = previewElapsed;
    }

    /// <summary>An ending for you to see. The breath plays only if there is a block to end.</summary>
    public static async Task ShowAsync(XamlRoot root, AppModel model, Kind kind, Guid? block, Guid? focus,
        double? previewElapsed = null, Step? previewStep = null)
    {
        using var dialog = new EndingDialog(root, model, kind, block, focus, previewElapsed);
        await dialog.RunAsync(previewStep);
    }

    public void Dispose() => _player?.Dispose();

    private async Task RunAsync(Step? previewStep)
    {
        // The block, and the name of it, are settled before anything opens: the text around the
        // breath has to fit both sources.
        var running = _model.RunningSource(_block, _focus);
        _name = running?.Name ?? "";
        // A preview step overrides the choice. Otherwise a missing source comes first, then spent
        // emergency exits; only End early never reaches NoneLeft.
        var first = previewStep ?? (running is null ? Step.Ended :
            _kind == Kind.Emergency && _model.EmergencyExitsLeft == 0 ? Step.NoneLeft : Step.Breath);

        _dialog = DialogLook.Create(_root, "", new Grid(), width: 520);
        _title = (TextBlock)_dialog.Title;
        // Starting the player waits for Opened so the breath does not run before the dialog is on
        // screen; the keycap is only placed while the breath step shows.
        _dialog.Opened += (_, _) => { if (_step == Step.Breath) DialogLook.Keycap(_dialog, "CloseButton", Localization.Copy.Ending.Keep(_name), Localization.Copy.Pause.EscKey); _player?.Start(); };
        Go(first);

        ContentDialogResult result;
        // The player is disposed even if showing throws; Dispose from the using in ShowAsync may
        // dispose it a second time.
        try { result = await _dialog.ShowAsync(); }
        finally { _player?.Dispose(); }

        // Only a Secondary result from the Question step ends anything; closing during the breath,
        // on NoneLeft or on Ended returns here with no change to the block.
        if (_step != Step.Question || result != ContentDialogResult.Secondary) return;
        // The source is looked up again because the block may have ended while the dialog was
        // open; if it has gone, nothing is ended.
        var current = _model.RunningSource(_block, _focus);
        if (current is null) return;
        if (_kind == Kind.EndEarly) _model.EndEarly(current); else _model.UseEmergencyExit(current);
    }

    /// <summary>Shows one step: its title, its words, its buttons, and its breath where it has one.</summary>
    private void Go(Step step)
    {
        _step = step;
        var emergency = _kind == Kind.Emergency;
        var body = new StackPanel { Spacing = 14 };
        switch (step)
        {
            case Step.Breath:
                _title.Text = emergency ? Localization.Copy.Ending.EmergencyTitle : Localization.Copy.Ending.EndingTitle(_name);
                body.Children.Add(Dialogs.Paragraph(emergency ? Localization.Copy.Ending.EmergencyDetail(_name) : Localization.Copy.Ending.EndingDetail(_name)));
                if (emergency) body.Children.Add(TodayControls.Text(Localization.Copy.Ending.ExitsLeft(_model.EmergencyExitsLeft), "Footnote", "DalraroTextSecondaryBrush"));
                body.Children.Add(Breath(emergency ? EmergencyExit.Breath : EndEarly.Breath, emergency ? BreathEntry.EmergencyExit : BreathEntry.EndEarly));
                // No default button during the breath, so Enter cannot skip past it.
                Buttons(null, null, Localization.Copy.Ending.Keep(_name), ContentDialogButton.None);
                break;

            case Step.Question:
                _title.Text = emergency ? Localization.Copy.Ending.EmergencyQuestion(_name) : Localization.Copy.Ending.StillWant(_name);
                body.Children.Add(Dialogs.Paragraph(Detail()));
                body.Children.Add(new Orb { Width = 64, Height = 64, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 6, 0, 0) });
                // Primary is “keep going” and is the default, so pressing Enter keeps the block;
                // ending needs the secondary button.
                Buttons(Localization.Copy.Ending.KeepGoing, emergency ? Localization.Copy.Ending.EndIt : Localization.Copy.Ending.End(_name), "", ContentDialogButton.Primary);
                break;

            case Step.NoneLeft:
                _title.Text = Localization.Copy.Ending.NoneLeftTitle(Localization.Formats.DayMonth(_model.EmergencyExitsReset));
                body.Children.Add(Dialogs.Paragraph(NoneLeftDetail()));
                Buttons(null, null, Localization.Copy.Ending.Ok);
                break;

            default:
                _title.Text = Localization.Copy.Ending.AlreadyEnded;
                Buttons(null, null, Localization.Copy.Ending.Close);
                break;
        }
        _dialog.Content = body;
    }

    /// <summary>Labels the buttons and puts the cursor on the default one.</summary>
    private void Buttons(string? primary, string? secondary, string close, ContentDialogButton defaultButton = ContentDialogButton.Close)
    {
        _dialog.PrimaryButtonText = primary ?? "";
        _dialog.SecondaryButtonText = secondary ?? "";
        _dialog.CloseButtonText = close;
        DialogLook.SetDefault(_dialog, defaultButton);
        // Before the dialog loads there is nothing to focus, so only the default is set; later
        // steps, such as the switch to the question, move focus themselves.
        if (_dialog.IsLoaded) DialogLook.FocusDefault(_dialog);
    }

    /// <summary>The player and its writing. The count is the request's, and the same one the card reads.</summary>
    private DialogBreath Breath(SessionKey key, BreathEntry entry)
    {
        // The length of the key is cast to a whole number for the card, so a fractional length is
        // cut, e.g. 4.9 becomes 4.
        var breath = new DialogBreath((int)key.Length);
        // With a preview time the breath is drawn at that point from the script and no player is
        // made, so Dispose and the Opened handler have nothing to start or stop.
        if (_previewElapsed is { } elapsed)
        {
            breath.Preview(_model.Env.Breathing.Script(key, SessionVariants.For(entry)), elapsed, _model.CaptionsOn);
            return breath;
        }
        _player = new BreathPlayer(key, entry, _model, DispatcherQueue.GetForCurrentThread());
        // Ended can fire after the dialog has moved on, so the step is checked first; the question
        // only follows when the rule for the breath record asks for it.
        _player.Ended += (_, record) => { if (_step == Step.Breath && EndEarly.AfterBreath(record.Completed) == Domain.AfterBreath.Confirm) Go(Step.Question); };
        breath.Attach(_player);
        return breath;
    }

    /// <summary>What is about to happen, named: “becomes a task again”, not “return”.</summary>
    private string Detail()
    {
        if (_kind == Kind.Emergency) return Localization.Copy.Ending.Uses(_model.EmergencyExitsLeft);
        var running = _model.RunningSource(_block, _focus);
        // A null start phrase means the block does not come back, and the wording switches to
        // ending for good.
        var start = running is null ? null : _model.NextStartPhrase(running);
        return start is null ? Localization.Copy.Ending.EndsForGood(_name) : Localization.Copy.Ending.TurnsOff(_name, start);
    }

    /// <summary>
    /// The wording depends first on whether the app guards itself, then on administrator rights.
    /// </summary>
    private string NoneLeftDetail() =>
        !_model.GuardsItself ? Localization.Copy.Ending.NoneLeftDetail :
        !_model.IsAdministrator ? Localization.Copy.Ending.NoneLeftStandard :
        Localization.Copy.Ending.NoneLeftAdministrator;
}
