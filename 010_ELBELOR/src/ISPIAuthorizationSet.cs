namespace ELBELOR
{
    /// <summary>
    /// Set of authorizations handed out by ISPIAuthorizationManager.GetAuthorizations; only the
    /// type is used.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("5D0C2E71-3B8A-4F4E-9C61-2A7F0B9E4D13")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPIAuthorizationSet
    {
    }
}
