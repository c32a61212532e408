using System;
using System.Data;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	/// <summary>
	/// Die Zeile einer Sitzungstabelle.
	/// </summary>
	internal class SitzungZeile: Zeile
	{
		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="tabelle">Die Tabelle, der die Zeile hinzugefügt werden soll.</param>
		public SitzungZeile( SitzungTabelle tabelle ): base( tabelle )
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		/// <param name="zeile">Die Datenbanktabellenzeile.</param>
		protected SitzungZeile( System.Data.DataRow zeile ): base( zeile )
		{
		}

		/// <summary>
		/// Ruft die Tabelle ab.
		/// </summary>
		public new SitzungTabelle Tabelle
		{
			get
			{
				// Null if the row belongs to a table that is not a SitzungTabelle.
				return base.Tabelle as SitzungTabelle;
			}
		}

		/// <summary>
		/// Konvertiert eine Datenzeile in eine SitzungTabelleZeile.
		/// </summary>
		/// <param name="zeile">Die Zeile.</param>
		/// <returns>Die konvertierte SitzungTabelleZeile.</returns>
		public static SitzungZeile Convert( DataRow zeile )
		{
			// Wraps the given row without copying its values.
			return new SitzungZeile( zeile );
		}
	}
}
