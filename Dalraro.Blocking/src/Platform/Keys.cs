using System.Runtime.InteropServices;

namespace Dalraro.Blocking.Platform;

/// <summary>The few key presses sent to a browser in front: back, close the tab, and Enter.</summary>
public static class Keys
{
    private const ushort Alt = 0x12;
    private const ushort Control = 0x11;
    private const ushort Left = 0x25;
    private const ushort W = 0x57;
    private const ushort Return = 0x0D;

    /// <summary>Alt+Left, <paramref name="steps"/> times: back that many pages.</summary>
    public static void AltLeft(int steps)
    {
        for (var i = 0; i < steps; i++) Chord(Alt, Left);
    }

    /// <summary>Ctrl+W: close the tab in front.</summary>
    public static void CtrlW() => Chord(Control, W);

    public static void Enter() => Chord(Return);

    /// <summary>Presses the keys in order, then lets them go in reverse.</summary>
    private static void Chord(params ushort[] keys)
    {
        var inputs = new Input[keys.Length * 2];
        for (var i = 0; i < keys.Length; i++)
        {
            inputs[i] = Input.Key(keys[i], up: false);
            inputs[^(i + 1)] = Input.Key(keys[i], up: true);
        }
        SendInput((uint)inputs.Length, inputs, Marshal.SizeOf<Input>());
    }

    /// <summary>INPUT holding a KEYBDINPUT, sized as the union's largest member needs.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    private struct Input
    {
        [FieldOffset(0)] public uint Type;
        [FieldOffset(8)] public ushort VirtualKey;
        [FieldOffset(10)] public ushort Scan;
        [FieldOffset(12)] public uint Flags;

        public static Input Key(ushort key, bool up) => new() { Type = 1, VirtualKey = key, Flags = up ? 2u : 0u };
    }

    [DllImport("USER32.dll")]
    private static extern uint SendInput(uint count, Input[] inputs, int size);
}
