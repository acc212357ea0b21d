/*
 * Maps a booking origin to its open-item and personal-account tables, and converts between
 * BuchungsUrsprung and NebenbuecherTyp in both directions. Only Debitorenbuchhaltung and
 * Kreditorenbuchhaltung are mapped. The table lookups return Unbekannt for any other value, while
 * the type conversions pass such values to ThrowUnhandledEnumValue.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Utility;

namespace Belvara.Business.Extension
{
	public static class BuchungsUrsprungExtension
	{
		/// <summary>
		/// Origins other than Debi and Kredi yield DbTableType.Unbekannt rather than throwing, so
		/// callers must check for Unbekannt.
		/// </summary>
		public static DbTableType OPTableType (this BuchungsUrsprung buchungsUrsprung)
		{
			switch (buchungsUrsprung)
			{
				case BuchungsUrsprung.Debitorenbuchhaltung:
					return DbTableType.OffenerPostenDebitor;

				case BuchungsUrsprung.Kreditorenbuchhaltung:
					return DbTableType.OffenerPostenKreditor;

				default:
					return DbTableType.Unbekannt;
			}
		}

		/// <summary>
		/// As with OPTableType, any other origin returns DbTableType.Unbekannt.
		/// </summary>
		public static DbTableType PKTableType (this BuchungsUrsprung buchungsUrsprung)
		{
			switch (buchungsUrsprung)
			{
				case BuchungsUrsprung.Debitorenbuchhaltung:
					return DbTableType.PersonenkontoDebitor;
				
				case BuchungsUrsprung.Kreditorenbuchhaltung:
					return DbTableType.PersonenkontoKreditor;

				default:
					return DbTableType.Unbekannt;
			}
		}
		
		/// <summary>
		/// ToNebenbuecherTyp and ToBuchungsUrsprung are inverses for the two mapped values:
		/// Kreditorenbuchhaltung becomes Kreditoren, and Kreditoren converts back to
		/// Kreditorenbuchhaltung.
		/// </summary>
		public static NebenbuecherTyp ToNebenbuecherTyp (this BuchungsUrsprung buchungsUrsprung)
		{
			switch (buchungsUrsprung)
			{
				case BuchungsUrsprung.Debitorenbuchhaltung:
					return NebenbuecherTyp.Debitoren;

				case BuchungsUrsprung.Kreditorenbuchhaltung:
					return NebenbuecherTyp.Kreditoren;

				default:
					// The return after the helper call only gives this path the value C# requires;
					// it is not a real mapping for the origin.
					ExceptionUtility.ThrowUnhandledEnumValue (buchungsUrsprung, typeof (BuchungsUrsprungExtension));
					return NebenbuecherTyp.Debitoren;
			}
		}

		public static BuchungsUrsprung ToBuchungsUrsprung (this NebenbuecherTyp nebenbuecherTyp)
		{
			switch (nebenbuecherTyp)
			{
				case NebenbuecherTyp.Debitoren:
					return BuchungsUrsprung.Debitorenbuchhaltung;

				case NebenbuecherTyp.Kreditoren:
					return BuchungsUrsprung.Kreditorenbuchhaltung;

				default:
					// Same pattern here: any NebenbuecherTyp besides the two handled ones goes to
					// the helper instead of a silent default.
					ExceptionUtility.ThrowUnhandledEnumValue(nebenbuecherTyp, typeof(BuchungsUrsprungExtension));
					return BuchungsUrsprung.Debitorenbuchhaltung;
			}
		}
	}
}
