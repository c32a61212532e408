/*
 * Loads a saved session from an XML file into a new, empty Sitzung, streaming it node by node with
 * an XmlTextReader. DateiZugriff wraps the opened Stream in the reader, DateiBehandeln walks the
 * nodes and dispatches on depth, and Schließen closes the reader before the base closes the
 * stream. The root element must carry the session database name; it supplies the row count and
 * session attributes and sets the flag that lets depth-1 elements be routed to the table of the
 * same name, which reads one row from each. Report collects warnings for single bad nodes and
 * errors for failures that end the load. The exception classes at the end build localized messages
 * from resource texts looked up by type name, filled with file names, reader positions and
 * attribute names.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using TeleUtilities.Windows.Forms;

using EvtaVel.Datenlogger.Daten.Datenbank;

namespace EvtaVel.Datenlogger.Daten
{
    /// <summary>
    /// Reads a session XML file node by node; errors inside one node are reported as warnings and
    /// reading continues, while XML syntax errors and a missing session element end the load.
    /// </summary>
    internal class SitzungÖffnen:SitzungBehandelnDatei
    {
        /// <summary>
        /// Created in DateiZugriff and used by every read step; it stays null until then, which
        /// Schließen checks.
        /// </summary>
        private XmlTextReader reader;
        /// <summary>
        /// Shared by the three LeseTiefe methods and the end check of DateiBehandeln, where false
        /// turns the load into a format error.
        /// </summary>
        private bool sitzunggefunden;

        #region Konstruieren & Destruieren
        /// <summary>
        /// Starts from an empty session that the file contents fill.
        /// </summary>
        public SitzungÖffnen(string dateiname)
            :base(new Sitzung(0,0), dateiname)
        {
        }
        #endregion

        #region Eigenschaften: Userhandling
        /// <summary>
        /// Localized title looked up by the class name in the status texts.
        /// </summary>
        protected override string Titel
        {
            get
            {
                return Texte.Status.GetString(typeof(SitzungÖffnen).Name);
            }
        }
        #endregion

        #region Methoden: Behandeln der Datei
        /// <summary>
        /// Clears the reader and the found flag along with the base state, so nothing from an
        /// earlier pass carries over.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            reader=null;
            sitzunggefunden=false;
        }

        protected override void DateiZugriff()
        {
            base.DateiZugriff();
            
            try
            {
                try
                {
                    reader = new XmlTextReader(Stream);
                }
                catch (System.Exception exception)
                {
                    // Any failure creating the reader is reported as refused access to the file,
                    // with the file name in the message and the original exception kept as inner
                    // exception.
                    throw new SitzungBehandelnDateiDateiZugriffVerweigertAusnahme(Datei.Name, exception);
                }
            }
            catch (System.Exception exception)
            {
                // Logged as an error before the exception leaves, so the report shows why the load
                // stopped.
                Report.AddFehler(exception.Message);
                throw exception;
            }
        }

        protected override void DateiBehandeln()
        {
            base.DateiBehandeln();
            
            try
            {
                IndexZeile = 0;
                while (!reader.EOF)
                {
                    try
                    {
                        // Read returns false at end of input; the EOF check alone does not stop
                        // the loop before the final read.
                        if (!reader.Read())
                        {
                            break;
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // The parser message is logged as a warning here and, once rethrown as
                        // SitzungÖffnenXMLAusnahme, logged again as an error by the outer catch.
                        Report.AddWarnung(exception.Message);
                        // XmlTextReader cannot continue after a syntax error, so this one aborts
                        // the whole load instead of being skipped.
                        throw new SitzungÖffnenXMLAusnahme(Datei.Name, exception);
                    }

                    // Anything thrown while handling one node, e.g. an unknown element or a row
                    // missing a required attribute, is only logged as a warning; that node is
                    // dropped and the loop reads on.
                    try
                    {
                        // Keeps the reported line in step with the reader for messages and
                        // progress.
                        IndexZeile = reader.LineNumber;

                        // Depth 0 is the session element and depth 1 holds one table row per
                        // element; anything deeper is treated as unknown.
                        switch ((SitzungÖffnenTiefe)(reader.Depth))
                        {
                            case SitzungÖffnenTiefe.Sitzung:
                                LeseTiefeSitzung();
                                break;
                            case SitzungÖffnenTiefe.Tabelle:
                                LeseTiefeTabelle();
                                break;
                            // Depth 2 and below, e.g. a child element inside a table row, goes
                            // here.
                            default:
                                LeseTiefeUnbekannt();
                                break;
                        }
                    }
                    catch (System.Exception exception)
                    {
                        Report.AddWarnung(exception.Message);
                    }

                    // Runs after each node so a cancel request takes effect between nodes.
                    CheckAbbruch();
                }

                // A file without the expected root element is rejected as a format error instead
                // of yielding an empty session.
                if (sitzunggefunden)
                {
                    // Only reached after the whole file was read without an abort.
                    Sitzung.Abschließen();
                }
                else
                {
                    throw new SitzungÖffnenFormatAusnahme(Datei.Name);
                }
            }
            catch (System.Exception exception)
            {
                // Errors from here, including the format error, are logged once as errors and
                // passed on to the caller.
                Report.AddFehler(exception.Message);
                throw exception;
            }
        }

        private void LeseTiefeSitzung()
        {
            // Only elements are checked; end tags, entity ends and the XML declaration return at
            // once, and other node types such as whitespace or comments fall through the switch
            // with no effect as well.
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    // The root must carry the session database name; an element with any other
                    // name at depth 0 becomes an unknown-element warning and leaves
                    // sitzunggefunden false.
                    if (reader.Name == Sitzung.Datenbank.DatenbankName)
                    {
                        #region Sitzung Allgemeiner Kopf
                        try
                        {
                            // A missing or bad row count only gives a warning; the session
                            // attributes are still read.
                            if (reader.MoveToAttribute(AnzahlZeilenDatenbankText))
                            {
                                try
                                {
                                    // int.Parse fails on non-numeric text or values beyond int
                                    // range; the exception is built before the finally step moves
                                    // back, so it records the attribute's position and name.
                                    AnzahlZeilen = int.Parse(reader.Value);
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
                                // MoveToAttribute returned false and left the reader on the
                                // element, so this warning names the element and the missing
                                // attribute.
                                throw new SitzungÖffnenElementAttributAusnahme(reader, AnzahlZeilenDatenbankText);
                            }
                        }
                        catch (System.Exception exception)
                        {
                            Report.AddWarnung(exception.Message);
                        }
                        #endregion

                        // If this throws, the node loop logs a warning and the flag below stays
                        // false, so all tables are then skipped and the load ends in a format
                        // error.
                        Sitzung.Datenbank.Attribute.Öffnen(reader, Report);
                        // Table elements are ignored until this is set, so rows before a valid
                        // session element are dropped.
                        sitzunggefunden=true;
                    }
                    else
                    {
                        throw new SitzungÖffnenElementUnbekanntAusnahme(reader);
                    }
                break;
                case XmlNodeType.EndElement:
                case XmlNodeType.EndEntity:
                case XmlNodeType.XmlDeclaration:
                    return;
            }
        }

        private void LeseTiefeTabelle()
        {
            // Without a preceding session element, every depth-1 node is skipped silently, not
            // reported.
            if (sitzunggefunden)
            {
                SitzungTabelle sitzungtabelle;
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // The element name selects the table by its DatenbankName, e.g.
                        // "textentries".
                        sitzungtabelle = Sitzung.Datenbank.Tables[reader.Name] as SitzungTabelle;
                        // as SitzungTabelle yields null both for a name with no table and for a
                        // table of another type; either way the element becomes a warning.
                        if (sitzungtabelle != null)
                        {
                            // The table reads the attributes of this one element and adds the row;
                            // an error it throws skips just that row.
                            sitzungtabelle.Öffnen(reader, Report);
                        }
                        else
                        {
                            throw new SitzungÖffnenElementAusnahme(reader);
                        }
                        break;
                }
            }
        }

        private void LeseTiefeUnbekannt()
        {
            // Before the session element, deeper nodes are skipped without a warning, as in
            // LeseTiefeTabelle.
            if (sitzunggefunden)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        return;
                    case XmlNodeType.Element:
                        // Advances the line count before the exception is built for this unknown
                        // element.
                        ++IndexZeile;
                        throw new SitzungÖffnenElementUnbekanntAusnahme(reader);
                }
            }
        }

        /// <summary>
        /// Closes the reader before the base class closes the underlying stream.
        /// </summary>
        protected override void Schließen()
        {
            // reader is null if DateiZugriff failed or never ran, or after Reset.
            if (reader != null)
            {
                reader.Close();
            }
            
            base.Schließen();
        }

        protected override SitzungBehandelnAusnahme GetAusnahme(System.Exception innerException)
        {
            // Wraps the failure with the report, so the caller receives the collected warnings and
            // errors together with the cause.
            return new SitzungÖffnenAusnahme(Report, innerException);
        }
        #endregion
    }

    #region Ausnahmen
    /// <summary>
    /// Carries the report dialog so callers can show the collected warnings and errors with the
    /// failure.
    /// </summary>
    public class SitzungÖffnenAusnahme:SitzungBehandelnAusnahme
    {
        /// <summary>
        /// Each constructor chains to the four-argument one; without a message the localized
        /// default text is used.
        /// </summary>
        public SitzungÖffnenAusnahme(ReportDialog report)
            :this(report, (System.Exception)null)
        {
        }

        public SitzungÖffnenAusnahme(ReportDialog report, System.Exception innerException)
            :this(report, GetMessage(), innerException)
        {
        }

        public SitzungÖffnenAusnahme(ReportDialog report, string message)
            :this(report, message, null)
        {
        }

        public SitzungÖffnenAusnahme(ReportDialog report, string message, System.Exception innerException)
            :base(report, message, innerException)
        {
        }

        private static string GetMessage()
        {
            // The text is looked up by the class name, so renaming the class changes which
            // resource entry is used; the other exception classes follow the same rule.
            return Texte.Status.GetString(typeof(SitzungÖffnenAusnahme).Name);
        }
    }

    /// <summary>
    /// Base for failures that concern the whole file rather than one node; it keeps the file name
    /// apart from the message and exposes it by Name.
    /// </summary>
    internal class SitzungBehandelnDateiDateiAusnahme:System.ApplicationException
    {
        private readonly string name;
        public SitzungBehandelnDateiDateiAusnahme(string name)
            :this(name, (System.Exception)null)
        {
        }

        public SitzungBehandelnDateiDateiAusnahme(string name, System.Exception innerException)
            : this(name, GetMessage(name), innerException)
        {
        }

        public SitzungBehandelnDateiDateiAusnahme(string name, string message)
            :this(name, message, null)
        {
        }

        public SitzungBehandelnDateiDateiAusnahme(string name, string message, System.Exception innerException)
            : base(message, innerException)
        {
            this.name=name;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        private static string GetMessage(string name)
        {
            // The file name fills placeholder {0} of the looked-up text.
            return string.Format(Texte.Status.GetString(typeof(SitzungBehandelnDateiDateiAusnahme).Name), name);
        }
    }

    /// <summary>
    /// Raised when the XML parser fails, which ends the load.
    /// </summary>
    internal class SitzungÖffnenXMLAusnahme:SitzungBehandelnDateiDateiAusnahme
    {
        public SitzungÖffnenXMLAusnahme(string name)
            :this(name, (System.Exception)null)
        {
        }

        public SitzungÖffnenXMLAusnahme(string name, System.Exception innerException)
            : this(name, GetMessage(name), innerException)
        {
        }

        public SitzungÖffnenXMLAusnahme(string name, string message)
            :this(name, message, null)
        {
        }

        public SitzungÖffnenXMLAusnahme(string name, string message, System.Exception innerException)
            : base(name, message, innerException)
        {
        }

        /// <summary>
        /// Declared new so this class's constructor chain binds to this method instead of the base
        /// one, giving the XML error its own text with the file name in {0}.
        /// </summary>
        private static new string GetMessage(string name)
        {
            return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenXMLAusnahme).Name), name);
        }
    }

    /// <summary>
    /// Raised when no session element was found by the end of the file.
    /// </summary>
    internal class SitzungÖffnenFormatAusnahme:SitzungBehandelnDateiDateiAusnahme
    {
        public SitzungÖffnenFormatAusnahme(string name)
            : this(name, (System.Exception)null)
        {
        }

        public SitzungÖffnenFormatAusnahme(string name, System.Exception innerException)
            : this(name, GetMessage(name), innerException)
        {
        }

        public SitzungÖffnenFormatAusnahme(string name, string message)
            : this(name, message, null)
        {
        }

        public SitzungÖffnenFormatAusnahme(string name, string message, System.Exception innerException)
            : base(name, message, innerException)
        {
        }

        /// <summary>
        /// Same pattern: the hiding method supplies the format-error text.
        /// </summary>
        private static new string GetMessage(string name)
        {
            return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenFormatAusnahme).Name), name);
        }
    }

    /// <summary>
    /// Records line, position and element name when constructed, since the reader moves on
    /// afterwards.
    /// </summary>
    internal class SitzungÖffnenElementAusnahme:System.ApplicationException
    {
        private readonly int line;
        private readonly int position;
        private readonly string name;

        public SitzungÖffnenElementAusnahme(XmlTextReader reader)
            :this(reader, (System.Exception)null)
        {
        }

        public SitzungÖffnenElementAusnahme(XmlTextReader reader, System.Exception innerException)
            : this(reader, GetMessage(reader), innerException)
        {
        }

        public SitzungÖffnenElementAusnahme(XmlTextReader reader, string message)
            : this(reader, message, null)
        {
        }

        public SitzungÖffnenElementAusnahme(XmlTextReader reader, string message, System.Exception innerException)
            : base(message, innerException)
        {
            // These reflect where the reader stood when the exception was created: on the
            // attribute when thrown from a parse catch before MoveToElement, on the element
            // otherwise.
            line = reader.LineNumber;
            position = reader.LinePosition;
            name = reader.Name;
        }

        public int Line
        {
            get
            {
                return line;
            }
        }

        public int Position
        {
            get
            {
                return position;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        private static string GetMessage(XmlTextReader reader)
        {
            // Line, position and node name fill placeholders {0}, {1} and {2}; they match the
            // stored fields because both are read during construction.
            return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenElementAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name);
        }
    }

    /// <summary>
    /// Raised for a root element with another name and for any element below table-row depth; an
    /// unknown table name uses the base type instead.
    /// </summary>
    internal class SitzungÖffnenElementUnbekanntAusnahme:SitzungÖffnenElementAusnahme
    {
        public SitzungÖffnenElementUnbekanntAusnahme(XmlTextReader reader)
            : this(reader, (System.Exception)null)
        {
        }

        public SitzungÖffnenElementUnbekanntAusnahme(XmlTextReader reader, System.Exception innerException)
            : this(reader, GetMessage(reader), innerException)
        {
        }

        public SitzungÖffnenElementUnbekanntAusnahme(XmlTextReader reader, string message)
            :this(reader, message, null)
        {
        }

        public SitzungÖffnenElementUnbekanntAusnahme(XmlTextReader reader, string message, System.Exception innerException)
            : base(reader, message, innerException)
        {
        }

        private static new string GetMessage(XmlTextReader reader)
        {
            // Same three placeholders as the base, with the text for an unknown element.
            return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenElementUnbekanntAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name);
        }
    }

    /// <summary>
    /// Used for an attribute whose absence only gives a warning, e.g. the session row count.
    /// </summary>
    internal class SitzungÖffnenElementAttributAusnahme:SitzungÖffnenElementAusnahme
    {
        private readonly string attribut;

        public SitzungÖffnenElementAttributAusnahme(XmlTextReader reader, string attribut)
            : this(reader, attribut, (System.Exception)null)
        {
        }

        public SitzungÖffnenElementAttributAusnahme(XmlTextReader reader, string attribut, System.Exception innerException)
            : this(reader, attribut, GetMessage(reader, attribut), innerException)
        {
        }

        public SitzungÖffnenElementAttributAusnahme(XmlTextReader reader, string attribut, string message)
            : this(reader, attribut, message, null)
        {
        }

        public SitzungÖffnenElementAttributAusnahme(XmlTextReader reader, string attribut, string message, System.Exception innerException)
            : base(reader, message, innerException)
        {
            // Keeps the attribute name, since the reader is on the element and does not tell which
            // attribute was missing.
            this.attribut=attribut;
        }

        public string Attribut
        {
            get
            {
                return attribut;
            }
        }

        private static string GetMessage(XmlTextReader reader, string attribut)
        {
            // Adds the attribute name as placeholder {3} after line, position and element name.
            return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenElementAttributAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name, attribut);
        }
    }

    /// <summary>
    /// Used for attributes without which the element cannot be read, as opposed to
    /// SitzungÖffnenElementAttributAusnahme for ones whose absence only gives a warning.
    /// </summary>
    internal class SitzungÖffnenElementBenötigtesAttributAusnahme:SitzungÖffnenElementAttributAusnahme
    {
        public SitzungÖffnenElementBenötigtesAttributAusnahme(XmlTextReader reader, string attribut)
            : this(reader, attribut, (System.Exception)null)
        {
        }

        public SitzungÖffnenElementBenötigtesAttributAusnahme(XmlTextReader reader, string attribut, System.Exception innerException)
            : this(reader, attribut, GetMessage(reader, attribut), innerException)
        {
        }

        public SitzungÖffnenElementBenötigtesAttributAusnahme(XmlTextReader reader, string attribut, string message)
            : this(reader, attribut, message, null)
        {
        }

        public SitzungÖffnenElementBenötigtesAttributAusnahme(XmlTextReader reader, string attribut, string message, System.Exception innerException)
            : base(reader, attribut, message, innerException)
        {
        }

        private static new string GetMessage(XmlTextReader reader, string attribut)
        {
            // Same placeholders as the base but the text for a required attribute; thrown by table
            // rows such as text labels when index, textkurz or textvorne is absent.
            return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenElementBenötigtesAttributAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name, attribut);
        }
    }

    /// <summary>
    /// Thrown when an attribute exists but its value cannot be converted; it is created while the
    /// reader is still on that attribute, so Name is the attribute name.
    /// </summary>
    internal class SitzungÖffnenAttributAusnahme : SitzungÖffnenElementAusnahme
    {
        public SitzungÖffnenAttributAusnahme(XmlTextReader reader)
            : this(reader, (System.Exception)null)
        {
        }

        public SitzungÖffnenAttributAusnahme(XmlTextReader reader, System.Exception innerException)
            : this(reader, GetMessage(reader), innerException)
        {
        }

        public SitzungÖffnenAttributAusnahme(XmlTextReader reader, string message)
            : this(reader, message, null)
        {
        }

        public SitzungÖffnenAttributAusnahme(XmlTextReader reader, string message, System.Exception innerException)
            : base(reader, message, innerException)
        {
        }

        private static new string GetMessage(XmlTextReader reader)
        {
            // The inner exception carries the conversion failure; this message gives only position
            // and name.
            return string.Format(Texte.Status.GetString(typeof(SitzungÖffnenAttributAusnahme).Name), reader.LineNumber, reader.LinePosition, reader.Name);
        }
    }
    #endregion
}
