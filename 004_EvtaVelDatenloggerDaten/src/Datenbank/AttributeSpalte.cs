/*
 * Names the ten attribute columns, from Version to DatumJüngsterEintrag.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum AttributeSpalte
		{
		Version,
		Titel,
		Beschreibung,
		GleicheEinträge,
		Applikationskennung,
		CPUSeriennummer,
		AnzahlEinträge,
		AnzahlTexteinträge,
		DatumÄltesterEintrag,
		DatumJüngsterEintrag,
		}
	}
