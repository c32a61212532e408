/*
 * Builds a pivoted view of the session's entries: one row per timestamp, with a DateTime column
 * and one double column per known text index. Konstruiere rebuilds the whole table from
 * Sitzung.Texteinträge for the columns and Sitzung.Einträge for the values, so it must run after
 * both are filled and again whenever they change. Columns are looked up by their database names,
 * which GetSpaltenDatenbankName derives from the column kind or from the text index.
 */
using System.Data;
using System.Windows.Forms;

using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
    internal class Tabelleeinträge:SitzungTabelle
    {
        public const string datenbankname = "tableentries";

        #region Konstruieren & Destruieren
        public Tabelleeinträge()
            :base()
        {
        }
        #endregion

        #region Eigenschaften: Tabelle
        public override string Name
        {
            get
            {
                return Texte.Daten.GetString(typeof(Tabelleeinträge).Name);
            }
        }
        #endregion

        #region Eigenschaften: Datenbank
        public override string DatenbankName
        {
            get
            {
                return datenbankname;
            }
        }
        #endregion

        #region Eigenschaften: Spalten
        /// <summary>
        /// DatumZeit, DateTime.
        /// </summary>
        public Spalte DatumZeit
        {
            get
            {
                return Columns[GetSpaltenDatenbankName(TabelleeinträgeSpalte.DatumZeit)] as Spalte;
            }
        }
        #endregion

        #region Hilfsmethoden
        private string GetSpaltenDatenbankName(TabelleeinträgeSpalte spalte)
        {
            switch (spalte)
            {
                case TabelleeinträgeSpalte.DatumZeit:
                    // Database name of the timestamp column; the DatumZeit property finds the
                    // column by this same name.
                    return "datetime";
                default:
                    throw new System.ArgumentOutOfRangeException("spalte");
            }
        }

        private string GetSpaltenDatenbankName(ushort index)
        {
            // Text columns are named "ti" plus the decimal index, e.g. index 520 gives "ti520".
            return string.Format("ti{0}", index);
        }

        /// <summary>
        /// Returns null when no column exists for the index, which SetTexteintrag checks for.
        /// </summary>
        public Spalte Texteintrag(ushort index)
        {
            return Columns[GetSpaltenDatenbankName(index)] as Spalte;
        }

        public void Konstruiere()
        {
            // Rows and columns are both dropped, so each call starts from an empty schema and no
            // stale text columns survive.
            Clear();
            Columns.Clear();

            // Standardtexte
            {
                Columns.Add(new Spalte(GetSpaltenDatenbankName(TabelleeinträgeSpalte.DatumZeit), typeof(System.DateTime)));

                // Texte
                DataRow[] rows = Sitzung.Texteinträge.Select(string.Format("({0} >= 512) AND ({0} <= 1023)", Sitzung.Texteinträge.Index.ColumnName));
                // One double column per text entry with index 512 to 1023. Text entries outside 0
                // to 1023 get no column, so their values are not copied.
                foreach (DataRow row in rows)
                {
                    Texteintrag texteintrag = Datenbank.Texteintrag.Convert(row);
                    Columns.Add(new Spalte(GetSpaltenDatenbankName(texteintrag.Index), typeof(double)));
                }


                // Systemtexte
                rows = Sitzung.Texteinträge.Select(string.Format("({0} >= 0) AND ({0} <= 511)", Sitzung.Texteinträge.Index.ColumnName));
                // Then the same for indexes 0 to 511, so these columns come after the 512 to 1023
                // ones.
                foreach (DataRow row in rows)
                {
                    Texteintrag texteintrag = Datenbank.Texteintrag.Convert(row);
                    Columns.Add(new Spalte(GetSpaltenDatenbankName(texteintrag.Index), typeof(double)));
                }
            }

            // Einträge kopieren
            {
                // Holds the row being filled; entries share a row only while consecutive entries
                // have the same timestamp.
                Tabelleeintrag tabelleeintrag = null;
                foreach (DataRow einträgeZeile in Sitzung.Einträge.Rows)
                {
                    if (einträgeZeile != null)
                    {
                        Eintrag eintrag = Eintrag.Convert(einträgeZeile);
                        if (eintrag != null)
                        {
                            // A timestamp that differs from the current row's closes that row.
                            // Example: entries (t1, index 3, 1.5), (t1, index 520, 2.0), (t2,
                            // index 3, 1.7) give two rows: t1 with ti3 = 1.5 and ti520 = 2.0, then
                            // t2 with ti3 = 1.7. If t1 appeared again later, it would start a
                            // third row.
                            if ((tabelleeintrag != null) && ((System.DateTime)tabelleeintrag.DatumZeit != (System.DateTime)eintrag.DatumZeit))
                            {
                                tabelleeintrag = null;
                            }

                            if (tabelleeintrag == null)
                            {
                                tabelleeintrag = Add(eintrag.DatumZeit);
                            }

                            // A second entry with the same timestamp and index overwrites the
                            // earlier value in that row.
                            tabelleeintrag.SetTexteintrag(eintrag.Textindex, eintrag.Wert);
                        }
                    }
                }
            }
        }

        private Tabelleeintrag Add(Datum datum)
        {
            // The row constructor writes the timestamp before the row is added to Rows.
            Tabelleeintrag tabelleeintrag = new Tabelleeintrag(this, datum);
            Rows.Add(tabelleeintrag);
            return tabelleeintrag;
        }
        #endregion
    }
}
