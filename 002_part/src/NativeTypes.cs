// Opaque declarations of the native types that the managed half of this mixed-mode program uses:
// the MFC, ATL, CRT, COM and Win32 structures and the program's own native classes. Their layout
// lives in the native half, which is not in this repository; the managed code only passes pointers
// to them and reads fields at fixed byte offsets (a 32-bit layout), so they are declared empty.
using System;
using System.Collections.Generic;

// Win32 and COM
internal struct HWND__ { }
internal struct HMENU__ { }
internal struct HICON__ { }
internal struct HINSTANCE__ { }
internal struct HBRUSH__ { }
internal struct HDC__ { }
internal struct tagRECT { }
internal struct tagPOINT { }
internal struct tagMSG { }
internal struct _GUID { }
internal struct IUnknown { }
internal struct IDispatch { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct _WIN32_FIND_DATAA { }
internal struct _NOTIFYICONDATAA { }
internal struct _EXCEPTION_POINTERS { }
internal struct EHExceptionRecord { }
internal struct _com_error { }
internal struct _bstr_t
{
	internal struct Data_t { }
}

// MFC
internal struct CObject { }
internal struct CWnd { }
internal struct CDialog { }
internal struct CWinApp { }
internal struct CMenu { }
internal struct CListBox { }
internal struct CAnimateCtrl { }
internal struct CPaintDC { }
internal struct CRect { }
internal struct CFile { }
internal struct CStdioFile { }
internal struct CFileException { }
internal struct CPtrArray { }
internal struct CSyncObject { }
internal struct CCriticalSection { }
internal struct CException { }
internal struct CDumpContext { }
internal struct CDataExchange { }
internal struct CArchive { }
internal struct AFX_MSGMAP { }
internal struct AFX_MODULE_STATE { }
internal struct AFX_EXCEPTION_LINK { }

// The program's own native classes
internal struct CTheApp { }
internal struct CTheDlg { }
internal struct CAboutDlg { }
internal struct MCommander { }
internal struct MDialogBase { }
internal struct MLogDlg { }
internal struct MOptionsDlg { }
internal struct MRuleDlg { }
internal struct CM_Browser { }
internal struct HookRule { }
internal struct NotifyThreadProcArgs { }
internal struct Mandate { }
// The COM smart pointers (_com_ptr_t) of IDalMandate and ISPISecurity, as #import names them
internal struct IDalMandatePtr { }
internal struct ISPISecurityPtr { }
// gcroot<System::String^>: the GCHandle of a string, kept as a 32-bit int
internal struct StringRoot { }

namespace ATL
{
	internal struct CString { }
	internal struct CSimpleString { }
	internal struct IAtlStringMgr { }
	internal struct CAtlComModule { }
	internal struct CAtlTransactionManager { }
}

namespace ELBELOR
{
	internal struct ISPISecurity { }
}

namespace Belvara_Components
{
	internal struct IDalMandate { }
}

namespace DravaLio_Wrapper
{
	internal enum LogLevel { }
}

namespace PathUtility
{
	internal enum KnownFolder { }
}

// <CrtImplementationDetails> (without the angle brackets, which C# does not take), the managed
// start-up support that the C++ compiler puts into every mixed-mode image: the members this code
// calls.
namespace CrtImplementationDetails
{
	internal enum Progress { }

	internal struct LanguageSupport { }

	internal class ThisModule { }

	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message) { }

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
	}

	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException { get; }
	}

	// Runs the registered handlers, the last one first, when the domain unloads or the process exits.
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

		private ModuleUninitializer()
		{
			AppDomain.CurrentDomain.DomainUnload += Uninitialize;
			AppDomain.CurrentDomain.ProcessExit += Uninitialize;
		}

		internal void AddHandler(EventHandler handler)
		{
			lock (handlers)
			{
				handlers.Push(handler);
			}
		}

		private void Uninitialize(object sender, EventArgs e)
		{
			lock (handlers)
			{
				while (handlers.Count > 0)
				{
					handlers.Pop()(sender, e);
				}
			}
		}
	}
}
