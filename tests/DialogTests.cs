/*
 * Tests the three dialogs by showing each one modally while Dialoghilfe.Bediene drives the open
 * form from a timer. Bediene is always called before ShowDialog, because the Windows Forms timer
 * only ticks inside the message loop that ShowDialog runs. The tests cover report counting and
 * display, the progress dialog's results Fertig, Abbruch and Ausnahme, and the activation dialog's
 * code fields, Ok veto and texts from resources.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TeleUtilities.Windows.Forms;
using Xunit;

namespace Tests
{
	public class ReportDialogTests
	{
		[Fact]
		public void ZähltUndZeigtDieEinträge()
		{
			var report = new ReportDialog();
			report.AddMeldung("Meldung");
			report.AddWarnung("Warnung");
			report.AddWarnung("Warnung 2");
			report.AddFehler("Fehler");
			// Each kind is counted on its own: one message, two warnings and one error.
			Assert.Equal(new[] { 1, 2, 1 }, new[] { report.Meldungen, report.Warnungen, report.Fehler });

			string[] gezeigt = null;
			Dialoghilfe.Bediene(form =>
			{
				gezeigt = ((ListBox) Dialoghilfe.Finde(form, "listBoxReport")).Items.Cast<object>().Select(o => o.ToString()).ToArray();
				// Returning the result of Drücke means that if the button is not ready yet, the
				// timer tries again on the next tick.
				return Dialoghilfe.Drücke(form, "buttonOk");
			});
			Assert.Equal(DialogResult.OK, report.ShowDialog());
			// The list box shows every entry in the order it was added, whatever its kind.
			Assert.Equal(new[] { "Meldung", "Warnung", "Warnung 2", "Fehler" }, gezeigt);
		}

		[Fact]
		public void ShouldShowFolgtWarnungenNichtAnzeigenUndFehlern()
		{
			var report = new ReportDialog();
			// An empty report is still shown.
			Assert.True(report.ShouldShow());

			report.WarnungenNichtAnzeigen = true;
			report.AddWarnung("Warnung");
			// With WarnungenNichtAnzeigen set, warnings alone do not make the report show, but
			// adding an error does.
			Assert.False(report.ShouldShow());

			report.AddFehler("Fehler");
			Assert.True(report.ShouldShow());
		}
	}

	public class FortschrittDialogTests
	{
		[Fact]
		public void FührtDieFunktionAusUndSchließtSichSelbst()
		{
			var freigabe = new ManualResetEvent(false);
			var dialog = new FortschrittDialog();
			dialog.Titel = "Speichern";
			dialog.Beschreibung = () => "Zeile 7";
			// The function blocks until the timer step has read the labels, so they are read while
			// it is still running. The 500 ms sleep after that is why Dauer must be at least 500
			// ms.
			dialog.Funktion = () => { freigabe.WaitOne(5000); Thread.Sleep(500); };
			string fenster = null, titel = null, zeit = null, beschreibung = null;
			Dialoghilfe.Bediene(form =>
			{
				fenster = form.Text;
				titel = Dialoghilfe.Finde(form, "labelTitel").Text;
				zeit = Dialoghilfe.Finde(form, "labelZeit").Text;
				beschreibung = Dialoghilfe.Finde(form, "labelBeschreibung").Text;
				freigabe.Set();
				return true;
			});

			Assert.Equal(FortschrittDialogResultat.Fertig, dialog.ShowDialog());
			Assert.Equal(FortschrittDialogResultat.Fertig, dialog.Resultat);
			Assert.Equal("In progress", fenster);
			Assert.StartsWith("Speichern", titel);
			// The time label is expected as two two-digit numbers with a colon between them.
			Assert.Matches(@"^\d\d:\d\d$", zeit);
			Assert.Equal("Zeile 7", beschreibung);
			Assert.InRange(dialog.Dauer, TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(10));
		}

		[Fact]
		public void OhneAutomatischSchließenWartetErAufOk()
		{
			var dialog = new FortschrittDialog();
			// Without AutomatischSchließen the dialog stays open after the function ends until Ok
			// is pressed, and the result is still Fertig.
			dialog.AutomatischSchließen = false;
			dialog.Funktion = () => { };
			Dialoghilfe.Bediene(form => Dialoghilfe.Drücke(form, "buttonOk"));

			Assert.Equal(FortschrittDialogResultat.Fertig, dialog.ShowDialog());
		}

		[Fact]
		public void AbbrechenRuftAbbrechenOderBrichtDenThreadAb()
		{
			var halt = new ManualResetEvent(false);
			bool abgebrochen = false;
			var dialog = new FortschrittDialog();
			dialog.Funktion = () => halt.WaitOne(10000);
			// The cancel button calls Abbrechen, which sets halt and so ends the function's wait.
			dialog.Abbrechen = () => { abgebrochen = true; halt.Set(); };
			Dialoghilfe.Bediene(form => Dialoghilfe.Drücke(form, "buttonAbbrechen"));
			Assert.Equal(FortschrittDialogResultat.Abbruch, dialog.ShowDialog());
			Assert.True(abgebrochen);

			// Without Abbrechen the function would sleep for 10 s. Dauer below 5 s shows that the
			// dialog ends on Abbruch without waiting for the function.
			var ohneAbbrechen = new FortschrittDialog();
			ohneAbbrechen.Funktion = () => Thread.Sleep(10000);
			Dialoghilfe.Bediene(form => Dialoghilfe.Drücke(form, "buttonAbbrechen"));
			Assert.Equal(FortschrittDialogResultat.Abbruch, ohneAbbrechen.ShowDialog());
			Assert.True(ohneAbbrechen.Dauer < TimeSpan.FromSeconds(5));
		}

		[Fact]
		public void EineAusnahmeDerFunktionGibtAusnahme()
		{
			var fehler = new InvalidOperationException("kaputt");
			var dialog = new FortschrittDialog();
			// No Bediene call is made here: when the function throws, the dialog closes by itself
			// with Ausnahme and keeps the same exception object.
			dialog.Funktion = () => { throw fehler; };

			Assert.Equal(FortschrittDialogResultat.Ausnahme, dialog.ShowDialog());
			Assert.Same(fehler, dialog.Ausnahme);

			// The same dialog is reused. A successful second run clears Ausnahme and shows a
			// usable cancel button with Ok hidden.
			var freigabe = new ManualResetEvent(false);
			dialog.Funktion = () => freigabe.WaitOne(5000);
			dialog.Beschreibung = () => "Zeile 1";
			string beschreibung = null;
			bool abbrechenBereit = false;
			Dialoghilfe.Bediene(form =>
			{
				beschreibung = Dialoghilfe.Finde(form, "labelBeschreibung").Text;
				Control abbrechen = Dialoghilfe.Finde(form, "buttonAbbrechen");
				abbrechenBereit = abbrechen.Visible && abbrechen.Enabled && !Dialoghilfe.Finde(form, "buttonOk").Visible;
				freigabe.Set();
				return true;
			});
			Assert.Equal(FortschrittDialogResultat.Fertig, dialog.ShowDialog());
			Assert.Null(dialog.Ausnahme);
			Assert.Equal("Zeile 1", beschreibung);
			Assert.True(abbrechenBereit);
		}
	}

	public class AktivierungDialogTests
	{
		[Fact]
		public void CodeStehtInVierFeldernUndOkKannVerweigern()
		{
			var dialog = new AktivierungDialog();
			dialog.Code = "ABCDE12345XY";
			Assert.Equal("ABCDE12345XY", dialog.Code);
			int aufrufe = 0;
			// The first Ok is vetoed because aufrufe becomes 1; the second is allowed.
			dialog.Ok += (sender, e) => e.Cancel = ++aufrufe == 1;

			string[] felder = null;
			bool nachVetoOffen = false;
			Dialoghilfe.Bediene(form =>
			{
				// The first tick reads the fields, presses Ok and returns false so the timer keeps
				// going. A later tick finds the dialog still open after the veto and presses Ok
				// again.
				if (aufrufe == 0)
				{
					felder = new[] { "textBox1", "textBox2", "textBox3", "textBox4" }.Select(n => Dialoghilfe.Finde(form, n).Text).ToArray();
					Dialoghilfe.Drücke(form, "buttonOk");
					return false;
				}
				nachVetoOffen = true;
				return Dialoghilfe.Drücke(form, "buttonOk");
			});

			Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			// The 12-character code is spread over fields of five characters: 5, 5, 2, and an
			// empty fourth field.
			Assert.Equal(new[] { "ABCDE", "12345", "XY", "" }, felder);
			Assert.True(nachVetoOffen);
			Assert.Equal(2, aufrufe);
		}

		[Theory]
		[InlineData("en", "Activation", "Cancel")]
		[InlineData("de", "Aktivierung", "Abbrechen")]
		public void TexteKommenAusDenRessourcen(string sprache, string titel, string abbrechen)
		{
			// The texts come from resources chosen by CurrentUICulture, so the culture is set for
			// each case and restored in finally.
			CultureInfo vorher = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(sprache);
			try
			{
				var dialog = new AktivierungDialog();
				string[] texte = null;
				Dialoghilfe.Bediene(form =>
				{
					texte = new[] { form.Text, Dialoghilfe.Finde(form, "buttonOk").Text, Dialoghilfe.Finde(form, "buttonAbbrechen").Text };
					return Dialoghilfe.Drücke(form, "buttonAbbrechen");
				});

				Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());
				Assert.Equal(new[] { titel, "OK", abbrechen }, texte);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = vorher;
			}
		}
	}
}
