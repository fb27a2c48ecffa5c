using System.Threading;
using Dalraro.Shared;
using SolvaRel.Board;

namespace SolvaRel.Platform;

/// <summary>
/// The board's source of truth: reads the snapshot Dalraro wrote, and knows whether Dalraro is
/// open, asked of its named mutex.
/// </summary>
internal sealed class SharedSnapshot : ICardSource
{
    private readonly bool _debug;
    private readonly SharedFile<WidgetSnapshot> _file;

    public SharedSnapshot(bool debug)
    {
        _debug = debug;
        _file = SharedFolder.Widgets(SharedFolder.Default(debug));
    }

    public WidgetSnapshot Read() => _file.Read();

    public bool DalraroIsRunning
    {
        get
        {
            // The named mutex is only opened, never created, so asking cannot make it look as if
            // Dalraro were running.
            if (!Mutex.TryOpenExisting(_debug ? "Local\\Dalraro-Debug" : "Local\\Dalraro",
                out var mutex))
            {
                return false;
            }
            // Only its existence matters: the handle is closed at once and never waited on.
            mutex.Dispose();
            return true;
        }
    }
}
