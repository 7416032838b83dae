/*
 * Writes and reads an <infCteSub> group: the keys chCte and refCteAnu, a nested tomaICMS group and
 * the indAlteraToma flag. The keys are TChNFe objects built with their element names, and each one
 * writes and reads itself. tomaICMS in turn holds two more keys and a refNF group of plain
 * document fields. Each GeraXml joins the output of its non-null parts and returns empty text when
 * they produce nothing. Each ReadXmlNode rebuilds its keys from the node it is given and replaces
 * a nested group only when a child of that name exists.
 */
using System.Text;
using System.Xml;
using NFeDllv2.Apoio;

namespace MileLor
{
    //é a Tag principal do CT-e Substituto <infCteSub>
    //O grupo de informações do CT-e que será substituído só é informado caso o tomador do CT-e seja alterado(indAlteraToma = 1)

    //este CT-e só é necessário existir a partir da versão 3.00
    public class infCteSub : DocumentoXml
    {
         public infCteSub()
        {
            // Every part is created here, so GeraXml calls them unless a caller sets one to null.
            chCte = new TChNFe("chCte");
            refCteAnu = new TChNFe("refCteAnu");
            indAlteraToma = false;
            TomaICMS = new tomaICMS();
        }  
        //Chave de acesso do CT-e que será substituído(chave de acesso do CT-e de complementação, versões anteriores) <xs:element name="chCte" type="TChCTe"/>
        public TChNFe chCte { get; set; }
 
        public TChNFe refCteAnu { get; set; }

        public bool indAlteraToma { get; set; }

        public tomaICMS TomaICMS { get; set; }

        /// <summary>
        /// Output order is chCte, refCteAnu, tomaICMS, indAlteraToma, and it follows the sequence
        /// the schema expects.
        /// </summary>
        public override string GeraXml()
        {
            StringBuilder strRetorno = new StringBuilder();

            if (chCte != null)
                strRetorno.Append(chCte.GeraXml());

            if ( refCteAnu != null )
                strRetorno.Append(refCteAnu.GeraXml());

            if (TomaICMS != null)
                strRetorno.Append(TomaICMS.GeraXml());

            // Only true is written, as 1; false leaves the element out, and ReadXmlNode reads a
            // missing element back as false.
            if (indAlteraToma == true)
                strRetorno.Append("<indAlteraToma>1</indAlteraToma>");



            if (strRetorno.ToString().Length > 0)
                return "<infCteSub>" + strRetorno.ToString() + "</infCteSub>";
            else
                return string.Empty;
        }

        public override void ReadXmlNode(XmlNode node)
        {
            // Fresh key objects are created before reading, so values from before the call are not
            // kept.
            chCte = new TChNFe("chCte");
            chCte.ReadXmlNode(node);

            refCteAnu = new TChNFe("refCteAnu");
            refCteAnu.ReadXmlNode(node);

            // The flag is true only when Fn.CInt of the element's text equals 1; anything else
            // gives false.
            indAlteraToma = Fn.CInt(LerElementoXml(node, "indAlteraToma")) == 1 ? true : false;

            // Only direct children are scanned, and the last tomaICMS child wins. With no such
            // child, the current TomaICMS object stays as it was.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode xnode = node.ChildNodes[i];

                if (xnode.Name == "tomaICMS")
                {
                    TomaICMS = new tomaICMS();
                    TomaICMS.ReadXmlNode(xnode);
                }
            }
        }

        public class tomaICMS : DocumentoXml
        {

            public tomaICMS()
            {
                refNFe = new TChNFe("refNFe");
                refCte = new TChNFe("refCte");
                RefNF = new refNF();
            }

            public TChNFe refNFe { get; set; }

            public TChNFe refCte { get; set; }

            public refNF RefNF { get; set; }

            /// <summary>
            /// Writes refNFe, refCte and refNF in that order, skipping any part that is null.
            /// </summary>
            public override string GeraXml()
            {
                StringBuilder strRetorno = new StringBuilder();

                if (refNFe != null)
                    strRetorno.Append(refNFe.GeraXml());

                if (refCte != null)
                    strRetorno.Append(refCte.GeraXml());

              
                if (RefNF != null)
                    strRetorno.Append(RefNF.GeraXml());



                if (strRetorno.ToString().Length > 0)
                    return "<tomaICMS>" + strRetorno.ToString() + "</tomaICMS>";
                else
                    return string.Empty;
            }

            /// <summary>
            /// Both keys are read from the tomaICMS node itself. RefNF is replaced only when a
            /// refNF child exists; otherwise it keeps its current value.
            /// </summary>
            public override void ReadXmlNode(XmlNode node)
            {
                refNFe = new TChNFe("refNFe");
                refCte = new TChNFe("refCte");
                refNFe.ReadXmlNode(node);
                refCte.ReadXmlNode(node);

                for (int i = 0; i < node.ChildNodes.Count; i++)
                {

                    XmlNode xnode = node.ChildNodes[i];
                    if (xnode.Name == "refNF")
                    {
                        RefNF = new refNF();
                        RefNF.ReadXmlNode(xnode);
                    }


                }
            }

            //Notas Fiscais Avulsas (NF) (modelo 1 ou 1-A)
            public class refNF : DocumentoXml
            {

                public refNF()
                {
                    // The strings start empty because GeraXml checks Length on each one, which
                    // would throw on null.
                    CpfCnpj = string.Empty;
                    mod = string.Empty; ;
                    serie = string.Empty;
                    subserie = string.Empty;
                    nro = string.Empty;
                    valor = 0;
                    dEmi = null;
                }

                public string CpfCnpj { get; set; }
                public string mod { get; set; }
                public string serie { get; set; }
                public string subserie { get; set; }
                public string nro { get; set; }
                public decimal valor { get; set; }
                public System.Nullable<System.DateTime> dEmi { get; set; }

                public override void ReadXmlNode(XmlNode node)
                {
                    // CNPJ takes priority; CPF is read only when no CNPJ text is found.
                    CpfCnpj = LerElementoXml(node, "CNPJ");
                    if (CpfCnpj.Length == 0)
                        CpfCnpj = LerElementoXml(node, "CPF");
                    mod = LerElementoXml(node, "mod");
                    serie = LerElementoXml(node, "serie");
                    subserie = LerElementoXml(node, "subserie");
                    nro = LerElementoXml(node, "nro");
                    valor = CDec(LerElementoXml(node, "valor"));
                    string strData = LerElementoXml(node, "dEmi");
                    if (strData.Length == 0)
                        dEmi = null;
                    else
                        dEmi = ConvertStringToDate(strData);

                }

                public override string GeraXml()
                {
                    StringBuilder strRetorno = new StringBuilder();

                    if (CpfCnpj.Length > 0)
                    {
                        // The element is chosen by the length of what Fn.RemoveChar returns: 14
                        // characters give <CNPJ>, any other length gives <CPF>, and that same
                        // returned text is the content.
                        if (Fn.RemoveChar(CpfCnpj).Length == 14)
                            strRetorno.Append("<CNPJ>" + Fn.RemoveChar(CpfCnpj) + "</CNPJ>");
                        else
                            strRetorno.Append("<CPF>" + Fn.RemoveChar(CpfCnpj) + "</CPF>");
                    }
                    // mod, serie, subserie and nro are written as given, without AjustaTextos
                    // escaping or a length limit.
                    if (mod.Length > 0)
                        strRetorno.Append("<mod>" + mod + "</mod>");

                    if (serie.Length > 0)
                        strRetorno.Append("<serie>" + serie + "</serie>");

                    if (subserie.Length > 0)
                        strRetorno.Append("<subserie>" + subserie + "</subserie>");

                    if (nro.Length > 0)
                        strRetorno.Append("<nro>" + nro + "</nro>");

                    // Only positive values are written here, while Fatura writes any non-zero
                    // amount.
                    if (valor > 0)
                        strRetorno.Append("<valor>" + SetValue(ValorLinha(valor), 2) + "</valor>");

                    if (dEmi.HasValue)
                        strRetorno.Append("<dEmi>" + dEmi.Value.ToString("yyyy-MM-dd") + "</dEmi>");

                    if (strRetorno.ToString().Length > 0)
                        return "<refNF>" + strRetorno.ToString() + "</refNF>";
                    else
                        return string.Empty;
                }

            }

        }
    }
}
