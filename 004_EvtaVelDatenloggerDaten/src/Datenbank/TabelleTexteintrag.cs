/*
 * Wraps one row of a TabelleTexteinträge table, giving typed access to its index, visibility and
 * width. It joins the row by index to the session's text entry to get its texts. Empty visibility
 * reads as true and empty width as 60.
 */
using System;
using System.Data;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class TabelleTexteintrag: Zeile
	{
		#region Konstruktoren
		/// <summary>
		/// Creates a new detached row filled with the index, hidden and with width 60; the caller
		/// must add it to the table.
		/// </summary>
		public TabelleTexteintrag(TabelleTexteinträge tabelletexteinträge, ushort index):
			base(tabelletexteinträge)
		{
			this.index = index;
			sichtbar = false;
			breite = StandardBreite();
		}
		protected TabelleTexteintrag(DataRow zeile): base(zeile) { }
		#endregion



		#region Zugriff
		public new TabelleTexteinträge Tabelle { get { return base.Tabelle as TabelleTexteinträge; } }



		#region Index
		/// <summary>
		/// Any failure reading the value, such as the empty index of the default row, is rethrown
		/// as an ArgumentException named after the column.
		/// </summary>
		private ushort index
		{
			get
			{
				try
				{
					return (ushort)this[Tabelle.Index];
				}
				catch
				{ throw new ArgumentException(null, TabelleTexteinträgeSpalte.Index.ToString()); }
			}
			set { this[Tabelle.Index] = value; }
		}
		public ushort Index { get { return index; } }
		#endregion

		#region Sichtbar
		private bool sichtbar
		{
			get
			{
				try
				{
					if (this.IsNull(Tabelle.Sichtbar))
						return true;
					else
						return (bool)this[Tabelle.Sichtbar];
				}
				catch
				{ throw new ArgumentException(null, TabelleTexteinträgeSpalte.Sichtbar.ToString()); }
			}
			set { this[Tabelle.Sichtbar] = value; }
		}
		public bool Sichtbar
		{
			get { return sichtbar; }
			set { sichtbar = value; }
		}
		#endregion

		#region Breite
		private int breite
		{
			get
			{
				try
				{
					if (this.IsNull(Tabelle.Breite))
						return StandardBreite();
					else
						return (int)this[Tabelle.Breite];
				}
				catch
				{ throw new ArgumentException(null, TabelleTexteinträgeSpalte.Breite.ToString()); }
			}
			set { this[Tabelle.Breite] = value; }
		}
		public int Breite
		{
			get { return breite; }
			set { breite = value; }
		}
		#endregion

		#region Sonstiges
		public Texteintrag Texteintrag
		{ get { return Tabelle.Sitzung.Texteinträge.SucheTexteintrag(Index); } }


		public string Textkurz
		{
			get
			{
				Texteintrag texteintrag = Texteintrag;
				return texteintrag == null ? null: texteintrag.Textkurz;
			}
		}
		public string Textlang
		{
			get
			{
				Texteintrag texteintrag = Texteintrag;
				// With Texthinten null this is just Textvorne; otherwise "###" is placed between
				// Textvorne and Texthinten, so "A" and "B" give "A###B".
				return texteintrag ==
					null ?
					null : string.Format(texteintrag.Texthinten == null ?
					"{0}" : "{0}{1}{2}",
					texteintrag.Textvorne, "###", texteintrag.Texthinten);
			}
		}

		public int Benutzt
		{
			get
			{
				Texteintrag texteintrag = Texteintrag;
				// -1 signals that no text entry has this index.
				return texteintrag == null ? -1: texteintrag.Benutzt;
			}
		}
		#endregion
		#endregion



		#region Hilfsfunktionen
		#region Funktionen
		public new static TabelleTexteintrag Convert(DataRow zeile)
		{ return new TabelleTexteintrag(zeile); }
		#endregion

		#region Statische Funktionen
		private int StandardBreite()
		{
			return 60;
		}
		/// <summary>
		/// Takes a row position, where 0 is the default row; unlike the ushort overload it throws
		/// for an out-of-range position.
		/// </summary>
		public static TabelleTexteintrag GetItem(TabelleTexteinträge tabelletexteinträge, int index)
		{
			return new TabelleTexteintrag(tabelletexteinträge.Rows[index]);
		}
		public static TabelleTexteintrag GetItem(TabelleTexteinträge tabelletexteinträge, ushort index)
		{
			// Searches the index column and returns null when no row matches.
			DataRow[] zeilen = tabelletexteinträge.Select(
				string.Format("{0} = {1}", tabelletexteinträge.Index.ColumnName,
				index.ToString()));
			return zeilen.Length <= 0 ? null : new TabelleTexteintrag(zeilen[0]);
		}
		#endregion
		#endregion
	}
}
