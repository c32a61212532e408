/*
 * Names the only column of a table entry record, DatumZeit.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum TabelleeinträgeSpalte
		{
		DatumZeit,
		}
	}
