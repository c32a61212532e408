/*
 * Holds one row per view with its index, type, title and filter period, and reads and writes those
 * rows as XML attributes. Index is unique, and lookups by index go through DataTable.Select on
 * that column. Öffnen merges a loaded element into the table. Missing required attributes abort
 * loading, while optional ones fall back to null with a warning. A view whose stored type differs
 * is rebuilt with new companion tables.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using TeleUtilities;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class Ansichten: SitzungTabelle
	{
		#region Datenbankname
		public const string datenbankname = "views";
		#endregion


		#region Konstruktoren
		public Ansichten(): base()
		{
			// Daten
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(AnsichtenSpalte.Index), typeof(int)));
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(AnsichtenSpalte.Typ), typeof(int)));
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(AnsichtenSpalte.Titel), typeof(string)));
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(AnsichtenSpalte.FilterAnfang), typeof(DateTime)));
			this.Columns.Add(new Spalte(GetSpaltenDatenbankName(AnsichtenSpalte.FilterEnde), typeof(DateTime)));

			// Schlüssel
			Index.Unique = true;
		}
		#endregion


		#region Namen
		public override string Name
		{ get { return EvtaVel.Datenlogger.Daten.Texte.Daten.GetString(typeof(Ansichten).Name); } }

		public override string DatenbankName
		{ get { return Ansichten.datenbankname; } }
		#endregion



		#region Zugriff
		public Spalte Index
		{ get { return this.Columns[GetSpaltenDatenbankName(AnsichtenSpalte.Index)] as Spalte; } }
		public Spalte Typ
		{ get { return this.Columns[GetSpaltenDatenbankName(AnsichtenSpalte.Typ)] as Spalte; } }
		public Spalte Titel
		{ get { return this.Columns[GetSpaltenDatenbankName(AnsichtenSpalte.Titel)] as Spalte; } }
		public Spalte FilterAnfang
		{ get { return this.Columns[GetSpaltenDatenbankName(AnsichtenSpalte.FilterAnfang)] as Spalte; } }
		public Spalte FilterEnde
		{ get { return this.Columns[GetSpaltenDatenbankName(AnsichtenSpalte.FilterEnde)] as Spalte; } }

		public override int ZuSpeicherndeZeilen
		{ get { return Rows.Count; } }



		#region Interne Funktionen
		/// <summary>
		/// Maps each column to its stored name, which serves as both the DataTable column name and
		/// the XML attribute name; an unmapped value throws.
		/// </summary>
		private string GetSpaltenDatenbankName(AnsichtenSpalte spalte)
		{
			string name;
			switch (spalte)
			{
				case AnsichtenSpalte.Index: name = "index"; break;

				case AnsichtenSpalte.Typ: name = "type"; break;
				case AnsichtenSpalte.Titel: name = "title"; break;
				case AnsichtenSpalte.FilterAnfang: name = "begin"; break;
				case AnsichtenSpalte.FilterEnde: name = "end"; break;

				default:
				{ throw new ArgumentOutOfRangeException("spalte"); }
			}
			return name;
		}
		#endregion
		#endregion



		#region Bearbeiten
		public Ansicht Add(int index, AnsichtTyp typ)
		{
			Ansicht ansicht = new Ansicht(this, index, typ);
			// Rows.Add enforces the unique index, so an index already present throws here.
			Rows.Add(ansicht);
			return ansicht;
		}


		public bool AnsichtVorhanden(int index)
		{
			DataRow[] zeilen = Select(string.Format("{0} = {1}", Index.ColumnName, index.ToString()));
			return zeilen.Length > 0;
		}
		public bool AnsichtVorhanden(string titel)
		{
			// Single quotes are doubled for the Select expression, and null is searched as an
			// empty string.
			DataRow[] zeilen = Select(string.Format("{0} = '{1}'", Titel.ColumnName, (titel ?? string.Empty).Replace("'", "''")));
			return zeilen.Length > 0;
		}


		public virtual void Remove(int index)
		{
			// Removes every row carrying the index; with the unique constraint that is at most
			// one.
			DataRow[] zeilen = Select(string.Format("{0} = {1}", Index.ColumnName, index.ToString()));
			foreach (DataRow zeile in zeilen)
				Rows.Remove(zeile);
		}


		public Ansicht Suche(int index)
		{
			DataRow[] zeilen = Select(string.Format("{0} = {1}", Index.ColumnName, index.ToString()));
			// Returns null when no row has the index.
			return zeilen.Length > 0 ? Ansicht.Convert(zeilen[0]) : null;
		}
		#endregion



		#region Speichern
		public override bool Speichern(XmlTextWriter writer, DataRow zeile)
		{
			Ansicht ansicht;
			try
			{
				ansicht = Ansicht.Convert(zeile);
				writer.WriteStartElement(TableName);
				// Failures while writing attributes are swallowed so the element is still closed;
				// only a failure converting the row or opening or closing the element returns
				// false.
				try
				{
					// Pflichtfelder
					writer.WriteAttributeString(Index.ColumnName, ansicht.Index.ToString());
					writer.WriteAttributeString(Typ.ColumnName, ((int)ansicht.Typ).ToString());

					// Sonstige Daten
					writer.WriteAttributeString(Titel.ColumnName, ansicht.Titel);
					// The filter dates are written only when set, in the "G" format; a missing
					// attribute is read back as null.
					if (ansicht.FilterAnfang != null)
						writer.WriteAttributeString(FilterAnfang.ColumnName, ((DateTime)ansicht.FilterAnfang).ToString("G", Daten.Sitzung.InvariantInfo));
					if (ansicht.FilterEnde != null)
						writer.WriteAttributeString(FilterEnde.ColumnName, ((DateTime)ansicht.FilterEnde).ToString("G", Daten.Sitzung.InvariantInfo));
				}
				catch { }
				writer.WriteEndElement();
			}
			catch { return false; }


			return true;
		}
		#endregion

		#region Öffnen
		public override bool Öffnen(XmlTextReader reader, ReportDialog report)
		{
			int index;
			try
			{
				// The finally blocks move the reader back to the element after each attribute, so
				// each lookup starts from the element.
				if (reader.MoveToAttribute(Index.ColumnName))
				{
					try { index = int.Parse(reader.Value); }
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Index.ColumnName);
			}
			catch (Exception e)
			{ throw e; }
			AnsichtTyp typ;
			try
			{
				if (reader.MoveToAttribute(Typ.ColumnName))
				{
					try
					{
						typ = (AnsichtTyp)int.Parse(reader.Value);
						// The cast accepts any int, so Enum.IsDefined rejects values that are not
						// AnsichtTyp members before they reach GetAnsicht.
						if (!Enum.IsDefined(typeof(AnsichtTyp), typ))
							throw new ArgumentOutOfRangeException(reader.Name, typ.ToString(), null);
					}
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else
				{ throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Typ.ColumnName); }
			}
			catch (Exception e)
			{ throw e; }
			string titel;
			try
			{
				if (reader.MoveToAttribute(Titel.ColumnName))
				{
					try
					{
						titel = reader.Value;
						// An empty title attribute is stored as null.
						if (titel == "") titel = null;
					}
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else
				{ throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Titel.ColumnName); }
			}
			catch (Exception e)
			{
				// A missing title only adds a warning to the report and leaves the title null,
				// unlike index and type, whose failures end loading.
				titel = null;
				report.AddWarnung(e.Message);
			}
			Datum filteranfang;
			try
			{
				if (reader.MoveToAttribute(FilterAnfang.ColumnName))
				{
					try { filteranfang = (Datum)DateTime.ParseExact(reader.Value, "G", Sitzung.InvariantInfo); }
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else
				{ throw new SitzungÖffnenElementAttributAusnahme(reader, FilterAnfang.ColumnName); }
			}
			catch (Exception e)
			{
				// Missing or unparsable filter dates also become null with a warning.
				filteranfang = null;
				report.AddWarnung(e.Message);
			}
			Datum filterende;
			try
			{
				if (reader.MoveToAttribute(FilterEnde.ColumnName))
				{
					try { filterende = (Datum)DateTime.ParseExact(reader.Value, "G", Sitzung.InvariantInfo); }
					catch (Exception e) { throw new SitzungÖffnenAttributAusnahme(reader, e); }
					finally { reader.MoveToElement(); }
				}
				else
				{ throw new SitzungÖffnenElementAttributAusnahme(reader, FilterEnde.ColumnName); }
			}
			catch (Exception e)
			{
				filterende = null;
				report.AddWarnung(e.Message);
			}

			// Machen
			Ansicht ansicht = Suche(index);
			// An index not yet present gets a new row, and AddDatenbank creates its companion
			// tables, for a Tabelle the per-view text-entry table.
			if (ansicht == null)
			{
				ansicht = Add(index, typ);
				ansicht.Titel = titel;
				ansicht.FilterAnfang = filteranfang;
				ansicht.FilterEnde = filterende;
				Daten.Ansicht.GetAnsicht(ansicht).AddDatenbank();
			}
			else if (ansicht.Typ != typ)
			{
				// An existing row of another type has its companion tables and row removed and is
				// recreated with the loaded type, so the companion tables match the new type.
				Daten.Ansicht.GetAnsicht(ansicht).RemoveDatenbank();
				Remove(ansicht.Index);
				ansicht = Add(index, typ);
				Daten.Ansicht.GetAnsicht(ansicht).AddDatenbank();
			}

			// Runs on every path, including an existing view of the same type, whose row and
			// companion tables are kept and only these values replaced.
			ansicht.Titel = titel;
			ansicht.FilterAnfang = filteranfang;
			ansicht.FilterEnde = filterende;


			return true;
		}
		#endregion
	}
}
