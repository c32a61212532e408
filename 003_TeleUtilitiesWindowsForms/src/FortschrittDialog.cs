/*
 * Runs a caller-supplied delegate on a worker thread behind a modal progress window, and reports
 * the outcome afterwards. A 250 ms UI timer redraws the window and notices when the worker has
 * ended. The worker and the cancel button share one result field under a lock. FortschrittDialog
 * forwards every setting to that inner form and reads Resultat, Dauer and Ausnahme from it once
 * ShowDialog returns. The file also holds an activation-code form that splits a code into four
 * five-character boxes and lets its AktivierungDialog veto OK through CancelEventArgs. A report
 * form lists prioritized entries with counters and remembers its position across instances.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TeleUtilities.Windows.Forms {
	//
	// FortschrittDialog ------------------------------------------------
	//
	public class FortschrittDialog: CommonDialog {
		/// <summary>
		/// All settings live in this inner form and each run reuses it, so values set once stay for
		/// later runs until Reset.
		/// </summary>
		private _FortschrittDialog dialog;
		/// <summary>
		/// Set by the ShowDialog overloads and read in RunDialog to pick the form overload; null
		/// shows the form without an owner.
		/// </summary>
		private IWin32Window owner;

	//	Konstruktor, Destruktor
		public FortschrittDialog() : base() {
			dialog = new _FortschrittDialog();
			owner = null;
		// Dialog für Neuinitialisierung
			Reset();
		}

	// Eigenschaften
		public bool AutomatischSchließen {
			get { return dialog.AutomatischSchließen; }
			set { dialog.AutomatischSchließen = value; }
		}
		public string Titel {
			get { return dialog.Titel; }
			set { dialog.Titel = value; }
		}
		public FortschrittFunktion Funktion {
			get { return dialog.Funktion; }
			set { dialog.Funktion = value; }
		}
		public FortschrittBeschreibung Beschreibung {
			get { return dialog.Beschreibung; }
			set { dialog.Beschreibung = value; }
		}
		public FortschrittAbbrechen Abbrechen {
			get { return dialog.Abbrechen; }
			set { dialog.Abbrechen = value; }
		}
		public TimeSpan Dauer {
			get { return dialog.Dauer; }
		}
		public FortschrittDialogResultat Resultat {
			get { return dialog.Resultat; }
		}
		public Exception Ausnahme {
			get { return dialog.Ausnahme; }
		}

	// Dialog ausfüren
		public FortschrittDialogResultat ShowDialog() {
			owner = null;
			// The base call runs RunDialog; its DialogResult is ignored and the inner form's
			// Resultat is returned instead.
			base.ShowDialog();
			return Resultat;
		}
		public FortschrittDialogResultat ShowDialog(IWin32Window owner) {
			this.owner = owner;
			base.ShowDialog(owner);
			return Resultat;
		}

	// Common Dialog
		public override void Reset() {
			AutomatischSchließen = true;
			Titel = "";
			Funktion = null;
			Beschreibung = null;
			Abbrechen = null;
		}
		/// <summary>
		/// hwndOwner is ignored in favour of the stored owner; returns true only when the inner
		/// form ended with DialogResult.OK.
		/// </summary>
		protected override bool RunDialog(System.IntPtr hwndOwner) {
			if (owner != null) {
				if (dialog.ShowDialog(owner) != DialogResult.OK) {
					return false;
				}
			} else {
				if (dialog.ShowDialog() != DialogResult.OK) {
					return false;
				}
			}
			return true;
		}
	}



	//
	// _AktivierungDialog ------------------------------------------------
	//
	internal class _AktivierungDialog: Form, ILokalisierung {
		private Button buttonOk;
		private Button buttonAbbrechen;
		private TextBox textBox1;
		private TextBox textBox2;
		private TextBox textBox3;
		private TextBox textBox4;
		private Label label1;
		private Label label2;
		private Label label3;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Receives OnOk when OK is clicked; its handler vetoes closing by setting Cancel.
		/// </summary>
		private readonly AktivierungDialog dialog;

	//	Konstruktor, Destruktor
		public _AktivierungDialog(AktivierungDialog dialog): base() {
		// Komponenten
			InitializeComponent();

		// Parameter
			this.dialog = dialog;

		// Lokalisierung
			Lokalisierung();
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			buttonOk = new Button();
			buttonAbbrechen = new Button();
			textBox1 = new TextBox();
			textBox2 = new TextBox();
			textBox3 = new TextBox();
			textBox4 = new TextBox();
			label1 = new Label();
			label2 = new Label();
			label3 = new Label();
			this.SuspendLayout();
		//
		// buttonOk
		//
			buttonOk.Location = new System.Drawing.Point(28, 40);
			buttonOk.Name = "buttonOk";
			buttonOk.TabIndex = 7;
			buttonOk.Text = "buttonOk";
			buttonOk.Click += new EventHandler(this.buttonOk_Click);
		//
		// buttonAbbrechen
		//
			buttonAbbrechen.DialogResult = DialogResult.Cancel;
			buttonAbbrechen.Location = new System.Drawing.Point(156, 40);
			buttonAbbrechen.Name = "buttonAbbrechen";
			buttonAbbrechen.TabIndex = 8;
			buttonAbbrechen.Text = "buttonAbbrechen";
		//
		// textBox1
		//
			textBox1.CharacterCasing = CharacterCasing.Upper;
			textBox1.Location = new System.Drawing.Point(8, 8);
			textBox1.MaxLength = 5;
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(48, 20);
			textBox1.TabIndex = 3;
			textBox1.Text = "";
			textBox1.TextChanged += new EventHandler(this.textBox_TextChanged);
			textBox1.Enter += new EventHandler(this.textBox_Enter);
		//
		// textBox2
		//
			textBox2.CharacterCasing = CharacterCasing.Upper;
			textBox2.Location = new System.Drawing.Point(72, 8);
			textBox2.MaxLength = 5;
			textBox2.Name = "textBox2";
			textBox2.Size = new System.Drawing.Size(48, 20);
			textBox2.TabIndex = 4;
			textBox2.Text = "";
			textBox2.TextChanged += new EventHandler(this.textBox_TextChanged);
			textBox2.Enter += new EventHandler(this.textBox_Enter);
		//
		// textBox3
		//
			textBox3.CharacterCasing = CharacterCasing.Upper;
      		textBox3.Location = new System.Drawing.Point(136, 8);
			textBox3.MaxLength = 5;
			textBox3.Name = "textBox3";
			textBox3.Size = new System.Drawing.Size(48, 20);
			textBox3.TabIndex = 5;
			textBox3.Text = "";
			textBox3.TextChanged += new EventHandler(this.textBox_TextChanged);
			textBox3.Enter += new EventHandler(this.textBox_Enter);
		//
		// textBox4
		//
			textBox4.CharacterCasing = CharacterCasing.Upper;
			textBox4.Location = new System.Drawing.Point(200, 8);
			textBox4.MaxLength = 5;
			textBox4.Name = "textBox4";
			textBox4.Size = new System.Drawing.Size(48, 20);
			textBox4.TabIndex = 6;
			textBox4.Text = "";
			textBox4.TextChanged += new EventHandler(this.textBox_TextChanged);
			textBox4.Enter += new EventHandler(this.textBox_Enter);
		//
		// label1
		//
			label1.Location = new System.Drawing.Point(56, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(16, 20);
			label1.TabIndex = 0;
			label1.Text = "-";
			label1.TextAlign = ContentAlignment.MiddleCenter;
		//
		// label2
		//
			label2.Location = new System.Drawing.Point(120, 8);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(16, 20);
			label2.TabIndex = 1;
			label2.Text = "-";
			label2.TextAlign = ContentAlignment.MiddleCenter;
		//
		// label3
		//
			label3.Location = new System.Drawing.Point(184, 8);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(16, 20);
			label3.TabIndex = 2;
			label3.Text = "-";
			label3.TextAlign = ContentAlignment.MiddleCenter;
		//
		// _AktivierungDialog
		//
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = buttonAbbrechen;
			this.ClientSize = new System.Drawing.Size(258, 72);
			this.Controls.Add(label3);
			this.Controls.Add(label2);
			this.Controls.Add(label1);
			this.Controls.Add(textBox4);
			this.Controls.Add(textBox3);
			this.Controls.Add(textBox2);
			this.Controls.Add(textBox1);
			this.Controls.Add(buttonAbbrechen);
			this.Controls.Add(buttonOk);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "_AktivierungDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			this.Text = "_AktivierungDialog";
			this.ResumeLayout(false);
		}
		public void Lokalisierung() {
			TeleUtilities.Lokalisierung.Lokalisiere("_AktivierungDialog", this, _Texte.Ansichten);
			TeleUtilities.Lokalisierung.Lokalisiere("buttonOk", buttonOk, _Texte.Ansichten);
			TeleUtilities.Lokalisierung.Lokalisiere("buttonAbbrechen", buttonAbbrechen, _Texte.Ansichten);
		}

	// Eigenschaften
		public string Code {
			// Each box holds at most five characters, so the code is at most 20 characters long.
			get { return textBox1.Text + textBox2.Text + textBox3.Text + textBox4.Text; }
			// Splits the value into five-character groups, e.g. "ABCDE12345XY" gives "ABCDE",
			// "12345", "XY" and ""; characters past the twentieth are dropped.
			set {
			// Werte setzen
				textBox1.Text = Subcode(0, value);
				textBox2.Text = Subcode(1, value);
				textBox3.Text = Subcode(2, value);
				textBox4.Text = Subcode(3, value);
			}
		}
		/// <summary>
		/// For index 2 and a 12-character code, 12 &gt; 10 but not &gt; 15, so 2 characters are
		/// taken from offset 10; for index 3 the result stays empty.
		/// </summary>
		private string Subcode(int index, string code) {
		// Bereich herausschneiden
			string result = "";
			if (code.Length > index * 5) {
				result = code.Substring(index * 5, code.Length > index * 5 + 5 ? 5 : code.Length - index * 5);
			}

		// Bereich zurückgeben
			return result;
		}

	// overrides
		private void textBox_TextChanged(object sender, System.EventArgs e) {
			if (sender is TextBox) {
				TextBox textBox = sender as TextBox;
				// A full box moves focus to the next tab stop, with wrapping, so the code can be
				// typed straight through all four boxes.
				if (textBox.Text.Length >= 5) {
					SelectNextControl(textBox, true, true, true, true);
				}
			}
		}
		private void textBox_Enter(object sender, System.EventArgs e) {
			if (sender is TextBox) {
				TextBox textBox = sender as TextBox;
				// Selecting all text makes typing in a revisited box replace its group.
				textBox.SelectionStart = 0;
				textBox.SelectionLength = textBox.Text.Length;
			}
		}
		private void buttonOk_Click(object sender, System.EventArgs e) {
			if (Ok()) {
				DialogResult = DialogResult.OK;
			} else {
				// On a veto the form stays open and input restarts at the first group.
				textBox1.Focus();
			}
		}
		private bool Ok() {
			// Cancel starts false, so OK succeeds unless the OnOk handler sets it.
			var args = new System.ComponentModel.CancelEventArgs();
			dialog.OnOk(args);
			return !args.Cancel;
		}
	}



	//
	// _ReportDialog ------------------------------------------------
	//
	internal class _ReportDialog: Form, ILokalisierung {
		private Panel panelButton;
		private Panel panelCheckBox;
		private Panel panelListBox;
		private ListBox listBoxReport;
		private Button buttonOk;
		private ImageList imageList;
		private CheckBox checkBoxWarnungenNichtAnzeigen;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Static, so shared by every instance: each closing form stores its bounds and the next
		/// one opens there.
		/// </summary>
		private static Point startLocation;
		private static Size startSize;
		/// <summary>
		/// Counters are raised only by Add, one per accepted element of that priority.
		/// </summary>
		private int meldungen;
		private int warnungen;
		private int fehler;

	//	Konstruktor, Destruktor
		static _ReportDialog() {
			// Centers the 280×320 minimum size on the primary screen, e.g. 1920×1080 gives (820,
			// 380).
			var centerX = (Screen.PrimaryScreen.Bounds.Width - 280) / 2;
			var centerY = (Screen.PrimaryScreen.Bounds.Height - 320) / 2;
			startLocation = new Point(centerX, centerY);
			startSize = new Size(280, 320);
		}
		public _ReportDialog () {
			InitializeComponent();
			Lokalisierung();

			meldungen = 0;
			warnungen = 0;
			fehler =0;

			panelButton.SizeChanged += new EventHandler(this.panelButton_SizeChanged);
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(_ReportDialog));
			panelButton = new Panel();
			buttonOk = new Button();
			panelCheckBox = new Panel();
			checkBoxWarnungenNichtAnzeigen = new CheckBox();
			panelListBox = new Panel();
			listBoxReport = new ListBox();
			imageList = new ImageList(this.components);
			panelButton.SuspendLayout();
			panelCheckBox.SuspendLayout();
			panelListBox.SuspendLayout();
			this.SuspendLayout();
		//
		// panelButton
		//
			panelButton.Controls.Add(buttonOk);
			panelButton.Dock = DockStyle.Bottom;
			panelButton.Location = new Point(0, 206 + 32);
			panelButton.Name = "panelButton";
			panelButton.Size = new Size(272, 48);
			panelButton.TabIndex = 0;
		//
		// buttonOk
		//
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.ImeMode = ImeMode.NoControl;
			buttonOk.Location = new Point(99, 13);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new Size(75, 23);
			buttonOk.TabIndex = 0;
			buttonOk.Text = "buttonOk";
		//
		// panelCheckBox
		//
			panelCheckBox.Controls.Add(checkBoxWarnungenNichtAnzeigen);
			panelCheckBox.Dock = DockStyle.Bottom;
			panelCheckBox.Location = new Point(0, 206);
			panelCheckBox.Name = "panelCheckBox";
			panelCheckBox.Padding = new Padding(16, 2, 16, 2);
			panelCheckBox.Size = new Size(272, 32);
			panelCheckBox.TabIndex = 1;
		//
		// checkBoxWarnungenNichtAnzeigen
		//
			checkBoxWarnungenNichtAnzeigen.Dock = DockStyle.Top;
			checkBoxWarnungenNichtAnzeigen.ImeMode = ImeMode.NoControl;
			checkBoxWarnungenNichtAnzeigen.Location = new Point(16, 2);
			checkBoxWarnungenNichtAnzeigen.Name = "checkBoxWarnungenNichtAnzeigen";
			checkBoxWarnungenNichtAnzeigen.Size = new Size(240, 28);
			checkBoxWarnungenNichtAnzeigen.TabIndex = 0;
			checkBoxWarnungenNichtAnzeigen.Text = "checkBoxWarnungenNichtAnzeigen";
		//
		// panelListBox
		//
			panelListBox.Controls.Add(listBoxReport);
			panelListBox.Dock = DockStyle.Fill;
			panelListBox.Location = new Point(0, 0);
			panelListBox.Name = "panelListBox";
			panelListBox.Padding = new Padding(4);
			panelListBox.Size = new Size(272, 206);
			panelListBox.TabIndex = 2;
			panelListBox.SizeChanged += new EventHandler(this.panelListBox_SizeChanged);
		//
		// listBoxReport
		//
			listBoxReport.Dock = DockStyle.Fill;
			listBoxReport.DrawMode = DrawMode.OwnerDrawVariable;
			listBoxReport.Location = new Point(4, 4);
			listBoxReport.Name = "listBoxReport";
			listBoxReport.ScrollAlwaysVisible = true;
			listBoxReport.Size = new Size(264, 198);
			listBoxReport.TabIndex = 0;
			listBoxReport.DrawItem += new DrawItemEventHandler(this.listBoxReport_DrawItem);
			listBoxReport.MeasureItem += new MeasureItemEventHandler(this.listBoxReport_MeasureItem);
		//
		// imageList
		//
			imageList.ImageStream = (ImageListStreamer) resources.GetObject("imageList.ImageStream");
			imageList.TransparentColor = Color.Transparent;
			imageList.Images.SetKeyName(0, "");
			imageList.Images.SetKeyName(1, "");
			imageList.Images.SetKeyName(2, "");
		//
		// _ReportDialog
		//
			AcceptButton = buttonOk;
			AutoScaleBaseSize = new Size(5, 13);
			CancelButton = buttonOk;
			this.ClientSize = new Size(272, 286);
			this.Controls.Add(panelListBox);
			this.Controls.Add(panelCheckBox);
			this.Controls.Add(panelButton);
			Icon = (Icon) resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
            this.MinimumSize = new Size(280, 320);
			this.Name = "_ReportDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			this.Text = "_ReportDialog";
			panelButton.ResumeLayout(false);
			panelCheckBox.ResumeLayout(false);
			panelListBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		public void Lokalisierung() {
			TeleUtilities.Lokalisierung.Lokalisiere("_ReportDialog", this, _Texte.Ansichten);
			TeleUtilities.Lokalisierung.Lokalisiere("buttonOk", buttonOk, _Texte.Ansichten);
			TeleUtilities.Lokalisierung.Lokalisiere("_ReportDialog.checkBoxWarnungenNichtAnzeigen", checkBoxWarnungenNichtAnzeigen, _Texte.Ansichten);
		}

	// Attribute
		public int Meldungen {
			get { return meldungen; }
		}
		public int Warnungen {
			get { return warnungen; }
		}
		public int Fehler {
			get { return fehler; }
		}
		public bool WarnungenNichtAnzeigen {
			get { return checkBoxWarnungenNichtAnzeigen.Checked; }
			set { checkBoxWarnungenNichtAnzeigen.Checked = value; }
		}

	// overrides
		protected override void OnLoad(EventArgs e) {
			// Applied before base.OnLoad; StartPosition is Manual, so these bounds are not
			// overridden.
			Location = startLocation;
			Size = startSize;
			base.OnLoad(e);
		}
		protected override void OnClosed(EventArgs e) {
			base.OnClosed(e);
			startLocation = Location;
			startSize = Size;
		}

	// Ereignisse
		private void panelButton_SizeChanged(object sender, EventArgs e) {
			// Centers the button in the panel, e.g. a 272×48 panel and a 75×23 button give (98,
			// 12).
			buttonOk.Location = new Point((panelButton.ClientSize.Width - buttonOk.Width) / 2, (panelButton.ClientSize.Height - buttonOk.Height) / 2);
		}
		private void panelListBox_SizeChanged(object sender, EventArgs e) {
			// Switching DrawMode away and back makes the list box ask MeasureItem again for each
			// item, so heights follow the new width.
			listBoxReport.DrawMode = DrawMode.Normal;
			listBoxReport.DrawMode = DrawMode.OwnerDrawVariable;
		}
		private void listBoxReport_MeasureItem(object sender, MeasureItemEventArgs e) {
			if (e.Index > -1) {
				var item = listBoxReport.Items[e.Index] as _ReportElement;
				// Text wraps within the width left after the icon column (icon width plus 2) and
				// one more pixel.
				var size = e.Graphics.MeasureString(item.Text, listBoxReport.Font, listBoxReport.ClientSize.Width - (imageList.ImageSize.Width + 2) - 1);
				var height = (int) size.Height + 4;
				// Height is text height plus 4, but at least icon height plus 1; with 16-pixel
				// icons a 13-pixel line gives 17.
				e.ItemHeight = height > imageList.ImageSize.Height + 1 ? height : imageList.ImageSize.Height + 1;
				// The first item gets one extra pixel because DrawItem shifts its bounds down by
				// one to show its top separator line.
				if (e.Index == 0) {
					e.ItemHeight += 1;
				}
				e.ItemWidth = listBoxReport.ClientSize.Width;
			}
		}
		private void listBoxReport_DrawItem(object sender, DrawItemEventArgs e) {
			if (e.Index > -1) {
				var bounds = e.Bounds;
				if (e.Index == 0) {
					bounds.Offset(0, 1);
					bounds.Height -= 1;
				}
				var item = listBoxReport.Items[e.Index] as _ReportElement;
				// The priority's numeric value indexes the image list, so its order must match the
				// three images.
				e.Graphics.DrawImage(imageList.Images[(int) item.Priorität], new Rectangle(bounds.X, bounds.Y + 1, 16, 16));
				e.Graphics.DrawLine(SystemPens.Control, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
				e.Graphics.DrawLine(SystemPens.Control, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
				// Text starts right of the icon column and 2 pixels below the item top.
				bounds = new Rectangle(bounds.X + (imageList.ImageSize.Width + 2) - 1, bounds.Y + 2, bounds.Width - (imageList.ImageSize.Width + 2) - 1, bounds.Height);
				e.Graphics.DrawString(item.Text, listBoxReport.Font, SystemBrushes.ControlText, bounds);
			}
		}

	// ListBox
		public void Add(_ReportElement element) {
		// Zählung
			switch (element.Priorität) {
			case _ReportElementPriorität.Meldung:
				meldungen += 1;
				break;
			case _ReportElementPriorität.Warnung:
				warnungen += 1;
				break;
			case _ReportElementPriorität.Fehler:
				fehler += 1;
				break;
			// Elements with any other priority are neither counted nor listed.
			default:
				element = null;
				break;
			}

		// Hinzufügen
			if (element != null) {
				listBoxReport.Items.Add(element);
			}
		}

	// Anzeige
		public bool ShouldShow() {
			// Shown unless warnings are hidden and there is no error, e.g. hidden with 0 errors
			// returns false.
			return !WarnungenNichtAnzeigen || fehler > 0;
		}
	}

	//
	// _ReportElement ------------------------------------------------
	//
	internal class _ReportElement {
		private _ReportElementPriorität priorität;
		private string text;

		public _ReportElement(_ReportElementPriorität priorität, string text) {
			this.priorität = priorität;
			this.text = text;
		}
		public _ReportElementPriorität Priorität {
			get {
				return priorität;
			}
		}
		public string Text {
			get {
				return text;
			}
		}
		public override string ToString() {
			return text;
		}
	}

	//
	// _FortschrittDialog ------------------------------------------------
	//
	internal class _FortschrittDialog: Form, ILokalisierung {
		private Button buttonAbbrechen;
		private Button buttonOk;
		private ToolTip toolTip;
		private Label labelTitel;
		private Label labelZeit;
		private Label labelBeschreibung;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Timer ticks on the UI thread; the thread runs Funktion; start and ende give Dauer;
		/// zähler drives the title dots.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		private System.Threading.Thread thread;
		private System.DateTime start;
		private System.DateTime ende;
		private int zähler;

		private bool automatischSchließen;
		private string titel;
		private FortschrittFunktion funktion;
		private FortschrittBeschreibung beschreibung;
		private FortschrittAbbrechen abbrechen;
		private FortschrittDialogResultat resultat;
		private System.Exception ausnahme;
		/// <summary>
		/// Guards resultat, written by both the worker and the cancel handler.
		/// </summary>
		private readonly object sperre = new object();

	//	Konstruktor, Destruktor
		public _FortschrittDialog() {
			InitializeComponent();

		// Attribute
			buttonAbbrechen.Visible = true;
			buttonAbbrechen.Focus();
			buttonOk.Visible = false;
			AcceptButton = buttonAbbrechen;

			thread = null;
			timer = null;
			zähler = 0;

			automatischSchließen = true;
			titel = "";
			funktion = null;
			beschreibung = null;
			abbrechen = null;
			resultat = FortschrittDialogResultat.Fortschritt;
			ausnahme = null;

		// Lokalisierung
			Lokalisierung();
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			buttonAbbrechen = new Button();
			buttonOk = new Button();
			toolTip = new ToolTip(this.components);
			labelTitel = new Label();
			labelZeit = new Label();
			labelBeschreibung = new Label();
			this.SuspendLayout();
		//
		// buttonAbbrechen
		//
			buttonAbbrechen.ImeMode = ImeMode.NoControl;
			buttonAbbrechen.Location = new Point(112, 96);
			buttonAbbrechen.Name = "buttonAbbrechen";
			buttonAbbrechen.Size = new Size(75, 23);
			buttonAbbrechen.TabIndex = 3;
			buttonAbbrechen.Text = "buttonAbbrechen";
			buttonAbbrechen.Click += new EventHandler(this.buttonAbbrechen_Click);
		//
		// buttonOk
		//
			buttonOk.ImeMode = ImeMode.NoControl;
			buttonOk.Location = new Point(112, 96);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new Size(75, 23);
			buttonOk.TabIndex = 4;
			buttonOk.Text = "buttonOk";
			buttonOk.Click += new EventHandler(this.buttonOk_Click);
		//
		// labelTitel
		//
			labelTitel.ImeMode = ImeMode.NoControl;
			labelTitel.Location = new Point(4, 4);
			labelTitel.Name = "labelTitel";
			labelTitel.Size = new Size(220, 13);
			labelTitel.TabIndex = 5;
		//
		// labelZeit
		//
			labelZeit.ImeMode = ImeMode.NoControl;
			labelZeit.Location = new Point(228, 4);
			labelZeit.Name = "labelZeit";
			labelZeit.Size = new Size(62, 13);
			labelZeit.TabIndex = 6;
			labelZeit.TextAlign = ContentAlignment.TopRight;
		//
		// labelBeschreibung
		//
			labelBeschreibung.ImeMode = ImeMode.NoControl;
			labelBeschreibung.Location = new Point(4, 24);
			labelBeschreibung.Name = "labelBeschreibung";
			labelBeschreibung.Size = new Size(286, 63);
			labelBeschreibung.TabIndex = 7;
		//
		// _FortschrittDialog
		//
			AutoScaleBaseSize = new Size(5, 13);
			ClientSize = new Size(294, 128);
			ControlBox = false;
			Controls.Add(this.labelBeschreibung);
			Controls.Add(this.labelZeit);
			Controls.Add(this.labelTitel);
			Controls.Add(this.buttonOk);
			Controls.Add(this.buttonAbbrechen);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "_FortschrittDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "_FortschrittDialog";
			this.ResumeLayout(false);
		}
		public void Lokalisierung() {
			TeleUtilities.Lokalisierung.Lokalisiere("buttonOk", buttonOk, _Texte.Ansichten);
			TeleUtilities.Lokalisierung.Lokalisiere("buttonAbbrechen", buttonAbbrechen, _Texte.Ansichten);
		}

	// Eigenschaften
		public bool AutomatischSchließen {
			get { return automatischSchließen; }
			set { automatischSchließen = value; }
		}
		public string Titel {
			get { return titel; }
			set { titel = value; }
		}
		public FortschrittFunktion Funktion {
			get { return funktion; }
			set { funktion = value; }
		}
		public FortschrittBeschreibung Beschreibung {
			get { return beschreibung; }
			set { beschreibung = value; }
		}
		public FortschrittAbbrechen Abbrechen {
			get { return abbrechen; }
			set { abbrechen = value; }
		}
		public TimeSpan Dauer {
			get { return ende - start; }
		}
		public FortschrittDialogResultat Resultat {
			get { return resultat; }
		}
		public Exception Ausnahme {
			get { return ausnahme; }
		}

	// overrides
		protected override void OnLoad(EventArgs e) {
			base.OnLoad (e);

		// Thread-Start
			resultat = FortschrittDialogResultat.Fortschritt;
			// A dialog shown again starts without the exception, counter and buttons of its last run.
			ausnahme = null;
			zähler = 0;
			buttonAbbrechen.Visible = true;
			buttonAbbrechen.Enabled = true;
			buttonOk.Visible = false;
			AcceptButton = buttonAbbrechen;

			// A fresh timer and thread are made for each load, so the form can be shown again.
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 250;
			timer.Tick += new EventHandler(this.timer_Abgelaufen);

			thread = new System.Threading.Thread(new ThreadStart(this.thread_Funktion));
			// The worker inherits the UI culture, so text produced inside Funktion or Beschreibung
			// uses the same language.
			thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

			// Equal stamps make the first display read 00:00.
			start = ende = System.DateTime.Now;

			UpdateAnsicht();

			timer.Start();
			thread.Start();
		}
		protected override void OnClosed(EventArgs e) {
			base.OnClosed(e);

			// Aborting an already finished thread does nothing, so this only stops a worker still
			// running when the form closes.
			if (timer != null) {
				timer.Dispose();
			}
			if (thread != null) {
				thread.Abort();
			}
		}

	// Ereignis-Handler
		private void timer_Abgelaufen(object sender, System.EventArgs e) {
			// ende advances only on ticks and stops once the worker has ended, so Dauer is exact
			// to about 250 ms.
			ende = System.DateTime.Now;

			if (thread.IsAlive) {
				UpdateAnsicht();
			} else {
				// Completion is noticed on the first tick after the worker ends, up to 250 ms
				// later.
				thread_Fertig();
			}
		}
		private void UpdateAnsicht() {
			// Repaints pending invalidated areas before the labels change.
			Update();
			UpdateTitel();

			// zähler cycles 0 to 6, so the dots go 0,0,1,1,2,2,3 across ticks before resetting.
			labelTitel.Text = Titel + "".PadLeft(zähler / 2, '.');
			zähler = zähler / 2 < 3 ? zähler + 1 : 0;
			// Under an hour shows mm:ss, e.g. 75 s gives "01:15"; HH shows only hours of the day,
			// so 24 hours or more wrap.
			labelZeit.Text = Dauer < new System.TimeSpan(1, 0, 0) ? (System.DateTime.MinValue + Dauer).ToString("mm:ss") : (System.DateTime.MinValue + Dauer).ToString("HH:mm:ss");
			
			// Once an exception is stored, its message replaces the description and Beschreibung
			// is no longer called.
			if (ausnahme == null) {
				if (beschreibung != null) {
					labelBeschreibung.Text = beschreibung();
				}
			} else {
				labelBeschreibung.Text = ausnahme.Message;
			}
		}
		private void UpdateTitel() {
			// Window caption is looked up by key, e.g. "FortschrittDialogResultat.Fertig".
			this.Text = _Texte.Ansichten.GetString(string.Format("{0}.{1}", typeof(FortschrittDialogResultat).Name, Resultat.ToString()));
		}

		private void thread_Funktion() {
			try {
				if (Funktion != null) {
					// With no Funktion the worker ends at once with Fertig.
					Funktion();
				}
				// A result set earlier by a cancel is kept; neither Fertig nor Ausnahme overwrites
				// Abbruch, even when Abort raises an exception here. The lock keeps a cancel from
				// falling between the check and the set.
				lock (sperre) {
					if (resultat == FortschrittDialogResultat.Fortschritt) {
						resultat = FortschrittDialogResultat.Fertig;
					}
				}
			} catch (System.Exception e) {
				lock (sperre) {
					if (resultat == FortschrittDialogResultat.Fortschritt) {
						resultat = FortschrittDialogResultat.Ausnahme;
						ausnahme = e;
					}
				}
			}
		}
		/// <summary>
		/// Runs on the UI thread once the worker has ended, whatever the result.
		/// </summary>
		private void thread_Fertig() {
		// Anzeige
			timer.Stop();

			buttonAbbrechen.Visible = false;
			buttonOk.Visible = true;
			buttonOk.Focus();

			AcceptButton = buttonOk;
			// Resetting zähler leaves the final title without dots.
			zähler = 0;

			UpdateAnsicht();

		// automatisch Schließen
			if (AutomatischSchließen) {
				buttonOk.PerformClick();
			}
		}
		private void thread_Abbrechen() {
			// Abbruch is set before signalling, so the worker's own completion cannot overwrite
			// it; a finished worker keeps its result.
			if (thread.IsAlive){
				lock (sperre) {
					resultat = FortschrittDialogResultat.Abbruch;
				}

				// A supplied Abbrechen delegate lets Funktion stop on its own; without one the
				// thread is aborted.
				if (Abbrechen != null) {
					Abbrechen();
				} else {
					thread.Abort();
				}
			}

		// Anzeige
			buttonAbbrechen.Enabled = false;
		}

		private void buttonAbbrechen_Click(object sender, System.EventArgs e) {
			thread_Abbrechen();
		}
		private void buttonOk_Click(object sender, System.EventArgs e) {
			Close();
		}
	}
}
