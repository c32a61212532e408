/*
 * File exception whose default message is the Texte.Status template named after this class, with
 * the file name as {0}; the name is also handed on to the base exception.
 */
using System;

namespace EvtaVel.Datenlogger.Daten
{
	internal class SitzungBehandelnDateiDateiZugriffVerweigertAusnahme : SitzungBehandelnDateiDateiAusnahme
	{
		public SitzungBehandelnDateiDateiZugriffVerweigertAusnahme(string name) : this(name, (Exception) null) { }
		public SitzungBehandelnDateiDateiZugriffVerweigertAusnahme(string name, Exception innerException) : this(name, GetMessage(name), innerException) { }
		public SitzungBehandelnDateiDateiZugriffVerweigertAusnahme(string name, string message) : this(name, message, null) { }
		public SitzungBehandelnDateiDateiZugriffVerweigertAusnahme(string name, string message, Exception innerException) : base(name, message, innerException) { }
		/// <summary>
		/// Static because it runs inside the constructor chain, before the instance exists; it
		/// depends only on the name passed in.
		/// </summary>
		private static string GetMessage(string name)
		{
			return string.Format(Texte.Status.GetString(typeof(SitzungBehandelnDateiDateiZugriffVerweigertAusnahme).Name), name);
		}
	}
}
