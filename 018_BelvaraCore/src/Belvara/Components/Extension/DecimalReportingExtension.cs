namespace Belvara.Components.Extension
{
    public static class DecimalReportingExtension
    {
        /// <summary>value * multiplier / divisor, computed in that order so the share is exact; 0 for a divisor of 0.</summary>
        public static decimal MulDiv(this decimal value, decimal multiplier, decimal divisor)
        {
            return divisor == 0 ? 0m : value * multiplier / divisor;
        }
    }
}
