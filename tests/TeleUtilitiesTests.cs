/*
 * Checks that Aktivierung.Prüfen rejects codes of the wrong length, with a wrong fixed character,
 * or with wrong checksums. Also tests Lokalisierung, which sets a control's or menu item's text
 * from a ResourceManager, and the way a Sprache describes itself.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using TeleUtilities;
using Xunit;

namespace Tests
{
	public class AktivierungTests
	{
		// Nur Codes, die abgelehnt werden müssen: ein gültiger Code wird nirgends erzeugt.
		private static readonly Aktivierung aktivierung = new Aktivierung('O', 'P', '1', '2', '3', 'F', AktivierungPrüfung.Alles);

		[Fact]
		public void FalscheLängeWirdAbgelehnt()
		{
			// This code has 19 characters, one fewer than the 20-character codes below.
			Assert.False(aktivierung.Prüfen("XXOP123XXXXXXXF000A"));
		}

		/// <summary>
		/// Each code changes exactly one of the six places fixed by the constructor: O, P, 1, 2 and
		/// 3 at places 3 to 7, and F at place 15.
		/// </summary>
		[Theory]
		[InlineData("XXQP123XXXXXXXF000AX")]
		[InlineData("XXOQ123XXXXXXXF000AX")]
		[InlineData("XXOP923XXXXXXXF000AX")]
		[InlineData("XXOP193XXXXXXXF000AX")]
		[InlineData("XXOP129XXXXXXXF000AX")]
		[InlineData("XXOP123XXXXXXXG000AX")]
		public void AbweichendeFesteStelleWirdAbgelehnt(string code)
		{
			Assert.False(aktivierung.Prüfen(code));
		}

		[Fact]
		public void FalscheSummenWerdenAbgelehnt()
		{
			// Länge und feste Stellen stimmen, also lehnen die Prüfsummen ab.
			Assert.False(aktivierung.Prüfen("ABOP123ABCDEFGF00AXX"));
		}
	}

	public class LokalisierungTests
	{
		private class Texte : ResourceManager
		{
			/// <summary>
			/// This resource manager knows only "titel"; for any other name the dictionary lookup
			/// throws.
			/// </summary>
			private readonly Dictionary<string, string> texte = new Dictionary<string, string> { { "titel", "Ein Titel" } };

			public override string GetString(string name, CultureInfo culture)
			{
				return texte[name];
			}
		}

		[Fact]
		public void LokalisiereSetztDenTextOderMeldetFalse()
		{
			var button = new Button();
			var menü = new MenuItem();

			Assert.True(Lokalisierung.Lokalisiere("titel", button, new Texte()));
			Assert.True(Lokalisierung.Lokalisiere("titel", menü, new Texte()));
			Assert.Equal("Ein Titel", button.Text);
			Assert.Equal("Ein Titel", menü.Text);

			// For an unknown name Lokalisiere returns false and leaves the text set before
			// unchanged.
			Assert.False(Lokalisierung.Lokalisiere("fehlt", button, new Texte()));
			Assert.False(Lokalisierung.Lokalisiere("fehlt", menü, new Texte()));
			Assert.Equal("Ein Titel", button.Text);
			Assert.Equal("Ein Titel", menü.Text);
		}

		[Fact]
		public void SpracheLiefertKulturUndNamen()
		{
			var deutsch = new Lokalisierung.Sprache("de");

			Assert.Equal("de", deutsch.Culture.Name);
			Assert.Equal(new CultureInfo("de").NativeName, deutsch.ToString());
			// Sprache.Standard uses the installed UI culture and shows itself as "(default)".
			Assert.Equal(CultureInfo.InstalledUICulture, Lokalisierung.Sprache.Standard.Culture);
			Assert.Equal("(default)", Lokalisierung.Sprache.Standard.ToString());
		}
	}
}
