/*
 * Declares the native functions and static fields that managed code in this image calls or reads:
 * dialog and rule handling, MFC message maps, a COM dispatch helper, and start-up, exit and
 * lock-object hooks. Every extern method is marked MethodImplOptions.Unmanaged, so its body is
 * native code in the image rather than IL. The methods with pointer types need an unsafe context
 * at each call. The static fields hold their default values until something assigns them.
 */
using System.Runtime.CompilerServices;
using System.Security;

// The functions and globals of this mixed-mode image that the managed code calls and reads but
// that live in its native half (the program's own code and the C++ runtime's start-up code), which
// is not in this repository. The short names left are the decompiler's; their use here does not
// show what they stand for.
internal partial class Module1
{
	internal static int lastRuleId;

	internal static bool lp;

	internal static bool lw;

	internal static bool ln;

	internal static bool lt;

	internal static int domainCount;

	/// <summary>
	/// Begin pointer of a table of parameterless function pointers; __onexitend_m is its end, and
	/// _atexit_m takes entries of the same function-pointer type.
	/// </summary>
	internal static unsafe delegate*<void>* __onexitbegin_m;

	internal static unsafe delegate*<void>* __onexitend_m;

	internal static uint __exit_list_size;

	internal static uint __scrt_native_dllmain_reason;

	/// <summary>
	/// Typed by an enum whose only named member is __scrt_native_startup_state___uninitialized,
	/// with value 0.
	/// </summary>
	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	/// <summary>
	/// Unmanaged marks the body as native, PreserveSig keeps the signature exactly as declared, and
	/// SuppressUnmanagedCodeSecurity skips the unmanaged-code permission stack walk where code
	/// access security is enforced; every extern below carries the same pair of attributes.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ScanForToDoFiles(NotifyThreadProcArgs* args);

	/// <summary>
	/// Returns a NotifyThreadProcArgs pointer built from a dialog and a rule, which is the type
	/// that ScanForToDoFiles and NotifyArgsDestruct take.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NotifyThreadProcArgs* TheDlgCreateNotifyArgs(CTheDlg* dialog, HookRule* rule);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NotifyArgsDestruct(NotifyThreadProcArgs* args);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void TheDlgOnAddRule(CTheDlg* dialog);

	/// <summary>
	/// Takes the rule as an int ID instead of a HookRule pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void TheDlgUnqueueRule(CTheDlg* dialog, int ruleID);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void rq(CTheDlg* dialog);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void nh(MCommander* commander, uint message, uint first, int second, int third);

	/// <summary>
	/// Seven getters return AFX_MSGMAP pointers, the MFC message-map structure: five for dialog
	/// classes, one for the application and one for the commander.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MSGMAP* AboutDlgGetThisMessageMap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MSGMAP* CommanderGetThisMessageMap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MSGMAP* TheAppGetThisMessageMap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MSGMAP* LogDlgGetThisMessageMap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MSGMAP* TheDlgGetThisMessageMap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MSGMAP* OptionsDlgGetThisMessageMap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MSGMAP* RuleDlgGetThisMessageMap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BstrDataRelease(void* data);

	/// <summary>
	/// With PreserveSig the int status comes back as it is, so callers must test it; no exception
	/// is raised for a failing status.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _com_dispatch_method(IDispatch* dispatch, int dispid, int flags, int returnType, int result, int paramInfo);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void tr();

	/// <summary>
	/// Takes a parameterless function pointer, the entry type of the __onexitbegin_m table, and
	/// returns an int.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _atexit_m(delegate*<void> func);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _app_exit_callback();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _exit_callback();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern bool uc();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern bool ud();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void DefaultDomainInitialize();

	/// <summary>
	/// Takes a pointer to a CrtImplementationDetails.LanguageSupport value, so the caller supplies
	/// its address.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LanguageSupportInitializeCore(CrtImplementationDetails.LanguageSupport* support);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void UninitializeDefaultDomain();

	/// <summary>
	/// StoreLockObject takes any managed object, GetLockObject returns one typed as object, and
	/// DestroyLockObject takes nothing, so callers cast the value they get back.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void StoreLockObject(object value);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern object GetLockObject();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void DestroyLockObject();
}

/// <summary>
/// Its one named member has value 0, the default of any field of this type.
/// </summary>
internal enum __scrt_native_startup_state
{
	__scrt_native_startup_state___uninitialized
}
