using System;
using System.Runtime.InteropServices;

namespace Dalraro.Live.Platform;

/// <summary>Whether a file's signature chains to a given publisher, the same way File Explorer asks.</summary>
internal static class Authenticode
{
    private const uint UiNone = 2; // no dialog if the signature has expired or chains oddly
    private const uint RevokeNone = 0;
    private const uint ChoiceFile = 1;
    private const uint StateActionIgnore = 0;
    private const uint CacheOnlyUrlRetrieval = 0x0000_1000;

    private static readonly Guid GenericVerifyV2 = new("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

    /// <summary>Whether the file carries a valid signature whose signer's subject is exactly <paramref name="publisher"/>.</summary>
    public static bool IsSignedBy(string path, string publisher)
    {
        // The subject is compared only after WinVerifyTrust accepts the file, because
        // CreateFromSignedFile reads the certificate without checking the signature.
        if (!Verify(path)) return false;
        try
        {
            using var certificate = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(path);
            // Subject, not the simple name: the full subject carries O= and C= as well.
            return string.Equals(certificate.Subject, publisher, StringComparison.Ordinal);
        }
        catch (System.Security.Cryptography.CryptographicException) { return false; }
    }

    private static unsafe bool Verify(string path)
    {
        // Pinned, so the native call sees a stable pointer to the path for as long as it runs.
        fixed (char* filePath = path)
        {
            var file = new WinTrustFileInfo { Size = (uint)sizeof(WinTrustFileInfo), FilePath = filePath };
            var data = new WinTrustData
            {
                Size = (uint)sizeof(WinTrustData),
                UiChoice = UiNone,
                RevocationChecks = RevokeNone,
                UnionChoice = ChoiceFile,
                File = &file,
                StateAction = StateActionIgnore,
                ProvFlags = CacheOnlyUrlRetrieval,
            };
            Guid action = GenericVerifyV2;
            // Zero is the only success; every trust failure comes back as a nonzero code and reads
            // as unsigned.
            return WinVerifyTrust(0, &action, &data) == 0;
        }
    }

    [DllImport("wintrust.dll", ExactSpelling = true)]
    private static extern unsafe int WinVerifyTrust(nint window, Guid* action, WinTrustData* data);

    // The layout WinVerifyTrust expects.
    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct WinTrustData
    {
        /// <summary>
        /// Each Size field must be the sizeof of its struct, so fields must never be reordered or
        /// removed.
        /// </summary>
        public uint Size;
        public nint PolicyCallbackData;
        public nint SipClientData;
        public uint UiChoice;
        public uint RevocationChecks;
        public uint UnionChoice;
        public WinTrustFileInfo* File;
        public uint StateAction;
        public nint StateData;
        public char* UrlReference;
        public uint ProvFlags;
        public uint UiContext;
        public nint SignatureSettings;
    }

    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct WinTrustFileInfo
    {
        public uint Size;
        public char* FilePath;
        public nint File;
        public Guid* KnownSubject;
    }
}
