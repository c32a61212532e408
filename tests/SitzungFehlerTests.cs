/*
 * Checks how Sitzung handles failure. Opening a missing file, a file that is not XML or one with a
 * different root element, and saving into a missing folder, each throw an exception whose report
 * holds one error. A single unreadable attribute only adds a warning, and the rest of the file is
 * still read. A de-DE case checks German names and messages.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using EvtaVel.Datenlogger.Daten;
using Xunit;

namespace Tests
{
	public class SitzungFehlerTests
	{
		[Theory]
		[InlineData(null, 0)]
		[InlineData("kein XML", 1)]
		[InlineData("<andere/>", 1)]
		public void ÖffnenEinerFalschenDateiWirftMitReport(string inhalt, int warnungen)
		{
			// Datei only returns a fresh temp path. With null content nothing is written, so that
			// case opens a file that does not exist.
			string datei = Beispiel.Datei();
			if (inhalt != null)
				File.WriteAllText(datei, inhalt);
			try
			{
				var ausnahme = Assert.Throws<SitzungÖffnenAusnahme>(() => Sitzung.Öffnen(datei));
				// Every case reports one message and one error; the two unreadable files add one
				// warning, and the missing file adds none.
				Assert.Equal(new[] { 1, warnungen, 1 }, new[] { ausnahme.Report.Meldungen, ausnahme.Report.Warnungen, ausnahme.Report.Fehler });
				Assert.Contains(Path.GetFileName(datei), ausnahme.InnerException.Message);

				// The overload that takes a window reports the same failure through its exception.
				ausnahme = Assert.Throws<SitzungÖffnenAusnahme>(() => Sitzung.Öffnen(datei, (IWin32Window) null));
				Assert.Equal(1, ausnahme.Report.Fehler);
			}
			finally
			{
				File.Delete(datei);
			}
		}

		[Fact]
		public void SpeichernInEinenFehlendenOrdnerWirftMitReport()
		{
			// The folder part is a fresh temp path that was never created, so the save target's
			// folder is missing.
			string datei = Path.Combine(Beispiel.Datei(), "sitzung.xml");

			var ausnahme = Assert.Throws<SitzungSpeichernAusnahme>(() => Beispiel.Sitzung().Speichern(datei));
			Assert.Equal(1, ausnahme.Report.Fehler);
		}

		[Theory]
		[InlineData("project", "pin", "abc")]
		[InlineData("session", "version", "0.9")]
		[InlineData("session", "version", "99.0")]
		public void EinUnlesbaresAttributGibtNurEineWarnung(string element, string attribut, string wert)
		{
			string datei = Beispiel.Datei();
			try
			{
				Sitzung sitzung = Beispiel.Sitzung();
				sitzung.Projektinfo.PinCode = 1234;
				sitzung.Speichern(datei);
				var xml = new XmlDocument();
				xml.Load(datei);
				((XmlElement) xml.SelectSingleNode("//" + element)).SetAttribute(attribut, wert);
				xml.Save(datei);

				Sitzung geöffnet = Sitzung.Öffnen(datei);
				Assert.Equal(new[] { 1, 0 }, new[] { geöffnet.Report.Warnungen, geöffnet.Report.Fehler });
				Assert.Equal(3, geöffnet.AnzahlEinträge);
				// An unreadable pin is read as 0, while a bad version still lets the saved pin
				// 1234 come back.
				Assert.Equal(attribut == "pin" ? 0 : 1234, geöffnet.Projektinfo.PinCode);
			}
			finally
			{
				File.Delete(datei);
			}
		}

		[Fact]
		public void NamenUndMeldungenAufDeutsch()
		{
			CultureInfo vorher = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
			try
			{
				Sitzung sitzung = Beispiel.Sitzung();
				var liste = (Liste) sitzung.Ansichten.Add(AnsichtTyp.Liste);
				Assert.Equal("Liste1", liste.Titel);
				Assert.Equal("Wert", liste.Spalten[(int) ListeSpalte.Wert].Text);
				// Index 3 has no registered text, so the list generates a long text for it, in
				// German here.
				Assert.Equal("Systemtext 3 = ###", liste.Texteinträge[1].Textlang);

				string datei = Beispiel.Datei();
				var ausnahme = Assert.Throws<SitzungÖffnenAusnahme>(() => Sitzung.Öffnen(datei));
				Assert.Equal("Die Sitzung konnte nicht geöffnet werden.", ausnahme.Message);
				Assert.Equal(string.Format("Die Datei '{0}' wurde nicht gefunden.", Path.GetFileName(datei)), ausnahme.InnerException.Message);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = vorher;
			}
		}
	}
}
