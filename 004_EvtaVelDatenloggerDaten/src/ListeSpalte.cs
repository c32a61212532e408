namespace EvtaVel.Datenlogger.Daten
	{
	/// <summary>
	/// Definiert die Spalten für Datenansichten.
	/// </summary>
	public enum ListeSpalte
		{
		/// <summary>
		/// Reordering changes the numeric value of each column.
		/// </summary>
		DatumZeit,
		Datum,
		Zeit,
		Rohwert,
		Wert,
		Textindex,
		Textkurz,
		Textlang
		}
	}
