using System;
using System.Data;
using System.Windows.Forms;
using EvtaVel.Datenlogger.Daten.Datenbank;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Behandelt eine DatenloggerSitzung.
	/// </summary>
	internal abstract class SitzungBehandeln
	{
		private readonly Sitzung sitzung;
		private ReportDialog report;
		private FortschrittDialog fortschritt;
		/// <summary>
		/// -1 in either counter means "not known yet"; Beschreibung reads them to choose which
		/// progress text to show.
		/// </summary>
		private long indexzeile, anzahlzeilen;

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="sitzung">Die Sitzung, die behandelt werden soll.</param>
		public SitzungBehandeln( Sitzung sitzung )
		{
			this.sitzung = sitzung;
		}

		/// <summary>
		/// Ruft die <see cref="Datenlogger.Sitzung">Sitzung</see> ab.
		/// </summary>
		public Sitzung Sitzung
		{
			get
			{
				return sitzung;
			}
		}

		/// <summary>
		/// Ruft den <see cref="ReportDialog">ReportDialog</see> ab.
		/// </summary>
		protected ReportDialog Report
		{
			get
			{
				return report;
			}
		}

		/// <summary>
		/// Ruft den <see cref="FortschrittDialog">FortschrittDialog</see> ab.
		/// </summary>
		protected FortschrittDialog Fortschritt
		{
			get
			{
				return fortschritt;
			}
		}

		/// <summary>
		/// Ruft die Titel des <see cref="ReportDialog">ReportDialogs</see> ab.
		/// </summary>
		protected virtual string Titel
		{
			get
			{
				return Texte.Status.GetString( typeof( SitzungBehandeln ).Name );
			}
		}

		/// <summary>
		/// Ruft die Meldung des <see cref="ReportDialog">ReportDialogs</see> ab.
		/// </summary>
		protected virtual string Meldung
		{
			get
			{
				return Titel;
			}
		}

		/// <summary>
		/// Ruft den Abbruchwert ab.
		/// </summary>
		protected virtual bool Abbruch
		{
			get
			{
				// Cancellation is only possible while a progress dialog is attached; without one
				// this is always false.
				return Fortschritt != null && Fortschritt.Resultat == FortschrittDialogResultat.Abbruch;
			}
		}

		/// <summary>
		/// Ruft den Index ab oder legt ihn fest, der im <see cref="FortschrittDialog">FortschrittDialog</see> dargestellt wird.
		/// </summary>
		protected long IndexZeile
		{
			get
			{
				return indexzeile;
			}
			set
			{
				indexzeile = value;
			}
		}

		/// <summary>
		/// Ruft die Zeilen ab oder legt sie fest, die im <see cref="FortschrittDialog">FortschrittDialog</see> dargestellt werden.
		/// </summary>
		protected long AnzahlZeilen
		{
			get
			{
				return anzahlzeilen;
			}
			set
			{
				anzahlzeilen = value;
			}
		}

		/// <summary>
		/// Setzt Dateiinhalt zurück.
		/// </summary>
		public virtual void Reset()
		{
			// A fresh report per run keeps messages from earlier runs out of the one handed to the
			// database.
			report = new ReportDialog();
			fortschritt = null;
			IndexZeile = -1;
			AnzahlZeilen = -1;
		}

		/// <summary>
		/// Startet die Behandlung ohne Fortschritt.
		/// </summary>
		/// <returns><see langword="true"/>, wenn die Behandlung erfolgreich abgeschlossen wurde.</returns>
		/// <exception cref="SitzungBehandelnAusnahme">Bei der Behandlung ist eine Ausnahme aufgetreten.</exception>
		public bool Start()
		{
			// Runs synchronously on the calling thread; any failure becomes a
			// SitzungBehandelnAusnahme that carries the report.
			Reset();
			try
			{
				Funktion();
				BehandlungFertig();
			}
			catch ( Exception ex )
			{
				BehandlungAusnahme();
				// The report is stored in the database by BehandlungAusnahme before the wrapped
				// exception leaves.
				throw GetAusnahme( ex );
			}
			return true;
		}

		/// <summary>
		/// Startet die Behandlung in einem eigenen Thread und zeigt dabei ein <see cref="FortschrittDialog">FortschrittDialog</see>.
		/// </summary>
		/// <param name="owner">Das <see cref="IWin32Window">IWin32Window</see>, das dem <see cref="FortschrittDialog">FortschrittDialog</see> gehören soll.</param>
		/// <returns><see langword="true"/>, wenn die Behandlung erfolgreich abgeschlossen wurde.</returns>
		/// <exception cref="SitzungBehandelnAusnahme">Bei der Behandlung ist eine Ausnahme aufgetreten.</exception>
		public bool Start( IWin32Window owner )
		{
			Reset();
			fortschritt = new FortschrittDialog();
			Fortschritt.Titel = Titel;
			Fortschritt.Funktion = new FortschrittFunktion( Funktion );
			Fortschritt.Beschreibung = new FortschrittBeschreibung( Beschreibung );
			Fortschritt.Abbrechen = new FortschrittAbbrechen( Abbrechen );
			// ShowDialog blocks until the dialog has run Funktion and set Resultat.
			Fortschritt.ShowDialog( owner );
			switch ( Fortschritt.Resultat )
			{
				case FortschrittDialogResultat.Fertig:
					BehandlungFertig();
					return true;
				case FortschrittDialogResultat.Abbruch:
					BehandlungAbbruch();
					return false;
				// Any result other than finished or cancelled is treated as a failure, using the
				// exception the dialog recorded.
				default:
					BehandlungAusnahme();
					throw GetAusnahme( Fortschritt.Ausnahme );
			}
		}

		/// <summary>
		/// Behandelt die Datenbank in einem eigenen Thread und zeigt dabei den angegebenen <see cref="FortschrittDialog">FortschrittDialog</see>.
		/// </summary>
		/// <param name="fortschritt">Der <see cref="FortschrittDialog">FortschrittDialog</see>, in dem der Fortschritt dargestellt wird.</param>
		/// <returns><see langword="true"/>, wenn der Prozess abgeschlossen wurde, <see langword="false"/>, wenn er abgebrochen wurde.</returns>
		public bool Start( FortschrittDialog fortschritt )
		{
			Reset();

			string titel = null;
			FortschrittBeschreibung beschreibung = null;
			FortschrittAbbrechen abbrechen = null;

			// A null dialog is allowed; the run then works like Start() without progress.
			this.fortschritt = fortschritt;
			try
			{
				if ( Fortschritt != null )
				{
					// The caller's title and callbacks are saved so they can be restored on both
					// the success path and the exception path.
					titel = Fortschritt.Titel;
					beschreibung = Fortschritt.Beschreibung;
					abbrechen = Fortschritt.Abbrechen;
					Fortschritt.Titel = Titel;
					Fortschritt.Beschreibung = new FortschrittBeschreibung( Beschreibung );
					Fortschritt.Abbrechen = new FortschrittAbbrechen( Abbrechen );
				}

				Funktion();

				if ( Fortschritt != null )
				{
					Fortschritt.Titel = titel;
					Fortschritt.Beschreibung = beschreibung;
					Fortschritt.Abbrechen = abbrechen;
				}

				if ( Abbruch )
				{
					BehandlungAbbruch();
					// After a cancel, the caller's own cancel handler runs if it had one;
					// otherwise the current message loop is ended.
					if ( abbrechen != null )
						abbrechen();
					else
						Application.ExitThread();
					return false;
				}
				else
				{
					BehandlungFertig();
					return true;
				}
			}
			catch ( Exception ex )
			{
				if ( Fortschritt != null )
				{
					Fortschritt.Titel = titel;
					Fortschritt.Beschreibung = beschreibung;
					Fortschritt.Abbrechen = abbrechen;
				}
				BehandlungAusnahme();
				throw GetAusnahme( ex );
			}
		}

		private void Funktion()
		{
			try
			{
				// The opening message goes into the report first, so that even an early failure
				// leaves context.
				Report.AddMeldung( Meldung );
				Behandeln();
			}
			catch ( Exception ex )
			{
				// Closes the file before the exception is passed on, so a failed run leaves no
				// handle open.
				Schließen();
				throw ex;
			}
		}

		/// <summary>
		/// Behandelt die Sitzung.
		/// </summary>
		protected virtual void Behandeln()
		{
		}

		/// <summary>
		/// Schließt den Dateizugriff.
		/// </summary>
		protected virtual void Schließen()
		{
		}

		/// <summary>
		/// Wird aufgerufen, wenn der Befehl erfolgreich ausgeführt wurde.
		/// </summary>
		protected virtual void BehandlungFertig()
		{
			// The database receives the report both after success and after failure.
			Sitzung.Datenbank.Report = Report;
		}

		/// <summary>
		/// Wird aufgerufen, wenn der Befehl abgebrochen wurde.
		/// </summary>
		protected virtual void BehandlungAbbruch()
		{
		}

		/// <summary>
		/// Wird aufgerufen, wenn bei dem Befehl eine Ausnahme aufgetreten ist.
		/// </summary>
		protected virtual void BehandlungAusnahme()
		{
			Sitzung.Datenbank.Report = Report;
		}

		/// <summary>
		/// Wird aufgerufen, wenn die Beschreibung des <see cref="FortschrittDialog">FortschrittDialogs</see> abgerufen wird.
		/// </summary>
		/// <returns>Die neue Beschreibung.</returns>
		protected virtual string Beschreibung()
		{
			string ergebnis = "";

			// A negative index means the work has not started yet, so a preparation text is shown
			// instead of line numbers.
			if ( IndexZeile < 0 )
				ergebnis = Texte.Status.GetString( "SitzungBehandeln.Vorbehandlung" );
			else
				ergebnis = String.Format( AnzahlZeilen < 0 ? Texte.Status.GetString( "SitzungBehandeln.Zeile" ) : Texte.Status.GetString( "SitzungBehandeln.ZeileVon" ), IndexZeile.ToString(), AnzahlZeilen.ToString() );

			return ergebnis;
		}

		/// <summary>
		/// Wird aufgerufen, wenn der Abbruch-Knopf im <see cref="FortschrittDialog">FortschrittDialog</see> gedrückt wurde.
		/// </summary>
		protected virtual void Abbrechen()
		{
		}

		/// <summary>
		/// Prüft die Variable auf Abbruch.
		/// </summary>
		/// <exception cref="SitzungBehandelnAbbrechenAusnahme">Als Abbruch-Wert wurde <see langword="true"/> angegeben.</exception>
		protected virtual void CheckAbbruch()
		{
			if ( Abbruch )
			{
				Exception ausnahme = new SitzungBehandelnAbbrechenAusnahme();
				// The cancellation is recorded in the report before the throw, so it appears among
				// the run's messages.
				Report.AddMeldung( ausnahme.Message );
				throw ausnahme;
			}
		}

		/// <summary>
		/// Konvertiert die <see cref="SitzungBehandeln">SitzungBehandeln</see>-Ausnahme in eine benutzerfreundliche Ausnahme.
		/// </summary>
		/// <returns>Die benutzerfreundliche Ausnahme.</returns>
		protected virtual SitzungBehandelnAusnahme GetAusnahme()
		{
			return new SitzungBehandelnAusnahme( Report );
		}

		/// <summary>
		/// Konvertiert die <see cref="SitzungBehandeln">SitzungBehandeln</see>-Ausnahme in eine benutzerfreundliche Ausnahme.
		/// </summary>
		/// <param name="innerException">Die zu konvertierende Ausnahme.</param>
		/// <returns>Die benutzerfreundliche Ausnahme.</returns>
		protected virtual SitzungBehandelnAusnahme GetAusnahme( Exception innerException )
		{
			return new SitzungBehandelnAusnahme( Report, innerException );
		}
	}
}
