using System.Windows.Forms;
using System.ComponentModel;
using System;

namespace TeleUtilities.Windows.Forms
{
    /// <summary>
    ///     Dieser Dialog dient zur Aktivierung einer Software.
    /// </summary>
    public class AktivierungDialog : CommonDialog, IWin32Window
    {
        /// <summary>
        ///     Der Dialog, der diese Funktion ausführt
        /// </summary>
        readonly private _AktivierungDialog dialog;

        /// <summary>
        ///     Der Besitzer, sofern anderst als der Eigene erwünscht.
        /// </summary>
        private IWin32Window owner;

        /// <summary>
        ///     Die Empfänger des Ereignisses beim Bestätigen mit Ok.
        /// </summary>
        private CancelEventHandler OkListener;

        /// <summary>
        ///     Konstruktor.
        /// </summary>
        public AktivierungDialog()
        {
            // Den Dialog erstellen
            this.dialog = new _AktivierungDialog(this);

            // Keine Empfänger vorhanden
            this.OkListener = null;

            // Werte Initialisieren
            Reset();
        }

        /// <summary>
        ///     Der Aktivierungs-Code.
        /// </summary>
        public string Code
        {
            // The code is stored only in the inner form, so it keeps its value between ShowDialog
            // calls unless it is set again.
            get { return this.dialog.Code; }
            set { this.dialog.Code = value; }
        }

        /// <summary>
        ///     Der Handle des Aktivierungsdialogs
        /// </summary>
        public IntPtr Handle
        {
            // Reading the handle makes the inner form return its window handle. This wrapper
            // passes itself to the inner form, so the inner form can use it as an IWin32Window.
            get { return this.dialog.Handle; }
        }

        /// <summary>
        ///     Ereignis beim Bestätigen mit Ok.
        /// </summary>
        public event CancelEventHandler Ok
        {
            // Handlers are added to a private delegate field instead of a field-like event, so
            // only OnOk can raise them.
            add { this.OkListener += value; }
            remove { this.OkListener -= value; }
        }

        #region Funktionen

        /// <summary>
        ///     Geerbt. Diese Funktion zeigt den Dialog an
        /// </summary>
        /// <returns>Das Ergebnis des Dialogs (Abbrechen oder Ok)</returns>
        new public DialogResult ShowDialog()
        {
            // Owner auf keinen Fall verwenden
            this.owner = null;

            // Und nun
            return base.ShowDialog();
        }

        /// <summary>
        ///     Geerbt. Diese Funktion zeigt den Dialog an
        /// </summary>
        /// <param name="owner">Der Besitzer des Dialog</param>
        /// <returns>Das Ergebnis des Dialogs (Abbrechen oder Ok)</returns>
        new public DialogResult ShowDialog(IWin32Window owner)
        {
            // The owner is stored for each call, so RunDialog shows the inner form with this window
            // and never with one from an earlier call.
            this.owner = owner;
            // The base class calls RunDialog, which decides how the inner form is shown.
            return base.ShowDialog(owner);
        }

        /// <summary>
        ///     Geerbt. Diese Funktion initialisiert den Dialog vor einer Benutzung
        /// </summary>
        public override void Reset()
        {
            // Owner auf keinen Fall verwenden
            this.owner = null;
        }

        /// <summary>
        ///     Geerbt. Diese Funktion führt den Dialog aus.
        /// </summary>
        /// <param name="hwndOwner">Der Besitzer des Dialogs.</param>
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            // When no owner is stored, the inner form is shown without a parent window.
            if (this.owner != null)
            {
                if (this.dialog.ShowDialog(this.owner) != DialogResult.OK)
                    return false;
            }
            else
            {
                if (this.dialog.ShowDialog() != DialogResult.OK)
                    return false;
            }

            // Returning true means the user confirmed with OK. Any other result returns false.
            return true;
        }
        #endregion

        #region Interne Funktionen und Ereignis-Handler

        /// <summary>
        ///     Wird beim Betätigen von "Ok" ausgelöst.
        /// </summary>
        /// <param name="e">Diskutieren der Ausführung des Ok's</param>
        protected internal void OnOk(CancelEventArgs e)
        {
            // The null check avoids calling the delegate when no handlers are attached. A handler
            // can set e.Cancel to veto the confirmation, and the inner form reads that value
            // afterwards.
            if (this.OkListener != null)
                this.OkListener(this, e);
        }

        #endregion
    }
}
