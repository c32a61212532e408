/*
 * Holds the session's header values in a one-row table and moves them between that row, typed
 * properties and the attributes of an XML element. The constructor defines ten columns. Every
 * property reads or writes the single row that Zeile creates on first use, and finds its column
 * through GetSpaltenDatenbankName, whose strings are also the XML attribute names. Speichern
 * writes eight of these values onto an element the writer has just opened. Öffnen reads six of
 * them back into the Attribute table reached through Sitzung, and each problem it meets becomes a
 * warning in the report rather than stopping the read.
 */
using System;
using System.Data;
using System.Xml;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	/// <summary>
	/// Each instance uses exactly one row. The getters of the value-type properties have no null
	/// check, and a fresh row holds DBNull in those columns, so they must be written before they
	/// are read.
	/// </summary>
	internal class Attribute : SitzungTabelle
	{

		#region Konstanten
		/// <summary>
		/// Lookup key for this table: Datenbank.Sitzung.Attribute fetches the table from its Tables
		/// collection with this string, and DatenbankName returns it.
		/// </summary>
		public const string datenbankname = "attributes";
		#endregion

		#region Konstruktion
		public Attribute()
			: base()
		{
			// These column types fix the boxed types that the getters unbox. Each getter casts to
			// exactly the type given here (string, double, UInt32, Int32 or DateTime), so changing
			// a type here means changing the matching cast as well.
			Columns.Add(new Spalte (GetSpaltenDatenbankName(AttributeSpalte.Version), typeof(string)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.Titel), typeof(string)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.Beschreibung), typeof(string)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.GleicheEinträge), typeof(double)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.Applikationskennung), typeof(UInt32)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.CPUSeriennummer), typeof(UInt32)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.AnzahlEinträge), typeof(Int32)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.AnzahlTexteinträge), typeof(Int32)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.DatumÄltesterEintrag), typeof(DateTime)));
			Columns.Add(new Spalte(GetSpaltenDatenbankName(AttributeSpalte.DatumJüngsterEintrag), typeof(DateTime)));
		}
		#endregion

		#region Name & Kodierung
		public override string Name
		{
			// Display name comes from the localized Texte.Daten resources, keyed by the class
			// name, so renaming the class changes the resource key.
			get { return Texte.Daten.GetString(typeof(Attribute).Name); }
		}
		public override string DatenbankName
		{
			get { return datenbankname; }
		}
		/// <summary>
		/// Creates the row on first access, so getters and setters also work on an empty table;
		/// every property goes through here and therefore shares row 0.
		/// </summary>
		private DataRow Zeile
		{
			get
			{
				if (Rows.Count < 1)
					Rows.Add(NewRow());
				return Rows [0];
			}
		}
		public System.Version Version
		{
			get
			{
				try
				{
					return (Zeile.IsNull(GetSpaltenDatenbankName(AttributeSpalte.Version))) ? null : new System.Version((string) Zeile[GetSpaltenDatenbankName(AttributeSpalte.Version)]);
				}
				catch
				{
					// Any cast or parse failure is replaced by an ArgumentException whose
					// parameter name is the enum member's name; the original exception is not
					// attached as inner exception.
					throw new ArgumentException(null, AttributeSpalte.Version.ToString());
				}
			}
			set
			{
				// Null is stored as DBNull, so the IsNull check in the getter turns it back into
				// null.
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.Version)] = (value != null) ? (object) value.ToString() : DBNull.Value;
			}
		}
		public string Titel
		{
			get
			{
				try
				{
					return (Zeile.IsNull(GetSpaltenDatenbankName(AttributeSpalte.Titel))) ? null : (string) Zeile[GetSpaltenDatenbankName(AttributeSpalte.Titel)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.Titel.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.Titel)] = value;
			}
		}
		public string Beschreibung
		{
			get
			{
				try
				{
					return (Zeile.IsNull(GetSpaltenDatenbankName(AttributeSpalte.Beschreibung))) ? null : (string) Zeile[GetSpaltenDatenbankName(AttributeSpalte.Beschreibung)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.Beschreibung.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.Beschreibung)] = value;
			}
		}
		public double GleicheEinträge
		{
			get
			{
				try
				{
					// There is no IsNull check here. A cell still holding DBNull fails the
					// unboxing cast and surfaces as the ArgumentException below.
					return (double) Zeile[GetSpaltenDatenbankName(AttributeSpalte.GleicheEinträge)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.GleicheEinträge.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.GleicheEinträge)] = value;
			}
		}
		public uint Applikationskennung
		{
			get
			{
				try
				{
					// Unboxing needs the cell to hold a UInt32, which the UInt32 column type set
					// in the constructor gives to values written through the setter.
					return (uint) Zeile[GetSpaltenDatenbankName(AttributeSpalte.Applikationskennung)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.Applikationskennung.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.Applikationskennung)] = value;
			}
		}
		public uint CPUSeriennummer
		{
			get
			{
				try
				{
					return (uint) Zeile[GetSpaltenDatenbankName(AttributeSpalte.CPUSeriennummer)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.CPUSeriennummer.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.CPUSeriennummer)] = value;
			}
		}
		public string CPUSeriennummerText
		{
			get
			{
				// Splits the number after its sixth decimal digit from the right and puts the low
				// part first. For example, 123456789 gives 456789 and 123, shown as "456789.0123",
				// and 4294967295 gives "967295.4294". It reads CPUSeriennummer, so an empty cell
				// raises that getter's exception here too.
				return string.Format("{0}.{1}", (CPUSeriennummer % 1000000).ToString("000000"), (CPUSeriennummer / 1000000).ToString("0000"));
			}
		}
		public int AnzahlEinträge
		{
			get
			{
				try
				{
					return (int) Zeile[GetSpaltenDatenbankName(AttributeSpalte.AnzahlEinträge)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.AnzahlEinträge.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.AnzahlEinträge)] = value;
			}
		}
		public int AnzahlTexteinträge
		{
			get
			{
				try
				{
					return (int) Zeile[GetSpaltenDatenbankName(AttributeSpalte.AnzahlTexteinträge)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.AnzahlTexteinträge.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.AnzahlTexteinträge)] = value;
			}
		}
		public Datum DatumÄltesterEintrag
		{
			get
			{
				try
				{
					// A null date is kept as DBNull. A stored DateTime is turned back into a Datum
					// through the explicit conversion, the reverse of the one in the setter.
					return (Zeile.IsNull(GetSpaltenDatenbankName(AttributeSpalte.DatumÄltesterEintrag))) ? null : (Datum) (DateTime) Zeile[GetSpaltenDatenbankName(AttributeSpalte.DatumÄltesterEintrag)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.DatumÄltesterEintrag.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.DatumÄltesterEintrag)] = (value != null) ? (object) (DateTime) value : DBNull.Value;
			}
		}
		public Datum DatumJüngsterEintrag
		{
			get
			{
				try
				{
					return (Zeile.IsNull(GetSpaltenDatenbankName(AttributeSpalte.DatumJüngsterEintrag))) ? null : (Datum) (DateTime) Zeile[GetSpaltenDatenbankName(AttributeSpalte.DatumJüngsterEintrag)];
				}
				catch
				{
					throw new ArgumentException(null, AttributeSpalte.DatumJüngsterEintrag.ToString());
				}
			}
			set
			{
				Zeile[GetSpaltenDatenbankName(AttributeSpalte.DatumJüngsterEintrag)] = (value != null) ? (object) (DateTime) value : DBNull.Value;
			}
		}
		/// <summary>
		/// Maps each column enum value to the name used both for the DataColumn and for the XML
		/// attribute. Changing a string here therefore changes the file format, and files written
		/// with the old name no longer match. An enum value without a case throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private string GetSpaltenDatenbankName(AttributeSpalte spalte)
		{
			switch (spalte)
			{
				case AttributeSpalte.Version: return "version";
				case AttributeSpalte.Titel: return "title";
				case AttributeSpalte.Beschreibung: return "description";
				case AttributeSpalte.GleicheEinträge: return "equal";
				case AttributeSpalte.Applikationskennung: return "application";
				case AttributeSpalte.CPUSeriennummer: return "cpu";
				case AttributeSpalte.AnzahlEinträge: return "entries";
				case AttributeSpalte.AnzahlTexteinträge: return "textentries";
				case AttributeSpalte.DatumÄltesterEintrag: return "oldest";
				case AttributeSpalte.DatumJüngsterEintrag: return "newest";
				default: throw new ArgumentOutOfRangeException("spalte");
			}
		}
		#endregion

		#region Nachrichteneinträge
		/// <summary>
		/// Writes only while the writer's state is Element, that is after a start element and
		/// before any content, the one state in which attributes can be added. In any other state
		/// nothing is written and false is returned. The two dates are not written.
		/// </summary>
		public bool Speichern(XmlTextWriter writer)
		{
			if (writer.WriteState == WriteState.Element)
			{
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.Version), Version.ToString());
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.Titel), Titel);
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.Beschreibung), Beschreibung);
				// These ToString calls use the current culture, the same culture double.Parse and
				// uint.Parse use in Öffnen. For example, a GleicheEinträge of 0.5 is written as
				// "0.5" or "0,5" depending on that culture.
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.GleicheEinträge), GleicheEinträge.ToString());
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.Applikationskennung), Applikationskennung.ToString());
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.CPUSeriennummer), CPUSeriennummer.ToString());
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.AnzahlEinträge), AnzahlEinträge.ToString());
				writer.WriteAttributeString(GetSpaltenDatenbankName(AttributeSpalte.AnzahlTexteinträge), AnzahlTexteinträge.ToString());
				return true;
			}
			return false;
		}
		/// <summary>
		/// Stores the values in the Attribute table returned by Sitzung.Attribute, not in this
		/// instance's own row. Each attribute is handled in its own try block, so a missing or
		/// malformed value becomes a warning in report and reading moves on to the next one.
		/// Returns true in every case. The entry counts and dates are not read here.
		/// </summary>
		public override bool Öffnen(XmlTextReader reader, ReportDialog report)
		{
			Attribute attribute = Sitzung.Attribute;

			System.Version version = null;
			try
			{
				// A missing version attribute raises the Fehlt exception, and unparseable text
				// raises Unbekannt with the parse error as inner exception. A value that differs
				// from the version already held by the target table raises Älter or Neuer. The
				// version read is only compared, never stored.
				if (reader.MoveToAttribute(attribute.GetSpaltenDatenbankName(AttributeSpalte.Version)))
				{
					try
					{
						try
						{
							version = new System.Version(reader.Value);
						}
						catch (Exception exception)
						{
							throw new SitzungÖffnenSitzungVersionUnbekanntAusnahme(reader, exception);
						}
					}
					finally
					{
						// Moves the reader from the attribute back to its element even when
						// parsing fails, so the next MoveToAttribute starts from the element and
						// the caller gets the reader back where it was.
						reader.MoveToElement();
					}
					if (version != attribute.Version)
					{
						if (version < attribute.Version)
							throw new SitzungÖffnenSitzungVersionÄlterAusnahme(reader);
						else
							throw new SitzungÖffnenSitzungVersionNeuerAusnahme(reader);
					}
				}
				else
					throw new SitzungÖffnenSitzungVersionFehltAusnahme(reader);
			}
			catch (Exception ausnahme)
			{
				// Only the message goes to the report; the exception itself is dropped.
				report.AddWarnung(ausnahme.Message);
			}

			// Reset before reading, so a missing or bad title leaves an empty string instead of an
			// earlier value. Every field below follows the same pattern.
			attribute.Titel = "";
			try
			{
				if (reader.MoveToAttribute(attribute.GetSpaltenDatenbankName(AttributeSpalte.Titel)))
				{
					try
					{
						try
						{
							attribute.Titel = reader.Value;
						}
						catch (Exception exception)
						{
							// Wraps the failure together with the reader's position; a missing
							// attribute gets the attribute-name exception from the else branch
							// instead.
							throw new SitzungÖffnenAttributAusnahme(reader, exception);
						}
					}
					finally
					{
						reader.MoveToElement();
					}
				}
				else
					throw new SitzungÖffnenElementAttributAusnahme(reader, attribute.GetSpaltenDatenbankName(AttributeSpalte.Titel));
			}
			catch (Exception ausnahme)
			{
				report.AddWarnung(ausnahme.Message);
			}

			attribute.Beschreibung = "";
			try
			{
				if (reader.MoveToAttribute(attribute.GetSpaltenDatenbankName(AttributeSpalte.Beschreibung)))
				{
					try
					{
						try
						{
							attribute.Beschreibung = reader.Value;
						}
						catch (Exception exception)
						{
							throw new SitzungÖffnenAttributAusnahme(reader, exception);
						}
					}
					finally
					{
						reader.MoveToElement();
					}
				}
				else
					throw new SitzungÖffnenElementAttributAusnahme(reader, attribute.GetSpaltenDatenbankName(AttributeSpalte.Beschreibung));
			}
			catch (Exception ausnahme)
			{
				report.AddWarnung(ausnahme.Message);
			}

			attribute.GleicheEinträge = 0;
			try
			{
				if (reader.MoveToAttribute(attribute.GetSpaltenDatenbankName(AttributeSpalte.GleicheEinträge)))
				{
					try
					{
						try
						{
							// Parsed with the current culture, matching how Speichern formats the
							// value; on failure the 0 set above stays in place.
							attribute.GleicheEinträge = double.Parse(reader.Value);
						}
						catch (Exception exception)
						{
							throw new SitzungÖffnenAttributAusnahme(reader, exception);
						}
					}
					finally
					{
						reader.MoveToElement();
					}
				}
				else
					throw new SitzungÖffnenElementAttributAusnahme(reader, attribute.GetSpaltenDatenbankName(AttributeSpalte.GleicheEinträge));
			}
			catch (Exception ausnahme)
			{
				report.AddWarnung(ausnahme.Message);
			}

			attribute.Applikationskennung = 0;
			try
			{
				if (reader.MoveToAttribute(attribute.GetSpaltenDatenbankName(AttributeSpalte.Applikationskennung)))
				{
					try
					{
						try
						{
							// uint.Parse rejects negative text and values above 4294967295, which
							// leaves the 0 set above.
							attribute.Applikationskennung = uint.Parse(reader.Value);
						}
						catch (Exception exception)
						{
							throw new SitzungÖffnenAttributAusnahme(reader, exception);
						}
					}
					finally
					{
						reader.MoveToElement();
					}
				}
				else
					throw new SitzungÖffnenElementAttributAusnahme(reader, attribute.GetSpaltenDatenbankName(AttributeSpalte.Applikationskennung));
			}
			catch (Exception ausnahme)
			{
				report.AddWarnung(ausnahme.Message);
			}

			attribute.CPUSeriennummer = 0;
			try
			{
				if (reader.MoveToAttribute(attribute.GetSpaltenDatenbankName(AttributeSpalte.CPUSeriennummer)))
				{
					try
					{
						try
						{
							attribute.CPUSeriennummer = uint.Parse(reader.Value);
						}
						catch (Exception exception)
						{
							throw new SitzungÖffnenAttributAusnahme(reader, exception);
						}
					}
					finally
					{
						reader.MoveToElement();
					}
				}
				else
					throw new SitzungÖffnenElementAttributAusnahme(reader, attribute.GetSpaltenDatenbankName(AttributeSpalte.CPUSeriennummer));
			}
			catch (Exception ausnahme)
			{
				report.AddWarnung(ausnahme.Message);
			}

			return true;
		}
		#endregion

	}
}
