/*
 * Holds project metadata as a single-row session table and moves it to and from XML attributes.
 * The constructor creates one column per field. GetSpaltenDatenbankName supplies each name, and
 * the typed properties, Speichern and Öffnen all use it, so each field has one name as both column
 * and XML attribute. Every property goes through Zeile, which creates the row on first access, so
 * no setup call is needed before reading or writing. Speichern writes one attribute per field that
 * has a value. Öffnen clears each field, reads it back and turns a failure on one attribute into a
 * report warning.
 */
using System;
using System.Text;
using System.Data;
using System.Globalization;
using System.Xml;
using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
	//   <database name="project">
	//     <table name="project">
	internal class Projektinfo: SitzungTabelle
	{
		#region Statische Felder
		/// <summary>
		/// Name of the database element this table belongs to, returned through DatenbankName.
		/// </summary>
		public const string datenbankname="project";
		#endregion
		/// <summary>
		/// Adds one column per ProjektinfoSpalte value under the name from GetSpaltenDatenbankName.
		/// The properties index the row by these same names, so leaving a column out here makes
		/// that property fail.
		/// </summary>
		public
		Projektinfo()
		{
			// Datum is kept as DateTime, PinCode as ushort and Version as its string form; the
			// other fields are plain strings.
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Titel),  typeof(string)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Kommentar),  typeof(string)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Dateiname),  typeof(string)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Ordner),  typeof(string)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Datum),  typeof(DateTime)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Autor),  typeof(string)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Firma),  typeof(string)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.PinCode),  typeof(ushort)));
			
			Columns.Add(new Spalte(GetSpaltenDatenbankName(ProjektinfoSpalte.Version),  typeof(string)));
			
		}
		
		#region Eigenschaften
		/// <summary>
		/// Display name looked up in the Daten resources under the class name, so it follows the
		/// current UI culture.
		/// </summary>
		public override
		string Name
			{
			get
				{return Texte.Daten.GetString(typeof(Projektinfo).Name);}
			}
		
		public override
		string DatenbankName
			{
			get
				{return datenbankname;}
			}
		
		/// <summary>
		/// The properties only ever use Rows[0]. The first access to any property, even a getter,
		/// adds an empty row, so Rows.Count goes from 0 to 1.
		/// </summary>
		private DataRow Zeile
			{
			get
				{
				if(Rows.Count<1)
					Rows.Add(NewRow());
				return Rows[0];
				}
			}
		#region Titel
		
		public
		string			Titel
			{
			get
				{
				// A null cell reads as null. A failed cast or a missing column is rethrown as an
				// ArgumentException whose parameter name is the field's enum name, e.g. "Titel".
				// The other getters follow the same pattern.
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Titel)))?(null):((string)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Titel)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Titel.ToString());}
				}
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Titel)]=value;}
			}
		
		#endregion		
		#region Kommentar
		
		public
		string			Kommentar
			{
			get
				{
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Kommentar)))?(null):((string)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Kommentar)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Kommentar.ToString());}
				}
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Kommentar)]=value;}
			}
		
		#endregion		
		#region Dateiname
		
		public
		string			Dateiname
			{
			get
				{
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Dateiname)))?(null):((string)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Dateiname)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Dateiname.ToString());}
				}
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Dateiname)]=value;}
			}
		
		#endregion		
		#region Ordner
		
		public
		string			Ordner
			{
			get
				{
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Ordner)))?(null):((string)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Ordner)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Ordner.ToString());}
				}
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Ordner)]=value;}
			}
		
		#endregion		
		#region Datum
		
		public
		Datum			Datum
			{
			get
				{
				// The value is converted through DateTime in both directions, and a DBNull cell
				// gives null.
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Datum)))?(null):((Datum)(DateTime)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Datum)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Datum.ToString());}
				}
			// Null becomes DBNull.Value, so Speichern later skips the attribute; otherwise the
			// explicit conversion to DateTime supplies the stored value.
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Datum)]=(value!=null)?((object)(DateTime)value):DBNull.Value;}
			}
		
		#endregion		
		#region Autor
		
		public
		string			Autor
			{
			get
				{
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Autor)))?(null):((string)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Autor)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Autor.ToString());}
				}
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Autor)]=value;}
			}
		
		#endregion		
		#region Firma
		
		public
		string			Firma
			{
			get
				{
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Firma)))?(null):((string)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Firma)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Firma.ToString());}
				}
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Firma)]=value;}
			}
		
		#endregion		
		#region PinCode
		
		public
		ushort			PinCode
			{
			get
				{
				// Unlike the reference-typed fields, an empty cell reads as 0. A stored PIN of 0
				// and no PIN therefore look the same, and Speichern omits 0.
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.PinCode)))?((ushort)0):((ushort)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.PinCode)]);}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.PinCode.ToString());}
				}
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.PinCode)]=value;}
			}
		
		#endregion		
		#region Version
		
		public
		Version			Version
			{
			get
				{
				// The column holds text, and each read parses a new Version. For example, a stored
				// "1.2" returns Version 1.2, and text that Version cannot parse surfaces as the
				// ArgumentException below.
				try
					{return (Zeile.IsNull(GetSpaltenDatenbankName(ProjektinfoSpalte.Version)))?(null):(new Version((string)Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Version)]));}
				catch
					{throw new ArgumentException(null, ProjektinfoSpalte.Version.ToString());}
				}
			// Stores Version.ToString(), which the getter parses back, e.g. Version 1.2 is stored
			// as "1.2"; null clears the cell.
			set
				{Zeile[GetSpaltenDatenbankName(ProjektinfoSpalte.Version)]=(value!=null)?((object)(value.ToString())):(DBNull.Value);}
			}
		
		#endregion		
		#endregion		

		/// <summary>
		/// Single source of column and XML attribute names for the constructor, the properties,
		/// Speichern and Öffnen, so renaming a value here changes the file format. A value outside
		/// the nine cases throws ArgumentOutOfRangeException.
		/// </summary>
		private
		string GetSpaltenDatenbankName(ProjektinfoSpalte spalte)
		{
		switch(spalte)
			{
			case ProjektinfoSpalte.Titel:
				return "title";
			case ProjektinfoSpalte.Kommentar:
				return "comment";
			case ProjektinfoSpalte.Dateiname:
				return "file";
			case ProjektinfoSpalte.Ordner:
				return "directory";
			case ProjektinfoSpalte.Datum:
				return "date";
			case ProjektinfoSpalte.Autor:
				return "author";
			case ProjektinfoSpalte.Firma:
				return "company";
			case ProjektinfoSpalte.PinCode:
				return "pin";
			case ProjektinfoSpalte.Version:
				return "version";
			default:
				throw new ArgumentOutOfRangeException("spalte");
			}
		}
		
		/// <summary>
		/// Writes the fields as attributes of the element the writer currently has open. The caller
		/// must have started that element and must end it afterwards.
		/// </summary>
		public
		bool Speichern(XmlTextWriter writer)
		{
		try
			{
			// Unset fields are left out rather than written empty; Öffnen reads them back as null
			// or 0.
			if(Titel!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Titel), Titel);
			if(Kommentar!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Kommentar), Kommentar);
			if(Dateiname!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Dateiname), Dateiname);
			if(Ordner!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Ordner), Ordner);
			// Written with the invariant "G" pattern, which Öffnen's ParseExact expects. That
			// pattern has no fractional seconds, so milliseconds are lost on a round trip.
			if(Datum!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Datum), ((DateTime)Datum).ToString("G", CultureInfo.InvariantCulture));
			if(Autor!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Autor), Autor);
			if(Firma!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Firma), Firma);
			if(PinCode!=0)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.PinCode), PinCode.ToString());
			if(Version!=null)
				writer.WriteAttributeString(GetSpaltenDatenbankName(ProjektinfoSpalte.Version), Version.ToString());
			}
		catch
			{
			// Any failure, including one from a property getter, ends writing with false.
			// Attributes already written stay in the writer's output.
			return false;
			}
		
		return true;
		}

		/// <summary>
		/// Reads each field from the attributes of the element the reader is positioned on. Each
		/// field is reset first, so a missing attribute leaves it null or 0 rather than holding a
		/// value from an earlier load.
		/// </summary>
		public override
		bool Öffnen(XmlTextReader reader, ReportDialog report)
			{
			// Reset outside the try, so the field stays cleared if reading its attribute fails.
			Titel=null;
			// The inner catch wraps a conversion error, with the reader's context, in
			// SitzungÖffnenAttributAusnahme. The outer catch turns that into a report warning, so
			// one bad attribute does not stop the remaining fields from loading.
			try
				{
				// MoveToElement in the finally moves the reader back from the attribute to its
				// element, where the caller expects it after Öffnen.
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Titel)))
					try
						{
						Titel=reader.Value;}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			Kommentar=null;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Kommentar)))
					try
						{
						Kommentar=reader.Value;}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			Dateiname=null;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Dateiname)))
					try
						{
						Dateiname=reader.Value;}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			Ordner=null;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Ordner)))
					try
						{
						Ordner=reader.Value;}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			Datum=null;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Datum)))
					try
						{
						// An attribute that is not in the invariant "G" pattern makes ParseExact
						// throw; Datum then stays null and one warning is added.
						Datum=(Datum)DateTime.ParseExact(reader.Value, "G", CultureInfo.InvariantCulture);}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			Autor=null;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Autor)))
					try
						{
						Autor=reader.Value;}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			Firma=null;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Firma)))
					try
						{
						Firma=reader.Value;}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			PinCode=0;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.PinCode)))
					try
						{
						// ushort.Parse rejects values outside 0 to 65535. For example, "70000"
						// throws an OverflowException, which ends as a warning with PinCode left
						// at 0.
						PinCode=ushort.Parse(reader.Value);}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			Version=null;
			try
				{
				if(reader.MoveToAttribute(GetSpaltenDatenbankName(ProjektinfoSpalte.Version)))
					try
						{
						Version=new Version(reader.Value);}
					catch(Exception ex)
						{throw new SitzungÖffnenAttributAusnahme(reader, ex);}
					finally
						{reader.MoveToElement();}
				}
			catch(Exception ex)
				{report.AddWarnung(ex.Message);}
			
			// Returns true even when warnings were added, so problems are visible only through the
			// report.
			return true;
			}
	}
}
