/*
 * Packs a decimal number into 32 bits: a signed 16-bit mantissa in the high half and a signed
 * power of ten in bits 8–15. Doubles are normalized into this form, and the explicit cast
 * multiplies it back out.
 */
using System;

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Gleitkommazahl.
	/// </summary>
	internal class GFloat
	{
		private short mantisse;
		private sbyte exponent;

		internal GFloat(uint ui)
		{
			this.mantisse = (short)( ui >> 16 );
			// Shifting the low half as a signed short, then truncating to sbyte, keeps bits 8–15
			// as a signed exponent.
			this.exponent = (sbyte)( (short)ui >> 8 );
		}

		private GFloat( double d )
		{
			mantisse = 0;
			exponent = 0;

			// Scales by ten until the magnitude lies between 1638 and 16383, so 2.5 becomes
			// mantissa 2500 with exponent -3. Zero leaves both fields zero.
			while ( d != 0 )
			{
				if ( Math.Abs( d ) < 0x666 )
				{
					d *= 1e1;
					exponent--;
				}
				else if ( Math.Abs( d ) > 0x3fff )
				{
					d /= 1e1;
					exponent++;
				}
				else
				{
					mantisse = (short)d;
					break;
				}
			}
		}

		internal uint Standard
		{
			get
			{
				// The low byte is always zero here.
				return (uint)( ( mantisse << 16 ) & 0xFFFF0000 | (ushort)( ( exponent << 8 ) & 0x0000FF00 ) );
			}
		}

		public static implicit operator GFloat( double d )
		{
			return new GFloat( d );
		}

		public static explicit operator double( GFloat gf )
		{
			double d = gf.mantisse;
			double ex = 1;

			for ( sbyte i = 0; i < Math.Abs( gf.exponent ); i++ )
				ex *= 1e1;

			// Mantissa 2500 with exponent -3 gives 2500 / 1000 = 2.5.
			d = gf.exponent >= 0 ? d * ex : d / ex;

			return d;
		}
	}
}
