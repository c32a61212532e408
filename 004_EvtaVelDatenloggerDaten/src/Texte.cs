namespace EvtaVel.Datenlogger.Daten
	{
	using System.Reflection;
	using System.Resources;
	
	
	/// <summary>
	///   Stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
	/// </summary>
	internal sealed class Texte
		{
		
		private static ResourceManager daten;
		
		private static ResourceManager status;
		
		/// <summary>
		/// Base names are built from the running assembly's name, so renaming the assembly or
		/// moving the resource files breaks every lookup.
		/// </summary>
		static
		Texte()
			{
			Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			daten=new ResourceManager(assembly.GetName().Name+".Daten", assembly);
			status=new ResourceManager(assembly.GetName().Name+".Status", assembly);
			}
		
		/// <summary>
		/// Private constructor: only the static members are meant to be used.
		/// </summary>
		private
		Texte()
			{
			}
		
		/// <summary>
		///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die diese Klasse verwendet.
		/// </summary>
		public static ResourceManager Daten
			{
			get
				{return daten;}
			}
		
		/// <summary>
		/// Resource manager for status texts, built the same way as Daten.
		/// </summary>
		public static ResourceManager Status
			{
			get
				{return status;}
			}
		}
	}
