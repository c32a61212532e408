using System;
using System.Diagnostics;

namespace EvtaVel.Datenlogger
{
    /// <summary>
    /// DeInstallation ist die Hilfsklasse zum Start der De-Installation.
    /// </summary>
    public class DeInstallation
	{
		/// <summary>
        /// ProductCode ist der eindeutige Schlüssel, mit dem die Deinstallation das Produkt identifiziert.
		/// </summary>
        public const string ProductCode = @"{1B777E72-60C6-494B-A06B-435B111E0C35}";

        /// <summary>
        /// Konstruktion von DeInstallation verbietet und damit die Instanzen.
        /// </summary>
        private DeInstallation()
		{}

        /// <summary>
        /// Einstiegspunkt in das Programm.
        /// </summary>
        [STAThread]
		private static void Main()
        {
            // Windows Installer mit Übergabe der Produkt Id und der Option für eine einfache Oberfläche.
            Process.Start("MsiExec.exe", string.Format("/x {0} /qb", ProductCode));
        }
	}
}
