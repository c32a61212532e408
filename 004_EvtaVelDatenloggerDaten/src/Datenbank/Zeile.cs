/*
 * Thin wrapper around a DataRow, giving column access by Spalte; the implicit conversion lets
 * wrappers be passed to Rows.Add.
 */
using System;
using System.Data;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	internal class Zeile
	{
		#region Datenbank_Zeile
		private DataRow zeile;
		#endregion


		#region Konstruktoren
		/// <summary>
		/// The new row is detached until the caller adds it to the table.
		/// </summary>
		public Zeile(Tabelle tabelle)
		{ zeile = tabelle.NewRow(); }
		protected Zeile(DataRow zeile)
		{ this.zeile = zeile; }
		#endregion



		#region Zugriff
		public object this[Spalte spalte]
		{
			get { return zeile[spalte]; }
			set { zeile[spalte] = value; }
		}

		public Tabelle Tabelle { get { return zeile.Table as Tabelle; } }



		public static implicit operator DataRow(Zeile zeile)
		{ return zeile.zeile; }
		#endregion



		#region Hilfsfunktionen
		public bool IsNull(Spalte spalte)
		{ return zeile.IsNull(spalte); }


		public static Zeile Convert(DataRow zeile)
		{ return new Zeile(zeile); }
		#endregion
	}
}
