/*
 * Declares static fields of Module1 that carry shared state as raw pointers, counters, flags and
 * Progress values. Each field is marked FixedAddressValueType, so the runtime keeps it at one
 * fixed address and unmanaged pointers taken to it stay valid.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;

internal partial class Module1
{
	/// <summary>
	/// Points at slots of type delegate*&lt;void&gt;, each an unmanaged function pointer that takes
	/// no arguments and returns nothing.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal static unsafe void *lockHandle;

	[FixedAddressValueType]
	internal static int lockRefCount;

	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress initProgressVtables;

	[FixedAddressValueType]
	internal static int uninitialized;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress initProgressNative;

	[FixedAddressValueType]
	internal static int initialized;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress initProgressPerProcess;

	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress initProgressPerAppDomain;
}
