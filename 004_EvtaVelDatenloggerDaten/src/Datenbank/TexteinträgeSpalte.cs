/*
 * Names the six columns of a text entry, from Index to Überschrieben.
 */
namespace EvtaVel.Datenlogger.Daten.Datenbank
	{
	enum TexteinträgeSpalte
		{
		Index,
		Textkurz,
		Textvorne,
		Texthinten,
		Benutzt,
		Überschrieben,
		}
	}
