/*
 * Distinguishes two depths for opening a session: Sitzung and Tabelle.
 */
namespace EvtaVel.Datenlogger.Daten
	{
	enum
	SitzungÖffnenTiefe
		{
		Sitzung,
		Tabelle,
		}
	}
