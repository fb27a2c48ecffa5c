using Dalraro.AppCore;
using Dalraro.Domain;
using Dalraro.Localization;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Dalraro.App.Main
{
    // The block editor's working copy of a `Block` record. Every edit rebuilds the record,
    // so the controls never use `with` expressions themselves.
    internal sealed class BlockEditorDraft
    {
        private readonly AppModel _model;
        private bool _wantsUltraHard;   // whether ultra hard should be on after the save

        public BlockEditorDraft(AppModel model, Editor editor)
        {
            ArgumentNullException.ThrowIfNull(model);
            _model = model;
            if (editor is Editor.EditBlock edit && model.Block(edit.BlockId) is { } block)
            {
                Original = block;
                Block = block;
                // Ultra hard stays wanted unless a switch-off is already pending.
                _wantsUltraHard = block.UltraHard && block.UltraHardOff is null;
            }
            else
            {
                // A new block is made from its template and takes the usual strength from the settings.
                var template = (editor as Editor.NewBlock)?.Template ?? BlockTemplate.Blank;
                Block = template.MakeBlock(
                    name: TemplateName(template),
                    listIds: template.ListIds(model.Lists),
                    createdAt: model.Now.Wall).WithMode(model.Settings.NewBlockMode);
            }
        }

        /// <summary>
        /// Custom and any other template get an empty name.
        /// </summary>
        public static string TemplateName(BlockTemplate template) => template switch
        {
            BlockTemplate.DeepWork => Copy.Blocks.DeepWork,
            BlockTemplate.WindDown => Copy.Blocks.WindDown,
            BlockTemplate.WeekendOff => Copy.Blocks.WeekendOff,
            _ => "",
        };

        public Block? Original { get; }
        public Block Block { get; private set; }

        public bool WantsUltraHard
        {
            get => _wantsUltraHard;
            set => _wantsUltraHard = value;
        }

        public bool ShowsProblems { get; private set; }
        public EditRefusal? Refusal { get; private set; }

        public bool IsNew => Original is null;
        public bool IsGuarded => Original is { } original && _model.IsGuarded(original);
        public bool IsReadOnly => Original is { } original && _model.IsReadOnly(original);
        public string RunningUntil => Original is { } original ? BlocksText.Until(_model, original.Id) : "";

        // — edits (each rebuilds Block — no `with` at the call site) ——

        public string Name
        {
            get => Block.Name;
            set => Block = Block with { Name = Block.ClampName(value) };
        }

        public Look Look
        {
            get => Block.Look;
            set => Block = Block with { Look = value };
        }

        public bool HasDay(DayOfWeek day) => Block.Schedule.Days.Contains(day);

        public void SetDay(DayOfWeek day, bool on) => Block = Block with
        {
            Schedule = Block.Schedule with { Days = on ? Block.Schedule.Days.Add(day) : Block.Schedule.Days.Remove(day) },
        };

        public bool AllDay
        {
            get => Block.Schedule.Window.IsAllDay;
            set => Block = Block with
            {
                Schedule = Block.Schedule with
                {
                    Window = value ? ScheduleWindow.AllDay : ScheduleWindow.Range(new TimeOfDay(9, 0), new TimeOfDay(17, 0)),
                },
            };
        }

        public TimeOfDay Start
        {
            get => Block.Schedule.StartTime;
            set => Block = Block with
            {
                Schedule = Block.Schedule with { Window = ScheduleWindow.Range(value, Block.Schedule.EndTime) },
            };
        }

        public TimeOfDay End
        {
            get => Block.Schedule.EndTime;
            set => Block = Block with
            {
                Schedule = Block.Schedule with { Window = ScheduleWindow.Range(Block.Schedule.StartTime, value) },
            };
        }

        public Mode Mode
        {
            get => Block.Mode;
            set
            {
                Block = Block.WithMode(value);
                // Choosing gentle drops the wish for ultra hard, so switching back to ultra hard
                // later does not bring it back on silently.
                if (value == Mode.Gentle) _wantsUltraHard = false;
            }
        }

        public void AddList(Guid id)
        {
            // Unknown list ids and lists the block already has are ignored, so ListIds never holds
            // duplicates or missing lists.
            if (_model.List(id) is null || Block.ListIds.Contains(id)) return;
            Block = Block with { ListIds = Block.ListIds.Add(id) };
        }

        public void RemoveList(Guid id)
        {
            Block = Block with { ListIds = Block.ListIds.Remove(id) };
        }

        // On a guarded block, lists it already had can't be removed.
        public bool CanRemoveList(Guid id) =>
            !IsGuarded || Original is not { } original || !original.ListIds.Contains(id);

        // On a guarded block, days it already had can't be unset; setting one is always fine.
        public bool CanUnsetDay(DayOfWeek day) =>
            !IsGuarded || Original is not { } original || !original.Schedule.Days.Contains(day);

        /// <summary>
        /// On a guarded block that was all day, the window must stay all day.
        /// </summary>
        public bool CanLeaveAllDay =>
            !IsGuarded || Original is not { Schedule.Window.IsAllDay: true };

        public int InstalledApps
        {
            get
            {
                // A set, because the same app can come from several lists and from the extra apps;
                // it is counted once.
                var installed = new HashSet<AppId>();
                foreach (var listId in Block.ListIds)
                {
                    var list = _model.List(listId);
                    // Lists that no longer exist are skipped rather than failing the count.
                    if (list is null) continue;
                    foreach (var app in _model.Env.Catalog.Installed(list))
                        installed.Add(app.Id);
                }
                foreach (var app in Block.ExtraApps.Where(app => _model.Env.Catalog.IsInstalled(app.Id)))
                    installed.Add(app.Id);
                return installed.Count;
            }
        }

        public int Websites => Block.Content(_model.ListsById).SiteCount;
        public bool UsesReadyMade => Block.ListIds.Any(id => _model.List(id)?.IsReadyMade ?? false);
        /// <summary>
        /// Problems are judged on the candidate, so a name that is only spaces around valid text
        /// counts as trimmed.
        /// </summary>
        public ImmutableArray<BlockProblem> Problems => Candidate.Problems(_model.ListsById, _model.Blocks.Length, IsNew);

        /// <summary>
        /// Weakenings are only checked for guarded blocks; any other block may be changed freely.
        /// </summary>
        public ImmutableArray<Weakening> Weakenings => Original is { } original && IsGuarded ?
            EditPolicy.Weakenings(original, Candidate, _model.Now) : [];

        // Whether ultra hard can run on the current schedule.
        public bool UltraHardFits => UltraHardPolicy.CanRun(Block.Schedule);

        // A block with ultra hard on can only have it turned off when the policy can schedule the switch-off.
        public bool CanTurnUltraHardOff => Original is not { UltraHard: true } was ||
            UltraHardPolicy.TurnOff(was, _model.Now, _model.Env.Calendar, _model.Runs, _model.EndedOccurrences) is TurnOffDecision.Scheduled;
        public (string Name, ScheduleOverlap Kind, ImmutableHashSet<DayOfWeek> Days)? Overlap
        {
            get
            {
                // The block itself and disabled blocks are left out; only the first overlapping
                // block is reported.
                foreach (var other in _model.Blocks.Where(other => other.Id != Block.Id && other.IsEnabled))
                {
                    if (Block.Schedule.Overlap(other.Schedule) is { } kind)
                        return (other.Name, kind, Block.Schedule.Days.Intersect(other.Schedule.Days));
                }
                return null;
            }
        }

        // True when saving will ask for a switch-off of ultra hard that is on and not yet pending.
        public bool TurnsUltraHardOffLater => Original is { UltraHard: true, UltraHardOff: null } &&
            !_wantsUltraHard && Block.Mode == Mode.Firm;

        // A pending switch-off's promise, for display.
        public string? PendingTurnOff => Original?.UltraHardOff is { } off ? _model.RelativePhrase(off.EffectiveAt) : null;

        // Why the gentle strength can't be chosen, or null when it can.
        public string? GentleUnavailable => IsGuarded ?
            Copy.BlockEditor.Guarded(Block.Name, RunningUntil) :
            Original is { } original && original.IsUltraHard(_model.Now)
                ? Copy.BlockEditor.GentleAfterUltraHard
                : null;

        // The working copy as a save would persist it: trimmed name, and the ultra-hard fields
        // exactly as Save writes them.
        public Block Candidate
        {
            get
            {
                var candidate = Block with { Name = Block.Name.Trim() };
                // Ultra hard rides on Firm: any other strength clears both ultra-hard fields, so a saved
                // block never carries a stale switch-off.
                if (candidate.Mode != Mode.Firm) return candidate with { UltraHard = false, UltraHardOff = null };
                // When ultra hard was already on and is no longer wanted, the candidate still
                // keeps it on with the original pending switch-off, because turning it off only
                // happens through the delayed switch-off requested after the save.
                if (Original is { UltraHard: true } was && !WantsUltraHard)
                    return candidate with { UltraHard = true, UltraHardOff = was.UltraHardOff };

                // A new block, or one that was not ultra hard, takes the wanted flag as is and
                // starts with no pending switch-off.
                return candidate with { UltraHard = WantsUltraHard, UltraHardOff = null };
            }
        }

        // Saves the candidate; when ultra hard is no longer wanted, its switch-off is requested after the save.
        public bool Save()
        {
            ShowsProblems = true;
            // Showing problems is switched on even when the save goes ahead, so the editor keeps
            // flagging problems from the first save attempt onward.
            if (!Problems.IsEmpty || !Weakenings.IsEmpty) return false;
            // Captured before saving, because after the save Original no longer describes what was
            // stored and the same test could no longer be made.
            var settingStrongerLater = Original is { UltraHard: true, UltraHardOff: null } &&
                !WantsUltraHard && Block.Mode == Mode.Firm;
            Refusal = _model.Save(Candidate);
            if (Refusal is not null) return false;
            // The switch-off is requested only after a successful save, so a refused save never
            // leaves a pending switch-off behind.
            if (settingStrongerLater && Original is { } original) _model.TurnUltraHardOff(original.Id);
            return true;
        }
    }
}
