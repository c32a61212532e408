using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using TeleUtilities;
using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Base wrapper over one row of the views table. Title, type and filters live only in that row,
	/// and GetAnsicht builds a new wrapper on every call, so two wrappers for the same view are
	/// never the same object.
	/// </summary>
	public abstract class Ansicht
	{
		private Datenbank.Ansicht datenbank;

		internal Ansicht(Datenbank.Ansicht ansicht)
		{ datenbank = ansicht; }

		internal Datenbank.Ansicht Datenbank { get { return datenbank; } }

		internal Datenbank.Sitzung Sitzung { get { return Datenbank.Tabelle.Sitzung; } }


		internal int Index { get { return Datenbank.Index; } }

		public AnsichtTyp Typ { get { return Datenbank.Typ; } }
		public string Titel
		{
			get { return Datenbank.Titel; }
			set { Datenbank.Titel = value; }
		}


		/// <summary>
		/// Gibt den Namen des Typs der Ansicht zurück.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Diese Eigenschaft definiert die Datentabelle, die der Ansicht zugrunde liegt.
		/// </summary>
		/// <remarks>
		/// Standardmäßig verweist diese Eigenschaft auf eine interne Datentabelle der Klasse
		/// <see cref="Sitzung"/>, in der alle Einträge gespeichert sind. Alle in diesem Assembly
		/// enthaltenen Ansichten benutzen auch andere Datentabellen, da zusätzliche Informationen
		/// vonnöten sind. Alle Zugriffe auf die Datenbank finden ausschließlich über das Objekt
		/// <see cref="Sitzung"/> statt.<para/>
		/// Das Überschreiben diese Eigenschaft definiert also die Datentabelle, welche von der Ansicht
		/// dargestellt wird. Es muss jedoch sichergestellt sein, dass auch alle verbundenen Informationen
		/// verfügbar sind.
		/// </remarks>
		public virtual DataTable Datentabelle { get { return Sitzung.Einträge; } }
		/// <summary>
		/// Gibt den Namen der Spalte zurück, die die Zeiten enthält.
		/// </summary>
		/// <remarks>
		/// Die Implementation der Basisklasse gibt den Namen der Spalte aus der <see cref="Sitzung"/>-Datenbank
		/// zurück. Diese Eigenschaft muss bei Änderung von <see cref="Datentabelle"/> ebenfalls überschrieben
		/// werden.
		/// </remarks>
		public virtual string FilterMappingName { get { return Sitzung.Einträge.DatumZeit.ColumnName; } }
		public Datum FilterAnfang
		{
			get { return Datenbank.FilterAnfang; }
			set { Datenbank.FilterAnfang = value; }
		}
		public Datum FilterEnde
		{
			get { return Datenbank.FilterEnde; }
			set { Datenbank.FilterEnde = value; }
		}


		/// <summary>
		/// Returns null for null input and throws for a type with no wrapper class.
		/// </summary>
		internal static Ansicht GetAnsicht(Datenbank.Ansicht ansicht)
		{
			if (ansicht == null)
				return null;

			switch (ansicht.Typ)
			{
				case AnsichtTyp.Liste: return new Liste(ansicht);
				case AnsichtTyp.Tabelle: return new Tabelle(ansicht);

				default:
				{ throw new ArgumentOutOfRangeException("typ"); }
			}
		}

		/// <summary>
		/// The base class keeps no extra tables. Tabelle overrides these to add or drop its
		/// column-settings table.
		/// </summary>
		internal virtual void AddDatenbank() { }
		internal virtual void RemoveDatenbank() { }


		/// <summary>
		/// Gibt das gewünschte Objekt zurück.
		/// </summary>
		/// <param name="spalte">Die Spalte, aus der das Objekt entnommen werden soll.</param>
		/// <returns>Das gewünschte Objekt.</returns>
		public virtual object GetItem(DataRow zeile, int spalte)
		{ try { return zeile[spalte]; } catch { return null; } }
	}


	public class Tabelle: Ansicht
	{
		private SpalteDatumZeit datumzeit;
		private TexteintragAuflistung texteinträge;


		internal Tabelle(Datenbank.Ansicht ansicht): base(ansicht)
		{
			datumzeit = new SpalteDatumZeit(this);
			texteinträge = new TexteintragAuflistung(this);
		}


		public override string Name
		{ get { return EvtaVel.Datenlogger.Daten.Texte.Daten.GetString(typeof(Tabelle).Name); } }

		public override DataTable Datentabelle { get { return Sitzung.Tabelleeinträge; } }
		public override string FilterMappingName { get { return Sitzung.Tabelleeinträge.DatumZeit.ColumnName; } }


		public SpalteDatumZeit DatumZeit { get { return datumzeit; } }
		public TexteintragAuflistung Texteinträge { get { return texteinträge; } }


		internal override void AddDatenbank()
		{
			base.AddDatenbank();
			// The table name is built from Index, so the view row must already exist. A second
			// call for the same view would try to add a table whose name is already in the
			// DataSet.
			Datenbank.Tabelle.Sitzung.Tables.Add(new TabelleTexteinträge(this));
		}

		internal override void RemoveDatenbank()
		{
			base.RemoveDatenbank();
			Sitzung.Tables.Remove(Texteinträge.Datenbank);
		}


		public class SpalteDatumZeit
		{
			#region Membervariablen
			private Tabelle tabelle;
			#endregion


			#region Konstruktoren
			internal SpalteDatumZeit(Tabelle tabelle)
			{ this.tabelle = tabelle; }
			#endregion



			public string Name
			{ get { return tabelle.Sitzung.Tabelleeinträge.DatumZeit.ColumnName; } }



			#region Zugriff
			public string Text
			{ get { return GetText(); } }
			public int Breite
			{
				get
				{
					// Row 0 is the row without an index, created first by the TabelleTexteinträge
					// constructor. It carries the date/time column's width.
					TabelleTexteintrag texteintrag = TabelleTexteintrag.GetItem(tabelle.Texteinträge.Datenbank, 0);
					return texteintrag.Breite;
				}
				set
				{
					TabelleTexteintrag texteintrag = TabelleTexteintrag.GetItem(tabelle.Texteinträge.Datenbank, 0);
					texteintrag.Breite = value;
				}
			}
			#endregion



			#region Internes
			private string GetText()
			{
				return EvtaVel.Datenlogger.Daten.Texte.Daten.GetString(string.Format("{0}.{1}",
					tabelle.GetType().Name, GetType().Name));
			}
			#endregion
		}


		public class Texteintrag
		{
			#region Membervariablen
			private TabelleTexteintrag texteintrag;
			#endregion


			#region Konstruktoren
			internal Texteintrag(TabelleTexteintrag texteintrag)
			{ this.texteintrag = texteintrag; }
			#endregion



			public string Name
			{ get { return texteintrag.Tabelle.Sitzung.Tabelleeinträge.Texteintrag(Index).ColumnName; } }



			#region Zugriff
			public string Text
			{ get { return texteintrag.Textkurz; } }
			public ushort Index
			{ get { return texteintrag.Index; } }

			public bool Sichtbar
			{ get { return texteintrag.Sichtbar; } set { texteintrag.Sichtbar = value; } }
			public int Breite
			{ get { return texteintrag.Breite; } set { texteintrag.Breite = value; } }
			public string Textkurz
			{ get { return texteintrag.Textkurz; } }
			public string Textlang
			{ get { return texteintrag.Textlang; } }
			public int Benutzt
			{ get { return texteintrag.Benutzt; } }
			#endregion
		}
		public sealed class TexteintragAuflistung
		{
			#region Membervariablen
			private readonly Tabelle tabelle;
			#endregion


			#region Konstruktoren
			internal TexteintragAuflistung(Tabelle tabelle)
			{ this.tabelle = tabelle; }
			#endregion



			public Tabelle Tabelle { get { return tabelle; } }
			/// <summary>
			/// The table name includes the view's index, for example "tabletextentries3". The
			/// result is null until AddDatenbank has added the table.
			/// </summary>
			internal TabelleTexteinträge Datenbank
			{ get { return Tabelle.Sitzung.Tables[AnsichtTabelle.GetIndiziertenDatenbankName(TabelleTexteinträge.datenbankname, Tabelle.Index)]  as TabelleTexteinträge; } }
			/// <summary>
			/// Minus one because row 0 holds the date/time column's settings and is not a text
			/// entry. With 5 rows, Anzahl is 4.
			/// </summary>
			public int Anzahl { get { return Datenbank.Rows.Count - 1; } }




			#region Zugriff
			public Texteintrag this[int index]
			{
				get
				{
					// Shifted by one past row 0, so this[0] is row 1. The int overload of GetItem
					// selects by row position, not by the index column.
					TabelleTexteintrag texteintrag = TabelleTexteintrag.GetItem(Datenbank, index + 1);
					return new Texteintrag(texteintrag);
				}
			}
			#endregion



			#region Aufzählung

			public IEnumerator GetEnumerator()
			{ return new TexteintragAuflistungEnumerator(this); }

			private class TexteintragAuflistungEnumerator: IEnumerator
			{
				private TexteintragAuflistung auflistung;
				private int current;


				public TexteintragAuflistungEnumerator(TexteintragAuflistung auflistung)
				{
					this.auflistung = auflistung;
					Reset();
				}


				public object Current { get { return auflistung[current]; } }

				public void Reset() { current = -1; }
				/// <summary>
				/// Anzahl is read again on every step, so rows added or removed while enumerating
				/// change how far it goes.
				/// </summary>
				public bool MoveNext() { return ++current < auflistung.Anzahl; }
			}
			#endregion
		}
	}
}
