/*
 * Describes when in a day something applies: either the whole day or a range between two times of
 * day. It is held as an immutable value that System.Text.Json also builds through the same
 * constructor.
 */
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

public readonly record struct ScheduleWindow
{
    private readonly ScheduleWindowKind _kind;
    private readonly TimeOfDay _start;
    private readonly TimeOfDay _end;

    [JsonConstructor]
    public ScheduleWindow(ScheduleWindowKind kind, TimeOfDay start = default, TimeOfDay end = default)
    {
        _kind = kind;

        // For any kind other than Range, the given times are discarded and both ends are set to
        // Midnight. Two AllDay windows built with different times therefore compare equal under
        // the record struct's field equality, including after JSON reading.
        _start = kind == ScheduleWindowKind.Range ? start : TimeOfDay.Midnight;
        _end = kind == ScheduleWindowKind.Range ? end : TimeOfDay.Midnight;
    }

    public static ScheduleWindow AllDay { get; } = new(ScheduleWindowKind.AllDay);

    public ScheduleWindowKind Kind
    {
        get
        {
            return _kind;
        }
    }

    public TimeOfDay Start
    {
        get
        {
            return _start;
        }
    }

    public TimeOfDay End
    {
        get
        {
            return _end;
        }
    }

    [JsonIgnore]
    public bool IsAllDay => Kind == ScheduleWindowKind.AllDay;

    public static ScheduleWindow Range(TimeOfDay start, TimeOfDay end)
    {
        return new ScheduleWindow(ScheduleWindowKind.Range, start, end);
    }
}
