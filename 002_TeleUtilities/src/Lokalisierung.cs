using System;
using System.Resources;
using System.Windows.Forms;
using System.Globalization;

namespace TeleUtilities {

	/// <summary>
	/// Basisklasse, die die Schnittstellensprache ändert.
	/// </summary>
	/// <remarks>
	/// Jede Komponente wird anhand ihres Namens als Schlüssel in der Tabelle der Schnittstellensprache gesucht,<br/>
	/// und bei Treffer mit der Schnittstellensprache versehen.
	/// </remarks>
	public abstract class Lokalisierung {

		/// <summary>
		/// Abzubildende Sprache
		/// </summary>
		public sealed class Sprache {
			private CultureInfo culture;

			/// <summary>
			/// Erschafft eine von der aufrufenden Anwendung unterstützte Sprache.
			/// </summary>
			/// <param name="name">Name laut 
			/// <see cref="CultureInfo.Name">CultureInfo.Name</see>
			/// </param>
			public Sprache(string name) {
				// An unknown name throws from CultureInfo, so no Sprache exists without a valid
				// culture.
				culture = new CultureInfo(name);
			}

			private Sprache() {
				// A null culture marks the standard language. Culture and ToString both depend on
				// this marker.
				culture = null;
			}

			/// <summary>
			/// Liefert die Standardsprache, die der installierten Sprache des Betriebssystems folgt.
			/// </summary>
			public static Sprache Standard {
				get {
					// Each call returns a new instance, so two standard languages are never
					// reference-equal.
					return new Sprache();
				}
			}

			/// <summary>
			/// Liefert die Darstellungsregeln für diese Sprache
			/// </summary>
			public CultureInfo Culture {
				get {
					if(culture != null) {
						return culture;
					}
					// The fallback is resolved on every read rather than stored.
					return CultureInfo.InstalledUICulture;
				}
			}

			/// <summary>
			/// Liefert die Bezeichnung für die Sprache.
			/// </summary>
			/// <returns>Ansichtstext für die ComboBox</returns>
			public override string ToString() {
				if(culture != null) {
					return culture.NativeName;
				}
				return "(default)";
			}
		}

		/// <summary>
		/// Die unterstützten Sprachen
		/// </summary>
		public static readonly Sprache[] definierteSprachen = new Sprache[0];

		/// <summary>
		/// Lokalisiert die Komponente, falls möglich.
		/// </summary>
		/// <param name="name">Name der Ressource</param>
		/// <param name="control">Feld, das lokalisiert werden soll</param>
		/// <param name="resource">gegebenenfalls Ressourcen zu dem Feld.</param>
		/// <returns>true, wenn Lokalisierung möglich war.</returns>
		/// <remarks>
		/// Der Name der Ressource muss mit den des Feldes namentlich übereinstimmen.
		/// </remarks>
		public static bool Lokalisiere(string name, Control control, ResourceManager resource) {
			try {
				// GetString returns null for a key absent from the resources rather than throwing,
				// so true does not prove that a text was found. Any exception, including a null
				// control or resource, yields false.
				control.Text = resource.GetString(name);
				return true;
			} catch {}
			return false;
		}

		/// <summary>
		/// Lokalisiert das Menü, falls möglich.
		/// </summary>
		/// <param name="name">Name der Ressource</param>
		/// <param name="menuItem">Menü Eintrag, das lokalisiert werden soll</param>
		/// <param name="resource">gegebenenfalls Ressourcen zu dem Feld.</param>
		/// <returns>true, wenn Lokalisierung möglich war.</returns>
		/// <remarks>
		/// Der Name der Ressource muss mit den des Feldes namentlich übereinstimmen.
		/// </remarks>
		public static bool Lokalisiere(string name, MenuItem menuItem, ResourceManager resource) {
			try {
				// The same rules apply as for controls: a missing key still returns true, and any
				// exception yields false.
				menuItem.Text = resource.GetString(name);
				return true;
			} catch {}
			return false;
		}
	}

	/// <summary>
	/// Bits für Werte zur Aktivierung von Schaltern
	/// </summary>
	[Flags()]
	public enum AktivierungPrüfung {
		/// <summary>
		/// Zu vergleichende Organisation
		/// </summary>
		Organisation = 1 << 0,
		/// <summary>
		/// Zu vergleichende Produkt
		/// </summary>
		Produkt = 1 << 1,
		/// <summary>
		/// Zu vergleichende Programmversion
		/// </summary>
		Version1 = 1 << 2,
		/// <summary>
		/// Zu vergleichende Version
		/// </summary>
		Version2 = 1 << 3,
		/// <summary>
		/// Zu vergleichende Revision
		/// </summary>
		Version3 = 1 << 4,
		/// <summary>
		/// Zu vergleichende Fixwert als Bezugspunkt der Summen
		/// </summary>
		Fixwert = 1 << 5,
		/// <summary>
		/// Zu prüfende Element zur Aktivierung kompatibler Programmversionen
		/// </summary>
		Version = Version3 | Version2 | Version1,
		/// <summary>
		/// Alle zu prüfende Element zur Aktivierung kompatibler Programmversionen
		/// </summary>
		Alles = 0xffff,
	}

	/// <summary>
	/// Prüfung von Eingaben für Aktivierungscodes
	/// </summary>
	public sealed class Aktivierung {
		private const int LängeCode = 20;

		private readonly char organisation;
		private readonly char produkt;
		private readonly char version1;
		private readonly char version2;
		private readonly char version3;
		private readonly char fixwert;
		private readonly AktivierungPrüfung prüfung;

		/// <summary>
		/// Anfordern
		/// </summary>
		/// <param name="organisation">
		/// Stelle für Organisation
		/// </param>
		/// <param name="produkt">
		/// Stelle für Produkt
		/// </param>
		/// <param name="version1">
		/// Stelle für 1. Teilversion
		/// </param>
		/// <param name="version2">
		/// Stelle für 2. Teilversion
		/// </param>
		/// <param name="version3">
		/// Stelle für 3. Teilversion
		/// </param>
		/// <param name="fixwert">
		/// Stelle für Fixwert
		/// </param>
		/// <param name="prüfung">
		/// Art der zu prüfenden Versionsfelder
		/// </param>
		public Aktivierung(char organisation,
						   char produkt,
						   char version1,
						   char version2,
						   char version3,
						   char fixwert,
						   AktivierungPrüfung prüfung) {
			this.organisation = organisation;
			this.produkt = produkt;
			this.version1 = version1;
			this.version2 = version2;
			this.version3 = version3;
			this.fixwert = fixwert;
			this.prüfung = prüfung;
		}

		/// <summary>
		/// Die Eingabe ist ein gültiger Aktivierungscode
		/// </summary>
		/// <param name="code">
		/// Zu prüfende Eingabe
		/// </param>
		/// <returns>
		/// ja, wenn der Aktivierungscode geprüft ist.
		/// </returns>
		public bool Prüfen(string code) {
			// This must run first, because both later checks index up to position 17 without
			// bounds checks. A null code throws here rather than returning false. Positions 18 and
			// 19 are never examined.
			if(code.Length != LängeCode) {
				return false;
			}

			if(! PrüfeVorgabe(code)) {
				return false;
			}
			if(! PrüfeSummen(code)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only the bits set in prüfung are compared, so with prüfung 0 only the sums decide. Bits
		/// beyond Fixwert, as set by Alles, have no effect.
		/// </summary>
		private bool PrüfeVorgabe(string code) {
			if((prüfung & AktivierungPrüfung.Organisation) != 0 &&
			   organisation != code[(int) PositionCode.Organisation]) {
				return false;
			}
			if((prüfung & AktivierungPrüfung.Produkt) != 0 &&
			   produkt != code[(int) PositionCode.Produkt]) {
				return false;
			}
			if((prüfung & AktivierungPrüfung.Version1) != 0 &&
			   version1 != code[(int) PositionCode.Version1]) {
				return false;
			}
			if((prüfung & AktivierungPrüfung.Version2) != 0 &&
			   version2 != code[(int) PositionCode.Version2]) {
				return false;
			}
			if((prüfung & AktivierungPrüfung.Version3) != 0 &&
			   version3 != code[(int) PositionCode.Version3]) {
				return false;
			}
			if((prüfung & AktivierungPrüfung.Fixwert) != 0 &&
			   fixwert != code[(int) PositionCode.Fixwert]) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Three check characters over fixed positions. Each sum uses the characters' UTF-16 code
		/// values, not digit values. Even six chars at 65535 stay far below int overflow, and the
		/// sums are never negative, so each remainder lies in 0..9 or 0..25.
		/// </summary>
		private bool PrüfeSummen(string code) {
			int isu;

			// Positions 4 and 14 are also the Version1 and Fixwert places, so this sum ties them
			// to position 15.
			isu = (int) code[0] +
				  (int) code[1] +
				  (int) code[4] +
				  (int) code[9] +
				  (int) code[14];
			// Worked example: 'A' (65) at positions 0, 1, 4, 9 and 14 sums to 325, and 325 % 10 =
			// 5, so position 15 must hold '5'. The char is compared numerically with the int.
			if(code[(int) PositionCode.Summe1] != (isu % 10) + '0') {
				return false;
			}
			// Positions 5 and 6 double as Version2 and Version3.
			isu = (int) code[5] +
				  (int) code[6] +
				  (int) code[10] +
				  (int) code[11];
			if(code[(int) PositionCode.Summe2] != (isu % 10) + '0') {
				return false;
			}
			// Positions 2 and 3 are also the Organisation and Produkt places, so changing those
			// requires a matching position 17.
			isu = (int) code[2] +
				  (int) code[3] +
				  (int) code[7] +
				  (int) code[8] +
				  (int) code[12] +
				  (int) code[13];
			// Worked example: six 'A' sum to 390, and 390 % 26 = 0, so position 17 must be 'A'.
			if(code[(int) PositionCode.Summe3] != (isu % 26) + 'A') {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Zu prüfende Stellen eines Aktivierungscodes der Anwendung
		/// </summary>
		private enum PositionCode {
			/// <summary>
			/// Index der Stelle, die die Organisation anzeigt
			/// </summary>
			Organisation = 2,
			/// <summary>
			/// Index der Stelle, die das Produkt anzeigt
			/// </summary>
			Produkt = 3,
			/// <summary>
			/// Index der Stelle, die die Programmversion anzeigt
			/// </summary>
			Version1 = 4,
			/// <summary>
			/// Index der Stelle, die die Programm-Revision anzeigt
			/// </summary>
			Version2 = 5,
			/// <summary>
			/// Index der Stelle, die die dritte Teilversion anzeigt
			/// </summary>
			Version3 = 6,
			/// <summary>
			/// Index der Stelle, die den Fixwert anzeigt
			/// </summary>
			Fixwert = 14,
			/// <summary>
			/// Index der Stelle, die die Summe der ganzzahligen Codepositionen
			/// 0, 1, 4, 9, 14
			/// mit 10 modulo anzeigt
			/// </summary>
			Summe1 = 15,
			/// <summary>
			/// Index der Stelle, die die Summe der ganzzahligen Codepositionen
			/// 5, 6, 10, 11
			/// mit 10 modulo anzeigt
			/// </summary>
			Summe2 = 16,
			/// <summary>
			/// Index der Stelle, die die Summe der ganzzahligen Codepositionen
			/// 2, 3, 7, 8, 12, 13
			/// mit 26 modulo anzeigt
			/// </summary>
			Summe3 = 17,
		}
	}

	/// <summary>
	/// Schnittstelle zum Lokalisieren der Anwendungsoberfläche.
	/// </summary>
	/// <remarks>
	/// Die Schnittstelle definiert eine Methode, die die Sprache an die Komponenten
	/// des Programmes weitergibt.
	/// </remarks>
	public interface ILokalisierung {
		/// <summary>
		/// Lokalisieren ist aufzurufen, wenn die Schnittstellensprache geändert werden soll.
		/// </summary>
		void Lokalisierung();
	}
}
