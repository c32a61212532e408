/*
 * Exception for a session element that has no version attribute, carrying a localized message with
 * the reader's line, column and node name.
 */
using System;
using System.Xml;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class SitzungÖffnenSitzungVersionFehltAusnahme : SitzungÖffnenAttributAusnahme
	{
		public SitzungÖffnenSitzungVersionFehltAusnahme(XmlTextReader reader) : this(reader, (Exception) null) { }
		public SitzungÖffnenSitzungVersionFehltAusnahme(XmlTextReader reader, Exception innerException) : this(reader, GetMessage(reader), innerException) { }
		public SitzungÖffnenSitzungVersionFehltAusnahme(XmlTextReader reader, string message) : this(reader, message, null) { }
		public SitzungÖffnenSitzungVersionFehltAusnahme(XmlTextReader reader, string message, Exception innerException) : base(reader, message, innerException) { }
		/// <summary>
		/// Fills the Texte.Status template named after this class with line number as {0}, line
		/// position as {1} and reader.Name as {2}. A failed MoveToAttribute leaves the reader on
		/// the element, so the element's name appears.
		/// </summary>
		private static string GetMessage(XmlTextReader reader)
		{
			return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenSitzungVersionFehltAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name);
		}
	}
}
