/*
 * Compares doubles and decimals within a tolerance, defaulting to 1E-08 and 0.00001.
 */
using System;

namespace cytarel.elm.transmitter.gui.views.common
{
	public static class Numbers
	{
		public static bool IsNear( this double value, double compare ) {
			return IsNear( value, compare, 1E-08 );
		}

		public static bool IsNear( this double value, double compare, double precision ) {
			return Math.Abs( value - compare ) <= precision;
		}

		public static bool IsNear( this decimal value, decimal compare ) {
			return IsNear( value, compare, 0.00001M );
		}

		/// <summary>
		/// The bound is inclusive: 2.00001M against 2M differs by exactly 0.00001 and counts as
		/// near; 2.00002M does not.
		/// </summary>
		public static bool IsNear( this decimal value, decimal compare, decimal precision ) {
			return Math.Abs( value - compare ) <= precision;
		}
	}
}
