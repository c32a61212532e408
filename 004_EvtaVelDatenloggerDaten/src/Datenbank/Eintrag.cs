using System;
using System.Data;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	/// <summary>
	/// Datenbankeintrag.
	/// </summary>
	internal class Eintrag: SitzungZeile
	{
		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="einträge">Die Tabelle, der die Zeile hinzugefügt werden soll.</param>
		/// <param name="datumzeit">Der Zeitstempel.</param>
		/// <param name="rohwert">Der Rohwert.</param>
		/// <param name="textindex">Der Index des Eintrags-Textes.</param>
		public Eintrag( Einträge einträge, Datum datumzeit, uint rohwert, ushort textindex ): base( einträge )
		{
			// Goes through the column setters, so the values land in the row's cells.
			this.datumzeit = datumzeit;
			this.rohwert = rohwert;
			this.textindex = textindex;
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="zeile">Die sitzungstabellenzeile.</param>
		protected Eintrag( DataRow zeile ): base( zeile )
		{
		}

		/// <summary>
		/// Ruft die Tabelle ab.
		/// </summary>
		public new Einträge Tabelle
		{
			get
			{
				return base.Tabelle as Einträge;
			}
		}

		private Datum datumzeit
		{
			get
			{
				try
				{
					if ( IsNull( this.Tabelle.DatumZeit ) )
						return null;
					return (Datum)(DateTime)this[this.Tabelle.DatumZeit];
				}
				catch
				{
					throw new ArgumentException( null, EinträgeSpalte.DatumZeit.ToString() );
				}
			}
			set
			{
				// Null is stored as DBNull so that the getter returns null again.
				this[this.Tabelle.DatumZeit] = value != null ? (object)(DateTime)value : DBNull.Value;
			}
		}

		/// <summary>
		/// Ruft die Datumzeit ab.
		/// </summary>
		public Datum DatumZeit
		{
			get
			{
				return datumzeit;
			}
		}

		private uint rohwert
		{
			get
			{
				try
				{
					return (uint)this[this.Tabelle.Rohwert];
				}
				catch
				{
					throw new ArgumentException( null, EinträgeSpalte.Rohwert.ToString() );
				}
			}
			set
			{
				this[this.Tabelle.Rohwert] = value;
			}
		}

		/// <summary>
		/// Ruft den Wert ab.
		/// </summary>
		public uint Rohwert
		{
			get
			{
				return rohwert;
			}
		}

		/// <summary>
		/// Ruft den Wert ab.
		/// </summary>
        public double Wert
        {
            get
            {
                // Decodes the packed raw value; see GFloat for the layout.
                return (double)new GFloat(Rohwert);
            }
        }

		private ushort textindex
		{
			get
			{
				try
				{
					return (ushort)this[this.Tabelle.Textindex];
				}
				catch
				{
					throw new ArgumentException( null, EinträgeSpalte.Textindex.ToString() );
				}
			}
			set
			{
				this[this.Tabelle.Textindex] = value;
			}
		}

		/// <summary>
		/// Ruft den Index des Texteintrags ab.
		/// </summary>
		public ushort Textindex
		{
			get
			{
				return textindex;
			}
		}

		/// <summary>
		/// Ruft den Texteintrag ab.
		/// </summary>
		public Texteintrag Texteintrag
		{
			get
			{
				// Looked up by index on every access, so the result is null when no text entry has
				// that index.
				return Tabelle.Sitzung.Texteinträge.SucheTexteintrag( Textindex );
			}
		}

		/// <summary>
		/// Ruft den Texteintragswert ab.
		/// </summary>
		public string Textkurz
		{
			get
			{
				Texteintrag texteintrag = Texteintrag;
				if ( texteintrag != null )
					return texteintrag.Textkurz;
				return null;
			}
		}

		/// <summary>
		/// Ruft den langen Texteintragswert ab.
		/// </summary>
		public string Textlang
		{
			get
			{
				Texteintrag texteintrag = Texteintrag;
				if ( texteintrag != null )
					return string.Format( texteintrag.Texthinten != null ? "{0}{1}{2}" : "{0}", texteintrag.Textvorne, Wert, texteintrag.Texthinten );
				return null;
			}
		}

		/// <summary>
		/// Konvertiert eine Datenzeile in eine SitzungTabelleZeile.
		/// </summary>
		/// <param name="zeile">Die Zeile.</param>
		/// <returns>Die konvertierte SitzungTabelleZeile.</returns>
		public new static Eintrag Convert( DataRow zeile )
		{
			return new Eintrag( zeile );
		}
	}
}
