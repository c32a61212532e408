/*
 * File exception whose default message is the Texte.Status template named after this class, with
 * the file name filled in as {0}; the name is also passed to the base exception.
 */
using System;

namespace EvtaVel.Datenlogger.Daten
{
	internal class SitzungBehandelnDateiDateiNichtGefundenAusnahme : SitzungBehandelnDateiDateiAusnahme
	{
		public SitzungBehandelnDateiDateiNichtGefundenAusnahme(string name) : this(name, (Exception) null) { }
		public SitzungBehandelnDateiDateiNichtGefundenAusnahme(string name, Exception innerException) : this(name, GetMessage(name), innerException) { }
		public SitzungBehandelnDateiDateiNichtGefundenAusnahme(string name, string message) : this(name, message, null) { }
		public SitzungBehandelnDateiDateiNichtGefundenAusnahme(string name, string message, Exception innerException) : base(name, message, innerException) { }
		/// <summary>
		/// Called inside the constructor chain before the base constructor runs, so it has to stay
		/// static and may use only its argument.
		/// </summary>
		private static string GetMessage(string name)
		{
			return string.Format(Texte.Status.GetString(typeof(SitzungBehandelnDateiDateiNichtGefundenAusnahme).Name), name);
		}
	}
}
