#region Imports

using System;
using System.IO;
using System.Windows.Forms;

#endregion

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Öffnet und speichert eine Datenbank.
	/// </summary>
	internal abstract class SitzungBehandelnDatei: SitzungBehandeln
	{
		private readonly FileInfo datei;
		private FileStream stream = null;

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="sitzung">Die Sitzung, die behandelt werden soll.</param>
		/// <param name="dateiname">Der Name der Datei.</param>
		public SitzungBehandelnDatei( Sitzung sitzung, string dateiname ): base( sitzung )
		{
			// FileInfo does not touch the disk here; whether the file exists is checked only in
			// DateiZugriff.
			datei = new FileInfo( dateiname );
		}

		/// <summary>
		/// Ruft die Meldung des <see cref="TeleUtilities.Windows.Forms.ReportDialog">ReportDialogs</see> ab.
		/// </summary>
		protected override string Meldung
		{
			get
			{
				// The report line holds the title and the full path on two lines.
				return String.Format( "{0}\r\n{1}", Titel, Datei.FullName );
			}
		}

		/// <summary>
		/// Ruft die Datenbanktitel der Anzahl von Zeilen ab.
		/// </summary>
		public string AnzahlZeilenDatenbankText
		{
			get
			{
                // Fixed attribute name for the total line count written on the root element; the
                // XML depends on it.
                return "lines";
			}
		}

		/// <summary>
		/// Ruft die Datei ab.
		/// </summary>
		protected FileInfo Datei
		{
			get
			{
				return datei;
			}
		}

		/// <summary>
		/// Ruft den Datenstrom ab.
		/// </summary>
		protected FileStream Stream
		{
			get
			{
				return stream;
			}
		}

		/// <summary>
		/// Ruft ab, ob die Datei vorhanden sein muss.
		/// </summary>
		protected virtual bool MussVorhandenSein
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Ruft den <see cref="System.IO.FileMode">FileMode</see> ab.
		/// </summary>
		protected virtual FileMode Mode
		{
			get
			{
				return FileMode.Open;
			}
		}

		/// <summary>
		/// Ruft den <see cref="System.IO.FileAccess">FileAccess</see> ab.
		/// </summary>
		protected virtual FileAccess Access
		{
			get
			{
				return FileAccess.Read;
			}
		}

		/// <summary>
		/// Ruft den <see cref="System.IO.FileShare">FileShare</see> ab.
		/// </summary>
		protected virtual FileShare Share
		{
			get
			{
				return FileShare.Read;
			}
		}

		/// <summary>
		/// Setzt Dateiinhalt auf den Ursprungszustand zurück.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			stream = null;
		}

		/// <summary>
		/// Behandelt die Sitzung.
		/// </summary>
		protected override void Behandeln()
		{
			// Order: open the file, check for cancel, process, check for cancel, close.
			base.Behandeln();
			DateiZugriff();

			CheckAbbruch();
			DateiBehandeln();

			CheckAbbruch();
			Schließen();
		}

		/// <summary>
		/// Greift auf die Datei zu.
		/// </summary>
		protected virtual void DateiZugriff()
		{
			try
			{
				// Subclasses that create files turn this check off.
				if ( MussVorhandenSein && !Datei.Exists )
					throw new SitzungBehandelnDateiDateiNichtGefundenAusnahme( Datei.Name );

				try
				{
					stream = new FileStream( Datei.FullName, Mode, Access, Share );
				}
				catch ( Exception ex )
				{
					// Any failure to open the stream is reported as access denied, with the cause
					// kept as the inner exception.
					throw new SitzungBehandelnDateiDateiZugriffVerweigertAusnahme( Datei.Name, ex );
				}
			}
			catch ( Exception ex )
			{
				// Every open error is recorded in the report before it is passed on.
				Report.AddFehler( ex.Message );
				throw ex;
			}
		}

		/// <summary>
		/// Behandelt die Dateien.
		/// </summary>
		protected virtual void DateiBehandeln()
		{
		}

		/// <summary>
		/// Schließt den Dateizugriff.
		/// </summary>
		protected override void Schließen()
		{
			// Stream stays null when opening failed, so closing is skipped.
			if ( Stream != null )
				Stream.Close();
			base.Schließen();
		}
	}
}
