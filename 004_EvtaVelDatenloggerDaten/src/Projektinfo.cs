/*
 * Exposes project metadata by forwarding every property get and set to a wrapped
 * Datenbank.Projektinfo. Values live only in that table's row, so a change through either object
 * shows in the other at once. Only code in the same assembly can create it, since the constructor
 * is internal.
 */
using System;
using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten
{
	public class Projektinfo
	{
		#region Felder
		
		/// <summary>
		/// Backing table for every property. It is not null-checked, so a null here fails with a
		/// NullReferenceException on first property access.
		/// </summary>
		private Datenbank.Projektinfo projektinfo;
		
		#endregion
		#region Konstruktoren
		
		/// <summary>
		/// Stores the given table rather than copying its values, so later loads into that table
		/// show through this object.
		/// </summary>
		internal
		Projektinfo(Datenbank.Projektinfo projektinfo)
		{
			this.projektinfo=projektinfo;
		}
		
		#endregion
		#region Öffentliche Eigenschaften
		#region Titel
		
		public
		string					Titel
			{
			get
				{return projektinfo.Titel;}
			set
				{projektinfo.Titel=value;}
			}
		
		#endregion
		#region Kommentar
		
		public
		string					Kommentar
			{
			get
				{return projektinfo.Kommentar;}
			set
				{projektinfo.Kommentar=value;}
			}
		
		#endregion
		#region Dateiname
		
		public
		string					Dateiname
			{
			get
				{return projektinfo.Dateiname;}
			set
				{projektinfo.Dateiname=value;}
			}
		
		#endregion
		#region Ordner
		
		public
		string					Ordner
			{
			get
				{return projektinfo.Ordner;}
			set
				{projektinfo.Ordner=value;}
			}
		
		#endregion
		#region Datum
		
		/// <summary>
		/// Null clears the stored date, and the attribute is then left out on save.
		/// </summary>
		public
		Datum					Datum
			{
			get
				{return projektinfo.Datum;}
			set
				{projektinfo.Datum=value;}
			}
		
		#endregion
		#region Autor
		
		public
		string					Autor
			{
			get
				{return projektinfo.Autor;}
			set
				{projektinfo.Autor=value;}
			}
		
		#endregion
		#region Firma
		
		public
		string					Firma
			{
			get
				{return projektinfo.Firma;}
			set
				{projektinfo.Firma=value;}
			}
		
		#endregion
		#region PinCode
		
		/// <summary>
		/// Reads 0 when no PIN is stored, and 0 is not written on save.
		/// </summary>
		public
		ushort					PinCode
			{
			get
				{return projektinfo.PinCode;}
			set
				{projektinfo.PinCode=value;}
			}
		
		#endregion
		#region Version
		
		public
		Version					Version
			{
			get
				{return projektinfo.Version;}
			set
				{projektinfo.Version=value;}
			}
		
		#endregion
		
		#endregion
	}
}
