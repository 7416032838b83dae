/*
 * Base class for pieces of a fiscal XML document. Each derived class writes its own element as a
 * string in GeraXml and fills itself from a node in ReadXmlNode. The base supplies readers that
 * return empty text, zero or a fallback date instead of throwing, and writers that trim, escape
 * and format values. Validation runs in a fixed order: ValidaXML parses GeraXml's output,
 * ValidarXml streams it through the schema and collects every message in ErrosXml, and
 * GetErrosValidacao joins those messages. ErrosXml is replaced on each ValidarXml call, so
 * messages from an earlier run are lost.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Schema;
using System.IO;
using System.Xml;
using NFeDllv2.Apoio;


namespace MileLor
{

    [Serializable()]
    public abstract class DocumentoXml
    {

        public string Versao = "3.00";
        /// <summary>
        /// ValidarXml registers the XSD under this namespace, so it must match the schema's own
        /// target namespace. A derived class can reassign it before validating.
        /// </summary>
        public string targetNamespace = "http://www.portalfiscal.inf.br/mdfe";

        protected XmlDocument XmlDoc = new XmlDocument();

        /// <summary>
        /// ConvertDataUTC appends this text as it is and does not shift the time by it, so the
        /// DateTime passed in must already be in this offset.
        /// </summary>
        public string GMT = "-03:00";
        /// <summary>
        /// Filled by OnValidationCallBack while ValidarXml reads, and read by GetErrosValidacao.
        /// </summary>
        protected List<string> ErrosXml = new List<string>();

        /// <summary>
        /// The default reads nothing; only overrides fill fields from the node.
        /// </summary>
        public virtual void ReadXmlNode(XmlNode node)
        {
        }


        /// <summary>
        /// Attribute names are compared case-insensitively, and the first match wins. An empty
        /// string means no attribute matched. A node that is not an element makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public string GetValorAtributo(XmlNode node, string atributo)
        {

            XmlElement xe = (XmlElement)node;
            string value = string.Empty;
            for (int i = 0; i < xe.Attributes.Count; i++)
            {
                XmlAttribute xa = xe.Attributes[i];
                if (xa.Name.ToUpper().Equals(atributo.ToUpper()))
                {
                    value = xa.Value;
                    return value;
                }
            }
            return value;
        }




        protected decimal CDec(string row)
        {
            return CDec(row, 2);
        }


        /// <summary>
        /// Bad text such as "abc" gives 0 instead of throwing. A null row throws at row.Length,
        /// before the try. Rounding is away from zero: "2.345" gives 2.35, where banker's rounding
        /// would give 2.34.
        /// </summary>
        protected decimal CDec(string row, int nCasas)
        {
            if (row.Length == 0)
                row = "0";
            // Commas are treated as thousands separators and dropped, and the dot is the decimal
            // separator whatever the culture, so "1,234.56" becomes 1234.56.
            row = row.Replace(",", string.Empty);
            try
            {
                decimal nTmp = Convert.ToDecimal(row, System.Globalization.CultureInfo.InvariantCulture);
                return Math.Round(nTmp, nCasas, MidpointRounding.AwayFromZero);
            }
            catch (Exception)
            {
                return 0;
            }

        }

        protected double CDbl(string row)
        {
            return CDbl(row, 2);
        }
        /// <summary>
        /// Follows the same steps as CDec, but parses and rounds as a double.
        /// </summary>
        protected double CDbl(string row, int nCasas)
        {

            if (row.Length == 0)
                row = "0";
            row = row.Replace(",", string.Empty);
            try
            {
                double nTmp = Convert.ToDouble(row, System.Globalization.CultureInfo.InvariantCulture);
                return Math.Round(nTmp, nCasas, MidpointRounding.AwayFromZero);
            }
            catch (Exception)
            {
                return 0;
            }

        }

        /// <summary>
        /// Makes three attempts and returns the first hit, or empty text. First it checks the node
        /// itself, then each direct child, then the first descendant of that name inside each
        /// child. For node &lt;fat&gt;&lt;nFat&gt;7&lt;/nFat&gt;&lt;/fat&gt; and "nFat", attempt 1
        /// fails on "fat" and attempt 2 returns "7". An element that exists but is empty gives the
        /// same result as one that is absent.
        /// </summary>
        public string LerElementoXml(XmlNode node, string element)
        {
            string value = string.Empty;

            #region "Tentativa 01 de ler o valor dentro do xml"
            try
            {
                XmlElement x = (XmlElement)node;

                // Name is the qualified name, prefix included, and the comparison is
                // case-sensitive.
                if (x.Name == element)
                    return x.InnerText;
            }
            catch (Exception)
            {
            }
            #endregion

            #region "Tentativa 02 de ler o valor dentro do xml"
            try
            {
                foreach (XmlNode nodeAux in node.ChildNodes)
                {
                    // A text or comment child makes this cast throw, which ends this attempt and
                    // moves on to the next.
                    XmlElement xAux = (XmlElement)nodeAux;
                    if (xAux.Name == element)
                    {
                        value = xAux.InnerText;
                        return value;
                    }
                }
            }
            catch (Exception)
            {
                value = string.Empty;
            }
            #endregion

            #region "Tentativa 03 de ler o valor dentro do xml"

            try
            {
                foreach (XmlNode nodeAux in node.ChildNodes)
                {
                    XmlElement xAux = (XmlElement)nodeAux;
                    // The XmlNodeList indexer returns null when nothing matched, so this test
                    // works without a Count check. A match deeper inside an earlier child wins
                    // over one in a later child.
                    if (xAux.GetElementsByTagName(element)[0] != null)
                    {
                        value = xAux.GetElementsByTagName(element)[0].InnerText;
                        return value;
                    }

                }
            }
            catch (Exception)
            {
                value = string.Empty;
            }
            #endregion

            return value;
        }
        public string LerNodeInfoProt(XmlNodeList pai, string element)
        {
            return Fn.LerNodeInfoProt(pai, element);

        }

        public string SetValue(object valor, int nrCD)
        {
            // F formatting uses no group separators, and the Replace turns a culture's decimal
            // comma into a dot. For example, 1234.5 with nrCD 2 gives "1234.50".
            return Convert.ToDecimal(valor).ToString("F" + nrCD).Replace(',', '.');
        }

        /// <summary>
        /// Null and DBNull give empty text. Anything else is converted with ToString and then
        /// escaped by AlteraParser, so "A &amp; B" becomes "A &amp;amp; B".
        /// </summary>
        public string ValorLinha(object _TmpRow)
        {
            string _VALORESTRING = string.Empty;

            if (DBNull.Value.Equals(_TmpRow))
            {
                _TmpRow = null;
            }
            if (_TmpRow == null)
            {
                _VALORESTRING = string.Empty;

            }
            else
            {
                _VALORESTRING = _TmpRow.ToString();
            }
            if (_VALORESTRING == string.Empty)
                return _VALORESTRING;
            else
                return AlteraParser(_VALORESTRING);
        }

        /// <summary>
        /// The &amp; is replaced first, so the entities that the later replacements add are not
        /// escaped a second time. For example, a&lt;b &amp; 'c' becomes a&amp;lt;b &amp;amp;
        /// &amp;#39;c&amp;#39;.
        /// </summary>
        private string AlteraParser(string Texto)
        {
            if (string.IsNullOrEmpty(Texto))
                return string.Empty;
            else
            {
                if (Fn.Right(Texto, 1) == " ")
                    Texto = Fn.Left(Texto, Texto.Length - 1);
                if (Fn.Left(Texto, 1) == " ")
                    Texto = Fn.Right(Texto, Texto.Length - 1);
                // Double quotes are removed, so the text does not round-trip back to its
                // original form.
                Texto = Texto.Replace("&", "&amp;");
                Texto = Texto.Replace("<", "&lt;").Replace(">", "&gt;");
                Texto = Texto.Replace("\"", "");
                Texto = Texto.Replace("'", "&#39;");
                return Texto;
            }
        }
        /// <summary>
        /// Trims the text, cuts it to Lenght characters and then escapes it.
        /// </summary>
        public string AjustaTextos(string Texto, int Lenght)
        {
            try
            {
                // Null becomes empty text, and Lenght is clamped to the trimmed length so the cut
                // below cannot run past the end.
                Texto = (Texto ?? string.Empty).Trim();
                if (Lenght > Texto.Length)
                    Lenght = Texto.Length;
                if (Fn.Left(Texto, 1) == " ")
                    Texto = Fn.Right(Texto, Texto.Length - 1);
                Texto = Fn.Left(Texto, Lenght);
                if (Fn.Right(Texto, 1) == " ")
                    Texto = Fn.Left(Texto, Texto.Length - 1);
                if (Fn.Left(Texto, 1) == " ")
                    Texto = Fn.Right(Texto, Texto.Length - 1);
                if (Texto.Length < Lenght)
                    Lenght = Texto.Length;
                // The cut comes before escaping, so the result can be longer than Lenght: "A&B"
                // with a limit of 3 becomes "A&amp;B", which is 7 characters. If an exception
                // occurs, the text is returned unescaped.
                return AlteraParser(Texto);

            }
            catch (Exception)
            {
                return Texto;
            }

        }
        #region "DATA UTC"
        public string ConvertDataUTC(DateTime data)
        {
            // Gives the pattern yyyy-MM-ddTHH:mm:ss followed by GMT, for example ending in
            // "-03:00". DateTime.Kind is ignored.
            return data.ToString("yyyy-MM-dd") + "T" + data.ToString("HH:mm:ss") + GMT;
        }

        /// <summary>
        /// The first path splits at T and drops everything after a '-' in the time part. The date
        /// is parsed with the current culture and the time strictly as HH:mm:ss, so the clock time
        /// is kept and the offset is not applied. A '+' offset, a Z or fractional seconds makes
        /// ParseExact throw and falls through to the second path. That path converts to UTC and so
        /// can give a different clock time. Unparseable text returns DateTime.Now.
        /// </summary>
        public DateTime ConvertStringToDate(string dataUTC)
        {
            try
            {
                if (dataUTC.ToUpper().Contains("T"))
                {
                    string[] dataHora = dataUTC.ToUpper().Split('T');
                    string data = dataHora[0];
                    string horaCompleto = dataHora[1];
                    if (horaCompleto.Contains("-"))
                    {
                        // The split happens only on the time part, so the hyphens in the date are
                        // not affected.
                        dataHora = horaCompleto.Split('-');
                        horaCompleto = dataHora[0];
                    }
                    DateTime dUTC = Convert.ToDateTime(data);
                    DateTime hora = DateTime.ParseExact(horaCompleto, "HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    TimeSpan tp = hora.TimeOfDay;
                    dUTC = dUTC.Add(tp);

                    return dUTC;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                DateTime d = DateTimeOffset.Parse(dataUTC).UtcDateTime;
                return d;
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }
        #endregion

        public virtual string GeraXml()
        {
            return string.Empty;
        }

        /// <summary>
        /// Leaves out every message that contains "Signature" (the match is case-sensitive) and
        /// puts each remaining message on its own line. Empty text means nothing was reported.
        /// </summary>
        public virtual string GetErrosValidacao()
        {
            if (ErrosXml == null)
                return string.Empty;
            else if (ErrosXml.Count == 0)
                return string.Empty;
            else
            {
                StringBuilder sb = new StringBuilder();
                foreach (string er in ErrosXml)
                {
                    bool aux = true;
                    if (er.Contains("Signature"))
                        aux = false;
                    if (aux)
                        sb.AppendLine(er);
                }

                return sb.ToString();
            }
        }

        public virtual string ValidaXML(string arqXSD)
        {
            string erros = "";
            XmlDocument doc = new XmlDocument();
            // GeraXml must return well-formed XML with one root element; empty text makes LoadXml
            // throw XmlException before validation starts.
            doc.LoadXml(GeraXml());
            ValidarXml(arqXSD, doc.InnerXml);
            erros = GetErrosValidacao();

            return erros;
        }


        public void ValidarXml(string arqXSD, string innerXml)
        {
            ErrosXml = new List<string>();
            XmlSchemaSet schemas = new XmlSchemaSet();
            // arqXSD is a schema path or URI. Add throws if the schema's target namespace differs
            // from targetNamespace.
            schemas.Add(targetNamespace, arqXSD);

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.Schemas = schemas;
            // With this handler attached, errors and warnings are collected and reading continues.
            // Without it, the reader would throw on the first error.
            settings.ValidationEventHandler += new ValidationEventHandler(OnValidationCallBack);
            XmlReader reader = XmlReader.Create(new StringReader(innerXml), settings);
            while (reader.Read()) ;

        }

        private void OnValidationCallBack(object sender, ValidationEventArgs args)
        {
            // Warnings and errors are stored the same way, as bare messages, so callers cannot
            // tell them apart.
            if (args.Severity == XmlSeverityType.Warning)
                ErrosXml.Add(args.Message);
            else
                ErrosXml.Add(args.Message);
        }
    }
}
