/*
 * Wraps a DateTime and converts implicitly to and from it, so either type can be used where the
 * other is expected.
 */
using System;

namespace EvtaVel.Datenlogger.Daten
{
	#region Klasse: Datum
	public class Datum
	{
		private DateTime datetime;

		public static implicit operator Datum(DateTime datetime)
		{
			return new Datum(datetime);
		}
		public static implicit operator DateTime(Datum datum)
		{
			return datum.datetime;
		}

		public Datum(DateTime datetime)
		{
			this.datetime = datetime;
		}
	}
	#endregion
}
