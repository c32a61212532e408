/*
 * Extends the ADO.NET DataSet, DataColumn and DataRelation classes so that each also carries a
 * display Name and a DatenbankName. Name is the string Texte.Daten returns for the class name as
 * its key. DatenbankName is a fixed storage name held in a constant. Datensatz uses DatenbankName
 * as its DataSetName.
 */
using System;
using System.Data;
using TeleUtilities.Windows.Forms;
using EvtaVel.Datenlogger.Daten;
using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	#region Datensatz
	internal class Datensatz : DataSet
	{
		public const string datenbankname = "dataset";

		public Datensatz()
		{
			// DatenbankName is virtual, so a subclass that overrides it decides the DataSet name
			// set here.
			DataSetName = DatenbankName;
		}

		public virtual string Name
		{
			get
			{
				return Texte.Daten.GetString(typeof(Datensatz).Name);
			}
		}

		public virtual string DatenbankName
		{
			get
			{
				return datenbankname;
			}
		}
	}
	#endregion
	#region Spalte
	internal class Spalte : DataColumn
	{
		public const string datenbankname = "column";

		public Spalte(string name, Type datatype)
		{
			ColumnName = name;
			DataType = datatype;
		}


		public virtual string Name
		{
			get
			{
				return Texte.Daten.GetString(typeof(Spalte).Name);
			}
		}

		public virtual string DatenbankName
		{
			get
			{
				return datenbankname;
			}
		}
	}
	#endregion
	#region Beziehung
	internal class Beziehung : DataRelation
	{
		public const string datenbankname = "relation";

		/// <summary>
		/// Spalte derives from DataColumn, so the base constructor takes the parent and child
		/// columns directly.
		/// </summary>
		public Beziehung(string beziehungName, Spalte parentSpalte, Spalte childSpalte) : base(beziehungName, parentSpalte, childSpalte)
		{
		}


		public virtual string Name
		{
			get
			{
				return Texte.Daten.GetString(typeof(Beziehung).Name);
			}
		}

		public virtual string DatenbankName
		{
			get
			{
				return datenbankname;
			}
		}
	}
	#endregion
}
