/*
 * Checks that views added to a session are titled by type with their own running number, and that
 * their filter range starts at the oldest entry and ends at the newest. Each view keeps its own
 * column and text-entry settings. Removing a view drops its tables from the session's DataSet and
 * frees its number for the next view of that type.
 */
using System;
using System.Linq;
using EvtaVel.Datenlogger.Daten;
using Xunit;

namespace Tests
{
	public class AnsichtenTests
	{
		[Fact]
		public void ListenUndTabellenHaltenIhreEinstellungen()
		{
			Sitzung sitzung = Beispiel.Sitzung();
			var liste1 = (Liste) sitzung.Ansichten.Add(AnsichtTyp.Liste);
			var liste2 = (Liste) sitzung.Ansichten.Add(AnsichtTyp.Liste);
			var tabelle = (Tabelle) sitzung.Ansichten.Add(AnsichtTyp.Tabelle);

			// Lists and tables are numbered separately: two lists become List1 and List2, while
			// the first table is Table1.
			Assert.Equal(new[] { "List1", "List2", "Table1" }, sitzung.Ansichten.Cast<Ansicht>().Select(a => a.Titel));
			Assert.Equal(Beispiel.Beginn, (DateTime) liste2.FilterAnfang);
			Assert.Equal(Beispiel.Beginn.AddSeconds(1), (DateTime) tabelle.FilterEnde);

			Liste.Spalte wert = liste1.Spalten[(int) ListeSpalte.Wert];
			Assert.Equal(new object[] { "Value", true, 80 }, new object[] { wert.Text, wert.Sichtbar, wert.Breite });
			wert.Breite = 99;
			liste1.Spalten[(int) ListeSpalte.Rohwert].Sichtbar = true;
			Assert.Equal(99, liste1.Spalten[(int) ListeSpalte.Wert].Breite);
			Assert.True(liste1.Spalten[(int) ListeSpalte.Rohwert].Sichtbar);
			// Changes made to liste1 do not reach liste2, whose Wert column keeps the default
			// width of 80.
			Assert.Equal(80, liste2.Spalten[(int) ListeSpalte.Wert].Breite);
			Assert.Equal(8, liste1.Spalten.Cast<Liste.Spalte>().Count());

			// Index 515 comes first, then 3. The first entry reports Benutzt 2 because two of the
			// three sample entries use index 515.
			Assert.Equal(new ushort[] { 515, 3 }, liste1.Texteinträge.Cast<Liste.Texteintrag>().Select(t => t.Index));
			liste1.Texteinträge[1].Sichtbar = false;
			Assert.False(liste1.Texteinträge[1].Sichtbar);
			Assert.True(liste2.Texteinträge[1].Sichtbar);
			Assert.Equal("T3", liste1.Texteinträge[0].Textkurz);
			Assert.Equal(2, liste1.Texteinträge[0].Benutzt);

			Assert.Equal("Date/time", tabelle.DatumZeit.Text);
			Assert.Equal(120, tabelle.DatumZeit.Breite);
			tabelle.DatumZeit.Breite = 150;
			Assert.Equal(150, tabelle.DatumZeit.Breite);
			Tabelle.Texteintrag druck = tabelle.Texteinträge[0];
			// A table text entry is named "ti" plus its index and starts hidden with a width of
			// 60.
			Assert.Equal(new object[] { (ushort) 515, "ti515", false, 60 }, new object[] { druck.Index, druck.Name, druck.Sichtbar, druck.Breite });
			druck.Sichtbar = true;
			druck.Breite = 70;
			Assert.Equal(new object[] { true, 70 }, new object[] { tabelle.Texteinträge[0].Sichtbar, tabelle.Texteinträge[0].Breite });
			Assert.Equal(2, tabelle.Texteinträge.Anzahl);

			sitzung.Ansichten.Remove(liste1);
			Assert.Equal(new[] { "List2", "Table1" }, sitzung.Ansichten.Cast<Ansicht>().Select(a => a.Titel));
			// Both tables named with suffix 0 belong to the removed first list and leave the
			// DataSet together with it.
			Assert.False(sitzung.DataSet.Tables.Contains("listcolumns0"));
			Assert.False(sitzung.DataSet.Tables.Contains("listtextentries0"));
			// The freed number is used again, so the new list is titled List1 even though List2
			// still exists.
			Assert.Equal("List1", sitzung.Ansichten.Add(AnsichtTyp.Liste).Titel);
		}
	}
}
