/*
 * Defines the DataTable hierarchy. Tabelle names each table after its DatenbankName, and
 * SitzungTabelle adds the owning session and overridable XML save and load hooks. AnsichtTabelle
 * appends a view index to the name, so each view gets its own table. TabelleTexteinträge is such a
 * per-view table: for a Tabelle view it holds one default row, followed by a visibility and width
 * row for each text entry with index 0 to 1023. Its load routine matches saved elements to those
 * rows, recognising the default row by the absence of an index.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class Tabelle: DataTable
	{
		#region Datenbankname
		public const string datenbankname = "table";
		#endregion


		#region Konstruktoren
		public Tabelle()
		{
			// DatenbankName is virtual, so derived tables get their own name here, e.g. "views"
			// for Ansichten; AnsichtTabelle replaces it afterwards.
			this.TableName = DatenbankName;
		}
		#endregion


		#region Namen
		public virtual string Name
		{ get { return EvtaVel.Datenlogger.Daten.Texte.Daten.GetString(typeof(Tabelle).Name); } }

		public virtual string DatenbankName
		{ get { return datenbankname; } }
		#endregion
	}


	internal abstract class SitzungTabelle: Tabelle
	{
		public SitzungTabelle(): base() { }



		#region Zugriff
		/// <summary>
		/// This is null until the table has been added to a Sitzung data set, which is why
		/// TabelleTexteinträge reads the session through its view while being constructed.
		/// </summary>
		public Sitzung Sitzung
		{ get { return DataSet as Sitzung; } }

		/// <summary>
		/// The base versions store and load nothing; Ansichten and TabelleTexteinträge override all
		/// three.
		/// </summary>
		public virtual int ZuSpeicherndeZeilen
		{ get { return 0; } }
		#endregion



		#region Schreiben
		public virtual bool Speichern(XmlTextWriter writer, DataRow zeile) { return false; }
		#endregion

		#region Lesen
		public virtual bool Öffnen(XmlTextReader reader, ReportDialog report) { return false; }
		#endregion
	}
	internal abstract class AnsichtTabelle: SitzungTabelle
	{
		#region Datenbankname
		public const string datenbankname = "viewtable";
		#endregion


		#region Konstruktoren
		public AnsichtTabelle(EvtaVel.Datenlogger.Daten.Ansicht ansicht): base()
		{
			// For a TabelleTexteinträge of view 3 this yields "tabletextentries3", the name
			// TexteintragAuflistung looks up.
			this.TableName = GetIndiziertenDatenbankName(DatenbankName, ansicht.Index);
		}
		#endregion


		#region Namen
		public override string Name
		{ get { return EvtaVel.Datenlogger.Daten.Texte.Daten.GetString(typeof(AnsichtTabelle).Name); } }

		public override string DatenbankName
		{ get { return datenbankname; } }


		/// <summary>
		/// Plain concatenation: "viewtable" and 12 give "viewtable12".
		/// </summary>
		public static string GetIndiziertenDatenbankName(string datenbankname, int index)
		{ return string.Format("{0}{1}", datenbankname, index); }
		#endregion
	}
	internal class TabelleTexteinträge: AnsichtTabelle
	{
		#region Datenbankname
		/// <summary>
		/// Hides the base constant, so both the overridden DatenbankName and lookups by
		/// TabelleTexteinträge.datenbankname use this name.
		/// </summary>
		new public const string datenbankname = "tabletextentries";
		#endregion


		#region Konstruktoren
		public TabelleTexteinträge(EvtaVel.Datenlogger.Daten.Tabelle tabelle): base(tabelle)
		{
			// Daten
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(TabelleTexteinträgeSpalte.Index), typeof(ushort)));
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(TabelleTexteinträgeSpalte.Sichtbar), typeof(bool)));
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(TabelleTexteinträgeSpalte.Breite), typeof(int)));

			// Daten einfügen
			TabelleTexteintrag tabelletexteintrag = TabelleTexteintrag.Convert(NewRow());
			tabelletexteintrag.Breite = 120;
			this.Rows.Add(tabelletexteintrag);

			// Text entries 512 to 1023 come first, then 0 to 511, so the row order puts the higher
			// range first; each new row starts hidden with width 60.
			DataRow[] zeilen = tabelle.Sitzung.Texteinträge.Select(
				String.Format("({0} >= 512) AND ({0} <= 1023)", tabelle.Sitzung.Texteinträge.Index.ColumnName));
			foreach (DataRow zeile in zeilen)
			{
				Texteintrag texteintrag = Texteintrag.Convert(zeile);
				tabelletexteintrag = new TabelleTexteintrag(this, texteintrag.Index);
				this.Rows.Add(tabelletexteintrag);
			}

			zeilen = tabelle.Sitzung.Texteinträge.Select(
				String.Format("({0} >= 0) AND ({0} <= 511)", tabelle.Sitzung.Texteinträge.Index.ColumnName));
			foreach (DataRow zeile in zeilen)
			{
				Texteintrag texteintrag = Texteintrag.Convert(zeile);
				tabelletexteintrag = new TabelleTexteintrag(this, texteintrag.Index);
				this.Rows.Add(tabelletexteintrag);
			}
		}
		#endregion


		#region Namen
		public override string Name
		{ get { return EvtaVel.Datenlogger.Daten.Texte.Daten.GetString(typeof(TabelleTexteinträge).Name); } }

		public override string DatenbankName
		{ get { return TabelleTexteinträge.datenbankname; } }
		#endregion



		#region Zugriff
		public Spalte Index
		{ get { return this.Columns[GetSpaltenDatenbankName(TabelleTexteinträgeSpalte.Index)] as Spalte; } }
		public Spalte Sichtbar
		{ get { return this.Columns[GetSpaltenDatenbankName(TabelleTexteinträgeSpalte.Sichtbar)] as Spalte; } }
		public Spalte Breite
		{ get { return this.Columns[GetSpaltenDatenbankName(TabelleTexteinträgeSpalte.Breite)] as Spalte; } }

		public override int ZuSpeicherndeZeilen
		{ get { return Rows.Count; } }
		#endregion



		#region Interne Funktionen
		/// <summary>
		/// These names serve as column and XML attribute names; an unmapped value throws.
		/// </summary>
		private string GetSpaltenDatenbankName(TabelleTexteinträgeSpalte spalte)
		{
			string name;
			switch (spalte)
			{
				case TabelleTexteinträgeSpalte.Index: name = "index"; break;

				case TabelleTexteinträgeSpalte.Sichtbar: name = "visible"; break;
				case TabelleTexteinträgeSpalte.Breite: name = "width"; break;

				default:
				{ throw new ArgumentOutOfRangeException("spalte"); }
			}
			return name;
		}
		#endregion



		#region Schreiben
		public override bool Speichern(XmlTextWriter writer, DataRow zeile)
		{
			TabelleTexteintrag tabelletexteintrag;
			try
			{
				tabelletexteintrag = TabelleTexteintrag.Convert(zeile);
				writer.WriteStartElement(TableName);
				try
				{
					// Pflichtfelder
					if (!zeile.IsNull(Index))
					{
						writer.WriteAttributeString(Index.ColumnName, tabelletexteintrag.Index.ToString());
						writer.WriteAttributeString(Sichtbar.ColumnName, tabelletexteintrag.Sichtbar.ToString());
					}

					// Sonstige Daten
					writer.WriteAttributeString(Breite.ColumnName, tabelletexteintrag.Breite.ToString());
				}
				catch { }
				writer.WriteEndElement();
			}
			catch { return false; }


			return true;
		}
		#endregion

		#region Lesen
		public override bool Öffnen(XmlTextReader reader, ReportDialog report)
		{
			ushort index;
			bool standardzeile;
			try
			{
				// A missing index marks the default row; a present one must parse as ushort or
				// loading fails.
				if (reader.MoveToAttribute(Index.ColumnName))
				{
					try
					{
						index = ushort.Parse(reader.Value);
						standardzeile = false;
					}
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else
				{
					index = 0;
					standardzeile = true;
				}
			}
			catch (Exception e)
			{ throw e; }
			bool sichtbar;
			try
			{
				// Visibility may be missing only for the default row, where it defaults to true;
				// width is required for every row.
				if (reader.MoveToAttribute(Sichtbar.ColumnName))
				{
					try { sichtbar = bool.Parse(reader.Value); }
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else
					if (standardzeile)
					{ sichtbar = true; }
					else
					{ throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Sichtbar.ColumnName); }
			}
			catch (Exception e)
			{ throw e; }
			int breite;
			try
			{
				if (reader.MoveToAttribute(Breite.ColumnName))
				{
					try { breite = int.Parse(reader.Value); }
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else
				{ throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Breite.ColumnName); }
			}
			catch (Exception e)
			{ throw e; }
			try
			{
				// The int literal 0 selects the row-position overload of GetItem, while the ushort
				// index selects the overload that searches the index column. An index with no row
				// yields null, and the resulting exception is swallowed, so that element is
				// skipped without a warning.
				TabelleTexteintrag zeile = standardzeile ? TabelleTexteintrag.GetItem(this, 0) :
					TabelleTexteintrag.GetItem(this, index);
				zeile.Sichtbar = sichtbar;
				zeile.Breite = breite;
			}
			catch { }


			return true;
		}
		#endregion
	}
}
