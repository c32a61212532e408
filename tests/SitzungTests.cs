/*
 * Builds a small session with one registered text (515) and three entries, one of them for index
 * 3, which has no text. Checks the title, counts and date range, how a list and a table render the
 * entries, and that an entry added after the table exists reaches it after Abschließen.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using EvtaVel.Datenlogger.Daten;
using Xunit;

namespace Tests
{
	/// <summary>Eine kleine Sitzung, wie sie ein Datenlogger aufzeichnet.</summary>
	internal static class Beispiel
	{
		/// <summary>
		/// The tests expect this raw value to be shown as 12.5, just as 7u &lt;&lt; 16 is shown as
		/// 7.0.
		/// </summary>
		public const uint Wert12Komma5 = 125u << 16 | 0xFFu << 8;
		public static readonly DateTime Beginn = new DateTime(2026, 3, 1, 10, 0, 0, 300);

		public static Sitzung Sitzung()
		{
			var sitzung = new Sitzung(0x1A2B, 12345678);
			sitzung.AddTexteintrag(515, "Druck = ", " bar");
			sitzung.AddEintrag(Beginn, Wert12Komma5, 3);
			sitzung.AddEintrag(Beginn, 7u << 16, 515);
			// The second 515 entry comes one second later, so the date range spans one second and
			// a table gets two time rows.
			sitzung.AddEintrag(Beginn.AddSeconds(1), 8u << 16, 515);
			sitzung.Abschließen();
			return sitzung;
		}

		public static string Datei()
		{
			// A random name keeps the tests' files apart.
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
		}
	}

	public class SitzungTests
	{
		[Fact]
		public void AufzeichnenUndAbschließen()
		{
			Sitzung sitzung = Beispiel.Sitzung();

			// The expected title shows the application id 0x1A2B as eight hex digits.
			Assert.Equal("00001A2B - 345678.0012", sitzung.Titel);
			Assert.Equal(3, sitzung.AnzahlEinträge);
			// There are two text entries, because index 3 is counted although only 515 was added.
			Assert.Equal(2, sitzung.AnzahlTexteinträge);
			Assert.Equal(Beispiel.Beginn, (DateTime) sitzung.DatumÄltesterEintrag);
			Assert.Equal(Beispiel.Beginn.AddSeconds(1), (DateTime) sitzung.DatumJüngsterEintrag);

			var liste = (Liste) sitzung.Ansichten.Add(AnsichtTyp.Liste);
			DataRow[] zeilen = liste.Datentabelle.Rows.Cast<DataRow>().ToArray();
			Assert.Equal(12.5, liste.GetItem(zeilen[0], (int) ListeSpalte.Wert));
			// The entry for index 3, which has no registered text, gets the short text "!ST3".
			Assert.Equal("!ST3", liste.GetItem(zeilen[0], (int) ListeSpalte.Textkurz));
			Assert.Equal("T3", liste.GetItem(zeilen[1], (int) ListeSpalte.Textkurz));
			Assert.Equal("Druck = 7 bar", liste.GetItem(zeilen[1], (int) ListeSpalte.Textlang));

			var tabelle = (Tabelle) sitzung.Ansichten.Add(AnsichtTyp.Tabelle);
			DataTable werte = tabelle.Datentabelle;
			Assert.Equal(2, werte.Rows.Count);
			Assert.Equal(new[] { "datetime", "ti515", "ti3" }, werte.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			// The first row joins both values logged at Beginn; the second row has no value for
			// index 3, so it holds DBNull.
			Assert.Equal(new object[] { Beispiel.Beginn, 7.0, 12.5 }, werte.Rows[0].ItemArray);
			Assert.Equal(DBNull.Value, werte.Rows[1]["ti3"]);

			// Index 4 is new. After Abschließen the same DataTable object gains a row and a ti4
			// column.
			sitzung.AddEintrag(Beispiel.Beginn.AddSeconds(2), 9u << 16, 4);
			sitzung.Abschließen();
			Assert.Equal(3, werte.Rows.Count);
			Assert.Equal(9.0, werte.Rows[2]["ti4"]);
			Assert.Equal(4, sitzung.AnzahlEinträge);
		}
	}
}
