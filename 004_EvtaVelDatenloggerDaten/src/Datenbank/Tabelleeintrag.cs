/*
 * Wraps one row of the per-timestamp table: a DateTime cell plus one double cell per text index.
 * New rows are built by Tabelleeinträge.Add from a Datum and then filled through SetTexteintrag,
 * while Convert wraps an existing DataRow without touching its cells.
 */
using System.Data;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
    internal class Tabelleeintrag:Zeile
    {
        #region Konstruieren & Destruieren
        public Tabelleeintrag(Tabelleeinträge tabelleeinträge, Datum datum)
            :base(tabelleeinträge)
        {
            datumzeit = datum;
        }

        /// <summary>
        /// Wraps an existing row as it is; used by Convert, so no cell is written.
        /// </summary>
        protected Tabelleeintrag(DataRow zeile)
            :base(zeile)
        {
        }
        #endregion

        #region Eigenschaften: Tabelle
        public new Tabelleeinträge Tabelle
        {
            get
            {
                return base.Tabelle as Tabelleeinträge;
            }
        }
        #endregion

        #region Eigenschaften: Einträge
        /// <summary>
        /// DatumZeit, Datum
        /// </summary>
        private Datum datumzeit
        {
            get
            {
                try
                {
                    // A DBNull cell reads as a null Datum; any failing cast is rethrown as
                    // ArgumentException naming the DatumZeit column.
                    if (IsNull(Tabelle.DatumZeit))
                    {
                        return null;
                    }
                    return (Datum)(System.DateTime)this[Tabelle.DatumZeit];
                }
                catch
                {
                    throw new System.ArgumentException(null, TabelleeinträgeSpalte.DatumZeit.ToString());
                }
            }
            set
            {
                // A null Datum is stored as DBNull, which the getter turns back into null.
                this[Tabelle.DatumZeit] = (value!=null)?(object)(System.DateTime)value:System.DBNull.Value;
            }
        }

        public Datum DatumZeit
        {
            get
            {
                return datumzeit;
            }
        }
        #endregion

        #region Hilfsmethoden
        public static Tabelleeintrag Convert(DataRow zeile)
        {
            return new Tabelleeintrag(zeile);
        }

        /// <summary>
        /// Writes the value into column "ti" plus the index, e.g. index 3 targets "ti3". If
        /// Konstruiere made no column for that index, the value is dropped without an error.
        /// </summary>
        public void SetTexteintrag(ushort index, double wert)
        {
            Spalte spalte = Tabelle.Texteintrag(index);
            if (spalte != null)
            {
                this[spalte] = wert;
            }
        }
        #endregion
    }
}
