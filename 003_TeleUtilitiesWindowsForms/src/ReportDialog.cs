using System;
using System.Windows.Forms;

namespace TeleUtilities.Windows.Forms
{
    /// <summary>
    ///     Report, der die Ausgabe der Warnungen und Fehler benötigt
    /// </summary>
    public class ReportDialog : CommonDialog
    {
        /// <summary>
        ///     Der Dialog, der diese Funktion übernimmt.
        /// </summary>
        private _ReportDialog dialog;

        /// <summary>
        ///     Der <see cref="System.Windows.Forms.IWin32Window"/> für den Report.
        /// </summary>
        private IWin32Window owner;

        /// <summary>
        ///     Dieser Konstruktor erstellt den Dialog und setzt die Werte zurück.
        /// </summary>
        public ReportDialog()
        {
            // Den Dialog erstellen
            this.dialog = new _ReportDialog();

            // Owner is unknown at the Start
            this.owner = null;

            // Werte Initialisieren
            Reset();
        }

        /// <summary>
        ///     Gibt mit dem Report auch den Dialog frei.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.dialog.Dispose();

            base.Dispose(disposing);
        }

        #region Öffentliche Eigenschaften

        /// <summary>
        ///     Die Anzahl der Meldungen, die der Report enthält.
        /// </summary>
        public int Meldungen
        {
            // The count is read live from the inner form, so it includes every element added since
            // this wrapper was created.
            get { return this.dialog.Meldungen; }
        }

        /// <summary>
        ///     Die Anzahl der Warnungen, die der Report enthält.
        /// </summary>
        public int Warnungen
        {
            get { return this.dialog.Warnungen; }
        }

        /// <summary>
        ///     Die Anzahl der Fehler, die der Report enthält.
        /// </summary>
        public int Fehler
        {
            get { return this.dialog.Fehler; }
        }

        /// <summary>
        ///     Eine Anzeige der Warnungen im Report ausschalten<BR/>
        ///     Wird nichts angegeben, wird die Anzeige von Warnungen verwendet.
        /// </summary>
        public bool WarnungenNichtAnzeigen
        {
            get { return this.dialog.WarnungenNichtAnzeigen; }
            // The flag lives on the inner form, so Reset and callers change the same state that
            // ShouldShow reads.
            set { this.dialog.WarnungenNichtAnzeigen = value; }
        }

        #endregion

        #region Öffentliche Funktionen

        /// <summary>
        ///     Diese Funktion zeigt den Dialog zum Anzeigen des Reports an<BR/>
        /// </summary>
        /// <returns>Die Antwort des Dialogs</returns>
        new public DialogResult ShowDialog()
        {
            // Reset the owner
            this.owner = null;

            // Show the dialog
            return base.ShowDialog();
        }

        /// <summary>
        ///     Diese Funktion zeigt den Dialog zum Anzeigen des Reports an
        /// </summary>
        /// <param name="owner">Der Besitzer des Dialog</param>
        /// <returns>Die Antwort des Dialogs</returns>
        new public DialogResult ShowDialog(IWin32Window owner)
        {
            // Store the owner for RunDialog
            this.owner = owner;

            // Show the dialog
            return base.ShowDialog(owner);
        }

        /// <summary>
        ///     Diese Funktion initialisiert den Report vor einer Benutzung<BR/>
        ///     Alle Werte werden auf den Ausgangszustand versetzt.
        /// </summary>
        public override void Reset()
        {
            // Default-Werte
            WarnungenNichtAnzeigen = false;
        }

        /// <summary>
        ///     Diese Funktion führt den Dialog aus.
        /// </summary>
        /// <param name="hwndOwner">Der Besitzer des Dialogs.</param>
        /// <returns><see langword="true"/>, wenn der Dialog mit Ok quittiert wurde; <see langword="false"/>, wenn abgebrochen wurde.</returns>
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            // The inner form is shown modally. Only the stored owner is considered here. The
            // window handle that the base class passes in is not used.
            if (this.owner != null)
            {
                // Any result other than OK, including Cancel and closing the window, counts as not
                // confirmed.
                if (this.dialog.ShowDialog(this.owner) != DialogResult.OK)
                    return false;
            }
            else
            {
                if (this.dialog.ShowDialog() != DialogResult.OK) 
                    return false;
            }

            // Returning true makes the base class report DialogResult.OK to the caller.
            return true;
        }

        /// <summary>
        ///     Eine einfache Meldung, nicht als Warnung oder Fehler vorhanden.<BR/>
        /// </summary>
        /// <param name="meldung">Die Meldung</param>
        public void AddMeldung(string meldung)
        {
            // Messages, warnings and errors all go into the same inner form. The priority passed
            // here decides which counter the element is counted under.
            this.dialog.Add(new _ReportElement(_ReportElementPriorität.Meldung, meldung));
        }

        /// <summary>
        ///     Eine Warnung<BR/>
        ///     Die Ausgabe ist je nach Wunsch des Nutzers.
        /// </summary>
        /// <param name="warnung">Die Warnung</param>
        public void AddWarnung(string warnung)
        {
            this.dialog.Add(new _ReportElement(_ReportElementPriorität.Warnung, warnung));
        }

        /// <summary>
        ///     Ein schwerer Fehler wurde aufgetreten<BR/>
        ///     Die Ausgabe erfolgt immer, sobald mindestens solch ein Fehler auftritt.
        /// </summary>
        /// <param name="fehler">Der Fehler</param>
        public void AddFehler(string fehler)
        {
            // Errors are tagged with the highest priority value, 2.
            this.dialog.Add(new _ReportElement(_ReportElementPriorität.Fehler, fehler));
        }

        /// <summary>
        ///     Prüft, ob das Anzeigen dieses Reports nötig ist.
        /// </summary>
        /// <returns><I>true</I>, wenn der Report nötig ist, <I>false</I> wenn nicht.</returns>
        /// <seealso cref="WarnungenNichtAnzeigen"/>
        public bool ShouldShow()
        {
            // The decision is left entirely to the inner form, which knows the counts and the
            // WarnungenNichtAnzeigen flag.
            return this.dialog.ShouldShow();
        }

        #endregion
    }
}
