namespace EvtaVel.Datenlogger.Daten
	{
	/// <summary>
	/// Definiert die verschiedenen Typen von Grafischen Ansichten für Daten.
	/// </summary>
	public enum AnsichtTyp
		{
		/// <summary>
		/// Member order sets the numeric values, so reordering changes any stored numbers.
		/// </summary>
		Liste,
		Tabelle,
		}
	}
