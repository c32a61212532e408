/*
 * Names the five columns of a view record, from Index to FilterEnde.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum AnsichtenSpalte
		{
		Index,
		Typ,
		Titel,
		FilterAnfang,
		FilterEnde,
		}
	}
