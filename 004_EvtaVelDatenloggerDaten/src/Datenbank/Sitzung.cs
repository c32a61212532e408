/*
 * Builds the session's data set from six tables and derives summary values from the stored
 * entries. The typed properties fetch each table by its datenbankname key. SetAttribute recomputes
 * the counts and the oldest and newest entry time, and Abschließen runs it before
 * Tabelleeinträge.Konstruiere. A static constructor prepares two culture copies whose long time
 * pattern shows tenths of a second.
 */
using System;
using System.Data;
using System.Globalization;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class Sitzung : Datensatz
	{
		#region Konstanten
		public const string datenbankname = "session";
		#endregion
		#region Felder

		/// <summary>
		/// Copy of the invariant culture with a tenths digit added to LongTimePattern, set once by
		/// the static constructor.
		/// </summary>
		public static readonly CultureInfo InvariantInfo;
		public static readonly CultureInfo CurrentInfo;
		private ReportDialog report;
		#endregion
		#region Konstruktion

		static Sitzung()
		{
			// The clone is needed because InvariantCulture is read-only and DezimalstellenFürZeit
			// changes the pattern in place. Cloning CurrentCulture also keeps the change off the
			// thread's own culture and captures whichever culture is current when this constructor
			// runs.
			CultureInfo cultureInfo = CultureInfo.InvariantCulture.Clone() as CultureInfo;
			DezimalstellenFürZeit(cultureInfo);
			InvariantInfo = cultureInfo;

			cultureInfo = CultureInfo.CurrentCulture.Clone() as CultureInfo;
			DezimalstellenFürZeit(cultureInfo);
			CurrentInfo = cultureInfo;
		}
		/// <summary>
		/// Scans LongTimePattern from its end and inserts the number decimal separator plus "f"
		/// after the last 's' of each run of seconds outside quotes. With "HH:mm:ss", the first 's'
		/// met is at index 7, so ".f" goes in at index 8 and gives "HH:mm:ss.f"; the 's' at index 6
		/// is skipped because sec is still set. Scanning backwards keeps the indices still to be
		/// visited valid after each insertion.
		/// </summary>
		private static void DezimalstellenFürZeit(CultureInfo info)
		{
			// Durchsuche den Datumstextteil nach Sekundenangaben
			int index = info.DateTimeFormat.LongTimePattern.Length;
			bool quot = false, sec = false;
			while (--index >= 0)
				if (info.DateTimeFormat.LongTimePattern[index] == 's')
				{
					if (!quot && !sec)
					{
						// Falls die erste Sekundenangabe gefunden wird, eine Abtrennung und die Anzahl der Stellen hinzufügen
						info.DateTimeFormat.LongTimePattern = info.DateTimeFormat.LongTimePattern.Insert(index + 1, string.Format("{0}{1}", info.NumberFormat.NumberDecimalSeparator, "f"));
						sec = true;
					}
				}
				else
				{
					// Any other character ends a run of seconds. A single quote flips quot, so an
					// 's' inside quoted literal text is left alone.
					sec = false;
					// Falls ein Anführungszeichen gefunden wird, toggle den Suchvorgang.
					if (info.DateTimeFormat.LongTimePattern[index] == '\'')
						quot = !quot;
				}
		}
		public Sitzung()
			: base()
		{
			Tables.Add(new Attribute());
			Tables.Add(new Projektinfo());
			Tables.Add(new Einträge());
			Tables.Add(new Tabelleeinträge());
			Tables.Add(new Texteinträge());
			Tables.Add(new Ansichten());
		}
		#endregion
		#region Name & Kodierung

		public override string Name
		{
			get { return Texte.Daten.GetString(typeof(Sitzung).Name); }
		}
		public override string DatenbankName
		{
			get { return datenbankname; }
		}
		public ReportDialog Report
		{
			get { return report; }
			set { report = value; }
		}
		public Attribute Attribute
		{
			get { return Tables[Attribute.datenbankname] as Attribute; }
		}
		public Projektinfo Projektinfo
		{
			get { return Tables[Projektinfo.datenbankname] as Projektinfo; }
		}
		public Einträge Einträge
		{
			get { return Tables[Einträge.datenbankname] as Einträge; }
		}
		public Tabelleeinträge Tabelleeinträge
		{
			get { return Tables[Tabelleeinträge.datenbankname] as Tabelleeinträge; }
		}
		public Texteinträge Texteinträge
		{
			get { return Tables[Texteinträge.datenbankname] as Texteinträge; }
		}
		public Ansichten Ansichten
		{
			get { return Tables[Ansichten.datenbankname] as Ansichten; }
		}
		#endregion
		#region Einträge

		public void AddEintrag(Datum datum, uint rohwert, ushort textindex)
		{
			Einträge.Add(datum, rohwert, textindex);
		}
		public void AddTexteintrag(ushort index, string textvorne, string texthinten)
		{
			Texteinträge.Add(index, textvorne, texthinten);
		}
		public void Abschließen()
		{
			SetAttribute();
			Tabelleeinträge.Konstruiere();
		}
		/// <summary>
		/// Overwrites the counts with the current row counts and recomputes the date range in one
		/// pass over Einträge. Entries whose DatumZeit is null are ignored, and if no entry has a
		/// date, both dates stay null.
		/// </summary>
		public void SetAttribute()
		{
			Attribute.AnzahlEinträge = Einträge.Rows.Count;
			Attribute.AnzahlTexteinträge = Texteinträge.Rows.Count;
			// Cleared first so that a range from an earlier call cannot survive when the entries
			// have changed.
			Attribute.DatumÄltesterEintrag = null;
			Attribute.DatumJüngsterEintrag = null;
			foreach (DataRow zeile in Einträge.Rows)
			{
				Eintrag eintrag = Eintrag.Convert(zeile);
				if (eintrag.DatumZeit != null)
				{
					if (Attribute.DatumÄltesterEintrag == null)
						Attribute.DatumÄltesterEintrag = eintrag.DatumZeit;
					else if ((DateTime) Attribute.DatumÄltesterEintrag > (DateTime) eintrag.DatumZeit)
						Attribute.DatumÄltesterEintrag = eintrag.DatumZeit;
					if (Attribute.DatumJüngsterEintrag == null)
						Attribute.DatumJüngsterEintrag = eintrag.DatumZeit;
					else if ((DateTime) Attribute.DatumJüngsterEintrag < (DateTime) eintrag.DatumZeit)
						Attribute.DatumJüngsterEintrag = eintrag.DatumZeit;
				}
			}
		}
		#endregion
	}
}
