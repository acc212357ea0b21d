namespace Torrovel.Privolia.Foundation
{
    public static class Constants
    {
        /// <summary>
        /// Limit of a licensed feature that has no upper bound.
        /// </summary>
        public const int LicenseFeatureNoLimit = -1;
    }
}
