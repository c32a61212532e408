/*
 * Wraps one row of the text table: a ushort index, a short text, front and rear texts, a use count
 * and an overwritten flag. A new entry fills its texts with defaults derived from the index,
 * either from resource texts keyed by the index or from generic templates. The public setters mark
 * the entry as overwritten, and that flag decides what the table saves. The private properties
 * read and write the DataRow cells directly and turn failed casts into ArgumentExceptions naming
 * the column. Typ and Typindex split the index into blocks of 512.
 */
using System.Data;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
    internal class Texteintrag:Zeile
    {
        #region Konstruieren & Destruieren
        /// <summary>
        /// The index is written first because setting überschrieben and SetStandardTexte both
        /// derive default texts from Index via Typ. Setting überschrieben to false also writes the
        /// default short text with the "!" prefix, and the private setters used afterwards leave
        /// the flag false.
        /// </summary>
        public Texteintrag(Texteinträge texteinträge, ushort index)
            :base(texteinträge)
        {
            this.index = index;
            this.benutzt = 0;
            this.überschrieben = false;

            SetStandardTexte();
        }

        /// <summary>
        /// Wraps an existing row without writing defaults; used by Convert and Suche.
        /// </summary>
        protected Texteintrag(DataRow zeile)
            :base(zeile)
        {
        }
        #endregion

        #region Eigenschaften: Tabelle
        public new Texteinträge Tabelle
        {
            get
            {
                return base.Tabelle as Texteinträge;
            }
        }
        #endregion

        #region Eigenschaften: Einträge
        /// <summary>
        /// Index, ushort
        /// </summary>
        private ushort index
        {
            get
            {
                try
                {
                    // Unboxes the cell directly as ushort, matching the column type; anything
                    // else, DBNull included, raises ArgumentException.
                    return (ushort)this[Tabelle.Index];
                }
                catch
                {
                    throw new System.ArgumentException(null, TexteinträgeSpalte.Index.ToString());
                }
            }
            set
            {
                this[Tabelle.Index] = value;
            }
        }

        public ushort Index
        {
            get
            {
                return index;
            }
        }

        public TexteintragTyp Typ
        {
            get
            {
                // Integer division into blocks of 512: index 515 gives type value 1 and Typindex
                // 3, while index 5 gives type value 0 and Typindex 5.
                return (TexteintragTyp)(Index/512);
            }
        }

        public ushort Typindex
        {
            get
            {
                return (ushort)(Index%512);
            }
        }

        /// <summary>
        /// Textvorne, string
        /// </summary>
        private string textvorne
        {
            get
            {
                try
                {
                    if (IsNull(Tabelle.Textvorne))
                    {
                        return null;
                    }
                    return (string)this[Tabelle.Textvorne];
                }
                catch
                {
                    throw new System.ArgumentException(null, TexteinträgeSpalte.Textvorne.ToString());
                }
            }
            set
            {
                this[Tabelle.Textvorne] = value;
            }
        }

        public string Textvorne
        {
            get
            {
                return textvorne;
            }
            set
            {
                überschrieben = true;
                textvorne = value;
            }
        }
        
        /// <summary>
        /// Texthinten, string
        /// </summary>
        private string texthinten
        {
            get
            {
                try
                {
                    if (IsNull(Tabelle.Texthinten))
                    {
                        return null;
                    }
                    return (string)this[Tabelle.Texthinten];
                }
                catch
                {
                    throw new System.ArgumentException(null, TexteinträgeSpalte.Texthinten.ToString());
                }
            }
            set
            {
                this[Tabelle.Texthinten] = value;
            }
        }

        public string Texthinten
        {
            get
            {
                return texthinten;
            }
            set
            {
                überschrieben = true;
                texthinten = value;
            }
        }

        /// <summary>
        /// Textkurz, string
        /// </summary>
        private string textkurz
        {
            get
            {
                try
                {
                    if (IsNull(Tabelle.Textkurz))
                    {
                        // An empty cell reads as the default short text for the current flag, so
                        // this getter does not return null.
                        return StandardTextkurz(überschrieben);
                    }
                    return (string)this[Tabelle.Textkurz];
                }
                catch
                {
                    throw new System.ArgumentException(null, TexteinträgeSpalte.Textkurz.ToString());
                }
            }
            set
            {
                // Null is replaced by the default short text for the current flag.
                this[Tabelle.Textkurz] = (value==null)?StandardTextkurz(Überschrieben):value;
            }
        }

        public string Textkurz
        {
            get
            {
                return textkurz;
            }
            set
            {
                // The flag must be set before the text. When the flag changes from false to true,
                // its setter rewrites the short text with the default, and that would replace the
                // value just given.
                überschrieben = true;
                textkurz = value;
            }
        }

        /// <summary>
        /// Benutzt, int
        /// </summary>
        private int benutzt
        {
            get
            {
                try
                {
                    // Unboxes as int, and a DBNull cell raises ArgumentException; this is why the
                    // constructor sets it to 0.
                    return (int)this[Tabelle.Benutzt];
                }
                catch
                {
                    throw new System.ArgumentException(null, TexteinträgeSpalte.Benutzt.ToString());
                }
            }
            set
            {
                this[Tabelle.Benutzt] = value;
            }
        }

        public int Benutzt
        {
            get
            {
                return benutzt;
            }
        }
        
        /// <summary>
        /// Überschrieben, bool
        /// </summary>
        private bool überschrieben
        {
            get
            {
                try
                {
                    if (IsNull(Tabelle.Überschrieben))
                    {
                        return false;
                    }
                    return (bool)this[Tabelle.Überschrieben];
                }
                catch
                {
                    throw new System.ArgumentException(null, TexteinträgeSpalte.Überschrieben.ToString());
                }
            }
            set
            {
                // Writes when clearing the flag or when turning it from false to true. Setting
                // true again does nothing, so an edited short text is not reset by later edits of
                // other texts. Each write replaces the short text with the default for the new
                // state, e.g. "T3" when set and "!T3" when cleared, for a Text entry with Typindex
                // 3.
                if ((!value) || (value != überschrieben))
                {
                    this[Tabelle.Überschrieben] = value;
                    textkurz = StandardTextkurz(überschrieben);
                }
            }
        }

        public bool Überschrieben
        {
            get
            {
                return überschrieben;
            }
        }
        #endregion

        #region Hilfsmethoden
        private void SetStandardTexte()
        {
            // The resource key is "Texteintrag" plus the index as four uppercase hex digits, e.g.
            // index 515 gives "Texteintrag0203"; the rear text uses the same key with "H"
            // appended.
            textvorne = Texte.Daten.GetString(string.Format("Texteintrag{0}", index.ToString("X4")));
            if (textvorne != null)
            {
                texthinten = Texte.Daten.GetString(string.Format("Texteintrag{0}H", index.ToString("X4")));
                // With a specific resource text, the short text gets no "!" prefix even though the
                // overwritten flag stays false.
                textkurz = StandardTextkurz(true);
            }
            else
            {
                // Without one, the short text keeps the "!" prefix, and the front and rear texts
                // come from generic templates chosen by type.
                textkurz = StandardTextkurz(false);
                textvorne = StandardTextvorne();
                texthinten = StandardTexthinten();
            }
        }

        /// <summary>
        /// The "!" prefix marks a text that is not overwritten. Example: a Text entry with Typindex
        /// 3 gives "!T3", or "T3" when the parameter is true. An index whose type is neither
        /// Systemtext nor Text gives "#" and the full index, e.g. "#1500".
        /// </summary>
        private string StandardTextkurz(bool überschrieben)
        {
            string text = "";
            if (!überschrieben)
            {
                text += "!";
            }
            switch (Typ)
            {
                case TexteintragTyp.Systemtext:
                    text += string.Format("ST{0}", Typindex);
                    break;
                case TexteintragTyp.Text:
                    text += string.Format("T{0}", Typindex);
                    break;
                default:
                    text += string.Format("#{0}", Index);
                    break;
            }
            return text;
        }

        private string StandardTextvorne()
        {
            switch (Typ)
            {
                case TexteintragTyp.Systemtext:
                    // The template gets Typindex as its argument; the default branch passes the
                    // full Index instead.
                    return string.Format(Texte.Daten.GetString("Texteintrag00XX"), Typindex);
                case TexteintragTyp.Text:
                    return string.Format(Texte.Daten.GetString("Texteintrag02XX"), Typindex);
                default:
                    return string.Format(Texte.Daten.GetString("TexteintragXXXX"), Index);
            }
        }

        private string StandardTexthinten()
        {
            switch (Typ)
            {
                case TexteintragTyp.Systemtext:
                    // The rear templates are formatted without arguments.
                    return string.Format(Texte.Daten.GetString("Texteintrag00XXH"));
                case TexteintragTyp.Text:
                    return string.Format(Texte.Daten.GetString("Texteintrag02XXH"));
                default:
                    return string.Format(Texte.Daten.GetString("TexteintragXXXXH"));
            }
        }


        #endregion

        #region Hilfsmethoden
        public static Texteintrag Convert(DataRow zeile)
        {
            return new Texteintrag(zeile);
        }

        public static Texteintrag[] Suche(Texteinträge texteinträge, ushort index)
        {
            // Filters the table for rows whose index column equals the given index; returns an
            // empty array when none match.
            DataRow[] zeilen = texteinträge.Select(string.Format("{0} = {1}", texteinträge.Index.ColumnName, index.ToString()));
            Texteintrag[] texteinträge2 = new Texteintrag[zeilen.Length];
            for (int i = 0; i < zeilen.Length; ++i)
            {
                texteinträge2[i] = Texteintrag.Convert(zeilen[i]);
            }
            return texteinträge2;
        }

        public void AddEintrag(Eintrag eintrag)
        {
            if (eintrag != null)
            {
                // Counts one use per non-null entry; a null entry leaves the count unchanged.
                benutzt = Benutzt+1;
            }
        }
        #endregion
    }
}
