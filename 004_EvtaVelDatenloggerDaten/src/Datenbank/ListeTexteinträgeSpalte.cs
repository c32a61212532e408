/*
 * Names the two columns of a list text entry: Index and Sichtbar.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum ListeTexteinträgeSpalte
		{
		Index,
		Sichtbar,
		}
	}
