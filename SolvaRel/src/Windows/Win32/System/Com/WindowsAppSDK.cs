/*
 * Generated COM flag enums: CLSCTX picks which server contexts activation may use, REGCLS how a
 * registered class object may be shared.
 */
namespace Windows.Win32.System.Com
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    [global::System.FlagsAttribute]
    internal enum CLSCTX : uint
    {
        CLSCTX_INPROC_SERVER = 0x1u, 
        CLSCTX_INPROC_HANDLER = 0x2u, 
        CLSCTX_LOCAL_SERVER = 0x4u, 
        CLSCTX_INPROC_SERVER16 = 0x8u, 
        CLSCTX_REMOTE_SERVER = 0x10u, 
        CLSCTX_INPROC_HANDLER16 = 0x20u, 
        CLSCTX_RESERVED1 = 0x40u, 
        CLSCTX_RESERVED2 = 0x80u, 
        CLSCTX_RESERVED3 = 0x100u, 
        CLSCTX_RESERVED4 = 0x200u, 
        CLSCTX_NO_CODE_DOWNLOAD = 0x400u, 
        CLSCTX_RESERVED5 = 0x800u, 
        CLSCTX_NO_CUSTOM_MARSHAL = 0x1000u, 
        CLSCTX_ENABLE_CODE_DOWNLOAD = 0x2000u, 
        CLSCTX_NO_FAILURE_LOG = 0x4000u, 
        CLSCTX_DISABLE_AAA = 0x8000u, 
        CLSCTX_ENABLE_AAA = 0x10000u, 
        CLSCTX_FROM_DEFAULT_CONTEXT = 0x20000u, 
        CLSCTX_ACTIVATE_X86_SERVER = 0x40000u, 
        /// <summary>
        /// An alias: both names share bit 0x40000.
        /// </summary>
        CLSCTX_ACTIVATE_32_BIT_SERVER = CLSCTX_ACTIVATE_X86_SERVER, 
        CLSCTX_ACTIVATE_64_BIT_SERVER = 0x80000u, 
        CLSCTX_ENABLE_CLOAKING = 0x100000u, 
        CLSCTX_APPCONTAINER = 0x400000u, 
        CLSCTX_ACTIVATE_AAA_AS_IU = 0x800000u, 
        CLSCTX_RESERVED6 = 0x1000000u, 
        CLSCTX_ACTIVATE_ARM32_SERVER = 0x2000000u, 
        CLSCTX_ALLOW_LOWER_TRUST_REGISTRATION = 0x4000000u, 
        CLSCTX_SERVER_MUST_BE_EQUAL_OR_GREATER_PRIVILEGE = 0x8000000u, 
        CLSCTX_DO_NOT_ELEVATE_SERVER = 0x10000000u, 
        /// <summary>
        /// The top bit is set here, which is why CLSCTX uses uint as its underlying type.
        /// </summary>
        CLSCTX_PS_DLL = 0x80000000u, 
        /// <summary>
        /// Combines the four server and handler bits: 0x1 | 0x2 | 0x4 | 0x10 = 0x17; the 16-bit and
        /// reserved flags stay out.
        /// </summary>
        CLSCTX_ALL = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER, 
        /// <summary>
        /// Same as CLSCTX_ALL minus the in-process handler: 0x1 | 0x4 | 0x10 = 0x15.
        /// </summary>
        CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER, 
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    [global::System.FlagsAttribute]
    internal enum REGCLS : int
    {
        /// <summary>
        /// Zero sets no bit, so single-use is simply the absence of other flags; HasFlag on it
        /// always returns true.
        /// </summary>
        REGCLS_SINGLEUSE = 0, 
        REGCLS_MULTIPLEUSE = 1, 
        REGCLS_MULTI_SEPARATE = 2, 
        REGCLS_SUSPENDED = 4, 
        REGCLS_SURROGATE = 8, 
        REGCLS_AGILE = 0x10, 
    }
}
