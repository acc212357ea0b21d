using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Utility;

namespace Belvara.Business.Extension
{
	/// <summary>
	/// Maps a booking origin to its sub-ledger tables and type; only Debi and Kredi have a
	/// sub-ledger.
	/// </summary>
	public static class BuchungsUrsprungExtension
	{
		/// <summary>
		/// Origins other than Debi and Kredi yield DbTableType.None rather than throwing, so
		/// callers must check for None.
		/// </summary>
		public static DbTableType OPTableType (this BuchungsUrsprung buchungsUrsprung)
		{
			switch (buchungsUrsprung)
			{
				case BuchungsUrsprung.Debi:
					return DbTableType.OffeneDebiPosten;

				case BuchungsUrsprung.Kredi:
					return DbTableType.OffeneKrediPosten;

				default:
					return DbTableType.None;
			}
		}

		/// <summary>
		/// As with OPTableType, any other origin returns DbTableType.None.
		/// </summary>
		public static DbTableType PKTableType (this BuchungsUrsprung buchungsUrsprung)
		{
			switch (buchungsUrsprung)
			{
				case BuchungsUrsprung.Debi:
					return DbTableType.PersonenkontoDebitor;
				
				case BuchungsUrsprung.Kredi:
					return DbTableType.PersonenkontoKreditor;

				default:
					return DbTableType.None;
			}
		}
		
		public static NebenbuecherTyp ToNebenbuecherTyp (this BuchungsUrsprung buchungsUrsprung)
		{
			switch (buchungsUrsprung)
			{
				case BuchungsUrsprung.Debi:
					return NebenbuecherTyp.Debi;

				case BuchungsUrsprung.Kredi:
					return NebenbuecherTyp.Kredi;

				// Any origin without a sub-ledger is rejected through ThrowUnhandledEnumValue; the
				// return after it only satisfies the compiler.
				default:
					ExceptionUtility.ThrowUnhandledEnumValue (buchungsUrsprung, typeof (BuchungsUrsprungExtension));
					return NebenbuecherTyp.Debi;
			}
		}

		public static BuchungsUrsprung ToBuchungsUrsprung (this NebenbuecherTyp nebenbuecherTyp)
		{
			switch (nebenbuecherTyp)
			{
				case NebenbuecherTyp.Debi:
					return BuchungsUrsprung.Debi;

				case NebenbuecherTyp.Kredi:
					return BuchungsUrsprung.Kredi;

				// The return after the throw helper only satisfies the compiler.
				default:
					ExceptionUtility.ThrowUnhandledEnumValue(nebenbuecherTyp, typeof(BuchungsUrsprungExtension));
					return BuchungsUrsprung.Debi;
			}
		}
	}
}
