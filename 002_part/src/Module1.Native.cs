/*
 * Wraps native window, dialog, COM-string and runtime-startup work in static helpers that reach
 * into native objects through raw pointers and fixed byte offsets, such as the window handle at
 * offset 32 that most window helpers read. The rule dialog helpers share one pattern: each rule
 * gets a 60-byte argument block stored as list box item data. A rule may also get a second block
 * queued in a pointer array, and removal passes the list block's rule ID at offset 52 to
 * TheDlgUnqueueRule. The _bstr_t helpers build 12-byte reference-counted data blocks and raise COM
 * errors on a null pointer or a failed allocation. The runtime helpers keep the current
 * load-failure message in a GC handle, count domains with Interlocked operations so that
 * process-wide teardown runs once, and keep exit callbacks in encoded, growable pointer lists
 * under a reference-counted lock. The remaining members are platform invoke and native
 * declarations for Windows, MFC, the C runtime and the application's own executable.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Imported from the system kernel library and paired with EncodePointer. _atexit_helper
	/// decodes the stored begin and end of an exit list with it before touching any entry. The
	/// reliability contract lets it be called inside constrained regions.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static extern unsafe void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Encodes a pointer for storage. _initatexit_m, _initatexit_app_domain and _atexit_helper
	/// store list ends only in this encoded form, so every read of them has to go back through
	/// DecodePointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Has no managed body: the attributes mark it as implemented in native code, with its
	/// signature kept exactly as declared.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[STAThread]
	internal static extern uint _WinMainCRTStartup();

	/// <summary>
	/// The about dialog is destroyed as its base dialog type, so nothing beyond the base dialog's
	/// own teardown runs here.
	/// </summary>
	internal static unsafe void AboutDlgDestruct(CAboutDlg* dialog)
	{
		DialogBaseDestruct((MDialogBase*)dialog);
	}

	/// <summary>
	/// The dialog pointer is never read; every about dialog gets the same table.
	/// </summary>
	internal static unsafe AFX_MSGMAP* AboutDlgGetMessageMap(CAboutDlg* dialog)
	{
		// Returns the about dialog's own message map, so it routes commands through that table
		// rather than the base dialog's.
		return AboutDlgGetThisMessageMap();
	}

	/// <summary>
	/// The result of EnableWindow, which reports whether the window was disabled before, is
	/// discarded.
	/// </summary>
	internal unsafe static void EnableWnd(CWnd* wnd)
	{
		// The window handle is read from byte offset 32 of the wrapper, the same offset every
		// helper here uses for the HWND. A nonzero second argument enables the window.
		EnableWindow(*(HWND__**)((byte*)wnd + 32), 1);
	}

	internal unsafe static void DisableWnd(CWnd* wnd)
	{
		// Same handle offset as EnableWnd; a zero second argument disables the window and blocks
		// mouse and keyboard input to it.
		EnableWindow(*(HWND__**)((byte*)wnd + 32), 0);
	}

	/// <summary>
	/// Empty body: no values move between members and controls through this exchange step.
	/// </summary>
	internal unsafe static void WndDoDataExchange(CWnd* wnd, CDataExchange* pDX)
	{
	}

	/// <summary>
	/// Empty, so a dump writes nothing for this object.
	/// </summary>
	internal unsafe static void ObjectDump(CObject* obj, CDumpContext* dc)
	{
	}

	/// <summary>
	/// Empty, so a validity check on this object always passes.
	/// </summary>
	internal unsafe static void ObjectAssertValid(CObject* obj)
	{
	}

	/// <summary>
	/// Empty, so serializing stores and loads nothing for this object.
	/// </summary>
	internal unsafe static void ObjectSerialize(CObject* obj, CArchive* ar)
	{
	}

	/// <summary>
	/// Only the base window destructor runs. The icon at offset 132 is handled by
	/// CommanderOnDestroy, not here.
	/// </summary>
	internal unsafe static void CommanderDestruct(MCommander* commander)
	{
		WndDestruct((CWnd*)commander);
	}

	/// <summary>
	/// The commander argument is unused; every instance shares one message map.
	/// </summary>
	internal unsafe static AFX_MSGMAP* CommanderGetMessageMap(MCommander* commander)
	{
		return CommanderGetThisMessageMap();
	}

	internal unsafe static void CommanderOnDestroy(MCommander* commander)
	{
		// Calls nh with message 2 before the icon is destroyed, so the icon is released first and
		// the window base cleanup runs last.
		nh(commander, 2u, 0u, 0, 0);
		// Destroys the icon stored at offset 132 and then zeroes the field, so a second OnDestroy
		// passes a null handle instead of a stale one.
		DestroyIcon(*(HICON__**)((byte*)commander + 132));
		*(int*)((byte*)commander + 132) = 0;
		// The base window cleanup runs last, after this object's own resources are gone.
		WndOnDestroy((CWnd*)commander);
	}

	/// <summary>
	/// A window that is already hidden is left untouched, so a second call does nothing.
	/// </summary>
	internal unsafe static void HideWnd(HWND__* hWnd)
	{
		if (IsWindowVisible(hWnd) != 0)
		{
			// Minimizes first (6) and then hides (0). The hide step alone would leave the window
			// in its restored state, and the next restore would not run the minimize and restore
			// sequence.
			ShowWindow(hWnd, 6);
			ShowWindow(hWnd, 0);
		}
	}

	/// <summary>
	/// The counterpart of HideWnd: commands 8 and 9 undo the minimize and hide that HideWnd
	/// applies.
	/// </summary>
	internal unsafe static void RestoreWnd(HWND__* hWnd)
	{
		if (IsWindowVisible(hWnd) == 0)
		{
			// Restores from hidden with 8, show without activating, then 9, restore, so a
			// minimized window returns to its normal size before it is brought to the front.
			ShowWindow(hWnd, 8);
			ShowWindow(hWnd, 9);
		}
		// Runs whether or not the window was visible, so an already visible window is still raised
		// to the foreground.
		SetForegroundWindow(hWnd);
	}

	internal unsafe static int MenuLoad(CMenu* menu, uint nIDResource)
	{
		// The resource ID is cut to 16 bits, since an integer resource name is passed as a pointer
		// whose low word holds the ID. For example, 1234 becomes the pointer value 1234.
		ushort num = (ushort)nIDResource;
		// Type 4 is the menu resource type. The loaded handle is attached to the wrapper, which
		// then owns it.
		return MenuAttach(menu, LoadMenuW(AfxFindResourceHandle((sbyte*)num, (sbyte*)4), (char*)num));
	}

	/// <summary>
	/// Empty: destroying the base object releases nothing.
	/// </summary>
	internal unsafe static void ObjectDestruct(CObject* obj)
	{
	}

	/// <summary>
	/// The app argument is unused; the same map comes back for any app.
	/// </summary>
	internal unsafe static AFX_MSGMAP* TheAppGetMessageMap(CTheApp* app)
	{
		return TheAppGetThisMessageMap();
	}

	/// <summary>
	/// The interface pointer is returned as stored, with no change to its reference count, so the
	/// smart pointer still owns it.
	/// </summary>
	internal unsafe static ELBELOR.ISPISecurity* SecurityPtrDeref(ISPISecurityPtr* ptr)
	{
		// The smart pointer keeps its interface pointer in its first 4 bytes, so this code assumes
		// a 32-bit process.
		int num = *(int*)ptr;
		if (num != 0)
		{
			return (ELBELOR.ISPISecurity*)num;
		}
		// A null interface raises an error with an E_POINTER HRESULT instead of returning null.
		// The return after it only runs if the error call returns.
		_com_issue_error(-2147467261);
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool MandatePtrIsSet(IDalMandatePtr* ptr, int @null)
	{
		// A nonzero argument is treated as a comparison against something other than null, and it
		// raises E_POINTER.
		if (@null != 0)
		{
			_com_issue_error(-2147467261);
		}
		// True when the stored interface pointer is set.
		return *(int*)ptr != 0;
	}

	/// <summary>
	/// As with SecurityPtrDeref, the raw pointer is returned without adding a reference.
	/// </summary>
	internal unsafe static Belvara_Components.IDalMandate* MandatePtrDeref(IDalMandatePtr* ptr)
	{
		int num = *(int*)ptr;
		if (num != 0)
		{
			return (Belvara_Components.IDalMandate*)num;
		}
		// Dereferencing an empty mandate pointer raises E_POINTER, the same rule as
		// SecurityPtrDeref.
		_com_issue_error(-2147467261);
		return null;
	}

	/// <summary>
	/// The app argument is not read, so every call gets the same value.
	/// </summary>
	internal unsafe static uint WinAppGetInterval(CWinApp* app)
	{
		// Fixed interval of 5000 ms, which is 5 seconds.
		return 5000u;
	}

	/// <summary>
	/// Always null, whatever the app holds.
	/// </summary>
	internal unsafe static void* WinAppGetNullHandle(CWinApp* app)
	{
		return null;
	}

	/// <summary>
	/// Always 0, regardless of app.
	/// </summary>
	internal unsafe static uint WinAppGetZero(CWinApp* app)
	{
		return 0u;
	}

	internal unsafe static int WinAppFlagBit5(CWinApp* app)
	{
		// The flag word at offset 172 is tested bit by bit. Each helper returns the masked bit,
		// not 0 or 1, so here a set bit gives 0x20.
		return *(int*)((byte*)app + 172) & 0x20;
	}

	/// <summary>
	/// Masks bit 4, which gives 0x10 (16) when it is set.
	/// </summary>
	internal unsafe static int WinAppFlagBit4(CWinApp* app)
	{
		return *(int*)((byte*)app + 172) & 0x10;
	}

	/// <summary>
	/// Masks bit 3, which gives 8 when it is set.
	/// </summary>
	internal unsafe static int WinAppFlagBit3(CWinApp* app)
	{
		return *(int*)((byte*)app + 172) & 8;
	}

	/// <summary>
	/// Masks bit 2, which gives 4 when it is set.
	/// </summary>
	internal unsafe static int WinAppFlagBit2(CWinApp* app)
	{
		return *(int*)((byte*)app + 172) & 4;
	}

	/// <summary>
	/// Masks bit 1, which gives 2 when it is set.
	/// </summary>
	internal unsafe static int WinAppFlagBit1(CWinApp* app)
	{
		return *(int*)((byte*)app + 172) & 2;
	}

	internal unsafe static int WinAppFlagBit0(CWinApp* app)
	{
		// Bit 0 is the only bit here whose set result equals 1. Only this helper's value can be
		// compared with 1 directly; the values from the other helpers must be tested against zero.
		return *(int*)((byte*)app + 172) & 1;
	}

	internal unsafe static ushort ComErrorWCode(_com_error* error)
	{
		// Adding 2147220992 (0x7FFC0200) maps an HRESULT in the range 0x80040200 to 0x8004FFFF
		// down to 0 through 65023. For example, 0x80040205 becomes 5.
		int num = *(int*)((byte*)error + 4) + 2147220992;
		int result;
		// Any value outside that range, including those that wrap past zero, gives a code of 0.
		if ((uint)num <= 65023u)
		{
			// The cast keeps the low 16 bits. Since num is at most 65023 here, no bits are lost.
			result = (ushort)num;
		}
		else
		{
			result = 0;
		}
		return (ushort)result;
	}

	/// <summary>
	/// The HRESULT from the dispatch call goes back to the caller unchanged.
	/// </summary>
	internal unsafe static int MandateDispatchCall(Belvara_Components.IDalMandate* mandate)
	{
		// Calls dispatch member 1610743810 as a method (flag 1) with no result and no arguments.
		// The member ID comes from the interface's dispatch table.
		return _com_dispatch_method((IDispatch*)mandate, 1610743810, 1, 0, 0, 0);
	}

	/// <summary>
	/// The returned buffer belongs to the shared data block and is deleted by BstrDataFree. A
	/// caller must not free it or keep it after the data is released.
	/// </summary>
	internal unsafe static sbyte* BstrGetAnsi(_bstr_t* bstr)
	{
		_bstr_t.Data_t* ptr;
		sbyte* result;
		// A _bstr_t holds one pointer to its data block; 0 means the string is empty.
		int num = *(int*)bstr;
		if (num != 0)
		{
			ptr = (_bstr_t.Data_t*)(void*)num;
			// The ANSI copy at offset 4 is built only on first request and cached. Later calls
			// return the same buffer until the data is freed.
			if (*(int*)((byte*)ptr + 4) == 0)
			{
				*(sbyte**)((byte*)ptr + 4) = ConvertBstrToString(*(char**)ptr);
			}
			result = *(sbyte**)((byte*)ptr + 4);
		}
		else
		{
			// An empty _bstr_t gives null, not an empty string.
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Replaces the string's data with a fresh block built from an ANSI string, instead of changing
	/// the old block in place.
	/// </summary>
	internal unsafe static _bstr_t* BstrAssignAnsi(_bstr_t* t, sbyte* s)
	{
		// Assigning the string's own cached ANSI buffer back to it is skipped, because releasing
		// the old data first would free the source before it is read.
		if (s == null || (IntPtr)BstrGetAnsi(t) != (IntPtr)s)
		{
			int old = *(int*)t;
			if (old != 0)
			{
				// The old data is released before the new block is allocated, so the target is
				// left empty if allocation fails.
				BstrDataRelease((void*)old);
				*(int*)t = 0;
			}
			// The 12-byte block holds the BSTR pointer at 0, the cached ANSI pointer at 4 and the
			// reference count at 8, as the writes below show.
			_bstr_t.Data_t* ptr = (_bstr_t.Data_t*)@new(12u);
			// flag turns true only when the try body completes. That is how the finally block
			// tells a thrown conversion from a normal exit.
			bool flag = false;
			_bstr_t.Data_t* result;
			try
			{
				if (ptr != null)
				{
					*(int*)((byte*)ptr + 4) = 0;
					*(int*)((byte*)ptr + 8) = 1;
					*(char**)ptr = ConvertStringToBstr(s);
					result = ptr;
				}
				else
				{
					result = null;
				}
				flag = true;
			}
			finally
			{
				// The block is freed only if the conversion threw. A null result from new goes on
				// to the out-of-memory error below.
				if (!flag)
				{
					delete(ptr, 12u);
				}
			}
			*(_bstr_t.Data_t**)t = result;
			if (result == null)
			{
				// E_OUTOFMEMORY. The target holds null at this point, not its old value.
				_com_issue_error(-2147024882);
			}
		}
		// Returns the target so the call can be chained.
		return t;
	}

	/// <summary>
	/// Always the ANSI variant; the arguments and the result pass through unchanged.
	/// </summary>
	internal unsafe static int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
	{
		return SendMessageA(hWnd, Msg, wParam, lParam);
	}

	/// <summary>
	/// Frees the two strings inside a data block, but neither the 12-byte block itself nor its
	/// reference count at offset 8.
	/// </summary>
	internal unsafe static void BstrDataFree(_bstr_t.Data_t* ppdata)
	{
		int num = *(int*)ppdata;
		if (num != 0)
		{
			SysFreeString((char*)num);
			*(int*)ppdata = 0;
		}
		// The BSTR and the cached ANSI copy are freed on their own, and each slot is cleared, so a
		// repeated call does nothing.
		num = *(int*)((byte*)ppdata + 4);
		if (num != 0)
		{
			DeleteArray((void*)num);
			*(int*)((byte*)ppdata + 4) = 0;
		}
	}

	internal unsafe static void BstrRelease(_bstr_t* t)
	{
		int num = *(int*)t;
		if (num != 0)
		{
			// Drops this reference through BstrDataRelease and clears the slot, so a second release
			// does not free the data twice.
			BstrDataRelease((void*)num);
			*(int*)t = 0;
		}
	}

	/// <summary>
	/// Destroyed as the base dialog type, like the about dialog.
	/// </summary>
	internal unsafe static void LogDlgDestruct(MLogDlg* dialog)
	{
		DialogBaseDestruct((MDialogBase*)dialog);
	}

	/// <summary>
	/// The dialog argument is unused; the map is the same for every log dialog.
	/// </summary>
	internal unsafe static AFX_MSGMAP* LogDlgGetMessageMap(MLogDlg* dialog)
	{
		return LogDlgGetThisMessageMap();
	}

	/// <summary>
	/// The new path replaces the old one through string assignment; the file object's other fields
	/// are not touched.
	/// </summary>
	internal unsafe static void FileSetFilePath(CFile* file, sbyte* lpszNewName)
	{
		if (lpszNewName != null)
		{
			// The path string lives at offset 12 of the file object.
			StringAssign((ATL.CString*)((byte*)file + 12), lpszNewName);
		}
		else
		{
			// A null name throws instead of clearing the path.
			AfxThrowInvalidArgException();
		}
	}

	/// <summary>
	/// The link argument is not read; only AfxTryCleanup runs.
	/// </summary>
	internal unsafe static void ExceptionLinkDestruct(AFX_EXCEPTION_LINK* link)
	{
		AfxTryCleanup();
	}

	/// <summary>
	/// Empty: the base exception holds nothing to release.
	/// </summary>
	internal unsafe static void ExceptionDestruct(CException* exception)
	{
	}

	internal unsafe static int CriticalSectionLock(CCriticalSection* section, uint dwTimeout)
	{
		// The timeout is ignored. The wait has no limit, and success is always reported.
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)section + 8));
		return 1;
	}

	internal unsafe static int SyncObjectUnlock(CSyncObject* syncObject, int count, int* previousCount)
	{
		// This base unlock does nothing and always reports success.
		return 1;
	}

	/// <summary>
	/// Leaves the section at the same offset 8 that CriticalSectionLock enters. Each unlock must
	/// follow a lock taken on the same thread.
	/// </summary>
	internal unsafe static int CriticalSectionUnlock(CCriticalSection* section)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)section + 8));
		return 1;
	}

	/// <summary>
	/// Returns an HRESULT instead of the Win32 BOOL: 0 on success and a failure code otherwise. A
	/// spin count of 0 makes a waiting thread block without spinning first.
	/// </summary>
	internal unsafe static int CriticalSectionInit(CCriticalSection* section)
	{
		if (InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)((byte*)section + 8), 0u) == 0)
		{
			// Read straight after the failed call, before another call can replace the thread's
			// last error.
			uint num = GetLastError();
			uint result;
			// Zero and values that already have the sign bit set are passed through unchanged.
			// Positive Win32 codes are turned into HRESULTs, for example 8 becomes 0x80070008.
			if ((int)num <= 0)
			{
				result = num;
			}
			else
			{
				// Only the low 16 bits of the code survive. For example, 0x10005 would become
				// 0x80070005.
				result = (num & 0xFFFFu) | 0x80070000u;
			}
			return (int)result;
		}
		// 0 means success, which matches S_OK.
		return 0;
	}

	internal static void ThrowHResult(int hr)
	{
		// E_OUTOFMEMORY becomes a memory exception. Every other HRESULT becomes an OLE exception.
		if (hr == -2147024882)
		{
			// AfxThrowMemoryException throws, so the OLE throw below is reached only for other
			// codes.
			AfxThrowMemoryException();
		}
		AfxThrowOleException(hr);
	}

	/// <summary>
	/// Destroyed as a plain MFC dialog, unlike the other dialogs here, which go through the base
	/// dialog type.
	/// </summary>
	internal unsafe static void TheDlgDestruct(CTheDlg* dialog)
	{
		DialogDestruct((CDialog*)dialog);
	}

	internal unsafe static AFX_MSGMAP* TheDlgGetMessageMap(CTheDlg* dialog)
	{
		return TheDlgGetThisMessageMap();
	}

	/// <summary>
	/// The dialog keeps the pointer, not a copy, so the rule has to stay alive while the dialog
	/// uses it. pRule is read at offset 32, so it must not be null.
	/// </summary>
	internal unsafe static void TheDlgSetRule(CTheDlg* dialog, HookRule* pRule, int _DonTAddRule)
	{
		*(HookRule**)((byte*)dialog + 944) = pRule;
		// The don't-add flag is stored only for rules whose kind field at offset 32 is 1. For any
		// other kind, the old value at offset 948 is kept.
		if (*(int*)((byte*)pRule + 32) == 1)
		{
			*(int*)((byte*)dialog + 948) = _DonTAddRule;
		}
	}

	internal unsafe static void* NotifyArgsDelete(NotifyThreadProcArgs* args, uint flags)
	{
		// The destructor body always runs. The memory is freed only when bit 0 of flags is set, as
		// in a scalar deleting destructor.
		NotifyArgsDestruct(args);
		if ((flags & 1) != 0)
		{
			delete((void*)args, 60u);
		}
		// The original address is returned whether or not the memory was freed.
		return args;
	}

	internal unsafe static void TheDlgRunRuleNow(CTheDlg* dialog, HookRule* rule)
	{
		// A fresh block for this run only. It is 60 bytes, the size freed below.
		NotifyThreadProcArgs* ptr = TheDlgCreateNotifyArgs(dialog, rule);
		// Runs the scan on this thread, not in the background, and waits for it to finish.
		NotifyThreadProc(ptr);
		// The result text is copied back into the rule before the arguments are destroyed, because
		// the text lives inside the argument block.
		StringAssign((ATL.CString*)((byte*)rule + 36), (ATL.CString*)((byte*)ptr + 48));
		// This null check comes after ptr has already been used by the two calls above.
		if (ptr != null)
		{
			NotifyArgsDestruct(ptr);
			delete((void*)ptr, 60u);
		}
	}

	/// <summary>
	/// Unlike TheDlgRunRuleNow, the block is kept, not freed. The rule ID written at offset 52 is
	/// what TheDlgRemoveSelectedRule later passes to TheDlgUnqueueRule to find this entry.
	/// </summary>
	internal unsafe static void TheDlgQueueRule(CTheDlg* dialog, HookRule* rule, int ruleID)
	{
		NotifyThreadProcArgs* ptr = TheDlgCreateNotifyArgs(dialog, rule);
		*(int*)((byte*)ptr + 52) = ruleID;
		// The block is appended at the current count (offset 8 of the array), which means it is
		// added at the end. The array now owns the block.
		PtrArraySetAtGrow((CPtrArray*)((byte*)dialog + 988), *(int*)((byte*)dialog + 988 + 8), ptr);
	}

	/// <summary>
	/// The dialog is not read; only the rule's kind at offset 32 decides the result.
	/// </summary>
	internal unsafe static uint TheDlgRuleFlags(CTheDlg* dialog, HookRule* Rule)
	{
		int num = 0;
		// Returns all bits set (0xFFFFFFFF) for a rule with a nonzero kind, and 0 otherwise.
		if (*(int*)((byte*)Rule + 32) != 0)
		{
			num = ~num;
		}
		return (uint)num;
	}

	/// <summary>
	/// Returns the handle stored at offset 796 as it is; nothing is copied or loaded.
	/// </summary>
	internal unsafe static HICON__* TheDlgGetIcon(CTheDlg* dialog)
	{
		return *(HICON__**)((byte*)dialog + 796);
	}

	internal unsafe static int TheDlgPreTranslateMessage(CTheDlg* dialog, tagMSG* pMsg)
	{
		// Handles only WM_KEYDOWN (256). Every other message goes to the dialog's normal
		// processing.
		if (*(int*)((byte*)pMsg + 4) == 256)
		{
			// wParam, at offset 8 of the message, holds the virtual-key code: 27 is Escape, 45 is
			// Insert and 46 is Delete.
			uint num = *(uint*)((byte*)pMsg + 8);
			switch (num)
			{
			// Escape is swallowed so it does not close the dialog.
			case 27u:
				// Returning 1 tells the caller that the key was handled, so it is not dispatched
				// any further.
				return 1;
			// The Insert key adds a rule through TheDlgOnAddRule.
			case 45u:
				TheDlgOnAddRule(dialog);
				return 1;
			}
			// Delete removes the selected rule. If nothing is selected it beeps. In both cases the
			// key is consumed.
			if (num == 46)
			{
				// 20001 is the rule list box, the same ID that TheDlgGetListId returns.
				if (ListBoxGetCurSel((CListBox*)GetDlgItem((CWnd*)dialog, 20001)) != -1)
				{
					TheDlgRemoveSelectedRule(dialog);
				}
				else
				{
					MessageBeep(0u);
				}
				return 1;
			}
		}
		return DialogPreTranslateMessage((CDialog*)dialog, pMsg);
	}

	internal unsafe static void OptionsDlgDestruct(MOptionsDlg* dialog)
	{
		DialogBaseDestruct((MDialogBase*)dialog);
	}

	internal unsafe static int TheDlgShowError(CTheDlg* dialog, uint MsgNo, int MsgToDisplay)
	{
		// The main window is restored and brought to the front first, so the error box is not left
		// hidden behind it.
		RestoreWnd(*(HWND__**)((byte*)dialog + 32));
		// Style 48 is MB_ICONEXCLAMATION. The message argument is an int that is cast to a string
		// pointer, which only works in a 32-bit process.
		return ShowErrorMessage((int)MsgNo, (sbyte*)MsgToDisplay, 48u);
	}

	internal unsafe static void RuleDlgDestruct(MRuleDlg* dialog)
	{
		DialogBaseDestruct((MDialogBase*)dialog);
	}

	internal unsafe static void TheDlgUpdateButtons(CTheDlg* dialog)
	{
		// The three rule buttons are enabled only while a list item is selected.
		int num = (ListBoxGetCurSel((CListBox*)GetDlgItem((CWnd*)dialog, 20001)) != -1) ? 1 : 0;
		// One flag drives all three controls, so this method always sets them the same way.
		WndEnable(GetDlgItem((CWnd*)dialog, 1017), num);
		WndEnable(GetDlgItem((CWnd*)dialog, 1018), num);
		WndEnable(GetDlgItem((CWnd*)dialog, 1007), num);
	}

	internal unsafe static void TheDlgAddRule(CTheDlg* dialog, HookRule* Rule)
	{
		// A negative ID means the counter has run out. In that case nothing is added.
		int num = TheDlgNextRuleId(dialog);
		if (num >= 0)
		{
			// This block becomes the list item's data and lives until TheDlgRemoveSelectedRule
			// frees it.
			NotifyThreadProcArgs* ptr = TheDlgCreateNotifyArgs(dialog, Rule);
			// Copies the rule's text at offset 36 into the block's text at offset 48, the slot
			// that TheDlgUpdateRuleText later rewrites.
			StringAssign((ATL.CString*)((byte*)ptr + 48), (ATL.CString*)((byte*)Rule + 36));
			*(int*)((byte*)ptr + 52) = num;
			// Only rules of kind 0 are queued for the background scan. Other kinds are only
			// listed.
			if (*(int*)((byte*)Rule + 32) == 0)
			{
				// TheDlgQueueRule builds its own block. A queued rule therefore has two blocks,
				// this one in the list and a second one in the queue, both carrying the same ID.
				TheDlgQueueRule(dialog, Rule, num);
			}
			CListBox* ptr2 = (CListBox*)GetDlgItem((CWnd*)dialog, 20001);
			// LB_ADDSTRING (384) stores the argument block as the item data, so the list box item
			// holds the only link to the block.
			int num2 = SendMessageA(*(HWND__**)((byte*)ptr2 + 32), 384u, 0u, (int)ptr);
			// -1 (LB_ERR) and -2 (LB_ERRSPACE) mean the add failed. On success the new item is
			// selected with LB_SETCURSEL (390).
			if (num2 != -1 && num2 != -2)
			{
				// The index returned by LB_ADDSTRING is used, because a sorted list box may place
				// the item anywhere.
				SendMessageA(*(HWND__**)((byte*)ptr2 + 32), 390u, (uint)num2, 0);
			}
			// The repaint and the button update run even when the add failed.
			InvalidateRect(*(HWND__**)((byte*)ptr2 + 32), null, 1);
			TheDlgUpdateButtons(dialog);
		}
	}

	/// <summary>
	/// lastRuleId is a single static counter shared by every dialog; the dialog argument is not
	/// read. At 2147483647 the next value wraps to -2147483648, which is smaller, so the method
	/// returns -1.
	/// </summary>
	internal unsafe static int TheDlgNextRuleId(CTheDlg* dialog)
	{
		int num = lastRuleId + 1;
		// Catches the counter wrapping past int.MaxValue and returns -1 without changing the
		// counter.
		if (num < lastRuleId)
		{
			return -1;
		}
		lastRuleId = num;
		return num;
	}

	internal unsafe static void TheDlgRemoveSelectedRule(CTheDlg* dialog)
	{
		CListBox* ptr = (CListBox*)GetDlgItem((CWnd*)dialog, 20001);
		int num = ListBoxGetCurSel(ptr);
		if (num != -1)
		{
			// LB_GETITEMDATA (409) returns the argument block that was stored when the rule was
			// added.
			NotifyThreadProcArgs* ptr2 = (NotifyThreadProcArgs*)SendMessageA(*(HWND__**)((byte*)ptr + 32), 409u, (uint)num, 0);
			// The queued entry for this rule ID is removed before the block is freed, so the queue
			// never holds a freed pointer.
			TheDlgUnqueueRule(dialog, *(int*)((byte*)ptr2 + 52));
			// Destroys the block's contents and then frees its 60 bytes, the same size used
			// everywhere these blocks are freed.
			NotifyArgsDestruct(ptr2);
			delete((void*)ptr2, 60u);
			// LB_DELETESTRING (386) comes after the free. The list item has to go too, or it would
			// point at freed memory.
			SendMessageA(*(HWND__**)((byte*)ptr + 32), 386u, (uint)num, 0);
			InvalidateRect(*(HWND__**)((byte*)ptr + 32), null, 1);
			TheDlgUpdateButtons(dialog);
		}
	}

	internal unsafe static void TheDlgRefresh(CTheDlg* dialog)
	{
		rq(dialog);
	}

	/// <summary>
	/// pArgs may be a different block from the one in the list, such as a queued copy. The row is
	/// therefore found by comparing the two strings at offsets 12 and 28, not by pointer.
	/// </summary>
	internal unsafe static void TheDlgUpdateRuleText(CTheDlg* dialog, NotifyThreadProcArgs* pArgs, ATL.CString* _pText)
	{
		CListBox* ptr = (CListBox*)GetDlgItem((CWnd*)dialog, 20001);
		int num = ListBoxGetCount(ptr);
		// The count is checked against -1 (LB_ERR). With zero items the loop does not run, and the
		// list is still repainted.
		if (num != -1)
		{
			for (int i = 0; i < num; i++)
			{
				// Each row's data is the block stored by TheDlgAddRule; a null entry is skipped.
				NotifyThreadProcArgs* ptr3 = (NotifyThreadProcArgs*)SendMessageA(*(HWND__**)((byte*)ptr + 32), 409u, (uint)i, 0);
				// A row matches when both strings, at offsets 12 and 28, equal those in pArgs.
				// Only the first match is updated.
				if (ptr3 != null && StringCompare((ATL.CString*)((byte*)ptr3 + 12), StringGetString((ATL.CSimpleString*)((byte*)pArgs + 12))) == 0 && StringCompare((ATL.CString*)((byte*)ptr3 + 28), StringGetString((ATL.CSimpleString*)((byte*)pArgs + 28))) == 0)
				{
					// When no text is given, the text at offset 48 of pArgs is used.
					if (_pText != null)
					{
						StringAssign((ATL.CString*)((byte*)ptr3 + 48), _pText);
					}
					else
					{
						StringAssign((ATL.CString*)((byte*)ptr3 + 48), (ATL.CString*)((byte*)pArgs + 48));
					}
					break;
				}
			}
			InvalidateRect(*(HWND__**)((byte*)ptr + 32), null, 1);
		}
	}

	/// <summary>
	/// id must name an existing child control, because the control's handle is read at offset 32
	/// without a null check.
	/// </summary>
	internal unsafe static void TheDlgGetItemRect(CTheDlg* dialog, int id, CRect* rc)
	{
		// The control's screen rectangle is converted to dialog client coordinates, ready to use
		// for positioning.
		GetWindowRect(*(HWND__**)((byte*)GetDlgItem((CWnd*)dialog, id) + 32), (tagRECT*)rc);
		WndScreenToClient((CWnd*)dialog, (tagRECT*)rc);
	}

	/// <summary>
	/// The dialog pointer is passed straight to the browser calls as the browser object.
	/// </summary>
	internal unsafe static void TheDlgFillBrowser(CTheDlg* dialog, void* data)
	{
		// The columns are filled from offsets 12, 8 and 48 of the row data, in that order.
		BrowserSetText((CM_Browser*)dialog, 0, StringGetString((ATL.CSimpleString*)((byte*)data + 12)));
		BrowserSetText((CM_Browser*)dialog, 1, StringGetString((ATL.CSimpleString*)((byte*)data + 8)));
		BrowserSetText((CM_Browser*)dialog, 2, StringGetString((ATL.CSimpleString*)((byte*)data + 48)));
	}

	internal unsafe static void TheDlgUpdateControls(CTheDlg* dialog)
	{
		// Passing 0 moves data from the members into the controls, not the other way.
		WndUpdateData((CWnd*)dialog, 0);
	}

	/// <summary>
	/// The same list box ID that the other rule helpers use with GetDlgItem.
	/// </summary>
	internal unsafe static int TheDlgGetListId(CTheDlg* dialog)
	{
		return 20001;
	}

	/// <summary>
	/// Always 0; the dialog is not read.
	/// </summary>
	internal unsafe static int TheDlgDefaultA(CTheDlg* dialog)
	{
		return 0;
	}

	/// <summary>
	/// Same as TheDlgDefaultA: always 0.
	/// </summary>
	internal unsafe static int TheDlgDefaultB(CTheDlg* dialog)
	{
		return 0;
	}

	internal unsafe static int ListBoxGetCurSel(CListBox* listBox)
	{
		// LB_GETCURSEL (392). Returns -1 when nothing is selected.
		return SendMessageA(*(HWND__**)((byte*)listBox + 32), 392u, 0u, 0);
	}

	internal unsafe static int ListBoxGetCount(CListBox* listBox)
	{
		// LB_GETCOUNT (395). Returns -1 on error.
		return SendMessageA(*(HWND__**)((byte*)listBox + 32), 395u, 0u, 0);
	}

	/// <summary>
	/// Stops playback; the SendMessage result is returned as it is.
	/// </summary>
	internal unsafe static int AnimateStop(CAnimateCtrl* animate)
	{
		// ACM_STOP (1126).
		return SendMessageA(*(HWND__**)((byte*)animate + 32), 1126u, 0u, 0);
	}

	internal unsafe static int AnimateSeek(CAnimateCtrl* animate, uint nTo)
	{
		HWND__* hWnd = *(HWND__**)((byte*)animate + 32);
		// Only the low 16 bits of nTo are kept, so 65541 (0x10005) shows frame 5.
		ushort frame = (ushort)nTo;
		// ACM_PLAY (1125) played once (wParam 1), with the same frame as both start and end. Frame
		// 5 gives lParam 0x00050005, which shows just that frame.
		return SendMessageA(hWnd, 1125u, 1u, (int)((uint)frame << 16) | frame);
	}

	/// <summary>
	/// The dialog argument is unused; every options dialog shares one map.
	/// </summary>
	internal unsafe static AFX_MSGMAP* OptionsDlgGetMessageMap(MOptionsDlg* dialog)
	{
		return OptionsDlgGetThisMessageMap();
	}

	/// <summary>
	/// The dialog argument is unused; every rule dialog shares one map.
	/// </summary>
	internal unsafe static AFX_MSGMAP* RuleDlgGetMessageMap(MRuleDlg* dialog)
	{
		return RuleDlgGetThisMessageMap();
	}

	internal unsafe static _bstr_t* BstrConstruct(_bstr_t* t, sbyte* s)
	{
		// Same layout and failure handling as the build step in BstrAssignAnsi: the cache is
		// empty, the reference count is 1, and a null block raises E_OUTOFMEMORY.
		_bstr_t.Data_t* ptr = (_bstr_t.Data_t*)@new(12u);
		bool flag = false;
		_bstr_t.Data_t* result;
		try
		{
			if (ptr != null)
			{
				*(int*)((byte*)ptr + 4) = 0;
				*(int*)((byte*)ptr + 8) = 1;
				*(char**)ptr = ConvertStringToBstr(s);
				result = ptr;
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 12u);
			}
		}
		*(_bstr_t.Data_t**)t = result;
		if (result == null)
		{
			_com_issue_error(-2147024882);
		}
		return t;
	}

	/// <summary>
	/// The caller supplies the 12-byte block. The ANSI cache starts empty and the count starts at 1
	/// before the BSTR is stored.
	/// </summary>
	internal unsafe static _bstr_t.Data_t* BstrDataConstruct(_bstr_t.Data_t* data, char* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		*(int*)((byte*)data + 4) = 0;
		*(int*)((byte*)data + 8) = 1;
		// Makes a copy only when asked to and the source is not null. Otherwise the BSTR is taken
		// over as it is, and this object then owns it.
		if (fCopy && bstr != null)
		{
			// The copy is made by byte length, so embedded nulls and odd byte counts are kept.
			char* ptr = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
			*(char**)data = ptr;
			// The null pointer is stored before the error is raised, so the block never holds a
			// stale BSTR.
			if (ptr == null)
			{
				_com_issue_error(-2147024882);
			}
		}
		else
		{
			*(char**)data = bstr;
		}
		return data;
	}

	/// <summary>
	/// Wraps an existing wide BSTR. When fCopy is false or bstr is null, the new data takes the
	/// pointer as it is, and the data block then owns it.
	/// </summary>
	internal unsafe static _bstr_t* BstrConstruct(_bstr_t* s, char* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
	{
		_bstr_t.Data_t* ptr = (_bstr_t.Data_t*)@new(12u);
		bool flag = false;
		_bstr_t.Data_t* ptr2;
		try
		{
			if (ptr != null)
			{
				// If the copy fails, BstrDataConstruct raises the error. The finally block then
				// frees the 12-byte block because flag is still false.
				ptr2 = BstrDataConstruct(ptr, bstr, fCopy);
			}
			else
			{
				ptr2 = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 12u);
			}
		}
		*(_bstr_t.Data_t**)s = ptr2;
		if (ptr2 == null)
		{
			_com_issue_error(-2147024882);
		}
		return s;
	}

	internal unsafe static void RegisterExitCleanup()
	{
		// Registers tr to run when the module exits.
		_atexit_m(&tr);
	}

	/// <summary>
	/// Takes one untyped pointer and returns a uint, the shape of a thread start routine;
	/// TheDlgRunRuleNow calls it directly on the current thread.
	/// </summary>
	internal unsafe static uint NotifyThreadProc(void* lParam)
	{
		ScanForToDoFiles((NotifyThreadProcArgs*)lParam);
		// Returns 1 when the flag at offset 56 is set after the scan, and 0 otherwise.
		int num = (*(int*)((byte*)lParam + 56) != 0) ? 1 : 0;
		return (uint)num;
	}

	/// <summary>
	/// Works as an exception filter, where a 0 result lets the search for a handler continue.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
	[SecurityCritical]
	internal static unsafe int TerminateFilter(_EXCEPTION_POINTERS* pExPtrs)
	{
		EHExceptionRecord* ptr = *(EHExceptionRecord**)pExPtrs;
		// Acts only on C++ exceptions, code 0xE06D7363. Others get 0 so the search for a handler
		// goes on.
		if (*(int*)ptr != -529697949)
		{
			return 0;
		}
		*(EHExceptionRecord**)__current_exception() = ptr;
		// The second field of the exception pointers is the context record, read here as a 32-bit
		// value.
		int num = *(int*)((byte*)pExPtrs + 4);
		*(int*)__current_exception_context() = num;
		// terminate does not return normally, so the return after it only completes the method's
		// signature.
		terminate();
		return 0;
	}

	/// <summary>
	/// Used by Cleanup when cleanup itself fails. The thrown exception keeps both the original
	/// failure and the cleanup failure.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Throws a load error that carries only a message.
	/// </summary>
	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}

	/// <summary>
	/// Throws a load error with the given inner cause. LanguageSupportInitialize uses this with the
	/// current root message.
	/// </summary>
	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// InitializeUninitializer registers DomainUnload through this method.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Copies the 16 bytes field by field: a 32-bit value at 0, two 16-bit values at 4 and 6, then
	/// the eight bytes at 8 to 15 in order.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Guid ToGuid(_GUID* guid)
	{
		Guid result = new Guid(*(uint*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
		return result;
	}

	/// <summary>
	/// The reason field is read without a lock, and any value other than 0 or 1 counts as safe.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Managed code may not run while the native DllMain reason is 0 or 1, which means detach
		// or attach is in progress.
		uint num = __scrt_native_dllmain_reason;
		switch (num)
		{
		default:
			return true;
		case 0u:
		case 1u:
			return false;
		}
	}

	/// <summary>
	/// Ignores the cookie and returns 0.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int DefaultDomainCallback(void* cookie)
	{
		// Keeps this callback doing nothing at runtime while still having a body.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsNativeStartup()
	{
		// Native startup is needed in two cases: when uc holds and lp is unset, or when ud holds,
		// lw is unset and native startup has not begun.
		return (uc() && !lp) || (ud() && !lw && __scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_native_startup_state___uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetNativeFlag()
	{
		return ln;
	}

	/// <summary>
	/// With initialized back at 0, DomainUnload skips its cleanup until the field is set again.
	/// </summary>
	internal static void ResetInitialized()
	{
		initialized = 0;
	}

	/// <summary>
	/// With uninitialized back at 0, the Interlocked.Exchange in DomainUnload can succeed once
	/// more.
	/// </summary>
	internal static void ResetUninitialized()
	{
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	/// <summary>
	/// default(Progress) clears the recorded progress for the per-app-domain stage; the three
	/// methods below do the same for their own stages.
	/// </summary>
	internal static void ResetInitProgressPerAppDomain()
	{
		initProgressPerAppDomain = default(CrtImplementationDetails.Progress);
	}

	internal static void ResetInitProgressPerProcess()
	{
		initProgressPerProcess = default(CrtImplementationDetails.Progress);
	}

	internal static void ResetInitProgressVtables()
	{
		initProgressVtables = default(CrtImplementationDetails.Progress);
	}

	internal static void ResetInitProgressNative()
	{
		initProgressNative = default(CrtImplementationDetails.Progress);
	}

	/// <summary>
	/// The message is set before the step runs, so any load error built from this root afterwards
	/// carries this text.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void InitializeDefaultDomain(CrtImplementationDetails.LanguageSupport* support)
	{
		SetGcRootMessage((StringRoot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		DefaultDomainInitialize();
	}

	/// <summary>
	/// Same pattern: the message is set first, then the registration it describes runs, so a
	/// failure here is reported with this text.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* support)
	{
		SetGcRootMessage((StringRoot*)support, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	/// <summary>
	/// Runs the native app-domain exit callbacks; both DomainUnload and Cleanup call this.
	/// </summary>
	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Ignores the cookie and always returns 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int ExitCallback(void* cookie)
	{
		// The exit callback runs before any flag is cleared.
		_exit_callback();
		lp = false;
		// _cexit runs only if lt was set. The startup state is then reset so a later load can
		// start native code again.
		if (lt)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_native_startup_state___uninitialized;
			lt = false;
		}
		lw = false;
		return 0;
	}

	/// <summary>
	/// An unload event handler. PrePrepareMethod has it prepared ahead of time so that it can run
	/// late in unload.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	[SecurityCritical]
	internal static void DomainUnload(object sender, EventArgs e)
	{
		// Exchange makes this run only once, even if unload is raised more than once or from more
		// than one thread. It runs only after initialization is complete.
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			// Process-wide cleanup (UninitializeDefaultDomain) runs only when the last user of the
			// shared count domainCount goes away. The app-domain callbacks always run.
			bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
			// The app-domain exit callbacks run before any process-wide teardown.
			RunAppExitCallback();
			if (lastDomain)
			{
				UninitializeDefaultDomain();
			}
		}
	}

	/// <summary>
	/// Called only after domainCount was incremented, so its decrement balances that increment.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void Cleanup(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
	{
		try
		{
			// The same decrement and callback as DomainUnload. Any failure here is wrapped
			// together with the original load error.
			bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (Exception innerException2)
		{
			// A cleanup failure is combined with the original load error and thrown in its place.
			ThrowNestedModuleLoadException(innerException, innerException2);
		}
		catch
		{
			// A catch without a type also takes exceptions that are not Exception objects, so null
			// is passed for the nested error.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// The GC handle has to exist before any message can be set on the root.
	/// </summary>
	[SecurityCritical]
	internal unsafe static CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* support)
	{
		AllocGcRoot((StringRoot*)support);
		return support;
	}

	/// <summary>
	/// Releases the handle. FreeGcRoot zeroes the slot, so the root cannot be used again without
	/// AllocGcRoot.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void LanguageSupportDestruct(CrtImplementationDetails.LanguageSupport* support)
	{
		FreeGcRoot((StringRoot*)support);
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void LanguageSupportInitialize(CrtImplementationDetails.LanguageSupport* support)
	{
		// flag becomes true only once domainCount has been incremented.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The first message. Later steps, such as InitializeDefaultDomain and
			// InitializeUninitializer, overwrite it with their own text.
			SetGcRootMessage((StringRoot*)support, "The C++ module failed to load.\n");
			// The increment sits in a finally block of a constrained region, so it cannot be cut
			// off by a thread abort after it starts. That keeps flag and domainCount in step.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref domainCount);
				flag = true;
			}
			// All remaining start-up work runs after the count is raised, so any failure in it
			// goes through Cleanup.
			LanguageSupportInitializeCore(support);
		}
		catch (Exception innerException)
		{
			// Cleanup runs only if the increment happened, so the count is never decremented
			// without a matching increment.
			if (flag)
			{
				Cleanup(support, innerException);
			}
			// The message thrown is the latest one set, which names the step that failed.
			ThrowModuleLoadException(GetGcRootMessage((StringRoot*)support), innerException);
		}
		catch
		{
			if (flag)
			{
				Cleanup(support, null);
			}
			ThrowModuleLoadException(GetGcRootMessage((StringRoot*)support), null);
		}
	}

	/// <summary>
	/// The root must have been set up by AllocGcRoot and not yet freed, or the handle rebuilt here
	/// is not valid.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetGcRootMessage(StringRoot* root)
	{
		// The handle is kept as a 32-bit int in the first field of the root.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		return (string)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static StringRoot* SetGcRootMessage(StringRoot* root, string message)
	{
		// Replaces the target string in place; the handle itself stays the same.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = message;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGcRoot(StringRoot* root)
	{
		// The slot is read once and then zeroed after Free, so a later read finds 0 instead of a
		// freed handle.
		IntPtr value = new IntPtr(*(int*)root);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)root = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static StringRoot* AllocGcRoot(StringRoot* root)
	{
		// A null handle is allocated now, and its target is filled in later by SetGcRootMessage.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// lockHandle holds a raw handle value, which is turned back into a GCHandle and returned
	/// boxed.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockHandle()
	{
		if (lockHandle != null)
		{
			IntPtr value = new IntPtr(lockHandle);
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		// Returns null, not an empty handle, when no lock has been created.
		return null;
	}

	/// <summary>
	/// Clears the stored handle before StoreLockObject saves the new object.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetLockObject(object value)
	{
		lockHandle = null;
		StoreLockObject(value);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockCreated()
	{
		return GetLockObject() != null;
	}

	/// <summary>
	/// Creates the lock object on first use; each later call only raises the count.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void IncrementLockRef()
	{
		if (!IsLockCreated())
		{
			SetLockObject(new object());
			// The count restarts at zero whenever the lock object is created again.
			lockRefCount = 0;
		}
		lockRefCount++;
	}

	/// <summary>
	/// Each call lowers the count by one. When the count reaches zero the lock object is destroyed,
	/// and the next IncrementLockRef creates a fresh one.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void DecrementLockRef()
	{
		lockRefCount--;
		// The lock object is dropped when the last reference is released.
		if (lockRefCount == 0)
		{
			DestroyLockObject();
		}
	}

	/// <summary>
	/// Blocks until the lock object is free; the object must already exist.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLockObject());
	}

	/// <summary>
	/// Must run on the thread that entered the lock, as Monitor.Exit requires.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		// These do nothing when no lock exists, and they report whether they entered or left the
		// lock.
		if (IsLockCreated())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// TryExitLock checks the same condition as TryEnterLock, so a pair of calls stays balanced
	/// while the lock object exists.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockCreated())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns false if the lock object could not be created. _initatexit_m then returns 0 and sets
	/// nothing up.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AcquireLock()
	{
		IncrementLockRef();
		return IsLockCreated();
	}

	/// <summary>
	/// Each ReleaseLock undoes one AcquireLock.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseLock()
	{
		DecrementLockRef();
	}

	/// <summary>
	/// Appends func to an exit list whose begin and end are stored encoded and whose slot count is
	/// kept in __pexit_list_size, growing the block when it is nearly full. Returns 0 when the
	/// callback was stored and -1 otherwise.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		// registered stays null unless the append completes, so an out-of-memory failure swallowed
		// below still gives -1.
		delegate*<void> registered = null;
		// A null callback is rejected with -1. If the lock is missing the result is also -1.
		if (func == null)
		{
			return -1;
		}
		if (TryEnterLock())
		{
			try
			{
				try
				{
					// The list ends are stored encoded and must be decoded before use and encoded
					// again after.
					delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
					delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
					// used is the number of bytes in use, and shifting right by 2 gives the entry
					// count. For example, 124 bytes is 31 entries.
					int used = (int)((byte*)end - (byte*)begin);
					// The list grows when it has one free slot or fewer (4-byte entries). For
					// example, with a size of 32 it grows once 31 entries are used.
					if (*__pexit_list_size - 1 < (uint)(used >> 2))
					{
						try
						{
							uint bytes = *__pexit_list_size * 4;
							// Growth is up to double the size, capped at 2048 bytes. For example,
							// 128 bytes become 256, which is 32 slots growing to 64.
							uint grow = bytes >= 2048 ? 2048u : bytes;
							// ReAllocHGlobal may move the block, so end is rebuilt from the saved
							// byte offset and begin from the new address.
							IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(bytes + grow)));
							end = (delegate*<void>*)((byte*)block.ToPointer() + used);
							begin = (delegate*<void>*)block.ToPointer();
							uint size = *__pexit_list_size;
							// The slot count grows by its old size, capped at 512, which matches
							// the byte growth since 2048 bytes is 512 four-byte slots. For 32
							// slots the new count is 64.
							uint extra = 512 >= size ? size : 512u;
							*__pexit_list_size = size + extra;
						}
						catch (OutOfMemoryException)
						{
							// If doubling runs out of memory, it falls back to adding 8 bytes. The
							// slot count still goes up by 4.
							IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size * 4 + 8)));
							// The block may move here too, so both pointers are rebuilt from the
							// new address.
							end = (delegate*<void>*)((byte*)block.ToPointer() + used);
							begin = (delegate*<void>*)block.ToPointer();
							*__pexit_list_size = *__pexit_list_size + 4;
						}
					}
					*end = func;
					// The new end is published only after the callback has been written into its
					// slot.
					end++;
					registered = func;
					*__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
					*__ponexitend_e = (delegate*<void>*)EncodePointer(end);
				}
				catch (OutOfMemoryException)
				{
				}
			}
			finally
			{
				// Runs on every path, so the monitor is released even when growth fails.
				TryExitLock();
			}
			if (registered != null)
			{
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Sets up the module exit list, where __exit_list_size counts slots, not bytes. Returns 0
	/// without allocating when the lock cannot be acquired.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (AcquireLock())
		{
			// 128 bytes holds 32 four-byte entries, which matches the size of 32. Begin and end
			// start out equal, so the list is empty.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			// Begin is encoded once and copied to end, so both decode to the same address and the
			// list starts empty.
			__onexitbegin_m = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		if (AcquireLock())
		{
			// The same 128-byte, 32-slot start as _initatexit_m, but for the app-domain list and
			// its own size field.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		// Returns 1 even if the lock could not be acquired, unlike _initatexit_m.
		return 1;
	}

	/// <summary>
	/// The module that defines ThisModule, so method tokens resolve against this assembly's own
	/// module.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		// The method token is treated as an int and resolved against this module.
		IntPtr intPtr = GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer();
		return (delegate*<void*>)intPtr.ToPointer();
	}

	/// <summary>
	/// The ThisCall convention passes the first argument as the object pointer, so dialog plays the
	/// role of this. The implementation is exported by the executable named in the attribute.
	/// </summary>
	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DialogBaseDestruct(MDialogBase* dialog);

	/// <summary>
	/// Appends ANSI text to an MFC string and returns that same string.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringAppend(ATL.CString* str, sbyte* text);

	/// <summary>
	/// EnableWnd passes 1 and DisableWnd passes 0 as the enable flag.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int EnableWindow(HWND__* hWnd, int bEnable);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DialogBaseDoModal(MDialogBase* dialog);

	/// <summary>
	/// Returns the string's internal character buffer, which stays valid only while the string is
	/// unchanged; TheDlgUpdateRuleText and TheDlgFillBrowser pass it straight on.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* StringGetString(ATL.CSimpleString* str);

	/// <summary>
	/// Returns the MFC wrapper for a child control; the rule helpers read the control's window
	/// handle at offset 32 of that wrapper.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CWnd* GetDlgItem(CWnd* wnd, int id);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WndSetWindowText(CWnd* wnd, sbyte* text);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringLoad(ATL.CString* str, uint id);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StringDestruct(ATL.CString* str);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringConstruct(ATL.CString* str);

	/// <summary>
	/// No DllImport: the attributes mark this as implemented in native code inside this module.
	/// BstrDataFree uses the one-argument form, while this overload also takes a size.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteArray(void* block, uint size);

	/// <summary>
	/// The one-argument delete; the helpers here use the sized form instead.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* block);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe MDialogBase* DialogBaseConstruct(MDialogBase* dialog, uint templateId, CWnd* parent);

	/// <summary>
	/// The sized delete, used with the 12-byte string data blocks and the 60-byte rule argument
	/// blocks.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* block, uint size);

	/// <summary>
	/// U1 marshals the native one-byte bool, so only one byte of the return is read.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool StringIsEmpty(ATL.CSimpleString* str);

	/// <summary>
	/// Takes the show commands used by HideWnd and RestoreWnd.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ShowWindow(HWND__* hWnd, int nCmdShow);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WndOnDestroy(CWnd* wnd);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DestroyIcon(HICON__* hIcon);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WndDestroyWindow(CWnd* wnd);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int GetSystemMetrics(int nIndex);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MenuTrackPopupMenu(CMenu* menu, uint flags, int x, int y, CWnd* wnd, tagRECT* rect);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int EnableMenuItem(HMENU__* hMenu, uint uIDEnableItem, uint uEnable);

	/// <summary>
	/// Returns nonzero when the window is visible; HideWnd and RestoreWnd branch on this result.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int IsWindowVisible(HWND__* hWnd);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int SetMenuDefaultItem(HMENU__* hMenu, uint uItem, uint fByPosition);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int GetCursorPos(tagPOINT* lpPoint);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CMenu* MenuFromHandle(HMENU__* hMenu);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HMENU__* GetSubMenu(HMENU__* hMenu, int nPos);

	/// <summary>
	/// Attaches an existing menu handle to the wrapper; MenuLoad passes the handle it got from
	/// LoadMenuW.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MenuAttach(CMenu* menu, HMENU__* hMenu);

	/// <summary>
	/// The name parameter takes either a string or an integer resource ID cast to a pointer, and
	/// MenuLoad uses the integer form.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HMENU__* LoadMenuW(HINSTANCE__* hInst, char* lpMenuName);

	/// <summary>
	/// Finds the module that holds a resource of the given name and type; MenuLoad passes small
	/// integers cast to pointers for both.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HINSTANCE__* AfxFindResourceHandle(sbyte* lpszName, sbyte* lpszType);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MenuDestroy(CMenu* menu);

	/// <summary>
	/// RestoreWnd calls this on every path.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int SetForegroundWindow(HWND__* hWnd);

	/// <summary>
	/// The ANSI tray notification call; its data structure is passed by pointer.
	/// </summary>
	[DllImport("SHELL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int Shell_NotifyIconA(uint dwMessage, _NOTIFYICONDATAA* lpData);

	/// <summary>
	/// Copies at most iMaxLength characters including the terminating null, so the result ends with
	/// a null whenever iMaxLength is positive.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* lstrcpynA(sbyte* lpString1, sbyte* lpString2, int iMaxLength);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* AfxRegisterWndClass(uint nClassStyle, HICON__* hCursor, HBRUSH__* hbrBackground, HICON__* hIcon);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WndCreateEx(CWnd* wnd, uint exStyle, sbyte* className, sbyte* windowName, uint style, int x, int y, int width, int height, HWND__* parent, HMENU__* menu, void* param);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_MODULE_STATE* AfxGetModuleState();

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LoadImageA(HINSTANCE__* hInst, sbyte* lpszResourceName, uint uType, int cxDesired, int cyDesired, uint fuLoad);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WndDestruct(CWnd* wnd);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CWnd* WndConstruct(CWnd* wnd);

	/// <summary>
	/// One of several StringAssign overloads. C# picks among them by the type of the second
	/// argument: ANSI text, another string or a single character.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringAssign(ATL.CString* str, sbyte* text);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HookRule* HookRuleConstruct(HookRule* rule);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void HookRuleDestruct(HookRule* rule);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StringSetString(ATL.CSimpleString* str, sbyte* text);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HWND__* FindWindowA(sbyte* lpClassName, sbyte* lpWindowName);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WinAppInitInstance(CWinApp* app);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AppGlobalInit();

	[DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void CoUninitialize();

	/// <summary>
	/// ANSI message formatting, where arguments points to an array of string pointers.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint FormatMessageA(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, sbyte* lpBuffer, uint nSize, sbyte** arguments);

	/// <summary>
	/// LocalAlloc and LocalFree form a pair: a block from one is released through the other.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LocalAlloc(uint uFlags, uint uBytes);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int AfxMessageBox(sbyte* lpszText, uint nType, uint nIDHelp);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LocalFree(void* hMem);

	/// <summary>
	/// These runtime exception helpers work on native exception records and on the storage that
	/// holds a caught C++ exception object.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* storage, int rethrow);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* storage);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void PtrArrayDestruct(CPtrArray* array);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StdioFileDestruct(CStdioFile* file);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BrowserDestruct(CM_Browser* browser);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DialogBaseOnInitDialog(MDialogBase* dialog);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int AfxMessageBox(uint nIDPrompt, uint nType, uint nIDHelp);

	/// <summary>
	/// Implemented in native code in this module. BstrGetAnsi caches its result at offset 4 of a
	/// data block, and BstrDataFree frees that result with DeleteArray.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* ConvertBstrToString(char* bstr);

	/// <summary>
	/// Builds a BSTR from ANSI text; the construction helpers store its result at offset 0 of a new
	/// data block.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* ConvertStringToBstr(sbyte* text);

	/// <summary>
	/// The ANSI send-message call behind every list box and animation helper here. It returns only
	/// after the window has processed the message.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int SendMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int HookRuleLoad(HookRule* rule, sbyte* key);

	/// <summary>
	/// Returns a pointer into str at the first match, or null when there is no match.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* strstr(sbyte* str, sbyte* strSearch);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WinAppExitInstance(CWinApp* app);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WinAppSetRegistryKey(CWinApp* app, sbyte* key);

	/// <summary>
	/// CoInitialize and CoUninitialize work per thread and must be balanced on the same thread.
	/// </summary>
	[DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CoInitialize(void* pvReserved);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int SsmLoadLibrary(void* param);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AppGlobalSetup();

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReadAppDirectory(ATL.CString* path);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* GetAppDataDirectory(ATL.CString* path);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CWinApp* WinAppConstruct(CWinApp* app, sbyte* appName);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringConstruct(ATL.CString* str, sbyte* text);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void AppendPath(ATL.CString* path, ATL.CString* part);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* GetKnownFolderPath(ATL.CString* path, PathUtility.KnownFolder folder);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WinAppDestruct(CWinApp* app);

	/// <summary>
	/// Counts bytes up to the terminating null, not characters.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint strlen(sbyte* _Str);

	/// <summary>
	/// BstrDataFree uses this to free the BSTR at offset 0 of a data block.
	/// </summary>
	[DllImport("OLEAUT32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SysFreeString(char* bstrString);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteArray(void* block);

	/// <summary>
	/// An imported allocator that returns raw memory. The string helpers check the result for null
	/// and raise E_OUTOFMEMORY themselves.
	/// </summary>
	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint size);

	/// <summary>
	/// Raises a COM error for the given HRESULT; the helpers here call it with E_POINTER and
	/// E_OUTOFMEMORY.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _com_issue_error(int hr);

	/// <summary>
	/// Same as _com_issue_error, but it also takes the interface and the interface ID the error
	/// came from.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _com_issue_errorex(int hr, IUnknown* unknown, _GUID* riid);

	/// <summary>
	/// The default dialog message filter that TheDlgPreTranslateMessage falls back to for keys it
	/// does not handle.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DialogPreTranslateMessage(CDialog* dialog, tagMSG* msg);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringLeft(ATL.CString* str, ATL.CString* result, int count);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringRight(ATL.CString* str, ATL.CString* result, int count);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringFindChar(ATL.CString* str, sbyte ch);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.IAtlStringMgr* StringGetManager(ATL.CString* str);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringConstruct(ATL.CString* str, ATL.IAtlStringMgr* manager);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StringConcatenate(ATL.CSimpleString* result, sbyte* first, int firstLength, sbyte* second, int secondLength);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AfxThrowInvalidArgException();

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WndGetDlgCtrlID(CWnd* wnd);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StdioFileWriteString(CStdioFile* file, sbyte* text);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AfxTryCleanup();

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AFX_EXCEPTION_LINK* ExceptionLinkConstruct(AFX_EXCEPTION_LINK* link);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StdioFileOpen(CStdioFile* file, sbyte* fileName, uint openFlags, CFileException* error);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CException* ExceptionConstruct(CException* exception);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool FileExists(ATL.CString* path);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringAssign(ATL.CString* str, ATL.CString* other);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringGetLength(ATL.CSimpleString* str);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CSyncObject* SyncObjectConstruct(CSyncObject* syncObject, sbyte* name);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SyncObjectDestruct(CSyncObject* syncObject);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* section);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section);

	/// <summary>
	/// CriticalSectionInit calls this with a spin count of 0; a zero result means failure and sends
	/// the method on to GetLastError.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* section, uint dwSpinCount);

	/// <summary>
	/// Returns the calling thread's last error code, which CriticalSectionInit turns into an
	/// HRESULT.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetLastError();

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AfxThrowMemoryException();

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void AfxThrowOleException(int hr);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CStdioFile* StdioFileConstruct(CStdioFile* file);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringCompare(ATL.CString* str, sbyte* text);

	/// <summary>
	/// The second argument picks the direction of the transfer; TheDlgUpdateControls passes 0.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WndUpdateData(CWnd* wnd, int saveAndValidate);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DispatchMessageA(tagMSG* lpMsg);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int TranslateMessage(tagMSG* lpMsg);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int PeekMessageA(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StringReleaseBuffer(ATL.CSimpleString* str, int newLength);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* ReadAppString(ATL.CString* pValue, sbyte* pSubKey, sbyte* pEntry, sbyte* pDefault);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* HookRuleGetText(HookRule* rule, ATL.CString* result);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WriteAppString(sbyte* pSubKey, sbyte* pEntry, sbyte* pValue);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _itoa_s(int _Value, sbyte* _Buf, uint _SizeInBytes, int _Radix);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BrowserSetText(CM_Browser* browser, int index, sbyte* text);

	/// <summary>
	/// BeginDeferWindowPos, DeferWindowPos and EndDeferWindowPos are used as a group. Each
	/// DeferWindowPos call returns the handle to pass to the next one, and EndDeferWindowPos
	/// applies all the moves at once.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int EndDeferWindowPos(void* hWinPosInfo);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* DeferWindowPos(void* hWinPosInfo, HWND__* hWnd, HWND__* hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WndIsIconic(CWnd* wnd);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* BeginDeferWindowPos(int nNumWindows);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int IsRectEmpty(tagRECT* lprc);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DialogBaseOnSize(MDialogBase* dialog, uint type, int cx, int cy);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WndScreenToClient(CWnd* wnd, tagRECT* rect);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int GetWindowRect(HWND__* hWnd, tagRECT* lpRect);

	/// <summary>
	/// A null rectangle means the whole client area, which is how the list helpers call it; the
	/// third argument asks for the background to be erased.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int InvalidateRect(HWND__* hWnd, tagRECT* lpRect, int bErase);

	/// <summary>
	/// Enables or disables an MFC window; TheDlgUpdateButtons passes the selection flag.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WndEnable(CWnd* wnd, int enable);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ShowErrorMessage(int MsgNo, sbyte* MsgToDisplay, uint Type);

	/// <summary>
	/// TheDlgPreTranslateMessage calls this with 0 when Delete is pressed and nothing is selected.
	/// </summary>
	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int MessageBeep(uint uType);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DialogOnOK(CDialog* dialog);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DrawIcon(HDC__* hDC, int X, int Y, HICON__* hIcon);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int GetClientRect(HWND__* hWnd, tagRECT* lpRect);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void PaintDCDestruct(CPaintDC* dc);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CPaintDC* PaintDCConstruct(CPaintDC* dc, CWnd* wnd);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int IsIconic(HWND__* hWnd);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BrowserClear(CM_Browser* browser);

	/// <summary>
	/// Waits on a handle for at most the given number of milliseconds.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint WaitForSingleObject(void* hHandle, uint dwMilliseconds);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int KillTimer(HWND__* hWnd, uint idTimer);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void PtrArraySetSize(CPtrArray* array, int newSize, int growBy);

	/// <summary>
	/// Stores element at index and grows the array when index is past the end; TheDlgQueueRule
	/// passes the current count in order to append.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void PtrArraySetAtGrow(CPtrArray* array, int index, void* element);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int PostMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BrowserInsertItem(CM_Browser* browser, int index, int image, void* data);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BrowserInsertColumn(CM_Browser* browser, uint id, int width, sbyte* title);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BrowserSetHeader(CM_Browser* browser, uint id, sbyte* text);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DialogEndDialog(CDialog* dialog, int result);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int AppendMenuA(HMENU__* hMenu, uint uFlags, uint uIDNewItem, sbyte* lpNewItem);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HMENU__* GetSystemMenu(HWND__* hWnd, int bRevert);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int BrowserGetSelection(CM_Browser* browser);

	/// <summary>
	/// Removes count pointers starting at index, without freeing what they point to.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void PtrArrayRemoveAt(CPtrArray* array, int index, int count);

	[DllImport("USER32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HICON__* LoadIconW(HINSTANCE__* hInst, char* lpIconName);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CPtrArray* PtrArrayConstruct(CPtrArray* array);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CM_Browser* BrowserConstruct(CM_Browser* browser, uint templateId, CWnd* parent);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DialogDestruct(CDialog* dialog);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* StringGetBuffer(ATL.CSimpleString* str, int minLength);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DialogOnCancel(CDialog* dialog);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint WndGetDlgItemInt(CWnd* wnd, int id);

	/// <summary>
	/// Checks access to a path in the given mode; returns 0 when access is allowed and -1
	/// otherwise.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _access(sbyte* path, int mode);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WndGetDlgItemText(CWnd* wnd, int id, ATL.CString* text);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WndSetDlgItemInt(CWnd* wnd, int id, uint value);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WndSetDlgItemText(CWnd* wnd, int id, sbyte* text);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WriteAppInt(sbyte* pSubKey, sbyte* pEntry, int value);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ReadAppInt(sbyte* pSubKey, sbyte* pEntry, int nDefault);

	/// <summary>
	/// Writes the temporary folder path into the buffer and returns its length, or the size needed
	/// when the buffer is too small.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetTempPathA(uint nBufferLength, sbyte* lpBuffer);

	/// <summary>
	/// Gives direct write access to the string's buffer; the string must be released with
	/// StringReleaseBuffer after writing.
	/// </summary>
	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* StringGetBufferSetLength(ATL.CSimpleString* str, int length);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringMid(ATL.CString* str, ATL.CString* result, int first);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringTrim(ATL.CString* str);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringMakeUpper(ATL.CString* str);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int StringFind(ATL.CString* str, sbyte* text, int start);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringAssign(ATL.CString* str, sbyte ch);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringConstruct(ATL.CString* str, sbyte ch, int repeat);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte StringGetAt(ATL.CSimpleString* str, int index);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ShowProSheet(Mandate* mandate, HookRule* rule, CWnd* parent);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ShowDefSheet(Mandate* mandate, CWnd* parent);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MandateInitialize(Mandate* mandate);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MandateLogin(Mandate* mandate, int id, sbyte* user, sbyte* password, HWND__* owner);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void MandateDestruct(Mandate* mandate);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe Mandate* MandateConstruct(Mandate* mandate, int id);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ProcessRequest(sbyte* name, int first, int second, HWND__* owner, sbyte* text, [MarshalAs(UnmanagedType.U1)] bool flag);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool EnsureDirectory(ATL.CString* path);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringConstruct(ATL.CString* str, ATL.CString* other);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringAppend(ATL.CString* str, sbyte ch);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CheckFile(sbyte* path);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringMid(ATL.CString* str, ATL.CString* result, int first, int count);

	[DllImport("OLEAUT32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int OleRun(IUnknown* pUnknown);

	/// <summary>
	/// Creates a COM object from a class ID and an interface ID and writes the interface pointer to
	/// ppv.
	/// </summary>
	[DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CoCreateInstance(_GUID* rclsid, IUnknown* pUnkOuter, uint dwClsContext, _GUID* riid, void** ppv);

	/// <summary>
	/// Turns a wide program ID into a class ID.
	/// </summary>
	[DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CLSIDFromProgID(char* lpszProgID, _GUID* pclsid);

	[DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CLSIDFromString(char* lpsz, _GUID* pclsid);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void free(void* block);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* malloc(uint size);

	/// <summary>
	/// Converts text from the given code page to UTF-16.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int MultiByteToWideChar(uint CodePage, uint dwFlags, sbyte* lpMultiByteStr, int cbMultiByte, char* lpWideCharStr, int cchWideChar);

	/// <summary>
	/// Allocates a BSTR of a given byte length. BstrDataConstruct uses it with SysStringByteLen to
	/// copy a BSTR byte for byte.
	/// </summary>
	[DllImport("OLEAUT32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* SysAllocStringByteLen(sbyte* psz, uint len);

	[DllImport("OLEAUT32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint SysStringByteLen(char* bstr);

	/// <summary>
	/// Native construction and teardown for the module's ATL COM module object.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CAtlComModule* AtlComModuleConstruct(ATL.CAtlComModule* module);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void AtlComModuleDestruct(ATL.CAtlComModule* module);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void AtlComModuleTerm(ATL.CAtlComModule* module);

	/// <summary>
	/// Fills _Size bytes with the low byte of _Val.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memset(void* _Dst, int _Val, uint _Size);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ATL.CString* StringAppend(ATL.CString* str, ATL.CSimpleString* other);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FileRemove(sbyte* fileName, ATL.CAtlTransactionManager* transactionManager);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StdioFileClose(CStdioFile* file);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void StdioFileWrite(CStdioFile* file, void* buffer, uint count);

	[DllImport("mfc140.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint StdioFileRead(CStdioFile* file, void* buffer, uint count);

	/// <summary>
	/// Makes a temporary file name from a folder and a prefix; when uUnique is 0 it also creates
	/// the file.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetTempFileNameA(sbyte* lpPathName, sbyte* lpPrefixString, uint uUnique, sbyte* lpTempFileName);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint dwMilliseconds);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FindClose(void* hFindFile);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FindNextFileA(void* hFindFile, _WIN32_FIND_DATAA* lpFindFileData);

	[DllImport("ImportAgent.exe", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int DoImport(ATL.CString* first, ATL.CString* second, ATL.CString* third, ATL.CString* fourth, ATL.CString* fifth, int option, HWND__* owner, int flags, ATL.CString* result);

	/// <summary>
	/// FindFirstFileA opens a search handle, FindNextFileA steps through the matches, and FindClose
	/// has to release the handle.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* FindFirstFileA(sbyte* lpFileName, _WIN32_FIND_DATAA* lpFindFileData);

	/// <summary>
	/// A logging call from a wrapper library that takes a source, a message and a level.
	/// </summary>
	[DllImport("DravaLio_Wrapper.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void WriteLog(ATL.CString* source, ATL.CString* message, DravaLio_Wrapper.LogLevel level);

	/// <summary>
	/// A runtime filter used while frames unwind during a native exception.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* pExPtrs);

	/// <summary>
	/// These four thread-safe static initialization helpers are implemented in native code in this
	/// module.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_wait_v2();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_notify();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_unlock();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_lock();

	/// <summary>
	/// TerminateFilter writes the exception record and the context into the slots these return
	/// before it calls terminate.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** __current_exception_context();

	/// <summary>
	/// TerminateFilter calls this after recording the exception.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** __current_exception();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// Runs C runtime exit processing; ExitCallback calls it only under a condition.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	/// <summary>
	/// Sets up the stack security cookie in native code.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();
}
