/*
 * Names the three columns of an entry record: DatumZeit, Rohwert, Textindex.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum EinträgeSpalte
		{
		DatumZeit,
		Rohwert,
		Textindex,
		}
	}
