using System.Resources;
using TeleUtilities;

namespace EvtaVel.Datenlogger.Daten
	{
	/// <summary>
	/// Bietet Zugriff auf die lokalisierten Zeichenfolgen.
	/// </summary>
	public abstract class Lokalisierung: TeleUtilities.Lokalisierung
		{
		/// <summary>
		/// Die verfügbaren Sprachen.
		/// </summary>
		public static readonly Sprache[]		definierteSprachen;
		
		/// <summary>
		/// The order here sets the order of definierteSprachen, so "en" is listed first.
		/// </summary>
		static
		Lokalisierung()
			{
			Sprache[] vorhandene=
				{new Sprache("en"), 
				new Sprache("de")};
			definierteSprachen=vorhandene;
			}
		}
	}
