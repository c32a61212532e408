/*
 * Exposes a session's view rows as Ansicht wrapper objects. Lookups and enumeration convert a row
 * through Datenbank.Ansicht.Convert and Ansicht.GetAnsicht on every access, so no wrappers are
 * cached. Adding picks a free index and a unique title and then creates the view's companion
 * tables, while removing drops those tables before the row.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten
{
	public class AnsichtAuflistung: IEnumerable
	{
		#region Membervariablen
		private Datenbank.Sitzung sitzung;
		#endregion


		#region Konstruktoren
		internal AnsichtAuflistung(EvtaVel.Datenlogger.Daten.Datenbank.Sitzung sitzung)
		{ this.sitzung = sitzung; }
		#endregion


		public int Anzahl { get { return sitzung.Ansichten.Rows.Count; } }



		#region Zugriff
		/// <summary>
		/// The index is the row position in the views table, not the stored view index; Suche looks
		/// up by the stored index instead.
		/// </summary>
		public Ansicht this[int index]
		{
			get
			{
				Datenbank.Ansicht ansicht = Datenbank.Ansicht.Convert(sitzung.Ansichten.Rows[index]);
				return Ansicht.GetAnsicht(ansicht);
			}
		}


		public Ansicht Add(AnsichtTyp typ)
		{
			// Takes the smallest unused index: with views 0, 1 and 3 present, i stops at 2.
			int i = 0;
			while (sitzung.Ansichten.AnsichtVorhanden(i)) i++;

			return Add(i, typ);
		}
		internal Ansicht Add(int index, AnsichtTyp typ)
		{
			Datenbank.Ansicht ansicht = sitzung.Ansichten.Add(index, typ);
			Ansicht s = Ansicht.GetAnsicht(ansicht);
			if (s != null)
			{
				int i = 0;
				string titel;
				// Counts up from 1 until Name plus the number is free, so if N1 is taken the title
				// becomes N2.
				do
				{
					titel = string.Format("{0}{1}", s.Name, (++i).ToString());
				}
				while (sitzung.Ansichten.AnsichtVorhanden(titel));
				s.Titel = titel;
				s.FilterAnfang = sitzung.Attribute.DatumÄltesterEintrag;
				s.FilterEnde = sitzung.Attribute.DatumJüngsterEintrag;
				s.AddDatenbank();
			}


			return s;
		}

		public void Remove(Ansicht ansicht)
		{
			// The companion table is found through the view's index, which is read from its row,
			// so it is removed while the row is still in the table.
			ansicht.RemoveDatenbank();
			sitzung.Ansichten.Remove(ansicht.Index);
		}


		internal Ansicht Suche(int index)
		{
			Datenbank.Ansicht ansicht = sitzung.Ansichten.Suche(index);
			return Ansicht.GetAnsicht(ansicht);
		}
		#endregion



		#region IEnumerable Member

		public IEnumerator GetEnumerator()
		{ return new AnsichtAuflistungEnumerator(this); }

		private class AnsichtAuflistungEnumerator: IEnumerator
		{
			private AnsichtAuflistung auflistung;
			private int current;


			public AnsichtAuflistungEnumerator(AnsichtAuflistung auflistung)
			{
				this.auflistung = auflistung;
				Reset();
			}


			public object Current { get { return auflistung[current]; } }

			public void Reset() { current = -1; }
			public bool MoveNext() { return ++current < auflistung.Anzahl; }
		}

		#endregion
	}
}
