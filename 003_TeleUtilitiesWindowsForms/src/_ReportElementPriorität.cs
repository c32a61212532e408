using System.Windows.Forms;

namespace TeleUtilities.Windows.Forms
{
    /// <summary>
    ///     Priorität eines einzelnen Elements des Reports
    /// </summary>
    internal enum _ReportElementPriorität : int
    {
        /// <summary>
        ///     Eine einfache Meldung.
        /// </summary>
        Meldung = 0,

        /// <summary>
        ///     Eine einfache Warnung.
        /// </summary>
        Warnung = 1,

        /// <summary>
        ///     Ein schwerer Fehler.
        /// </summary>
        Fehler = 2
    }
}
