namespace one200
{
    using System;

    internal class product
    {
        public const string Company = "Cytarel Schweiz AG";
        public const string Product = "Cytarel ONE 200";
        public const string ProductVersion = "2024.0.3.10425";
        public const string SpecialBuild = "";
        public const Int32 VersionMsi = 26;

        public const string ProductWithoutCompany = "ONE 200";
        public const string ProductWithoutCompanyWithoutProductline = "ONE";
        public const string WebSite = "https://www.cytarel.example";
        public const string Copyright = "© Cytarel Schweiz AG";

        private product()
        {
        }
    }
}
