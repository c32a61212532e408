/*
 * Names the three columns of a table text entry: Index, Sichtbar, Breite.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum TabelleTexteinträgeSpalte
		{
		Index,
		Sichtbar,
		Breite,
		}
	}
