using global::System.Reflection;

[assembly: AssemblyCopyright("© 2024 Cytarel Schweiz AG")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("2024.0.3.10425")]

namespace cytarel.elm.transmitter.gui.views.Properties {
    using global::System;

    /// <summary>
    /// Holds only constants; the private constructor below stops anyone from creating an instance.
    /// </summary>
    internal class Assembly {
        public const Int32 Major = 2024;
        public const Int32 Minor = 0;
        public const Int32 ServicePack = 3;
        public const Int32 Hotfix = 0;
        public const Int32 Build = 10425;

        /// <summary>
        /// The four parts of this string match Major, Minor, ServicePack and Build; Hotfix does not
        /// appear in it.
        /// </summary>
        public const String Version = "2024.0.3.10425";
        public const String Copyright = "© 2024 Cytarel Schweiz AG";
        public const String Trademark = "";
        public const String Title = "Cytarel Elm Transmitter Gui Views";
        public const Int32 StartYear = 2023;
        public const String Guid = "3EDD7850-F1CB-4BC5-97A4-50FC44301E15";
        public const String Description = "Cytarel.elm.transmitter.gui.views.Code";
        public const String Culture = "";
        public const Boolean ComVisible = false;
        public const String FileName = "cytarel.elm.transmitter.gui.views";

        private Assembly() {
        }
    }
}
