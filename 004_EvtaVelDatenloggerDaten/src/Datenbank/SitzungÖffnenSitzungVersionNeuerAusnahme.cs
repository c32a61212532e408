/*
 * Exception for a session file whose version is higher than the one held by the target Attribute
 * table, carrying a localized message with the reader's position.
 */
using System;
using System.Xml;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class SitzungÖffnenSitzungVersionNeuerAusnahme : SitzungÖffnenAttributAusnahme
	{
		public SitzungÖffnenSitzungVersionNeuerAusnahme(XmlTextReader reader) : this(reader, (Exception) null) { }
		public SitzungÖffnenSitzungVersionNeuerAusnahme(XmlTextReader reader, Exception innerException) : this(reader, GetMessage(reader), innerException) { }
		public SitzungÖffnenSitzungVersionNeuerAusnahme(XmlTextReader reader, string message) : this(reader, message, null) { }
		public SitzungÖffnenSitzungVersionNeuerAusnahme(XmlTextReader reader, string message, Exception innerException) : base(reader, message, innerException) { }
		/// <summary>
		/// Attribute.Öffnen throws this after MoveToElement, so the line, position and name are
		/// those of the element carrying the version attribute.
		/// </summary>
		private static string GetMessage(XmlTextReader reader)
		{
			return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenSitzungVersionNeuerAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name);
		}
	}
}
