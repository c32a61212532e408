/*
 * Application exception whose default message is the Texte.Status text stored under this class
 * name, taken as is without format arguments. The parameterless constructor passes a null inner
 * exception.
 */
using System;

namespace EvtaVel.Datenlogger.Daten
{
	internal class SitzungBehandelnAbbrechenAusnahme : ApplicationException
	{
		public SitzungBehandelnAbbrechenAusnahme() : this((Exception) null) { }
		public SitzungBehandelnAbbrechenAusnahme(Exception innerException) : this(GetMessage(), innerException) { }
		public SitzungBehandelnAbbrechenAusnahme(string message) : this(message, null) { }
		public SitzungBehandelnAbbrechenAusnahme(string message, Exception innerException) : base(message, innerException) { }
		private static string GetMessage()
		{
			return Texte.Status.GetString(typeof(SitzungBehandelnAbbrechenAusnahme).Name);
		}
	}
}
