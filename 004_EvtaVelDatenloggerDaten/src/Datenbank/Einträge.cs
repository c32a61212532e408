using System;
using System.Text;
using System.Data;
using System.Xml;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	/// <summary>
	/// Einträge.
	/// </summary>
	internal class Einträge: SitzungTabelle
	{
		/// <summary>
		/// Der DatenbankName.
		/// </summary>
		public const string datenbankname = "entries";

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		public Einträge()
		{
			// The column types must match the casts in Eintrag: DateTime, uint, ushort.
			Columns.Add( new Spalte( GetSpaltenDatenbankName( EinträgeSpalte.DatumZeit ), typeof( DateTime ) ) );
			Columns.Add( new Spalte( GetSpaltenDatenbankName( EinträgeSpalte.Rohwert ), typeof( uint ) ) );
			Columns.Add( new Spalte( GetSpaltenDatenbankName( EinträgeSpalte.Textindex ), typeof( ushort ) ) );
		}

		/// <summary>
		/// Ruft den Namen ab.
		/// </summary>
		public override string Name
		{
			get
			{
				return Texte.Daten.GetString( typeof( Einträge ).Name );
			}
		}

		/// <summary>
		/// Ruft den Namen in der Datenbank ab.
		/// </summary>
		public override string DatenbankName
		{
			get
			{
				return datenbankname;
			}
		}

		/// <summary>
		/// Ruft die Spalte <see cref="EinträgeSpalte.DatumZeit">DatumZeit</see> ab.
		/// </summary>
		public Spalte DatumZeit
		{
			get
			{
				return Columns[GetSpaltenDatenbankName( EinträgeSpalte.DatumZeit )] as Spalte;
			}
		}

		/// <summary>
		/// Ruft die Spalte <see cref="EinträgeSpalte.Rohwert">Rohwert</see> ab.
		/// </summary>
		public Spalte Rohwert
		{
			get
			{
				return Columns[GetSpaltenDatenbankName( EinträgeSpalte.Rohwert )] as Spalte;
			}
		}

		/// <summary>
		/// Ruft den Index des Textes ab.
		/// </summary>
		public Spalte Textindex
		{
			get
			{
				return Columns[GetSpaltenDatenbankName( EinträgeSpalte.Textindex )] as Spalte;
			}
		}

		/// <summary>
		/// Ruft die Anzahl von Zeilen ab, die gespeichert werden.
		/// </summary>
		public override int ZuSpeicherndeZeilen
		{
			get
			{
				// Every row counts, which is what the progress total in SitzungSpeichern expects.
				return Rows.Count;
			}
		}

		/// <summary>
		/// The names are the XML attribute and column names; renaming them breaks files already
		/// saved.
		/// </summary>
		private string GetSpaltenDatenbankName( EinträgeSpalte spalte )
		{
			string name;
			switch ( spalte )
			{
				case EinträgeSpalte.DatumZeit:
					name = "datetime";
					break;
				case EinträgeSpalte.Rohwert:
					name = "rawvalue";
					break;
				case EinträgeSpalte.Textindex:
					name = "textindex";
					break;
				default:
					throw new ArgumentOutOfRangeException( "spalte" );
			}
			return name;
		}

		/// <summary>
		/// Fügt der Tabelle einen Eintrag hinzu.
		/// </summary>
		/// <param name="datum">Das DatumZeit, wann der Eintrag gemacht wurde.</param>
		/// <param name="rohwert">Der Rohwert</param>
		/// <param name="textindex">Der Index des Eintrags-Textes.</param>
		/// <returns>Der neue Eintrag.</returns>
		public Eintrag Add( Datum datum, uint rohwert, ushort textindex )
		{
			Eintrag eintrag = new Eintrag( this, datum, rohwert, textindex );
			// The entry is registered with the text entries before it is added to the table rows.
			Sitzung.Texteinträge.Add( eintrag );
			Rows.Add( eintrag );

			return eintrag;
		}

		/// <summary>
		/// Speichert die Tabelle.
		/// </summary>
		/// <param name="writer">Der <see cref="XmlTextWriter">XmlTextWriter</see>, an den der Befehl übergeben wird.</param>
		/// <param name="zeile">Die zu speichernde Zeile.</param>
		/// <returns><see langword="true"/>, wenn die Dateneinheit gespeichert wurde.</returns>
		public override bool Speichern( XmlTextWriter writer, DataRow zeile )
		{
			bool ergebnis;

			try
			{
				Eintrag eintrag = Eintrag.Convert( zeile );
				// The "G" format with the invariant info must match ParseExact in Öffnen, or
				// saved files will not load again. The required time is formatted before the
				// element starts, so an entry without one is not written at all.
				string datumzeit = ( (DateTime)eintrag.DatumZeit ).ToString( "G", Sitzung.InvariantInfo );

				writer.WriteStartElement( TableName );
				try
				{
					writer.WriteAttributeString( DatumZeit.ColumnName, datumzeit );
					writer.WriteAttributeString( Rohwert.ColumnName, eintrag.Rohwert.ToString() );
					writer.WriteAttributeString( Textindex.ColumnName, eintrag.Textindex.ToString() );
				}
				catch
				{
				}
				writer.WriteEndElement();
				ergebnis = true;
			}
			catch
			{
				ergebnis = false;
			}
			return ergebnis;
		}

		/// <summary>
		/// Öffnet die Tabelle.
		/// </summary>
		/// <param name="reader">Der <see cref="XmlTextReader">XmlTextReader</see>, der den Befehl ausliest.</param>
		/// <param name="report">Der <see cref="ReportDialog">ReportDialog</see>, in dem Warnungen und Fehler protokolliert werden.</param>
		/// <returns><see langword="true"/>, wenn die Dateneinheit gelesen wurde.</returns>
		public override bool Öffnen( XmlTextReader reader, TeleUtilities.Windows.Forms.ReportDialog report )
		{
			// All three attributes are required; a missing one throws an exception naming that
			// attribute.
			Datum datum;
			try
			{
				if ( reader.MoveToAttribute( DatumZeit.ColumnName ) )
				{
					try
					{
						datum = (Datum)DateTime.ParseExact( reader.Value, "G", Sitzung.InvariantInfo );
					}
					catch ( Exception ex )
					{
						throw new SitzungÖffnenAttributAusnahme( reader, ex );
					}
					finally
					{
						// Moves the reader back to the element whether or not parsing worked, so
						// the next attribute lookup starts from the element.
						reader.MoveToElement();
					}
				}
				else
				{
					throw new SitzungÖffnenElementBenötigtesAttributAusnahme( reader, DatumZeit.ColumnName );
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}

			uint rohwert;
			try
			{
				if ( reader.MoveToAttribute( Rohwert.ColumnName ) )
				{
					try
					{
						rohwert = uint.Parse( reader.Value );
					}
					catch ( Exception ex )
					{
						throw new SitzungÖffnenAttributAusnahme( reader, ex );
					}
					finally
					{
						reader.MoveToElement();
					}
				}
				else
				{
					throw new SitzungÖffnenElementBenötigtesAttributAusnahme( reader, Rohwert.ColumnName );
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}

			ushort textindex;
			try
			{
				if ( reader.MoveToAttribute( Textindex.ColumnName ) )
				{
					try
					{
						textindex = ushort.Parse( reader.Value );
					}
					catch ( Exception ex )
					{
						throw new SitzungÖffnenAttributAusnahme( reader, ex );
					}
					finally
					{
						reader.MoveToElement();
					}
				}
				else
				{
					throw new SitzungÖffnenElementBenötigtesAttributAusnahme( reader, Textindex.ColumnName );
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}

			// The row is added only once all three attributes have been parsed.
			Add( datum, rohwert, textindex );
			return true;
		}
	}
}
