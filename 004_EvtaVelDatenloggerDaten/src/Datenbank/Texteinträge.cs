/*
 * Holds the session's text table, one row per text index, and maps it to and from XML. Add finds
 * or creates rows by index, so an index added this way appears once. Log entries raise use counts
 * through Add(Eintrag), while texts read by Öffnen or set through the public setters mark a row as
 * overwritten. Speichern writes back only overwritten rows, and ZuSpeicherndeZeilen counts those
 * same rows. The column database names also serve as XML attribute names, so renaming a column
 * changes the file format.
 */
using System.Data;
using System.Xml;

using TeleUtilities.Windows.Forms;

namespace EvtaVel.Datenlogger.Daten.Datenbank
{
    internal class Texteinträge:SitzungTabelle
    {
        public const string datenbankname = "textentries";

        #region Konstruieren & Destruieren
        public Texteinträge()
            :base()
        {
            // Six columns in a fixed order; their names come from GetSpaltenDatenbankName, which
            // the column properties reuse to look them up.
            Columns.Add(new Spalte(GetSpaltenDatenbankName(TexteinträgeSpalte.Index), typeof(ushort)));
            Columns.Add(new Spalte(GetSpaltenDatenbankName(TexteinträgeSpalte.Textkurz), typeof(string)));
            Columns.Add(new Spalte(GetSpaltenDatenbankName(TexteinträgeSpalte.Textvorne), typeof(string)));
            Columns.Add(new Spalte(GetSpaltenDatenbankName(TexteinträgeSpalte.Texthinten), typeof(string)));
            Columns.Add(new Spalte(GetSpaltenDatenbankName(TexteinträgeSpalte.Benutzt), typeof(int)));
            Columns.Add(new Spalte(GetSpaltenDatenbankName(TexteinträgeSpalte.Überschrieben), typeof(bool)));
        }
        #endregion

        #region Eigenschaften: Tabelle
        public override string Name
        {
            get
            {
                // Display name from the resource texts, keyed by the class name.
                return Texte.Daten.GetString(typeof(Texteinträge).Name);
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
        /// Index, ushort.
        /// </summary>
        public Spalte Index
        {
            get
            {
                return Columns[GetSpaltenDatenbankName(TexteinträgeSpalte.Index)] as Spalte;
            }
        }

        /// <summary>
        /// Textkurz, string
        /// </summary>
        public Spalte Textkurz
        {
            get
            {
                return Columns[GetSpaltenDatenbankName(TexteinträgeSpalte.Textkurz)] as Spalte;
            }
        }

        /// <summary>
        /// Textvorne, string
        /// </summary>
        public Spalte Textvorne
        {
            get
            {
                return Columns[GetSpaltenDatenbankName(TexteinträgeSpalte.Textvorne)] as Spalte;
            }
        }

        /// <summary>
        /// Texthinten, string
        /// </summary>
        public Spalte Texthinten
        {
            get
            {
                return Columns[GetSpaltenDatenbankName(TexteinträgeSpalte.Texthinten)] as Spalte;
            }
        }

        /// <summary>
        /// Benutzt, int
        /// </summary>
        public Spalte Benutzt
        {
            get
            {
                return Columns[GetSpaltenDatenbankName(TexteinträgeSpalte.Benutzt)] as Spalte;
            }
        }

        /// <summary>
        /// Überschrieben, bool
        /// </summary>
        public Spalte Überschrieben
        {
            get
            {
                return Columns[GetSpaltenDatenbankName(TexteinträgeSpalte.Überschrieben)] as Spalte;
            }
        }
        #endregion

        #region Eigenschaften: Speichern
        public override int ZuSpeicherndeZeilen
        {
            get
            {
                // Builds a filter such as "overwritten = True", which counts the same rows that
                // Speichern writes.
                return Select(string.Format("{0} = {1}", Überschrieben.ColumnName, true)).Length;
            }
        }
        #endregion

        #region Hilfsmethoden
        private string GetSpaltenDatenbankName(TexteinträgeSpalte spalte)
        {
            switch (spalte)
            {
                case TexteinträgeSpalte.Index:
                    return "index";
                case TexteinträgeSpalte.Textkurz:
                    return "textshort";
                case TexteinträgeSpalte.Textvorne:
                    return "textfront";
                case TexteinträgeSpalte.Texthinten:
                    return "textrear";
                case TexteinträgeSpalte.Benutzt:
                    return "used";
                case TexteinträgeSpalte.Überschrieben:
                    return "overwritten";
                default:
                    // Any other value is rejected with ArgumentOutOfRangeException.
                    throw new System.ArgumentOutOfRangeException("spalte");
            }
        }

        private Texteintrag Add(ushort index, string textkurz, string textvorne, string texthinten)
        {
            // Front and rear are set first and the short text last. The first public setter turns
            // the overwritten flag on and resets the short text to its default, so setting the
            // short text last keeps the given value.
            Texteintrag texteintrag = Add(index, textvorne, texthinten);
            texteintrag.Textkurz = textkurz;
            return texteintrag;
        }

        public Texteintrag Add(ushort index, string textvorne, string texthinten)
        {
            Texteintrag texteintrag = Add(index);
            texteintrag.Textvorne = textvorne;
            texteintrag.Texthinten = texthinten;
            return texteintrag;
        }

        /// <summary>
        /// Returns null and adds nothing for a null entry. Otherwise it finds or creates the row
        /// for the entry's text index and raises its use count by one, so three entries with index
        /// 5 on a fresh table give one row with Benutzt 3.
        /// </summary>
        public Texteintrag Add(Eintrag eintrag)
        {
            Texteintrag texteintrag = null;
            if (eintrag != null)
            {
                texteintrag = Add(eintrag.Textindex);
                texteintrag.AddEintrag(eintrag);
            }
            return texteintrag;
        }

        private Texteintrag Add(ushort index)
        {
            // Reuses an existing row for the index, so repeated adds do not create a second row
            // for it.
            Texteintrag texteintrag = SucheTexteintrag(index);
            if (texteintrag == null)
            {
                texteintrag = new Texteintrag(this, index);
                Rows.Add(texteintrag);
            }
            return texteintrag;
        }

        public Texteintrag SucheTexteintrag(ushort index)
        {
            Texteintrag[] texteinträge = Texteintrag.Suche(this, index);
            if (texteinträge.Length > 0)
            {
                // Only the first match is returned if several rows share the index.
                return texteinträge[0];
            }
            return null;
        }
        #endregion

        #region Methoden: Speichern
        /// <summary>
        /// Writes one element named after the table, with the index, short text and front text as
        /// attributes plus the rear text if present, and returns true. Rows that are not
        /// overwritten write nothing and return false.
        /// </summary>
        public override bool Speichern(XmlTextWriter writer, DataRow zeile)
        {
            try
            {
                Texteintrag texteintrag = Texteintrag.Convert(zeile);
                if (texteintrag.Überschrieben)
                {
                    writer.WriteStartElement(TableName);

                    // A failure while writing attributes is ignored, so the element is still
                    // closed and the method still returns true.
                    try
                    {
                        writer.WriteAttributeString(Index.ColumnName, texteintrag.Index.ToString());
                        writer.WriteAttributeString(Textkurz.ColumnName, texteintrag.Textkurz.ToString());
                        writer.WriteAttributeString(Textvorne.ColumnName, texteintrag.Textvorne.ToString());
                        if (texteintrag.Texthinten != null)
                        {
                            writer.WriteAttributeString(Texthinten.ColumnName, texteintrag.Texthinten.ToString());
                        }
                    }
                    catch
                    {
                    }

                    writer.WriteEndElement();
                    return true;
                }
            }
            catch
            {
            }
            // A failure before the element starts, such as converting the row, also gives false.
            return false;
        }
        #endregion

        #region Methoden: Öffnen von Datenbank Datei
        /// <summary>
        /// Reads the attributes of the current element. Index, textshort and textfront are required
        /// and raise SitzungÖffnenElementBenötigtesAttributAusnahme when absent, while textrear is
        /// optional. The method then adds or updates the row for the index.
        /// </summary>
        public override bool Öffnen(XmlTextReader reader, ReportDialog report)
        {
            ushort index;

            #region index
            try
            {
                if (reader.MoveToAttribute(Index.ColumnName))
                {
                    try
                    {
                        // Non-numeric values, and values outside 0 to 65535, fail here and are
                        // wrapped in SitzungÖffnenAttributAusnahme.
                        index = ushort.Parse(reader.Value);
                    }
                    catch (System.Exception exception)
                    {
                        throw new SitzungÖffnenAttributAusnahme(reader, exception);
                    }
                    finally
                    {
                        // Moves the reader back to the element after each attribute, so the next
                        // MoveToAttribute and the caller both start from the element.
                        reader.MoveToElement();
                    }
                }
                else
                {
                    throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Index.ColumnName);
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            #endregion

            string textkurz;

            #region textkurz
            try
            {
                if (reader.MoveToAttribute(Textkurz.ColumnName))
                {
                    try
                    {
                        textkurz = reader.Value;
                    }
                    catch (System.Exception exception)
                    {
                        throw new SitzungÖffnenAttributAusnahme(reader, exception);
                    }
                    finally
                    {
                        reader.MoveToElement();
                    }
                }
                else
                {
                    throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Textkurz.ColumnName);
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            #endregion

            string textvorne;

            #region textvorne
            try
            {
                if (reader.MoveToAttribute(Textvorne.ColumnName))
                {
                    try
                    {
                        textvorne = reader.Value;
                    }
                    catch (System.Exception exception)
                    {
                        throw new SitzungÖffnenAttributAusnahme(reader, exception);
                    }
                    finally
                    {
                        reader.MoveToElement();
                    }
                }
                else
                {
                    throw new SitzungÖffnenElementBenötigtesAttributAusnahme(reader, Textvorne.ColumnName);
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            #endregion

            string texthinten;

            #region texthinten
            try
            {
                if (reader.MoveToAttribute(Texthinten.ColumnName))
                {
                    try
                    {
                        texthinten = reader.Value;
                    }
                    catch (System.Exception exception)
                    {
                        throw new SitzungÖffnenAttributAusnahme(reader, exception);
                    }
                    finally
                    {
                        reader.MoveToElement();
                    }
                }
                else
                {
                    // A missing rear text is stored as null, and Speichern then omits that
                    // attribute.
                    texthinten = null;
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            #endregion

            #region entry hinzufügen
            // Uses the private Add, so the row is marked overwritten and will be saved again; an
            // index already in the table is updated, not duplicated.
            Add(index, textkurz, textvorne, texthinten);
            #endregion

            return true;
        }
        #endregion
    }
}
