/*
 * Presents a list view of a session. AddDatenbank adds the view's column layout table and text
 * entry table to the session's DataSet, and RemoveDatenbank takes them out again. Spalten and
 * Texteinträge are collection wrappers that look those tables up by name on every access, so they
 * work only while the tables are in the session. The nested Spalte and Texteintrag classes each
 * wrap one layout row, so setting Sichtbar or Breite changes the DataTable directly. GetItem turns
 * an entry row and a ListeSpalte number into the value shown in that cell.
 */
using System;
using System.Data;
using TeleUtilities.Windows.Forms;
using EvtaVel.Datenlogger.Daten;
using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten
{
	public class Liste : Ansicht
	{
		#region Felder

		private SpalteAuflistung spalten;
		private TexteintragAuflistung texteinträge;

		#endregion

		#region ctor

		internal Liste(EvtaVel.Datenlogger.Daten.Datenbank.Ansicht ansicht) : base(ansicht)
		{
			spalten = new SpalteAuflistung(this);
			texteinträge = new TexteintragAuflistung(this);
		}

		#endregion

		#region Eigenschaften

		public override string Name
		{
			get
			{
				return Texte.Daten.GetString(typeof(Liste).Name);
			}
		}

		public SpalteAuflistung Spalten
		{
			get
			{
				return spalten;
			}
		}

		public TexteintragAuflistung Texteinträge
		{
			get
			{
				return texteinträge;
			}
		}

		public string TexteinträgeMappingName
		{
			get
			{
				return Sitzung.Einträge.Textindex.ColumnName;
			}
		}

		#endregion

		#region Methoden

		internal override void AddDatenbank()
		{
			base.AddDatenbank();

			// Building these tables creates all of their rows, including one per session text
			// entry at this moment.
			Datenbank.Tabelle.Sitzung.Tables.Add(new ListeSpalten(this));
			Datenbank.Tabelle.Sitzung.Tables.Add(new ListeTexteinträge(this));
		}

		internal override void RemoveDatenbank()
		{
			base.RemoveDatenbank();

			// Removes the same two tables through the collection wrappers' name lookup.
			Sitzung.Tables.Remove(Spalten.Datenbank);
			Sitzung.Tables.Remove(Texteinträge.Datenbank);
		}

		public override object GetItem(DataRow zeile, int spalte)
		{
			EvtaVel.Datenlogger.Daten.Datenbank.Eintrag eintrag;

			try
			{
				eintrag = EvtaVel.Datenlogger.Daten.Datenbank.Eintrag.Convert(zeile);

				// The column number is read as a ListeSpalte value. DatumZeit, Datum and Zeit all
				// return the same full date and time. A number not listed returns null.
				switch ((ListeSpalte)spalte)
				{
					case ListeSpalte.DatumZeit:
					case ListeSpalte.Datum:
					case ListeSpalte.Zeit:
						return (DateTime)eintrag.DatumZeit;
					case ListeSpalte.Rohwert:
						return eintrag.Rohwert;
					case ListeSpalte.Wert:
						return eintrag.Wert;
					case ListeSpalte.Textindex:
						return eintrag.Textindex;
					case ListeSpalte.Textkurz:
						return eintrag.Textkurz;
					case ListeSpalte.Textlang:
						return eintrag.Textlang;
					default:
						return null;
				}
			}
			catch
			{
				// Any failure, such as a row that cannot be converted to an entry, yields null
				// instead of an exception.
				return null;
			}
		}
		#endregion

		#region Klasse: Spalte

		public class Spalte
		{
			/// <summary>
			/// The wrapped layout row. Reads and writes of Sichtbar and Breite go through it to the
			/// table.
			/// </summary>
			EvtaVel.Datenlogger.Daten.Datenbank.ListeSpalte spalte;

			internal Spalte(EvtaVel.Datenlogger.Daten.Datenbank.ListeSpalte spalte)
			{
				this.spalte = spalte;
			}


			public string Name
			{
				get
				{
					return spalte.DatenbankName;
				}
			}

			public string Text
			{
				get
				{
					return GetText();
				}
			}

			public ListeSpalte Typ
			{
				get
				{
					return spalte.Spalte;
				}
			}

			public bool Sichtbar
			{
				get
				{
					return spalte.Sichtbar;
				}
				set
				{
					spalte.Sichtbar = value;
				}
			}

			public int Breite
			{
				get
				{
					return spalte.Breite;
				}
				set
				{
					spalte.Breite = value;
				}
			}

			private string GetText()
			{
				switch (Typ)
				{
					case ListeSpalte.DatumZeit:
					case ListeSpalte.Datum:
					case ListeSpalte.Zeit:
					case ListeSpalte.Rohwert:
					case ListeSpalte.Wert:
					case ListeSpalte.Textindex:
					case ListeSpalte.Textkurz:
					case ListeSpalte.Textlang:
						// The display text key is the enum type name plus the member. For example,
						// the Wert column uses "ListeSpalte.Wert". Unlisted values throw.
						return Texte.Daten.GetString(typeof(ListeSpalte).Name + "." + Typ.ToString());
					default:
						throw new ArgumentOutOfRangeException("spalte");
				}
			}
		}

		public sealed class SpalteAuflistung : System.Collections.IEnumerable
		{
			private readonly Liste liste;

			#region ctor

			internal SpalteAuflistung(Liste liste)
			{
				this.liste = liste;
			}

			#endregion

			#region Eigenschaften

			public Liste Liste
			{
				get
				{
					return liste;
				}
			}

			internal ListeSpalten Datenbank
			{
				get
				{
					// The table name comes from AnsichtTabelle.GetIndiziertenDatenbankName, using
					// the base name and this list's Index. If no table has that name or the type
					// differs, the result is null.
					return Liste.Sitzung.Tables[AnsichtTabelle.GetIndiziertenDatenbankName(ListeSpalten.datenbankname, Liste.Index)] as ListeSpalten;
				}
			}

			public int Anzahl
			{
				get
				{
					return Datenbank.Rows.Count;
				}
			}

			public Spalte this[int index]
			{
				get
				{
					EvtaVel.Datenlogger.Daten.Datenbank.ListeSpalte spalte;

					// The int index selects the position overload, so items follow the row order
					// in the table.
					spalte = EvtaVel.Datenlogger.Daten.Datenbank.ListeSpalte.GetItem(Datenbank, index);
					return new Spalte(spalte);
				}
			}

			#endregion

			#region Methoden

			public System.Collections.IEnumerator GetEnumerator()
			{
				return new SpalteAuflistungEnumerator(this);
			}

			#endregion

			#region Klasse: SpalteAuflistungEnumerator

			private class SpalteAuflistungEnumerator : System.Collections.IEnumerator
			{
				private SpalteAuflistung auflistung;
				private int current;

				public SpalteAuflistungEnumerator(SpalteAuflistung auflistung)
				{
					this.auflistung = auflistung;
					Reset();
				}

				public object Current
				{
					get
					{
						// Builds a new wrapper on every read of Current.
						return auflistung[current];
					}
				}

				public void Reset()
				{
					current = -1;
				}

				public bool MoveNext()
				{
					// Starts at -1, so the first call moves to row 0. The count is read on each
					// call, so it reflects rows added or removed while iterating.
					return (++current < auflistung.Anzahl);
				}
			}

			#endregion
		}

		#endregion

		#region Klasse: Texteintrag

		public class Texteintrag
		{
			EvtaVel.Datenlogger.Daten.Datenbank.ListeTexteintrag texteintrag;

			internal Texteintrag(EvtaVel.Datenlogger.Daten.Datenbank.ListeTexteintrag texteintrag)
			{
				this.texteintrag = texteintrag;
			}


			public ushort Index
			{
				get
				{
					return texteintrag.Index;
				}
			}

			public bool Sichtbar
			{
				get
				{
					return texteintrag.Sichtbar;
				}
				set
				{
					texteintrag.Sichtbar = value;
				}
			}

			public string Textkurz
			{
				get
				{
					return texteintrag.Textkurz;
				}
			}

			public string Textlang
			{
				get
				{
					return texteintrag.Textlang;
				}
			}

			public int Benutzt
			{
				get
				{
					return texteintrag.Benutzt;
				}
			}
		}

		public sealed class TexteintragAuflistung : System.Collections.IEnumerable
		{
			private readonly Liste liste;

			#region ctor

			internal TexteintragAuflistung(Liste liste)
			{
				this.liste = liste;
			}

			#endregion

			#region Eigenschaften

			public Liste Liste
			{
				get
				{
					return liste;
				}
			}

			internal ListeTexteinträge Datenbank
			{
				get
				{
					// Found the same way as the column table, using the text entry table's base
					// name and the list's Index.
					return Liste.Sitzung.Tables[AnsichtTabelle.GetIndiziertenDatenbankName(ListeTexteinträge.datenbankname, Liste.Index)] as ListeTexteinträge;
				}
			}

			public int Anzahl
			{
				get
				{
					return Datenbank.Rows.Count;
				}
			}

			public Texteintrag this[int index]
			{
				get
				{
					EvtaVel.Datenlogger.Daten.Datenbank.ListeTexteintrag texteintrag;

					// Uses the row position, so the first items are the entries from 512 to 1023,
					// in the order the table constructor added them.
					texteintrag = EvtaVel.Datenlogger.Daten.Datenbank.ListeTexteintrag.GetItem(Datenbank, index);
					return new Texteintrag(texteintrag);
				}
			}

			#endregion

			#region Methoden

			public System.Collections.IEnumerator GetEnumerator()
			{
				return new TexteintragAuflistungEnumerator(this);
			}

			#endregion

			#region Klasse: TexteintragAuflistungEnumerator

			private class TexteintragAuflistungEnumerator : System.Collections.IEnumerator
			{
				private TexteintragAuflistung auflistung;
				private int current;

				public TexteintragAuflistungEnumerator(TexteintragAuflistung auflistung)
				{
					this.auflistung = auflistung;
					Reset();
				}

				public object Current
				{
					get
					{
						return auflistung[current];
					}
				}

				public void Reset()
				{
					current = -1;
				}

				public bool MoveNext()
				{
					return (++current < auflistung.Anzahl);
				}
			}



			#endregion
		}

		#endregion
	}
}
