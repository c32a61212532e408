namespace TeleUtilities.Windows.Forms
{
    /// <summary>
    ///     Diese Klasse dient zur Verwaltung von national unterschiedlichen Texten für verschiedene Sprachen.
    /// </summary>
    public abstract class Lokalisierung : TeleUtilities.Lokalisierung
    {
        #region Felder/Konstanten

        /// <summary>
        ///     Alle Sprachen, welche Ressourcen im Assembly zur Verfügung haben, zu dem dieser Code <I>compiliert</I> wurde.
        /// </summary>
        public static readonly TeleUtilities.Lokalisierung.Sprache[] definierteSprachen;

        #endregion

        #region Öffentliche Mitglieder/Eigenschaften

        /// <summary>
        ///     Dient zur Initialisierung des Programms zur Benutzung dieser Klasse
        /// </summary>
        /// <seealso cref="TeleUtilities.Lokalisierung.Initialisieren(Sprache[])"/>
        static Lokalisierung()
        {
            // The static constructor runs once, before the first access to this class. It fixes
            // the list to English and German, in that order, so the array is never null or empty
            // once it is read.
            definierteSprachen = new TeleUtilities.Lokalisierung.Sprache[]
            {
                new TeleUtilities.Lokalisierung.Sprache("en"),
                new TeleUtilities.Lokalisierung.Sprache("de")
            };
        }

        #endregion
    }
}
