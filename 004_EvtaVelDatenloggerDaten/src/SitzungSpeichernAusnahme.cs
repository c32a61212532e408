using System;
using System.Data;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Die Ausnahme, die bei einem Speichern-Fehler ausgelöst wird.
	/// </summary>
	public class SitzungSpeichernAusnahme: SitzungBehandelnAusnahme
	{
		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		public SitzungSpeichernAusnahme( ReportDialog report ) : this( report, (Exception)null )
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		/// <param name="innerException">Die ursprüngliche Ausnahme.</param>
		public SitzungSpeichernAusnahme( ReportDialog report, Exception innerException ) : this( report, GetMessage(), innerException )
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		/// <param name="message">Meldung, die angibt, warum eine Ausnahme aufgetreten ist.</param>
		public SitzungSpeichernAusnahme( ReportDialog report, String message ) : this( report, message, null )
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		/// <param name="message">Meldung, die angibt, warum eine Ausnahme aufgetreten ist.</param>
		/// <param name="innerException">Die ursprüngliche Ausnahme.</param>
		public SitzungSpeichernAusnahme( ReportDialog report, String message, Exception innerException ) : base( report, message, innerException )
		{
		}

		/// <summary>
		/// Resource key is this type's name, so the text differs from the base exception's text.
		/// </summary>
		private static string GetMessage()
		{
			return Texte.Status.GetString( typeof( SitzungSpeichernAusnahme ).Name );
		}
	}
}
