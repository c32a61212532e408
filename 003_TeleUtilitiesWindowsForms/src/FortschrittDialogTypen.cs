namespace TeleUtilities.Windows.Forms
{
    /// <summary>
    ///     Beschreibungs-Funktion, um die Beschreibung des Dialogs zu erhalten
    /// </summary>
    /// <returns>Beschreibung des Dialogs</returns>
    public delegate string FortschrittBeschreibung();

    /// <summary>
    ///     Funktion, die aufgerufen wird beim Abbruch<BR/>
    ///     Der Abbruch muss von der Funktion selbst geregelt werden!
    /// </summary>
    public delegate void FortschrittAbbrechen();

    /// <summary>
    ///     Rückgabe-Werte des Fortschritts-Dialogs.
    /// </summary>
    public enum FortschrittDialogResultat : int
    {
        /// <summary>
        ///     Der Fortschritt läuft noch, der Dialog ist jedoch unerwartet
        ///     und schilliert, sollte nicht auftreten.
        /// </summary>
        Fortschritt = -1,

        /// <summary>
        ///     Der Nutzer hat den Vorgang abgebrochen, der Dialog ruht und das
        ///     Programm kann fortgeführt werden ohne auf die Fortschritts-Routine
        ///     zurückzugreifen.
        /// </summary>
        Abbruch = 0,

        /// <summary>
        ///     Die Fortschritts-Routine wurde durch ein Unerwartetes ereignis abgebrochen.
        ///     <I>Falls abgefangen</I>, ist der Dialog jetzt dennoch aufgestanden.
        /// </summary>
        Ausnahme = 1, 

        /// <summary>
        ///     Der Dialog konnte seine Aufgabe ungehindert zu Ende bringen, der Dialog
        ///     ist aufgestanden und die Funktion abgeschlossen.
        /// </summary>
        Fertig = 2
    };

    /// <summary>
    ///     Fortschritts-Routine, die der Nutzer angibt.
    /// </summary>
    public delegate void FortschrittFunktion();
}
