using System;
using System.Windows.Forms;

namespace Tests
{
	/// <summary>
	/// Bedient einen modalen Dialog wie ein Nutzer: ein Windows-Forms-Timer ruft schritt mit dem
	/// obersten offenen Formular auf, bis schritt true liefert.
	/// </summary>
	internal static class Dialoghilfe
	{
		public static void Bediene(Func<Form, bool> schritt)
		{
			var timer = new Timer();
			timer.Interval = 100;
			timer.Tick += (sender, e) =>
			{
				if (Application.OpenForms.Count == 0)
					return;
				Form form = Application.OpenForms[Application.OpenForms.Count - 1];
				if (form.Visible && schritt(form))
				{
					timer.Stop();
					timer.Dispose();
				}
			};
			timer.Start();
		}

		public static Control Finde(Form form, string name)
		{
			return form.Controls.Find(name, true)[0];
		}

		/// <summary>Drückt den Knopf, sobald er sichtbar und bereit ist; liefert true, wenn gedrückt.</summary>
		public static bool Drücke(Form form, string name)
		{
			var knopf = (Button) Finde(form, name);
			if (!knopf.Visible || !knopf.Enabled)
				return false;
			knopf.PerformClick();
			return true;
		}
	}
}
