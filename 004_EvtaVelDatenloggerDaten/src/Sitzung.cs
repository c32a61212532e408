using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten
{
	/// <summary>
	/// Public facade over the in-memory database of a session. Saving and opening each run through
	/// a separate process object.
	/// </summary>
	public class Sitzung
	{
		private Datenbank.Sitzung datenbank;
		private readonly Projektinfo projektinfo;
		private AnsichtAuflistung ansichten;

		/// <summary>
		/// Konstruiert eine neue Sitzung. Die Methode setzt die nicht sichtbaren Attributsdaten und es belieben ausschließlich die einsehbaren Attributsdaten auf dem selben Stand wie in einer neu geöffneten Sitzung.
		/// </summary>
		/// <param name="applikationskennung">Die Applikationskennung.</param>
		/// <param name="cpuseriennummer">Die Seriennummer der CPU.</param>
		public Sitzung(uint applikationskennung, uint cpuseriennummer)
			: base()
		{
			// Must come first, because every attribute access below goes through this database.
			datenbank = new Datenbank.Sitzung();

			// Setze die Attribute
			Datenbank.Attribute.Version = Version;
			Datenbank.Attribute.Applikationskennung = applikationskennung;
			Datenbank.Attribute.CPUSeriennummer = cpuseriennummer;
			// This must run after the two lines above, because it reads both values back from the
			// database. For example, 0x1A2B and 12345678 give "00001A2B - 345678.0012". When
			// either value is zero, the title is empty.
			Datenbank.Attribute.Titel = (applikationskennung != 0 && cpuseriennummer != 0) ? string.Format("{0} - {1}", Applikationskennung.ToString("X8"), CPUSeriennummerText.ToString()) : "";
			Datenbank.Attribute.Beschreibung = "";
			Datenbank.Attribute.GleicheEinträge = 0;
			Datenbank.Attribute.AnzahlEinträge = 0;
			Datenbank.Attribute.AnzahlTexteinträge = 0;
			Datenbank.Attribute.DatumÄltesterEintrag = null;
			Datenbank.Attribute.DatumJüngsterEintrag = null;

			// These wrap the tables of the database, so they are created only after it exists.
			projektinfo = new Projektinfo(Datenbank.Projektinfo);
			ansichten = new AnsichtAuflistung(Datenbank);
		}
		#region Besondere Eigenschaften

		/// <summary>
		/// Liefert die Culture-Info, die für fixierte Textsuren verwendet wird.
		/// </summary>
		public static CultureInfo InvariantInfo
		{
			get { return EvtaVel.Datenlogger.Daten.Datenbank.Sitzung.InvariantInfo; }
		}
		/// <summary>
		/// Liefert die Culture-Info, die für nicht fixierte Textsuren verwendet wird.
		/// </summary>
		public static CultureInfo CurrentInfo
		{
			get { return EvtaVel.Datenlogger.Daten.Datenbank.Sitzung.CurrentInfo; }
		}
		/// <summary>
		/// Liefert die Datenbank der Sitzung.
		/// </summary>
		internal Datenbank.Sitzung Datenbank
		{
			get { return datenbank; }
		}
		/// <summary>
		/// The same object as Datenbank, exposed as a plain DataSet.
		/// </summary>
		public DataSet DataSet
		{
			get { return datenbank; }
		}
		/// <summary>
		/// Liefert den Report-Dialog der Sitzung.
		/// </summary>
		public ReportDialog Report
		{
			get { return Datenbank.Report; }
		}
		#endregion
		#region Attribute

		/// <summary>
		/// Liefert die Programmversion.
		/// </summary>
		public Version Version
		{
			// The version of the assembly that contains the runtime type of this object.
			get { return Assembly.GetAssembly(GetType()).GetName().Version; }
		}
		/// <summary>
		/// Liefert oder setzt den Namen der Sitzung.
		/// </summary>
		public string Titel
		{
			get { return Datenbank.Attribute.Titel; }
			set { Datenbank.Attribute.Titel = value; }
		}
		/// <summary>
		/// Liefert oder setzt die Beschreibung der Sitzung.
		/// </summary>
		public string Beschreibung
		{
			get { return Datenbank.Attribute.Beschreibung; }
			set { Datenbank.Attribute.Beschreibung = value; }
		}
		/// <summary>
		/// Liefert die Applikationskennung.
		/// </summary>
		public UInt32 Applikationskennung
		{
			get { return Datenbank.Attribute.Applikationskennung; }
		}
		/// <summary>
		/// Liefert die Seriennummer der CPU.
		/// </summary>
		public UInt32 CPUSeriennummer
		{
			get { return Datenbank.Attribute.CPUSeriennummer; }
		}
		/// <summary>
		/// Liefert den Text der Seriennummer der CPU.
		/// </summary>
		public string CPUSeriennummerText
		{
			get { return Datenbank.Attribute.CPUSeriennummerText; }
		}
		/// <summary>
		/// Liefert die Anzahl der Einträge.
		/// </summary>
		public Int32 AnzahlEinträge
		{
			get { return Datenbank.Attribute.AnzahlEinträge; }
		}
		/// <summary>
		/// Liefert die Anzahl der Texteinträge.
		/// </summary>
		public Int32 AnzahlTexteinträge
		{
			get { return Datenbank.Attribute.AnzahlTexteinträge; }
		}
		/// <summary>
		/// Liefert den Zeitpunkt des ältesten Eintrags.
		/// </summary>
		public Datum DatumÄltesterEintrag
		{
			get { return Datenbank.Attribute.DatumÄltesterEintrag; }
		}
		/// <summary>
		/// Liefert den Zeitpunkt des jüngsten Eintrags.
		/// </summary>
		public Datum DatumJüngsterEintrag
		{
			get { return Datenbank.Attribute.DatumJüngsterEintrag; }
		}
		#endregion
		#region Unterobjekte

		/// <summary>
		/// Liefert die Projektinformationen.
		/// </summary>
		public Projektinfo Projektinfo
		{
			get { return projektinfo; }
		}
		/// <summary>
		/// Liefert die Ansichten.
		/// </summary>
		public AnsichtAuflistung Ansichten
		{
			get { return ansichten; }
		}
		#endregion
		#region Einträge

		/// <summary>
		/// Fügt ein neuen Eintrag hinzu.
		/// </summary>
		/// <param name="datum">Der neue Eintrag.</param>
		/// <param name="rohwert">Der Rohwert des Eintrags.</param>
		/// <param name="textindex">Der Text des Eintrags in der Textetabelle.</param>
		public void AddEintrag(Datum datum, UInt32 rohwert, UInt16 textindex)
		{
			Datenbank.AddEintrag(datum, rohwert, textindex);
		}
		/// <summary>
		/// Fügt ein Text der Textetabelle hinzu.
		/// </summary>
		/// <param name="index">Der Index des Textes.</param>
		/// <param name="textvorne">Der Textteil vorne des Textes.</param>
		/// <param name="texthinten">Der Textteil hinten des Textes.</param>
		public void AddTexteintrag(UInt16 index, string textvorne, string texthinten)
		{
			Datenbank.AddTexteintrag(index, textvorne, texthinten);
		}
		/// <summary>
		/// Setzt die Attribute, die sich auf die Daten der Sitzung beziehen. Diese Attribute liegen unsichtbar in der Sitzung und müssen vor dem Speichen übertragen werden.
		/// </summary>
		public void SetAttribute()
		{
			// Call this before saving, because the counts and dates are not updated as entries are
			// added.
			Datenbank.SetAttribute();
		}
		/// <summary>
		/// Schließt die Sitzung ab, indem die Attribute gesetzt und die Tabelleneinträge konstruiert werden.
		/// </summary>
		public void Abschließen()
		{
			// Sets the attributes first, then builds the table entries.
			Datenbank.Abschließen();
		}

		#endregion
		#region Dateizugriff

		/// <summary>
		/// Speichert die Sitzung in der Datei.
		/// </summary>
		/// <param name="dateiname">Der Dateiname.</param>
		/// <returns>Wahr, wenn gespeichert wurde.</returns>
		public bool Speichern(string dateiname)
		{
			SitzungSpeichern prozess = new SitzungSpeichern(this, dateiname);
			return prozess.Start();
		}
		/// <summary>
		/// Speichert die Sitzung in der Datei.
		/// </summary>
		/// <param name="dateiname">Der Dateiname.</param>
		/// <param name="owner">Der Besitzer für den Dialog.</param>
		/// <returns>Wahr, wenn gespeichert wurde.</returns>
		public bool Speichern(string dateiname, IWin32Window owner)
		{
			SitzungSpeichern prozess = new SitzungSpeichern(this, dateiname);
			return prozess.Start(owner);
		}
		/// <summary>
		/// Speichert die Sitzung in der Datei.
		/// </summary>
		/// <param name="dateiname">Der Dateiname.</param>
		/// <param name="fortschritt">Der Fortschrittsdialog, in dem die Verarbeitung gezeigt wird.</param>
		/// <returns>Wahr, wenn gespeichert wurde.</returns>
		public bool Speichern(string dateiname, FortschrittDialog fortschritt)
		{
			SitzungSpeichern prozess = new SitzungSpeichern(this, dateiname);
			return prozess.Start(fortschritt);
		}
		/// <summary>
		/// Öffnet eine Sitzung aus einer Datei.
		/// </summary>
		/// <param name="dateiname">Der Dateiname.</param>
		/// <returns>Die Sitzung. Ist <c>null</c>, wenn nicht geöffnet wurde.</returns>
		public static Sitzung Öffnen(string dateiname)
		{
			// Returns null whenever the process reports failure, so callers must check for null.
			SitzungÖffnen prozess = new SitzungÖffnen(dateiname);
			if (!prozess.Start())
				return null;
			return prozess.Sitzung;
		}
		/// <summary>
		/// Öffnet eine Sitzung aus einer Datei.
		/// </summary>
		/// <param name="dateiname">Der Dateiname.</param>
		/// <param name="owner">Der Besitzer für den Dialog.</param>
		/// <returns>Die Sitzung. Ist <c>null</c>, wenn nicht geöffnet wurde.</returns>
		public static Sitzung Öffnen(string dateiname, IWin32Window owner)
		{
			SitzungÖffnen prozess = new SitzungÖffnen(dateiname);
			if (!prozess.Start(owner))
				return null;
			return prozess.Sitzung;
		}
		/// <summary>
		/// Öffnet eine Sitzung aus einer Datei.
		/// </summary>
		/// <param name="dateiname">Der Dateiname.</param>
		/// <param name="fortschritt">Der Fortschrittsdialog, in dem die Verarbeitung gezeigt wird.</param>
		/// <returns>Die Sitzung. Ist <c>null</c>, wenn nicht geöffnet wurde.</returns>
		public static Sitzung Öffnen(string dateiname, FortschrittDialog fortschritt)
		{
			SitzungÖffnen prozess = new SitzungÖffnen(dateiname);
			if (!prozess.Start(fortschritt))
				return null;
			return prozess.Sitzung;
		}
		#endregion
	}
}
