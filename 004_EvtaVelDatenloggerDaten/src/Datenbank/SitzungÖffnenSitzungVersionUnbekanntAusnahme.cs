/*
 * Exception for a version attribute whose text System.Version cannot parse; Attribute.Öffnen
 * passes the parse error along as the inner exception.
 */
using System;
using System.Xml;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class SitzungÖffnenSitzungVersionUnbekanntAusnahme : SitzungÖffnenAttributAusnahme
	{
		public SitzungÖffnenSitzungVersionUnbekanntAusnahme(XmlTextReader reader) : this(reader, (Exception) null) { }
		public SitzungÖffnenSitzungVersionUnbekanntAusnahme(XmlTextReader reader, Exception innerException) : this(reader, GetMessage(reader), innerException) { }
		public SitzungÖffnenSitzungVersionUnbekanntAusnahme(XmlTextReader reader, string message) : this(reader, message, null) { }
		public SitzungÖffnenSitzungVersionUnbekanntAusnahme(XmlTextReader reader, string message, Exception innerException) : base(reader, message, innerException) { }
		/// <summary>
		/// Built while the reader is still on the version attribute, so reader.Name gives the
		/// attribute's name, and the line and position are the attribute's own.
		/// </summary>
		private static string GetMessage(XmlTextReader reader)
		{
			return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenSitzungVersionUnbekanntAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name);
		}
	}
}
