/*
 * Declares the main COM entry point of the security layer: showing a splash, logging a user in
 * against a mandate path, checking rights and licences, and linking user names to external
 * identities. No InterfaceType is given, so it is laid out as a dual interface. The order of the
 * members here therefore fixes the vtable slots and must match the COM definition. The first
 * member sits at slot 7, after the three IUnknown slots and the four IDispatch slots. Strings
 * cross as BSTR and enums as their integer values, and the ref and out parameters carry results
 * back alongside each return value.
 */
namespace ELBELOR
{
    /// <summary>
    /// Unlike the other COM interfaces in this set, this one has no TypeIdentifier, so copies in
    /// other assemblies are not matched to it by GUID. The GUID is still what QueryInterface asks
    /// the COM object for.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("98B84862-AF89-4009-9C9F-388F5118B184")]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPISecurity
    {
        /// <summary>
        /// Licence and splash modes go across as integers; see MELRADEXLicenceMode and MELRADEXSplashMode for
        /// the values.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(1)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXSplash([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string versionString, [global::System.Runtime.InteropServices.In] MELRADEXLicenceMode licenceMode, [global::System.Runtime.InteropServices.In] MELRADEXSplashMode SplashMode);
        /// <summary>
        /// Returns a BSTR result string; applicationType takes MELRADEXApplication values such as 1000,
        /// 2000 or 3000.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(2)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string MELRADEXLogin([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string mandatePath, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string UserName, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string password, [global::System.Runtime.InteropServices.In] MELRADEXApplication applicationType, [global::System.Runtime.InteropServices.In] bool savePassword);
        /// <summary>
        /// It takes a function identifier as a BSTR and answers with a bool, the same parameter
        /// shape as ISPIAuthorizationManager.IsAuthorized.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(3)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXHasRights([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string functionID);
        /// <summary>
        /// licenseType and product are both In/Out by reference: the caller's values go in, and the
        /// COM side's values are copied back over them when the call returns. This happens
        /// alongside the bool result and the products string passed in.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(4)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXIsProduct([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Out] ref MELRADEXLicense licenseType, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string products, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Out] ref short product);
        /// <summary>
        /// The three integer indexes are passed by value, and one BSTR comes back, converted to a
        /// managed string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(5)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string MELRADEXGetInfo([global::System.Runtime.InteropServices.In] int idx1, [global::System.Runtime.InteropServices.In] int idx2, [global::System.Runtime.InteropServices.In] int idx3);
        /// <summary>
        /// It takes and returns nothing, so a failure shows up only as a COMException raised from
        /// an error HRESULT.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(6)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ForceLicRelease();
        /// <summary>
        /// productCode is a 16-bit short, the same width as the product value passed by reference
        /// to MELRADEXIsProduct.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(7)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXLicenseExists([global::System.Runtime.InteropServices.In] short productCode);
        [global::System.Runtime.InteropServices.DispId(8)]
        string MELRADEXAuthorizationUserName
        {
            [global::System.Runtime.InteropServices.DispId(8)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            // Setting this sends a new user name string to the COM object; reading it returns
            // whatever string the COM object currently holds.
            [global::System.Runtime.InteropServices.DispId(8)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
        /// <summary>
        /// It answers only with a bool for a given user name; to get the linked identity itself,
        /// use MELRADEXGetExternalIdentityForUserName.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(9)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXIsUserNameLinkedWithExternalIdentity([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string UserName);
        /// <summary>
        /// The identity string and its type come back through out parameters as well as the bool.
        /// The COM side allocates the out BSTR, and the runtime frees it after copying it into a
        /// managed string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(10)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXGetExternalIdentityForUserName([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string UserName, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string externalIdentity, out MELRADEXExternalIdentityType externalIdentityType);
        /// <summary>
        /// This is the reverse lookup of MELRADEXGetExternalIdentityForUserName: it takes an
        /// identity string and returns the user name through an out BSTR, with a bool result.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(11)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXGetUserNameForExternalIdentity([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string externalIdentity, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string UserName);
        /// <summary>
        /// Takes no arguments and acts on the user who is already authenticated, so it comes after
        /// MELRADEXLogin.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(12)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXLinkAuthenticatedUserWithExternalIdentity();
        /// <summary>
        /// Like the link call, it takes no arguments, so the user it applies to is state kept on
        /// the COM object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(13)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool MELRADEXUnlinkAuthenticatedUserFromExternalIdentity();
        /// <summary>
        /// Nothing is returned directly; all identities come back together in one out string, and
        /// this interface does not describe that string's layout.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(14)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MELRADEXGetAllUserExternalIdentities([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string externalIdentities);
        /// <summary>
        /// It takes only the identity string and returns a bool. No identity type is passed here,
        /// unlike the out pair in MELRADEXGetExternalIdentityForUserName.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(15)]
        bool MELRADEXSaveExternalIdentity([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string externalIdentity);
        /// <summary>
        /// It takes no arguments, so its bool result or a COMException are the only signals it
        /// gives back.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispId(16)]
        bool MELRADEXDeleteExternalIdentity();
        /// <summary>
        /// This read-write path string is exchanged as a BSTR. As the last member, it occupies the
        /// final vtable slots, with the getter before the setter.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(17)]
        string MELRADEXSecurityConfigPath
        {
            [global::System.Runtime.InteropServices.DispId(17)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [global::System.Runtime.InteropServices.DispId(17)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
    }
}
