/*
 * Declares the root COM interface of the security layer: it exposes a state value, Initialize, and
 * the five sub-managers for properties, splash screen, licence, authentication and authorization.
 * The property, splash screen, licence and authorization manager interfaces each have their own
 * SecurityManager property leading back to a security manager, so callers can move between the
 * objects in either direction. The sub-manager properties are getter-only, so callers cannot
 * replace those objects through this interface.
 */
namespace ELBELOR
{
    /// <summary>
    /// TypeIdentifier with no arguments makes the GUID the key for type equivalence with other
    /// embedded copies of this interface.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("560E086D-708C-445F-AB6D-D6507179B8CB")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPISecurityManager
    {
        /// <summary>
        /// Read-only; the state moves up through the steps of MELRADEXSecurityManagerState.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(1)]
        MELRADEXSecurityManagerState State
        {
            // Only a getter exists, so the state can change only through calls on the COM object
            // such as Initialize.
            [global::System.Runtime.InteropServices.DispId(1)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }

        /// <summary>
        /// Call this first; before it the state is MELRADEXSecurityManagerStateUninitialized (0).
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(2)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Initialize();
        [global::System.Runtime.InteropServices.DispId(3)]
        ISPIPropertyManager PropertyManager
        {
            [global::System.Runtime.InteropServices.DispId(3)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }
        [global::System.Runtime.InteropServices.DispId(4)]
        ISPISplashScreenManager SplashScreenManager
        {
            [global::System.Runtime.InteropServices.DispId(4)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }
        [global::System.Runtime.InteropServices.DispId(5)]
        ISPILicenceManager LicenceManager
        {
            [global::System.Runtime.InteropServices.DispId(5)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }
        /// <summary>
        /// Like the other four manager properties, this returns a COM interface pointer wrapped in
        /// a runtime callable wrapper.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(6)]
        ISPIAuthenticationManager AuthenticationManager
        {
            [global::System.Runtime.InteropServices.DispId(6)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }
        /// <summary>
        /// DispIds 3 to 7 number the five manager properties in declaration order, after State (1)
        /// and Initialize (2).
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(7)]
        ISPIAuthorizationManager AuthorizationManager
        {
            [global::System.Runtime.InteropServices.DispId(7)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }
    }
}
