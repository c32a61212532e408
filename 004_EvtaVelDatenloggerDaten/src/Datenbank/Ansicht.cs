using System;
using System.Data;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	/// <summary>
	/// Eine Anzeige.
	/// </summary>
	internal class Ansicht: Zeile
	{
		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="ansichten">Die Tabelle, der die Zeile hinzugefügt werden soll.</param>
		/// <param name="index">Der Index der Ansicht.</param>
		/// <param name="typ">Der Typ der Ansicht.</param>
		/// <exception cref="ArgumentException">Eine Ansicht mit dem Index <paramref name="index"/> ist vorhanden.</exception>
		public Ansicht( Ansichten ansichten, int index, AnsichtTyp typ ): base( ansichten )
		{
			// The index must be unique within the table, so a second view with the same index is
			// rejected before any column is written.
			if ( ansichten.AnsichtVorhanden( index ) )
				throw new ArgumentException( null, "index" );
			this.index = index;
			this.typ = typ;
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="zeile">Die ansichtstabellenzeile.</param>
		protected Ansicht( DataRow zeile ): base( zeile )
		{
		}

		/// <summary>
		/// Ruft die Tabelle ab.
		/// </summary>
		public new Ansichten Tabelle
		{
			get
			{
				return base.Tabelle as Ansichten;
			}
		}

		/// <summary>
		/// Column accessors throw ArgumentException naming the column when the stored value is
		/// missing or has the wrong type.
		/// </summary>
		private int index
		{
			get
			{
				try
				{
					// The unboxing cast needs an int stored in the cell; the setter below always
					// stores one.
					return (int)this[this.Tabelle.Index];
				}
				catch
				{
					throw new ArgumentException( null, AnsichtenSpalte.Index.ToString() );
				}
			}
			set
			{
				this[this.Tabelle.Index] = value;
			}
		}

		/// <summary>
		/// Ruft den Index ab.
		/// </summary>
		public int Index
		{
			get
			{
				return index;
			}
		}

		private AnsichtTyp typ
		{
			get
			{
				try
				{
					return (AnsichtTyp)this[this.Tabelle.Typ];
				}
				catch
				{
					throw new ArgumentException( null, AnsichtenSpalte.Typ.ToString() );
				}
			}
			set
			{
				// The type is stored as its int value and cast back to AnsichtTyp when read.
				this[this.Tabelle.Typ] = (int)value;
			}
		}

		/// <summary>
		/// Ruft den Typ ab.
		/// </summary>
		public AnsichtTyp Typ
		{
			get
			{
				return typ;
			}
		}

		private string titel
		{
			get
			{
				try
				{
					// A DBNull title reads as null instead of failing the string cast.
					if ( IsNull( this.Tabelle.Titel ) )
						return null;
					return (string)this[this.Tabelle.Titel];
				}
				catch
				{
					throw new ArgumentException( null, AnsichtenSpalte.Titel.ToString() );
				}
			}
			set
			{
				this[this.Tabelle.Titel] = value;
			}
		}

		/// <summary>
		/// Ruft den Titel ab oder legt den Titel fest.
		/// </summary>
		/// <exception cref="ArgumentException">Als Titel wurde <see langword="null"/> angegeben.</exception>
		public string Titel
		{
			get
			{
				return titel;
			}
			set
			{
				titel = value;
			}
		}

		private Datum filteranfang
		{
			get
			{
				try
				{
					// A DBNull start reads as null, which means no lower bound is set.
					if ( IsNull( this.Tabelle.FilterAnfang ) )
						return null;
					return (Datum)(DateTime)this[this.Tabelle.FilterAnfang];
				}
				catch
				{
					throw new ArgumentException( null, AnsichtenSpalte.FilterAnfang.ToString() );
				}
			}
			set
			{
				// Null is written as DBNull so that the getter's IsNull check gives null back.
				this[this.Tabelle.FilterAnfang] = value != null ? (object)(DateTime)value : DBNull.Value;
			}
		}

		/// <summary>
		/// Ruft den Anfang der dargestellten Zeit ab oder legt ihn fest.
		/// </summary>
		public Datum FilterAnfang
		{
			get
			{
				return filteranfang;
			}
			set
			{
				filteranfang = value;
			}
		}

		private Datum filterende
		{
			get
			{
				try
				{
					if ( IsNull( this.Tabelle.FilterEnde ) )
						return null;
					return (Datum)(DateTime)this[this.Tabelle.FilterEnde];
				}
				catch
				{
					throw new ArgumentException( null, AnsichtenSpalte.FilterEnde.ToString() );
				}
			}
			set
			{
				// Null is written as DBNull so that the getter's IsNull check gives null back.
				this[this.Tabelle.FilterEnde] = value != null ? (object)(DateTime)value : DBNull.Value;
			}
		}

		/// <summary>
		/// Ruft das Ende der dargestellten Zeit ab oder legt sie fest.
		/// </summary>
		public Datum FilterEnde
		{
			get
			{
				return filterende;
			}
			set
			{
				filterende = value;
			}
		}

		/// <summary>
		/// Konvertiert eine Datenzeile in eine Ansicht.
		/// </summary>
		/// <param name="zeile">Die Ansichtszeile.</param>
		/// <returns>Die konvertierte Ansicht.</returns>
		public static Ansicht Convert( DataRow zeile )
		{
			// Wraps an existing row without checking it; column errors only show up when a
			// property is read.
			return new Ansicht( zeile );
		}
	}
}
