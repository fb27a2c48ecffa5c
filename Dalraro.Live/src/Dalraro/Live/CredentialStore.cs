using System.Runtime.InteropServices;
using System.Text.Json;
using Dalraro.Data;
using Dalraro.Domain;

namespace Dalraro.Live;

/// <summary>
/// The secure store of the running app: the Emergency Exit ledger, kept as a generic credential in
/// Windows Credential Manager under <c>{target}/EmergencyExits</c>, apart from the data that
/// erasing everything clears.
/// </summary>
public sealed class CredentialStore(string target) : ISecureStore
{
    private const uint Generic = 1;
    private const uint LocalMachine = 2;

    private string Name => target + "/EmergencyExits";

    public unsafe EmergencyExitLedger EmergencyExitLedger
    {
        get
        {
            if (!CredRead(Name, Generic, 0, out var credential)) return new();
            try
            {
                var blob = new ReadOnlySpan<byte>(credential->CredentialBlob, (int)credential->CredentialBlobSize);
                return JsonSerializer.Deserialize(blob, DomainJsonContext.Default.EmergencyExitLedger) ?? new();
            }
            catch (JsonException)
            {
                return new();
            }
            finally { CredFree(credential); }
        }
        set
        {
            ArgumentNullException.ThrowIfNull(value);
            var blob = JsonSerializer.SerializeToUtf8Bytes(value, DomainJsonContext.Default.EmergencyExitLedger);
            fixed (char* name = Name)
            fixed (byte* data = blob)
            {
                var credential = new Credential
                {
                    Type = Generic,
                    TargetName = name,
                    CredentialBlobSize = (uint)blob.Length,
                    CredentialBlob = data,
                    Persist = LocalMachine,
                };
                if (!CredWrite(&credential, 0)) throw new ExternalException("The Emergency Exit ledger couldn't be kept.", Marshal.GetLastWin32Error());
            }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct Credential
    {
        public uint Flags;
        public uint Type;
        public char* TargetName;
        public char* Comment;
        public long LastWritten;
        public uint CredentialBlobSize;
        public byte* CredentialBlob;
        public uint Persist;
        public uint AttributeCount;
        public void* Attributes;
        public char* TargetAlias;
        public char* UserName;
    }

    [DllImport("ADVAPI32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern unsafe bool CredRead(string target, uint type, uint flags, out Credential* credential);

    [DllImport("ADVAPI32.dll", EntryPoint = "CredWriteW", SetLastError = true)]
    private static extern unsafe bool CredWrite(Credential* credential, uint flags);

    [DllImport("ADVAPI32.dll")]
    private static extern unsafe void CredFree(void* buffer);
}
