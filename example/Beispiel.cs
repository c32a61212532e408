using System;
using System.Data;
using System.Windows.Forms;
using EvtaVel.Datenlogger.Daten;
using TeleUtilities;
using TeleUtilities.Windows.Forms;

namespace Beispiel
{
	/// <summary>
	/// Zeichnet eine Sitzung auf, speichert und öffnet sie im Fortschrittsdialog, zeigt den Report
	/// und fragt einen Aktivierungscode ab.
	/// </summary>
	internal static class Beispiel
	{
		[STAThread]
		private static void Main(string[] argumente)
		{
			string datei = argumente[0];

			// Aufzeichnen: Messwerte unter zwei Texten, dazu eine Listenansicht.
			Sitzung sitzung = new Sitzung(0x1A2B, 12345678);
			sitzung.AddTexteintrag(512, "Druck = ", " bar");
			sitzung.AddTexteintrag(513, "Temperatur = ", " °C");
			DateTime zeit = new DateTime(2026, 12, 14, 8, 0, 0);
			sitzung.AddEintrag(zeit, 125u << 16 | 0xFFu << 8, 512);
			sitzung.AddEintrag(zeit, 21u << 16, 513);
			sitzung.AddEintrag(zeit.AddMilliseconds(1500), 13u << 16, 512);
			sitzung.Abschließen();
			sitzung.Ansichten.Add(AnsichtTyp.Liste);

			// Speichern und Öffnen laufen im Fortschrittsdialog.
			sitzung.Speichern(datei, (IWin32Window) null);
			Sitzung geöffnet = Sitzung.Öffnen(datei, (IWin32Window) null);
			Console.WriteLine("{0}: {1} entries, {2} text entries", geöffnet.Titel, geöffnet.AnzahlEinträge, geöffnet.AnzahlTexteinträge);

			Liste liste = (Liste) geöffnet.Ansichten[0];
			Console.WriteLine(liste.Titel);
			foreach (DataRow zeile in liste.Datentabelle.Rows)
				Console.WriteLine("  {0:HH:mm:ss.f}  {1,-4} {2}", liste.GetItem(zeile, (int) ListeSpalte.DatumZeit), liste.GetItem(zeile, (int) ListeSpalte.Textkurz), liste.GetItem(zeile, (int) ListeSpalte.Textlang));

			ReportDialog report = geöffnet.Report;
			Console.WriteLine("Report: {0} messages, {1} warnings, {2} errors", report.Meldungen, report.Warnungen, report.Fehler);
			report.ShowDialog();

			// Aktivierung: der Ok-Knopf prüft den Code und lässt den Dialog bei einem falschen offen.
			Aktivierung aktivierung = new Aktivierung('E', 'V', '1', '0', '0', 'D', AktivierungPrüfung.Alles);
			AktivierungDialog dialog = new AktivierungDialog();
			dialog.Ok += (sender, e) =>
			{
				e.Cancel = !aktivierung.Prüfen(dialog.Code);
				Console.WriteLine("Code {0}: {1}", dialog.Code, e.Cancel ? "refused" : "accepted");
			};
			Console.WriteLine("Activation: {0}", dialog.ShowDialog());
		}
	}
}
