/*
 * Exception for a session file whose version is lower than the one held by the target Attribute
 * table, carrying a localized message with the reader's position.
 */
using System;
using System.Xml;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class SitzungÖffnenSitzungVersionÄlterAusnahme : SitzungÖffnenAttributAusnahme
	{
		public SitzungÖffnenSitzungVersionÄlterAusnahme(XmlTextReader reader) : this(reader, (Exception) null) { }
		public SitzungÖffnenSitzungVersionÄlterAusnahme(XmlTextReader reader, Exception innerException) : this(reader, GetMessage(reader), innerException) { }
		public SitzungÖffnenSitzungVersionÄlterAusnahme(XmlTextReader reader, string message) : this(reader, message, null) { }
		public SitzungÖffnenSitzungVersionÄlterAusnahme(XmlTextReader reader, string message, Exception innerException) : base(reader, message, innerException) { }
		/// <summary>
		/// The Texte.Status template under this class name receives the element's line, position
		/// and name, since Attribute.Öffnen throws this after moving back to the element.
		/// </summary>
		private static string GetMessage(XmlTextReader reader)
		{
			return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenSitzungVersionÄlterAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name);
		}
	}
}
