using Belvara.Components.DatumZeit;
using System;

namespace Belvara.Components
{
    /// <summary>
    /// Shared default, null and limit values of the domain objects and their validation rules.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>ID of the standard bank connection that every personal account has.</summary>
        public const string DefaultBankverbindungID = "STANDARD";
        public const string NullBuchungsmethodeID = "";
        public const long InvalidRecordID = -1;
        public const int NullRevision = 0;
        public const int NullRevisionInfoID = 0;
        public const int NullMwstFixierNummer = 0;
        public const string LockableObjectId_Separator = "|";

        public const int MinimumPkID = 1;
        public const int MaximumPkID = 999999999;
        public const int MinimumLengthBankId = 0;
        public const int MaximumLengthBankId = 10;
        public const int MinimumLengthBuchungsmethodeID = 1;
        public const int MaximumLengthBuchungsmethodeID = 13;

        /// <summary>Lowest and highest date a stored date may hold (the range of SQL Server's datetime).</summary>
        public static readonly DateTime MinimumValueDateTime = new DateTime(1753, 1, 1);
        public static readonly DateTime MaximumValueDateTime = new DateTime(9999, 12, 31, 23, 59, 59);
        public static readonly DateTime MinimumDateTime = MinimumValueDateTime;
        public static readonly DateTime NullDateTime = MinimumValueDateTime;

        /// <summary>A range that covers no day: it starts and ends on NullDateTime.</summary>
        public static readonly DateRange NullDateRange = new DateRange(NullDateTime, NullDateTime);
    }
}
