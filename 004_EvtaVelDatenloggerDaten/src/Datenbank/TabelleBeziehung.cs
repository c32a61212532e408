/*
 * Names the single table relation, TexteintragZuTabelleTexteintrag.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum TabelleBeziehung
		{
		TexteintragZuTabelleTexteintrag,
		}
	}
