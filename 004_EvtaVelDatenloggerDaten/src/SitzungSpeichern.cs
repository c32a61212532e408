using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.Text;
using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Speichert eine Sitzung.
	/// </summary>
	internal sealed class SitzungSpeichern: SitzungBehandelnDatei
	{
		private XmlTextWriter writer = null;

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="sitzung">Die Sitzung, die gespeichert werden soll.</param>
		/// <param name="dateiname">Der Dateiname.</param>
		public SitzungSpeichern( Sitzung sitzung, string dateiname ): base( sitzung, dateiname )
		{
		}

		/// <summary>
		/// Ruft die Titel des <see cref="TeleUtilities.Windows.Forms.ReportDialog">ReportDialogs</see> ab.
		/// </summary>
		protected override string Titel
		{
			get
			{
				return Texte.Status.GetString( GetType().Name );
			}
		}

		/// <summary>
		/// Ruft ab, ob die Datei vorhanden sein muss.
		/// </summary>
		protected override bool MussVorhandenSein
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Ruft den <see cref="FileMode">FileMode</see> ab.
		/// </summary>
		protected override FileMode Mode
		{
			get
			{
				// Create truncates an existing file or creates a new one; other processes may
				// still read it.
				return FileMode.Create;
			}
		}

		/// <summary>
		/// Ruft den <see cref="FileAccess">FileAccess</see> ab.
		/// </summary>
		protected override FileAccess Access
		{
			get
			{
				return FileAccess.Write;
			}
		}

		/// <summary>
		/// Ruft den <see cref="FileShare">FileShare</see> ab.
		/// </summary>
		protected override FileShare Share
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
			writer = null;
		}

		/// <summary>
		/// Greift auf die Datei zu.
		/// </summary>
		protected override void DateiZugriff()
		{
			base.DateiZugriff();

			try
			{
				try
				{
					// A null encoding makes the writer emit UTF-8 with no encoding declaration.
					writer = new XmlTextWriter( Stream, null );
					writer.Formatting = Formatting.Indented;
					writer.Indentation = 2;
				}
				catch ( Exception ex )
				{
					throw new SitzungBehandelnDateiDateiZugriffVerweigertAusnahme( Datei.Name, ex );
				}
			}
			catch ( Exception ex )
			{
				// Writer errors are reported the same way as stream errors in the base class.
				Report.AddFehler( ex.Message );
				throw ex;
			}
		}

		/// <summary>
		/// Behandelt die Dateien.
		/// </summary>
		protected override void DateiBehandeln()
		{
			base.DateiBehandeln();

			// Attributes are updated before the total count is taken and written.
			Sitzung.SetAttribute();

			// 4 fixed steps (declaration, root, project info, end of document) plus the rows each
			// table will store.
			AnzahlZeilen = 4;
			foreach ( SitzungTabelle tabelle in Sitzung.Datenbank.Tables )
			{
				AnzahlZeilen += tabelle.ZuSpeicherndeZeilen;
			}

			IndexZeile = 0;
			writer.WriteStartDocument( true );

			IndexZeile += 1;
			writer.WriteStartElement( Sitzung.Datenbank.DatenbankName );
			Sitzung.Datenbank.Attribute.Speichern( writer );
			// The total is written at the start, so a reader can show progress before it reaches
			// the rows.
			writer.WriteAttributeString( AnzahlZeilenDatenbankText, AnzahlZeilen.ToString() );

			IndexZeile += 1;
			writer.WriteStartElement( Sitzung.Datenbank.Projektinfo.DatenbankName );
			Sitzung.Datenbank.Projektinfo.Speichern( writer );
			writer.WriteEndElement();

			IndexZeile += 1;
			foreach ( SitzungTabelle tabelle in Sitzung.Datenbank.Tables )
			{
				foreach ( DataRow zeile in tabelle.Rows )
				{
					// Only rows that were written move the counter forward; a cancel check runs
					// after every row.
					if ( tabelle.Speichern( writer, zeile ) )
						IndexZeile += 1;

					CheckAbbruch();
				}
			}

			// Closes the root element; the end of document closes any elements still open.
			writer.WriteEndElement();

			IndexZeile += 1;
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Schließt den Dateizugriff.
		/// </summary>
		protected override void Schließen()
		{
			if ( writer != null )
				writer.Close();
			base.Schließen();
		}

		/// <summary>
		/// Konvertiert die Ausnahme in eine <see cref="SitzungSpeichernAusnahme">SitzungSpeichernAusnahme</see>.
		/// </summary>
		/// <param name="innerException">Die zu konvertierende Ausnahme.</param>
		/// <returns>Die benutzerfreundliche Ausnahme.</returns>
		protected override SitzungBehandelnAusnahme GetAusnahme( Exception innerException )
		{
			return new SitzungSpeichernAusnahme( Report, innerException );
		}
	}
}
