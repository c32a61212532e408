/*
 * Keeps the layout of one list view in two tables. ListeSpalten holds one row per ListeSpalte enum
 * value, with its visibility and width. ListeTexteinträge holds one row per session text entry,
 * with a visibility flag. Each table builds its columns and all of its rows in its constructor.
 * Speichern writes one XML element per row, and Öffnen reads such an element back. The row classes
 * read and write cells through the table's Spalte objects. When a cell is null, they return a
 * default that depends on the column. Öffnen only changes rows the constructor already made, so
 * the table must exist before a file is read.
 */
using System;
using System.Data;
using System.Xml;
using TeleUtilities.Windows.Forms;
using EvtaVel.Datenlogger.Daten;
using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	#region Tabelle: Liste - Spalten

	internal class ListeSpalten : AnsichtTabelle
	{
		public const string datenbankname = "listcolumns";

		#region ctor

		public ListeSpalten(Liste liste) : base(liste)
		{
			// The column cell holds the enum value itself. The visible and width cells start empty
			// until the row constructor fills them with defaults.
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ListeSpaltenSpalte.Spalte), typeof(EvtaVel.Datenlogger.Daten.ListeSpalte)));

			Columns.Add(new Spalte(GetSpaltenDatenbankName(ListeSpaltenSpalte.Sichtbar), typeof(bool)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ListeSpaltenSpalte.Breite), typeof(int)));

			// Adds one row for each enum value, in the order Enum.GetValues returns them, which is
			// ascending by numeric value. Öffnen later uses the enum's integer value as a row
			// position, so it depends on this order.
			foreach (EvtaVel.Datenlogger.Daten.ListeSpalte value in Enum.GetValues(typeof(EvtaVel.Datenlogger.Daten.ListeSpalte)))
			{
				ListeSpalte listespalte;

				listespalte = new ListeSpalte(this, value);
				Rows.Add(listespalte);
			}
		}

		#endregion

		#region Eigenschaften

		public override string Name
		{
			get
			{
				return Texte.Daten.GetString(typeof(ListeSpalten).Name);
			}
		}

		public override string DatenbankName
		{
			get
			{
				return datenbankname;
			}
		}


		public Spalte Spalte
		{
			get
			{
				return Columns[GetSpaltenDatenbankName(ListeSpaltenSpalte.Spalte)] as Spalte;
			}
		}

		public Spalte Sichtbar
		{
			get
			{
				return Columns[GetSpaltenDatenbankName(ListeSpaltenSpalte.Sichtbar)] as Spalte;
			}
		}

		public Spalte Breite
		{
			get
			{
				return Columns[GetSpaltenDatenbankName(ListeSpaltenSpalte.Breite)] as Spalte;
			}
		}


		/// <summary>
		/// Every column row is written when saving, whether or not it differs from its defaults.
		/// </summary>
		public override int ZuSpeicherndeZeilen
		{
			get
			{
				return Rows.Count;
			}
		}

		#endregion

		#region Methoden

		/// <summary>
		/// These names are used both as DataTable column names and as XML attribute names, so
		/// renaming one changes the saved file format. Any other enum value throws.
		/// </summary>
		private string GetSpaltenDatenbankName(ListeSpaltenSpalte spalte)
		{
			switch (spalte)
			{
				case ListeSpaltenSpalte.Spalte:
					return "column";

				case ListeSpaltenSpalte.Sichtbar:
					return "visible";
				case ListeSpaltenSpalte.Breite:
					return "width";

				default:
					throw new ArgumentOutOfRangeException("spalte");
			}
		}

		/// <summary>
		/// Writes one element named after TableName, with the column as its integer value, visible
		/// as "True" or "False", and width. If writing an attribute throws, the remaining
		/// attributes are skipped but the element is still closed. Any other failure makes the
		/// method return false.
		/// </summary>
		public override bool Speichern(XmlTextWriter writer, DataRow zeile)
		{
			ListeSpalte listespalte;

			try
			{
				listespalte = ListeSpalte.Convert(zeile);

				writer.WriteStartElement(TableName);
				{
					try
					{
						// The enum is stored as its integer, and Öffnen parses it back with
						// int.Parse.
						writer.WriteAttributeString(Spalte.ColumnName, ((int)listespalte.Spalte).ToString());
						writer.WriteAttributeString(Sichtbar.ColumnName, listespalte.Sichtbar.ToString());
						writer.WriteAttributeString(Breite.ColumnName, listespalte.Breite.ToString());
					}
					catch
					{
					}
				}
				writer.WriteEndElement();

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the three attributes of one element and applies them to the matching existing row.
		/// A missing attribute throws SitzungÖffnenElementBenötigtesAttributAusnahme. A value that
		/// fails to parse throws SitzungÖffnenAttributAusnahme.
		/// </summary>
		public override bool Öffnen(XmlTextReader reader, TeleUtilities.Windows.Forms.ReportDialog report)
		{
			EvtaVel.Datenlogger.Daten.ListeSpalte spaltenlistespalte;
			bool sichtbar;
			int breite;

			#region Parsen

			#region Spalten
			try
			{
				if (!reader.MoveToAttribute(Spalte.ColumnName))
					throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Spalte.ColumnName);

				try
				{
					// A number that parses but names no enum member is rejected. For example, a
					// column value outside the enum is checked by Enum.IsDefined, throws
					// ArgumentOutOfRangeException, and that is wrapped as an attribute exception.
					spaltenlistespalte = (EvtaVel.Datenlogger.Daten.ListeSpalte)int.Parse(reader.Value);
					if (!Enum.IsDefined(typeof(EvtaVel.Datenlogger.Daten.ListeSpalte), spaltenlistespalte))
						throw new ArgumentOutOfRangeException(reader.Name, spaltenlistespalte.ToString(), null);
				}
				catch (Exception ex)
				{
					throw new SitzungÖffnenAttributAusnahme(reader, ex);
				}
			}
			catch (Exception ex) { throw ex; }
			finally
			{
				// Puts the reader back on the element node after each attribute lookup, whether or
				// not it failed. The next MoveToAttribute and the caller then start from the
				// element.
				reader.MoveToElement();
			}
			#endregion

			#region Sichtbar
			try
			{
				if (!reader.MoveToAttribute(Sichtbar.ColumnName))
					throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Sichtbar.ColumnName);

				try
				{
					// bool.Parse accepts "True" or "False" in any letter case, which matches what
					// Speichern writes.
					sichtbar = bool.Parse(reader.Value);
				}
				catch (Exception ex)
				{
					throw new SitzungÖffnenAttributAusnahme(reader, ex);
				}
			}
			catch (Exception ex) { throw ex; }
			finally
			{
				reader.MoveToElement();
			}
			#endregion

			#region Breite
			try
			{
				if (!reader.MoveToAttribute(Breite.ColumnName))
					throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Breite.ColumnName);

				try
				{
					breite = int.Parse(reader.Value);
				}
				catch (Exception ex)
				{
					throw new SitzungÖffnenAttributAusnahme(reader, ex);
				}
			}
			catch (Exception ex) { throw ex; }
			finally
			{
				reader.MoveToElement();
			}
			#endregion

			#endregion

			#region Daten

			try
			{
				ListeSpalte spalte;

				// Picks the row by the enum's integer value as a row position, not by searching
				// the column cell. If updating the row throws, the error is caught and the element
				// is skipped.
				spalte = ListeSpalte.Convert(Rows[(int)spaltenlistespalte]);
				spalte.Sichtbar = sichtbar;
				spalte.Breite = breite;
			}
			catch
			{
			}
			#endregion

			return true;
		}
		#endregion

	}

	internal class ListeSpalte : Zeile
	{
		#region ctor

		/// <summary>
		/// The column value must be set first, because StandardSichtbar and StandardBreite choose
		/// their defaults by reading it back from the row.
		/// </summary>
		public ListeSpalte(ListeSpalten listespalten, EvtaVel.Datenlogger.Daten.ListeSpalte spalte) : base(listespalten)
		{
			this.spalte = spalte;
			this.sichtbar = StandardSichtbar();
			this.breite = StandardBreite();
		}

		protected ListeSpalte(DataRow zeile) : base(zeile)
		{
		}
		#endregion

		#region Eigenschaften

		public new ListeSpalten Tabelle
		{
			get
			{
				return base.Tabelle as ListeSpalten;
			}
		}


		/// <summary>
		/// Reads the enum from the row. A cell that cannot be cast becomes an ArgumentException
		/// with the parameter name "Spalte". The setter accepts only defined enum values.
		/// </summary>
		private EvtaVel.Datenlogger.Daten.ListeSpalte spalte
		{
			get
			{
				try
				{
					return (EvtaVel.Datenlogger.Daten.ListeSpalte)this[Tabelle.Spalte];
				}
				catch
				{
					throw new ArgumentException(null, ListeSpaltenSpalte.Spalte.ToString());
				}
			}
			set
			{
				if (Enum.IsDefined(typeof(EvtaVel.Datenlogger.Daten.ListeSpalte), value))
					this[Tabelle.Spalte] = value;
				else
					throw new ArgumentException(null, ListeSpaltenSpalte.Spalte.ToString());
			}
		}

		public EvtaVel.Datenlogger.Daten.ListeSpalte Spalte
		{
			get
			{
				return spalte;
			}
		}

		public string DatenbankName
		{
			get
			{
				return GetDatenbankName();
			}
		}

		private bool sichtbar
		{
			get
			{
				try
				{
					// An empty cell yields the default for this column kind, so rows read from
					// older data without this value still get a visibility.
					if (IsNull(Tabelle.Sichtbar))
						return StandardSichtbar();
					else
						return (bool)this[Tabelle.Sichtbar];
				}
				catch
				{
					throw new ArgumentException(null, ListeSpaltenSpalte.Sichtbar.ToString());
				}
			}
			set
			{
				this[Tabelle.Sichtbar] = value;
			}
		}

		public bool Sichtbar
		{
			get
			{
				return sichtbar;
			}
			set
			{
				sichtbar = value;
			}
		}

		private int breite
		{
			get
			{
				try
				{
					// Same fallback as for visibility. For example, a Textlang row with an empty
					// width cell reports 320.
					if (IsNull(Tabelle.Breite))
						return StandardBreite();
					else
						return (int)this[Tabelle.Breite];
				}
				catch
				{
					throw new ArgumentException(null, ListeSpaltenSpalte.Breite.ToString());
				}
			}
			set
			{
				this[Tabelle.Breite] = value;
			}
		}

		public int Breite
		{
			get
			{
				return breite;
			}
			set
			{
				breite = value;
			}
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Wraps an existing DataRow without changing any cell.
		/// </summary>
		public static ListeSpalte Convert(DataRow zeile)
		{
			return new ListeSpalte(zeile);
		}

		/// <summary>
		/// Gives each column kind a fixed English name, which Liste.Spalte exposes as Name.
		/// Unlisted enum values throw.
		/// </summary>
		private string GetDatenbankName()
		{
			switch (spalte)
			{
				case EvtaVel.Datenlogger.Daten.ListeSpalte.DatumZeit:
					return "datetime";

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Datum:
					return "date";
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Zeit:
					return "time";

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Rohwert:
					return "rawvalue";
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Wert:
					return "value";

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textindex:
					return "textindex";
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textkurz:
					return "textshort";
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textlang:
					return "textlong";

				default:
					throw new ArgumentOutOfRangeException("spalte");
			}
		}

		/// <summary>
		/// By default, only DatumZeit, Wert, Textkurz and Textlang are shown. Any other value is
		/// hidden.
		/// </summary>
		private bool StandardSichtbar()
		{
			switch (spalte)
			{
				case EvtaVel.Datenlogger.Daten.ListeSpalte.DatumZeit:
					return true;

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Datum:
					return false;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Zeit:
					return false;

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Rohwert:
					return false;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Wert:
					return true;

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textindex:
					return false;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textkurz:
					return true;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textlang:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Default widths per column kind. Any value not listed gets 50.
		/// </summary>
		private int StandardBreite()
		{
			switch (spalte)
			{
				case EvtaVel.Datenlogger.Daten.ListeSpalte.DatumZeit:
					return 120;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Datum:
					return 65;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Zeit:
					return 65;

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Rohwert:
					return 60;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Wert:
					return 80;

				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textindex:
					return 60;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textkurz:
					return 80;
				case EvtaVel.Datenlogger.Daten.ListeSpalte.Textlang:
					return 320;

				default:
					return 50;
			}
		}

		/// <summary>
		/// Looks the row up by its position in the table.
		/// </summary>
		public static ListeSpalte GetItem(ListeSpalten listespalten, int index)
		{
			return new ListeSpalte(listespalten.Rows[index]);
		}

		/// <summary>
		/// Looks the row up by the enum value stored in the column cell. If, for example, Wert has
		/// the integer value n, this selects where "column = n". It returns null when no row
		/// matches. Passing an int instead of the enum chooses the position overload above.
		/// </summary>
		public static ListeSpalte GetItem(ListeSpalten listespalten, EvtaVel.Datenlogger.Daten.ListeSpalte spalte)
		{
			DataRow[] zeilen;

			zeilen = listespalten.Select(listespalten.Spalte.ColumnName + " = " + ((int)spalte).ToString());
			if (zeilen.Length > 0)
				return new ListeSpalte(zeilen[0]);
			else
				return null;
		}
		#endregion

	}

	#endregion

	#region Tabelle: Liste - Texteinträge

	internal class ListeTexteinträge : AnsichtTabelle
	{
		public const string datenbankname = "listtextentries";

		#region ctor

		/// <summary>
		/// Adds rows for session text entries with an index from 512 to 1023 first, then those from
		/// 0 to 511. The table's row order is the order in which the collection lists them. Entries
		/// outside both ranges get no row.
		/// </summary>
		public ListeTexteinträge(Liste liste) : base(liste)
		{
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ListeTexteinträgeSpalte.Index), typeof(ushort)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ListeTexteinträgeSpalte.Sichtbar), typeof(bool)));

			{
				DataRow[] texteinträge;

				texteinträge = liste.Sitzung.Texteinträge.Select(string.Format("({0} >= 512) AND ({0} <= 1023)", liste.Sitzung.Texteinträge.Index.ColumnName));
				foreach (DataRow zeile in texteinträge)
				{
					Texteintrag texteintrag;
					ListeTexteintrag listetexteintrag;

					texteintrag = Texteintrag.Convert(zeile);
					listetexteintrag = new ListeTexteintrag(this, texteintrag.Index);

					Rows.Add(listetexteintrag);
				}
			}
			{
				DataRow[] texteinträge;

				texteinträge = liste.Sitzung.Texteinträge.Select(string.Format("({0} >= 0) AND ({0} <= 511)", liste.Sitzung.Texteinträge.Index.ColumnName));
				foreach (DataRow zeile in texteinträge)
				{
					Texteintrag texteintrag;
					ListeTexteintrag listetexteintrag;

					texteintrag = Texteintrag.Convert(zeile);
					listetexteintrag = new ListeTexteintrag(this, texteintrag.Index);

					Rows.Add(listetexteintrag);
				}
			}
		}

		#endregion

		#region Eigenschaften

		public override string Name
		{
			get
			{
				return Texte.Daten.GetString(typeof(ListeTexteinträge).Name);
			}
		}

		public override string DatenbankName
		{
			get
			{
				return datenbankname;
			}
		}


		public Spalte Index
		{
			get
			{
				return Columns[GetSpaltenDatenbankName(ListeTexteinträgeSpalte.Index)] as Spalte;
			}
		}

		public Spalte Sichtbar
		{
			get
			{
				return Columns[GetSpaltenDatenbankName(ListeTexteinträgeSpalte.Sichtbar)] as Spalte;
			}
		}

		public override int ZuSpeicherndeZeilen
		{
			get
			{
				// Only hidden entries are saved, so this counts rows where the filter "visible =
				// False" matches.
				return Select(string.Format("{0} = {1}", Sichtbar.ColumnName, false)).Length;
			}
		}

		#endregion

		#region Methoden

		private string GetSpaltenDatenbankName(ListeTexteinträgeSpalte spalte)
		{
			switch (spalte)
			{
				case ListeTexteinträgeSpalte.Index:
					return "index";

				case ListeTexteinträgeSpalte.Sichtbar:
					return "visible";

				default:
					throw new ArgumentOutOfRangeException("spalte");
			}
		}

		/// <summary>
		/// Writes an element holding only the index, and only for hidden entries. It returns true
		/// when an element was written and false for visible entries or on failure, so visible rows
		/// leave nothing in the file.
		/// </summary>
		public override bool Speichern(XmlTextWriter writer, DataRow zeile)
		{
			ListeTexteintrag texteintrag;

			try
			{
				texteintrag = ListeTexteintrag.Convert(zeile);

				if (!texteintrag.Sichtbar)
				{
					writer.WriteStartElement(TableName);
					{
						try
						{
							writer.WriteAttributeString(Index.ColumnName, texteintrag.Index.ToString());
						}
						catch
						{
						}
					}
					writer.WriteEndElement();

					return true;
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Each element names one text entry to hide. Every entry not listed in the file keeps the
		/// default of visible.
		/// </summary>
		public override bool Öffnen(XmlTextReader reader, TeleUtilities.Windows.Forms.ReportDialog report)
		{
			ushort index;

			#region Parsen

			#region Index
			try
			{
				if (!reader.MoveToAttribute(Index.ColumnName))
					throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Index.ColumnName);

				try
				{
					// ushort.Parse rejects negative numbers and values above 65535, and those
					// become an attribute exception.
					index = ushort.Parse(reader.Value);
				}
				catch (Exception ex)
				{
					throw new SitzungÖffnenAttributAusnahme(reader, ex);
				}
			}
			catch (Exception ex) { throw ex; }
			finally
			{
				reader.MoveToElement();
			}
			#endregion

			#endregion

			#region Daten

			try
			{
				ListeTexteintrag texteintrag;

				// GetItem returns null when no row has this index. The resulting exception is
				// caught, so the element is skipped and the method still returns true.
				texteintrag = ListeTexteintrag.GetItem(this, index);
				texteintrag.Sichtbar = false;
			}
			catch
			{
			}
			#endregion

			return true;
		}
		#endregion

	}

	internal class ListeTexteintrag : Zeile
	{
		#region ctor

		/// <summary>
		/// A new row starts out visible.
		/// </summary>
		public ListeTexteintrag(ListeTexteinträge listetexteinträge, ushort index) : base(listetexteinträge)
		{
			this.index = index;
			this.sichtbar = true;
		}

		protected ListeTexteintrag(DataRow zeile) : base(zeile)
		{
		}
		#endregion

		#region Eigenschaften

		public new ListeTexteinträge Tabelle
		{
			get
			{
				return base.Tabelle as ListeTexteinträge;
			}
		}


		private ushort index
		{
			get
			{
				try
				{
					return (ushort)this[Tabelle.Index];
				}
				catch
				{
					throw new ArgumentException(null, ListeTexteinträgeSpalte.Index.ToString());
				}
			}
			set
			{
				this[Tabelle.Index] = value;
			}
		}

		public ushort Index
		{
			get
			{
				return index;
			}
		}

		private bool sichtbar
		{
			get
			{
				try
				{
					// An empty cell counts as visible, matching the constructor's default.
					if (IsNull(Tabelle.Sichtbar))
						return true;
					else
						return (bool)this[Tabelle.Sichtbar];
				}
				catch
				{
					throw new ArgumentException(null, ListeTexteinträgeSpalte.Sichtbar.ToString());
				}
			}
			set
			{
				this[Tabelle.Sichtbar] = value;
			}
		}

		public bool Sichtbar
		{
			get
			{
				return sichtbar;
			}
			set
			{
				sichtbar = value;
			}
		}

		public Texteintrag Texteintrag
		{
			get
			{
				// Looks up the session's text entry with this row's index on every access. The
				// properties below treat a null result as a missing entry.
				return this.Tabelle.Sitzung.Texteinträge.SucheTexteintrag(Index);
			}
		}

		public string Textkurz
		{
			get
			{
				Texteintrag texteintrag;
				texteintrag = this.Texteintrag;
				if (texteintrag != null)
					return texteintrag.Textkurz;
				else
					return null;
			}
		}

		public string Textlang
		{
			get
			{
				Texteintrag texteintrag;
				texteintrag = this.Texteintrag;
				if (texteintrag != null)
					return (texteintrag.Texthinten != null ? string.Format("{0}{1}{2}", texteintrag.Textvorne, "###", texteintrag.Texthinten) : string.Format("{0}", texteintrag.Textvorne));
				else
					return null;
			}
		}

		public int Benutzt
		{
			get
			{
				Texteintrag texteintrag;
				texteintrag = this.Texteintrag;
				// -1 marks that the session has no text entry with this index.
				if (texteintrag != null)
					return texteintrag.Benutzt;
				else
					return -1;
			}
		}

		#endregion

		#region Methoden

		public static ListeTexteintrag Convert(DataRow zeile)
		{
			return new ListeTexteintrag(zeile);
		}

		public static ListeTexteintrag GetItem(ListeTexteinträge listetexteinträge, int index)
		{
			return new ListeTexteintrag(listetexteinträge.Rows[index]);
		}

		public static ListeTexteintrag GetItem(ListeTexteinträge listetexteinträge, ushort index)
		{
			DataRow[] zeilen;

			// Builds a filter such as "index = 600" and returns the first matching row, or null
			// when none matches.
			zeilen = listetexteinträge.Select(string.Format("{0} = {1}", listetexteinträge.Index.ColumnName, index.ToString()));
			if (zeilen.Length > 0)
				return new ListeTexteintrag(zeilen[0]);
			else
				return null;
		}
		#endregion
	}

	#endregion
}
