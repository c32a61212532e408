/*
 * Names the nine project-info fields; GetSpaltenDatenbankName maps each to its column name.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum ProjektinfoSpalte
		{
		Titel,
		Kommentar,
		Dateiname,
		Ordner,
		Datum,
		Autor,
		Firma,
		PinCode,
		Version,
		}
	}
