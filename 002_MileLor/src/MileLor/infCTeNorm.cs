/*
 * Models the CT-e block for normal and substitute documents: cargo, origin documents, modal,
 * billing, substitution, globalized note and linked service. GeraXml appends each child's XML in a
 * fixed order and wraps the result in infCTeNorm. ReadXmlNode goes the other way: it walks the
 * direct children, rebuilds the matching child objects, and picks the modal class from the element
 * found inside infModal. The constructor creates every child, and GeraXml relies on that for the
 * children it calls without a null check.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Informações do CT-e Normal e Substituto
    /// </summary>
    public class infCTeNorm : DocumentoXml
    {
        /// <summary>
        /// Informações de Carga do CTe
        /// </summary>
        public infCarga InfCarga { get; set; }

        /// <summary>
        /// Indica os documentos de origem geradores do Conhecimento de Transporte (manual de emis.)
        /// </summary>
        public infDoc InfDoc { get; set; }

        /// <summary>
        /// Informações do modal
        /// </summary>
        public DocumentoXml infModal { get; set; }

        /// <summary>
        /// Cobrança do CT-e
        /// </summary>
        public cobr Cobr { get; set; }

        /// <summary>
        /// Informações do CT-e de substituição
        /// </summary>
        public infCteSub InfCteSub { get; set; }

        /// <summary>
        /// Observação do CT-e Globalizado
        /// </summary>
        public string infGlobalizado { get; set; }

        /// <summary>
        /// Informações de serviço vinculado a multimodal
        /// </summary>
        public infServVinc InfServVinc { get; set; }

        /// <summary>
        /// Inicia a Classe
        /// </summary>
        public infCTeNorm()
        {
            InfCarga = new infCarga();
            InfDoc = new infDoc();
            Cobr = new cobr();
            InfCteSub = new infCteSub();
            infGlobalizado = string.Empty;
            InfServVinc = new infServVinc();
            // A new instance defaults to the road modal. ReadXmlNode replaces it with whichever
            // modal the XML contains.
            this.infModal = new ModalRodoviario();
        }


        /// <summary>
        /// Gera o Codigo do XML
        /// </summary>
        public override string GeraXml()
        {
            StringBuilder s = new StringBuilder();

            if (this.InfCarga != null)
                s.Append(this.InfCarga.GeraXml());

            if (this.InfDoc != null)
                s.Append(this.InfDoc.GeraXml());

            if (this.infModal != null)
            {
                // The versaoModal attribute comes from the modal object's Versao. The modal's own
                // XML is nested inside the wrapper.
                s.Append("<infModal versaoModal=\"" + this.infModal.Versao + "\">");
                s.Append(this.infModal.GeraXml());
                s.Append("</infModal>");
            }

            // Cobr and InfCteSub are called without a null check, so they must stay non-null; the
            // constructor and ReadXmlNode only ever assign new instances to them.
            s.Append(this.Cobr.GeraXml());
            s.Append(this.InfCteSub.GeraXml());

            // The globalized note is written only when non-empty, and is passed through
            // AjustaTextos with a limit of 256.
            if (this.infGlobalizado.Length > 0)
                s.Append("<infGlobalizado><xObs>" + AjustaTextos(this.infGlobalizado, 256) + "</xObs></infGlobalizado>");

            if (this.InfServVinc != null)
                s.Append(this.InfServVinc.GeraXml());

            // infCarga.GeraXml returns at least "<infCarga/>". So while InfCarga is non-null the
            // builder is never empty, and this branch returns an empty string only when InfCarga
            // is null and every other child emits nothing.
            if (s.ToString().Length == 0)
                return string.Empty;
            else
                return "<infCTeNorm>" + s.ToString() + "</infCTeNorm>";
        }

        /// <summary>
        /// Lê o arquivo no formato xml
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // Clearing the modal first means a node with no infModal, or with an unrecognized
            // modal element, regenerates with no infModal at all.
            infModal = null;
            foreach (XmlNode n in node)
            {
                if (n.LocalName.Equals("infModal"))
                {
                    foreach (XmlNode n1 in n.ChildNodes)
                    {
                        // Modal elements are matched by Name, not LocalName, so a prefixed name
                        // would not match. If several recognized elements appear, the last one
                        // wins.
                        if (n1.Name == "rodo")
                        {
                            infModal = new ModalRodoviario();
                            infModal.ReadXmlNode(n1);
                        }
                        if (n1.Name == "aquav")
                        {
                            infModal = new ModalAquaviario();
                            infModal.ReadXmlNode(n1);
                        }
                        if (n1.Name == "ferrov")
                        {
                            infModal = new ModalFerroviario();
                            infModal.ReadXmlNode(n1);
                        }

                    }
                }


                // Children absent from the node are not reset: they keep their previous objects,
                // which on a fresh instance are the constructor defaults.
                if (n.LocalName.Equals("infCarga"))
                {
                    this.InfCarga = new infCarga();
                    this.InfCarga.ReadXmlNode(n);
                }

                if (n.LocalName.Equals("infDoc"))
                {
                    this.InfDoc = new infDoc();
                    this.InfDoc.ReadXmlNode(n);
                }

                if (n.LocalName.Equals("cobr"))
                {
                    this.Cobr = new cobr();
                    this.Cobr.ReadXmlNode(n);
                }

                if (n.LocalName.Equals("infCteSub"))
                {
                    this.InfCteSub = new infCteSub();
                    this.InfCteSub.ReadXmlNode(n);
                }

                if (n.LocalName.Equals("infGlobalizado"))
                {
                    // Only the xObs text inside infGlobalizado is kept. GeraXml rebuilds the
                    // wrapper around it.
                    this.infGlobalizado = LerElementoXml(n, "xObs");
                }

                if (n.LocalName.Equals("infServVinc"))
                {
                    this.InfServVinc = new infServVinc();
                    this.InfServVinc.ReadXmlNode(n);
                }




            }
        }
    }
}
