using System;
using System.Data;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Die Ausnahme, die bei einem Behandeln-Fehler ausgelöst wird.
	/// </summary>
	public class SitzungBehandelnAusnahme: ApplicationException
	{
		/// <summary>
		/// The report travels with the exception so the caller can show what happened during the
		/// run.
		/// </summary>
		private readonly ReportDialog report;

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		public SitzungBehandelnAusnahme( ReportDialog report ) : this( report, (Exception)null )
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		/// <param name="innerException">Die ursprüngliche Ausnahme.</param>
		public SitzungBehandelnAusnahme( ReportDialog report, Exception innerException ) : this( report, GetMessage(), innerException )
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		/// <param name="message">Meldung, die angibt, warum eine Ausnahme aufgetreten ist.</param>
		public SitzungBehandelnAusnahme( ReportDialog report, String message ) : this( report, message, null )
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="report">Die <see cref="ReportDialog">ReportDialog</see>-Mitteilung.</param>
		/// <param name="message">Meldung, die angibt, warum eine Ausnahme aufgetreten ist.</param>
		/// <param name="innerException">Die ursprüngliche Ausnahme.</param>
		public SitzungBehandelnAusnahme( ReportDialog report, String message, Exception innerException ) : base( message, innerException )
		{
			this.report = report;
		}

		/// <summary>
		/// Ruft die <see cref="ReportDialog">ReportDialog</see>-Mitteilung ab.
		/// </summary>
		public ReportDialog Report
		{
			get
			{
				return report;
			}
		}

		/// <summary>
		/// Resource key is the type name.
		/// </summary>
		private static string GetMessage()
		{
			return Texte.Status.GetString( typeof( SitzungBehandelnAusnahme ).Name );
		}
	}
}
