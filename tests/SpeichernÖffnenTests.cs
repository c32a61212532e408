/*
 * Saves a session with Speichern, opens it again and checks that everything comes back: ids,
 * counts, date range, every Projektinfo field, and the settings of one list and one table. The
 * round trip runs plainly, with a null window, and inside a running FortschrittDialog passed as
 * the window. A last case checks that a view without a title and an entry without a time still
 * leave a readable file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvtaVel.Datenlogger.Daten;
using TeleUtilities.Windows.Forms;
using Xunit;

namespace Tests
{
	public class SpeichernÖffnenTests
	{
		/// <summary>
		/// Every value is moved away from its default (width 99, Rohwert shown, second list text
		/// hidden, table widths 150 and 70), so the round trip proves that they are saved and not
		/// just set up again.
		/// </summary>
		private static Sitzung VollständigeSitzung()
		{
			Sitzung sitzung = Beispiel.Sitzung();
			sitzung.Beschreibung = "Versuch 1";
			Projektinfo info = sitzung.Projektinfo;
			info.Titel = "Anlage";
			info.Kommentar = "Kommentar";
			info.Dateiname = "anlage.prj";
			info.Ordner = "Projekte";
			info.Datum = new DateTime(2026, 2, 3, 4, 5, 6);
			info.Autor = "Autor";
			info.Firma = "Firma";
			info.PinCode = 4711;
			info.Version = new Version(2, 1);
			var liste = (Liste) sitzung.Ansichten.Add(AnsichtTyp.Liste);
			liste.Titel = "Drücke";
			liste.Spalten[(int) ListeSpalte.Wert].Breite = 99;
			liste.Spalten[(int) ListeSpalte.Rohwert].Sichtbar = true;
			liste.Texteinträge[1].Sichtbar = false;
			var tabelle = (Tabelle) sitzung.Ansichten.Add(AnsichtTyp.Tabelle);
			tabelle.DatumZeit.Breite = 150;
			tabelle.Texteinträge[0].Breite = 70;
			tabelle.Texteinträge[0].Sichtbar = true;
			return sitzung;
		}

		private static void PrüfeWiederhergestellt(Sitzung sitzung)
		{
			Assert.Equal(new object[] { "00001A2B - 345678.0012", "Versuch 1", 0x1A2Bu, 12345678u, 3, 2 },
				new object[] { sitzung.Titel, sitzung.Beschreibung, sitzung.Applikationskennung, sitzung.CPUSeriennummer, sitzung.AnzahlEinträge, sitzung.AnzahlTexteinträge });
			Assert.Equal(Beispiel.Beginn, (DateTime) sitzung.DatumÄltesterEintrag);
			Assert.Equal(Beispiel.Beginn.AddSeconds(1), (DateTime) sitzung.DatumJüngsterEintrag);
			Projektinfo info = sitzung.Projektinfo;
			Assert.Equal(new object[] { "Anlage", "Kommentar", "anlage.prj", "Projekte", new DateTime(2026, 2, 3, 4, 5, 6), "Autor", "Firma", (ushort) 4711, new Version(2, 1) },
				new object[] { info.Titel, info.Kommentar, info.Dateiname, info.Ordner, (DateTime) info.Datum, info.Autor, info.Firma, info.PinCode, info.Version });

			Ansicht[] ansichten = sitzung.Ansichten.Cast<Ansicht>().ToArray();
			// The renamed list keeps "Drücke", while the table keeps its generated title.
			Assert.Equal(new[] { "Drücke", "Table1" }, ansichten.Select(a => a.Titel));
			var liste = (Liste) ansichten[0];
			Assert.Equal(99, liste.Spalten[(int) ListeSpalte.Wert].Breite);
			Assert.True(liste.Spalten[(int) ListeSpalte.Rohwert].Sichtbar);
			Assert.Equal(new[] { true, false }, liste.Texteinträge.Cast<Liste.Texteintrag>().Select(t => t.Sichtbar));
			Assert.Equal("T3", liste.Texteinträge[0].Textkurz);
			// The Wert column gives 12.5, 7.0 and 8.0 in row order.
			Assert.Equal(new object[] { 12.5, 7.0, 8.0 }, liste.Datentabelle.Rows.Cast<DataRow>().Select(z => liste.GetItem(z, (int) ListeSpalte.Wert)));
			var tabelle = (Tabelle) ansichten[1];
			Assert.Equal(150, tabelle.DatumZeit.Breite);
			Assert.Equal(new object[] { true, 70 }, new object[] { tabelle.Texteinträge[0].Sichtbar, tabelle.Texteinträge[0].Breite });
			Assert.Equal(2, tabelle.Datentabelle.Rows.Count);
		}

		[Fact]
		public void SpeichernUndÖffnenBringtAllesZurück()
		{
			string datei = Beispiel.Datei();
			try
			{
				Assert.True(VollständigeSitzung().Speichern(datei));
				Sitzung geöffnet = Sitzung.Öffnen(datei);
				PrüfeWiederhergestellt(geöffnet);
				// A clean round trip adds neither warnings nor errors.
				Assert.Equal(0, geöffnet.Report.Warnungen + geöffnet.Report.Fehler);
			}
			finally
			{
				File.Delete(datei);
			}
		}

		[Fact]
		public void SpeichernUndÖffnenImFortschrittDialog()
		{
			string datei = Beispiel.Datei();
			try
			{
				Assert.True(VollständigeSitzung().Speichern(datei, (IWin32Window) null));
				PrüfeWiederhergestellt(Sitzung.Öffnen(datei, (IWin32Window) null));
			}
			finally
			{
				File.Delete(datei);
			}
		}

		[Fact]
		public void SpeichernUndÖffnenInEinemLaufendenFortschrittDialog()
		{
			string datei = Beispiel.Datei();
			Sitzung geöffnet = null;
			var dialog = new FortschrittDialog();
			dialog.Titel = "Ablauf";
			// Both calls get the running dialog as their window. Afterwards the dialog must still
			// end with Fertig and keep its own Titel "Ablauf".
			dialog.Funktion = () =>
			{
				Assert.True(VollständigeSitzung().Speichern(datei, dialog));
				geöffnet = Sitzung.Öffnen(datei, dialog);
			};
			try
			{
				Assert.Equal(FortschrittDialogResultat.Fertig, dialog.ShowDialog());
				// geöffnet is set inside Funktion, so it is only read once ShowDialog has
				// returned.
				PrüfeWiederhergestellt(geöffnet);
				Assert.Equal("Ablauf", dialog.Titel);
			}
			finally
			{
				File.Delete(datei);
			}
		}

		[Fact]
		public void EineAnsichtOhneTitelUndEinEintragOhneZeitLassenDieDateiLesbar()
		{
			string datei = Beispiel.Datei();
			try
			{
				Sitzung sitzung = Beispiel.Sitzung();
				sitzung.Ansichten.Add(AnsichtTyp.Liste).Titel = null;
				// The entry is added with no time and after the list view already exists, and
				// without a new Abschließen.
				sitzung.AddEintrag(null, 1u << 16, 515);
				Assert.True(sitzung.Speichern(datei));

				Sitzung geöffnet = Sitzung.Öffnen(datei);
				Assert.Equal(0, geöffnet.Report.Warnungen);
				Ansicht liste = geöffnet.Ansichten.Cast<Ansicht>().Single();
				Assert.Null(liste.Titel);
				Assert.Equal(Beispiel.Beginn, (DateTime) liste.FilterAnfang);
				// The list has three rows, so the timeless entry is not among them.
				Assert.Equal(3, liste.Datentabelle.Rows.Count);
			}
			finally
			{
				File.Delete(datei);
			}
		}
	}
}
