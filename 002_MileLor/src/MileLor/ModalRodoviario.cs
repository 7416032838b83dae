/*
 * Models the road modal block and converts it to and from XML. ModalRodoviario.GeraXml assembles a
 * rodo element in a fixed order: infANTT (RNTRC, CIOT entries, toll vouchers, contracting party),
 * the traction vehicle with its owner and drivers, each trailer, then codAgPorto. Each nested
 * class writes its own fragment with GeraXml and fills itself from a node with ReadXmlNode.
 * Traction and trailer vehicles share the fields and reading logic of DadosVeiculo but write their
 * own elements. ValidaXML reparses the generated string, adds the namespace to the root and checks
 * it against a given schema file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MileLor
{
    public class ModalRodoviario : DocumentoXml
    {
        /// <summary>
        /// All reference members start non-null, and GeraXml dereferences infANTT, veicReboque and
        /// codAgPorto without checking for null.
        /// </summary>
        public ModalRodoviario()
        {
            this.codAgPorto = string.Empty;
            this.veicTracao = new VeicTracao();
            this.veicReboque = new List<VeicReboque>();
            this.infANTT = new InfANTT();
            this.Versao = "3.00";
        }

        public string XSDFile { get { return "\\MDFe\\mdfeModalRodoviario_v3.00.xsd"; } }

        /// <summary>
        /// RNTRC lives on infANTT; both accessors recreate infANTT when it has been set to null, so
        /// reading returns the new object's empty value and writing stores the value on the new
        /// object.
        /// </summary>
        public string RNTRC { get { if (infANTT == null) infANTT = new InfANTT(); return infANTT.RNTRC; } set { if (infANTT == null) infANTT = new InfANTT(); infANTT.RNTRC = value; } }
        public string codAgPorto { get; set; }
        public InfANTT infANTT { get; set; }
        public VeicTracao veicTracao { get; set; }
        public List<VeicReboque> veicReboque { get; set; }

        /// <summary>
        /// GeraXml writes rodo without a namespace, so the string is loaded into an XmlDocument and
        /// the bare root tag is replaced by one carrying the namespace before validation; the
        /// messages left in ErrosXml are then returned through GetErrosValidacao.
        /// </summary>
        public override string ValidaXML(String arqXSD) { string erro = ""; System.Xml.XmlDocument doc = new System.Xml.XmlDocument(); doc.LoadXml(GeraXml()); string xml = doc.InnerXml.Replace("<rodo>", "<rodo xmlns=\"http://www.portalfiscal.inf.br/mdfe\">"); ValidarXml(arqXSD, xml); erro = GetErrosValidacao(); return erro; }
        /// <summary>
        /// Returns one line per message, skipping any that mention Signature and removing the
        /// namespace text from the rest; a null or empty list gives an empty string.
        /// </summary>
        public override String GetErrosValidacao() { if (ErrosXml == null) return String.Empty; if (ErrosXml.Count == 0) return String.Empty; StringBuilder msg = new StringBuilder(); foreach (String item in ErrosXml) { bool addErro = true; if (item.Contains("Signature")) addErro = false; if (addErro) msg.AppendLine(item.Replace("http://www.portalfiscal.inf.br/mdfe", String.Empty)); } return msg.ToString(); }

        public override string GeraXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<rodo>");           
           // infANTT comes first and contributes nothing when InfANTT.GeraXml finds no content.
           xml.Append(infANTT.GeraXml());
            if (veicTracao != null)
                xml.Append(veicTracao.GeraXml());
            foreach (VeicReboque reb in veicReboque) xml.Append(reb.GeraXml());
            // An empty codAgPorto is replaced by sixteen zeros and stored back on the property, so
            // the following check always passes and codAgPorto is always written.
            if (codAgPorto.Length == 0)
                codAgPorto = "0000000000000000";
            if (codAgPorto.Length > 0)
                xml.Append("<codAgPorto>" + NFeDllv2.Apoio.Fn.AjustaTextos(codAgPorto, 16) + "</codAgPorto>");
            xml.Append("</rodo>");
            return xml.ToString();
        }
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {            
            // infANTT is replaced by a fresh object, but veicReboque is not cleared, so trailers
            // read here are added after any already in the list.
            codAgPorto = LerElementoXml(node, "codAgPorto");
            infANTT = new InfANTT();
            foreach (System.Xml.XmlNode nodeFilho in node.ChildNodes)
            {
                // Any of the three names fills veicTracao; if more than one appears, the last one
                // read replaces the earlier ones.
                if (nodeFilho.Name == "veicTracao" || nodeFilho.Name == "veicPrincipal" || nodeFilho.Name == "veic")
                {
                    veicTracao = new VeicTracao();
                    veicTracao.ReadXmlNode(nodeFilho);
                }
                if (nodeFilho.Name == "infANTT")
                {
                    infANTT.ReadXmlNode(nodeFilho);
                }
                if (nodeFilho.Name == "veicReboque")
                {
                    VeicReboque reb = new VeicReboque();
                    reb.ReadXmlNode(nodeFilho);
                    veicReboque.Add(reb);
                }                
            }
        }
    }

    public class InfANTT : DocumentoXml
    {
        public InfANTT()
        {
            valePed = new List<Pedagio>();
            RNTRC = string.Empty;
            infContratante = new InfContratante();
            infCIOT = new List<InfCIOT>();
        }


        public string RNTRC { get; set; }
        public List<Pedagio> valePed { get; set; }
        public List<InfCIOT> infCIOT { get; set; }
        public InfContratante  infContratante {get; set;}

        public override string GeraXml()
        {
            StringBuilder xml = new StringBuilder();
            // An empty RNTRC is set to eight zeros on the property itself; the element is then
            // written only when CInt of the value is above zero.
            if (string.IsNullOrEmpty(RNTRC)) RNTRC = "00000000";
            if (NFeDllv2.Apoio.Fn.CInt(RNTRC) > 0)
                xml.Append("<RNTRC>" + RNTRC + "</RNTRC>");

            // Each CIOT entry writes its own infCIOT element directly under infANTT, while all
            // toll vouchers share one valePed wrapper.
            if (infCIOT.Count > 0)
            {
                foreach (InfCIOT inCIOT in infCIOT)
                    xml.Append(inCIOT.GeraXml());
            }

            if (valePed.Count > 0)
            {
                xml.Append("<valePed>");
                foreach (Pedagio ped in valePed)
                    xml.Append(ped.GeraXml());
                xml.Append("</valePed>");
            }
            // The contracting party adds nothing when its CpfCNPJ is empty.
            if (infContratante != null)
                xml.Append(infContratante.GeraXml());

            // If none of the parts produced text, infANTT is left out entirely rather than written
            // as an empty element.
            if (xml.ToString().Length > 0)
                return "<infANTT>" + xml.ToString() + "</infANTT>";
            else
                return string.Empty;
        }
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            // RNTRC is read first and infContratante is replaced, while valePed and infCIOT
            // entries are appended to the existing lists.
            RNTRC = LerElementoXml(node, "RNTRC");
            infContratante = new InfContratante();
            foreach (System.Xml.XmlNode nodeFilho in node.ChildNodes)
            {

                if (nodeFilho.Name == "infContratante")
                {
                    infContratante.ReadXmlNode(nodeFilho);
                }
                if (nodeFilho.Name == "valePed")
                {
                    // Every child of valePed becomes a Pedagio and is added, but
                    // Pedagio.ReadXmlNode fills fields only for disp nodes, so any other child
                    // adds an entry with empty fields.
                    foreach (System.Xml.XmlNode nodeF in nodeFilho.ChildNodes)
                    {
                        Pedagio ped = new Pedagio();
                        ped.ReadXmlNode(nodeF);
                        valePed.Add(ped);
                    }
                }
                // Each infCIOT element is read as one InfCIOT, the flat shape GeraXml writes.
                if (nodeFilho.Name == "infCIOT")
                {
                    // The one-element array makes this loop run exactly once, on the infCIOT node
                    // itself.
                    foreach (System.Xml.XmlNode nodeF in new System.Xml.XmlNode[] { nodeFilho })
                    {
                        InfCIOT ped = new InfCIOT();
                        ped.ReadXmlNode(nodeF);
                        infCIOT.Add(ped);
                    }
                }
            }
        }
    }

    public class InfCIOT : DocumentoXml
    {
        public InfCIOT()
        {
            CIOT = string.Empty;
            CpfCNPJ = string.Empty;
        }
        public string CIOT { get; set; }
        public string CpfCNPJ { get; set; }                
        public override string GeraXml()
        {
            // With neither value set, nothing is written.
            if (this.CIOT.Length == 0 && this.CpfCNPJ.Length == 0) return string.Empty;
            StringBuilder xml = new StringBuilder();
            xml.Append("<infCIOT>");
            if (CIOT.Length > 0)
                xml.Append("<CIOT>" + AjustaTextos(CIOT, CIOT.Length) + "</CIOT>");
            // A 14-character value is written as CNPJ and any other length as CPF, so an
            // 11-character value gives CPF; when only CIOT is set, an empty CPF element is still
            // written.
            if (CpfCNPJ.Length == 14)
                xml.Append("<CNPJ>" + CpfCNPJ + "</CNPJ>");
            else
                xml.Append("<CPF>" + CpfCNPJ + "</CPF>");
            xml.Append("</infCIOT>");
            return xml.ToString();
        }
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            // CPF is tried first and CNPJ only when CPF is empty or absent, filling the single
            // CpfCNPJ field that GeraXml splits again by length.
            CpfCNPJ = LerElementoXml(node, "CPF");
            if (CpfCNPJ.Length == 0)
                CpfCNPJ = LerElementoXml(node, "CNPJ");
            CIOT = LerElementoXml(node, "CIOT");
        }


    }

    public class InfContratante : DocumentoXml
    {
        public InfContratante()
        {
            CpfCNPJ = string.Empty;
        }
        public string CpfCNPJ { get; set; }

        public override string GeraXml()
        {
            StringBuilder xml = new StringBuilder();
            // Nothing is written without an identifier; otherwise the same 14-character rule
            // chooses CNPJ or CPF.
            if (CpfCNPJ.Length == 0) return string.Empty;
            xml.Append("<infContratante>");
            if (CpfCNPJ.Length == 14)
                xml.Append("<CNPJ>" + CpfCNPJ + "</CNPJ>");
            else
                xml.Append("<CPF>" + CpfCNPJ + "</CPF>");
            xml.Append("</infContratante>");
            return xml.ToString();
        }
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            CpfCNPJ = LerElementoXml(node, "CPF");
            if (CpfCNPJ.Length == 0)
                CpfCNPJ = LerElementoXml(node, "CNPJ");
        }


    }

    public class Pedagio : DocumentoXml
    {
        public Pedagio() 
        {
            CNPJForn = string.Empty;
            nCompra = string.Empty;
            CNPJPg = string.Empty;
        }
        public string CNPJForn {get;set;}
        public string CNPJPg {get;set;}
        public string nCompra { get; set; }
        public override string GeraXml()
        {
            StringBuilder xml = new StringBuilder();
            // The disp element is written even when all three fields are empty; each field is
            // written only when non-empty.
            xml.Append("<disp>");
            if (CNPJForn.Length > 0)
                xml.Append("<CNPJForn>" + CNPJForn + "</CNPJForn>");
            if (CNPJPg.Length > 0)
                xml.Append("<CNPJPg>" + CNPJPg + "</CNPJPg>");
            if (nCompra.Length > 0)
                xml.Append("<nCompra>" + nCompra + "</nCompra>");
            xml.Append("</disp>");
            return xml.ToString();
        }
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            // Nodes other than disp leave all three fields at their empty defaults.
            if (node.Name == "disp")
            {
                CNPJForn = LerElementoXml(node, "CNPJForn");
                CNPJPg = LerElementoXml(node, "CNPJPg");
                nCompra = LerElementoXml(node, "nCompra");
            }
        }
    }

    /// <summary>
    /// Shared vehicle fields and reading logic for the traction and trailer vehicles; it does not
    /// override GeraXml, so each subclass writes its own element and chooses which fields to
    /// include.
    /// </summary>
    public class DadosVeiculo : DocumentoXml
    {
        public DadosVeiculo()
        {
            cInt = string.Empty;
            placa = string.Empty;
            RENAVAM = string.Empty;
            tara = 0;
            capKG = 0;
            capM3 = 0;
            tpRod = TipoRodado.Truck;
            tpCar = TipoCarroceira.Baú;
            UF = string.Empty;
            prop = new Proprietario();
        }



        /// <summary>
        /// The vehicle classes write this as a zero followed by the number, so Truck gives 01; a
        /// two-digit value such as 10 would come out as 010.
        /// </summary>
        public enum TipoRodado
        {
            Truck = 1,
            Toco = 2,
            CavaloMecanico = 3,
            VAN = 4,
            Utilitário = 5,
            Outros = 6
        }

        /// <summary>
        /// Written the same way as TipoRodado, so NaoAplicável gives 00 and Sider gives 05.
        /// </summary>
        public enum TipoCarroceira
        {
            NaoAplicável = 0,
            Aberta = 1,
            Baú = 2,
            Granelera = 3,
            PortaContainer = 4,
            Sider = 5
        }

        public Proprietario prop { get; set; }
        public string cInt { get; set; }
        public string placa { get; set; }
        public string RENAVAM { get; set; }
        public decimal tara { get; set; }
        public decimal capKG { get; set; }
        public decimal capM3 { get; set; }
        public TipoRodado tpRod { get; set; }
        public TipoCarroceira tpCar { get; set; }
        public string UF { get; set; }


        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            cInt = LerElementoXml(node, "cInt");
            // tpRod and tpCar change only when their element is present and non-empty, otherwise
            // keeping their current values (Truck and Baú on a new instance); the number is cast
            // straight to the enum.
            if (LerElementoXml(node, "tpRod").Length != 0)
                tpRod = (DadosVeiculo.TipoRodado) NFeDllv2.Apoio.Fn.CInt(LerElementoXml(node, "tpRod"));
            if (LerElementoXml(node, "tpCar").Length != 0)
                tpCar = (DadosVeiculo.TipoCarroceira) NFeDllv2.Apoio.Fn.CInt(LerElementoXml(node, "tpCar"));
            UF = LerElementoXml(node, "UF");
            placa = LerElementoXml(node, "placa");
            RENAVAM = LerElementoXml(node, "RENAVAM");
            tara = CDec(LerElementoXml(node, "tara"), 8);
            capKG = CDec(LerElementoXml(node, "capKG"), 8);
            capM3 = CDec(LerElementoXml(node, "capM3"), 8);
            // Only a prop child replaces the owner; without one, prop keeps its current object.
            foreach (System.Xml.XmlNode nodeFilho in node.ChildNodes)
            {
                if (nodeFilho.Name == "prop")
                {
                    prop = new Proprietario();
                    // CPF takes precedence, and CNPJ is read only when CPF is empty.
                    prop.CpfCnpj = LerElementoXml(nodeFilho, "CPF");
                    if (prop.CpfCnpj.Length == 0)
                        prop.CpfCnpj = LerElementoXml(nodeFilho, "CNPJ");
                    prop.IE = LerElementoXml(nodeFilho, "IE");
                    prop.RNTRC = LerElementoXml(nodeFilho, "RNTRC");
                    prop.xNome = LerElementoXml(nodeFilho, "xNome");
                    prop.UF = LerElementoXml(nodeFilho, "UF");
                    // A missing tpProp is read as TAC_Independente, which differs from the Outros
                    // default a new Proprietario gets.
                    if (LerElementoXml(nodeFilho, "tpProp").Length != 0)
                        prop.tpProp = (Proprietario.TipoProprietario)NFeDllv2.Apoio.Fn.CInt(LerElementoXml(nodeFilho, "tpProp"));
                    else
                        prop.tpProp = Proprietario.TipoProprietario.TAC_Independente;

                }
            }

        }
    }

    public class VeicTracao : DadosVeiculo
    {
        public VeicTracao()
        {
            Condutores = new List<Condutor>();
        }
        public List<Condutor> Condutores { get; set; }        

        public override string GeraXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<veicTracao>");
            // Elements are appended in the order they appear in the output, and ValidaXML checks
            // that output against the schema, so a new element has to go at its place in this
            // sequence.
            if (cInt.Length != 0)
                xml.Append("<cInt>" + AjustaTextos(cInt, 10) + "</cInt>");
            if (placa.Length > 0)
                xml.Append("<placa>" + placa + "</placa>");
            if (RENAVAM.Length > 0)
                xml.Append("<RENAVAM>" + RENAVAM + "</RENAVAM>");
            // Weights and capacities are written as CInt of the value and only when that is above
            // zero, so a tara of 0 leaves the element out.
            if (tara != 0 && NFeDllv2.Apoio.Fn.CInt(tara) > 0)
                xml.Append("<tara>" + NFeDllv2.Apoio.Fn.CInt(tara).ToString() + "</tara>");
            if (capKG != 0 && NFeDllv2.Apoio.Fn.CInt(capKG) > 0)
                xml.Append("<capKG>" + NFeDllv2.Apoio.Fn.CInt(capKG).ToString() + "</capKG>");
            if (capM3 != 0 && NFeDllv2.Apoio.Fn.CInt(capM3) > 0)
                xml.Append("<capM3>" + NFeDllv2.Apoio.Fn.CInt(capM3).ToString() + "</capM3>");
            // The owner block is included only when ContemDados finds at least one non-empty text
            // field; tpProp alone does not count.
            if (prop != null && prop.ContemDados())
                xml.Append(prop.GeraXml());
            // Drivers follow the owner and come before tpRod, one condutor element each.
            if (Condutores != null)
            {
                foreach (Condutor cond in Condutores)
                    xml.Append(cond.GeraXml());
            }
            // With Truck (1) and Baú (2) this writes <tpRod>01</tpRod> and <tpCar>02</tpCar>.
            xml.Append("<tpRod>0" + ((int)tpRod).ToString() + "</tpRod>");
            xml.Append("<tpCar>0" + ((int)tpCar).ToString() + "</tpCar>");
            if(UF.Length>0)
                xml.Append("<UF>" + UF + "</UF>");
            xml.Append("</veicTracao>");
            return xml.ToString();
        }
        /// <summary>
        /// Lê os dados de retorno do XML
        /// </summary>        
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
            // Shared fields and the owner come from DadosVeiculo; drivers are then appended to
            // Condutores without clearing it, with only CPF and xNome read for each.
            base.ReadXmlNode(node);
            foreach (System.Xml.XmlNode nodeFilho in node.ChildNodes)
            {
                if (nodeFilho.Name == "condutor")
                {
                    Condutor coditem = new Condutor();
                    coditem.CPF = LerElementoXml(nodeFilho, "CPF");                    
                    coditem.xNome = LerElementoXml(nodeFilho, "xNome");
                    Condutores.Add(coditem);
                }
            }

        }
        public class Condutor : DocumentoXml
        {
            public Condutor()
            {
                this.CPF = string.Empty;
                this.xNome = string.Empty;
            }
            public string CPF { get; set; }
            public string xNome { get; set; }

            public override string GeraXml()
            {
                StringBuilder xml = new StringBuilder();
                xml.Append("<condutor>");
                // xNome is written before CPF, and both are always written even when empty.
                xml.Append("<xNome>" + AjustaTextos(xNome, 60) + "</xNome>");
                xml.Append("<CPF>" + CPF + "</CPF>");
                xml.Append("</condutor>");
                return xml.ToString();
            }

        }

    }

    public class VeicReboque : DadosVeiculo
    {
        public VeicReboque()
        {
            
        }


        public override string GeraXml()
        {
            
            StringBuilder xml = new StringBuilder();
            xml.Append("<veicReboque>");
            // Unlike VeicTracao, cInt, tara, capKG and capM3 are always written, the numbers
            // through SetValue with 3, and no drivers are written.
            xml.Append("<cInt>" + AjustaTextos(cInt, 10) + "</cInt>");
            if (placa.Length > 0)
                xml.Append("<placa>" + placa + "</placa>");
            if (RENAVAM.Length > 0)
                xml.Append("<RENAVAM>" + RENAVAM + "</RENAVAM>");
            xml.Append("<tara>" + SetValue(ValorLinha(tara), 3) + "</tara>");
            xml.Append("<capKG>" + SetValue(ValorLinha(capKG), 3) + "</capKG>");
            xml.Append("<capM3>" + SetValue(ValorLinha(capM3), 3) + "</capM3>");
            if (prop != null && prop.ContemDados())
                xml.Append(prop.GeraXml());
            
            // Same zero-prefixed codes as the traction vehicle, so Toco and Aberta give 02 and 01.
            xml.Append("<tpRod>0" + ((int)tpRod).ToString() + "</tpRod>");
            xml.Append("<tpCar>0" + ((int)tpCar).ToString() + "</tpCar>");
            if(UF.Length>0)
                xml.Append("<UF>" + UF + "</UF>");
            xml.Append("</veicReboque>");
            return xml.ToString();
        }

    }

    public class Proprietario:DocumentoXml
    {
        public Proprietario()
        {
            CpfCnpj = string.Empty;
            RNTRC = string.Empty;
            xNome = string.Empty;
            IE = string.Empty;
            UF = string.Empty;
            tpProp = TipoProprietario.Outros;
        }

        public string CpfCnpj { get; set; }
        public string RNTRC {get;set;}
        public string xNome {get;set;}
        public string IE {get;set;}
        public string UF {get;set;}
        public TipoProprietario tpProp {get;set;}

        /// <summary>
        /// True as soon as any of CpfCnpj, RNTRC, xNome, UF or IE is non-empty; tpProp is not
        /// considered.
        /// </summary>
        public bool ContemDados()
        {
            bool Contem = false;
            if (!string.IsNullOrEmpty(CpfCnpj))
                Contem = true;
            if (!string.IsNullOrEmpty(RNTRC))
                Contem = true;
            if (!string.IsNullOrEmpty(xNome))
                Contem = true;
            if (!string.IsNullOrEmpty(UF))
                Contem = true;
            if (!string.IsNullOrEmpty(IE))
                Contem = true;
            return Contem;
        }

        public override string GeraXml()
        {
            StringBuilder xml = new StringBuilder();
            // A 14-character CpfCnpj becomes CNPJ, any other non-empty length becomes CPF, and an
            // empty value writes neither.
            if (CpfCnpj.Length > 0)
            {
                if (CpfCnpj.Length == 14)
                    xml.Append("<CNPJ>" + CpfCnpj + "</CNPJ>");
                else
                    xml.Append("<CPF>" + CpfCnpj + "</CPF>");                
            }
            if (RNTRC.Length > 0)
                xml.Append("<RNTRC>" + RNTRC + "</RNTRC>");
            
            if (xNome.Length > 0)
                xml.Append("<xNome>" + AjustaTextos(xNome, 60) + "</xNome>");
            
            // A null IE is turned into an empty string and stored back, so the Length check below
            // does not fail on null.
            if (string.IsNullOrEmpty(IE))
                IE = string.Empty;

            // An empty IE is written as ISENTO, so IE is present in every output.
            if (IE.Length > 0)
                xml.Append("<IE>" + IE + "</IE>");
            else
                xml.Append("<IE>ISENTO</IE>");
            
            if (UF.Length > 0)
                xml.Append("<UF>" + UF + "</UF>");
            
            // Since IE is always appended, tpProp and the prop wrapper are always emitted, even
            // for an owner with no data. The vehicles use ContemDados to decide whether to include
            // prop at all.
            if (xml.ToString().Length > 0)
                xml.Append("<tpProp>" + ((int)tpProp).ToString() + "</tpProp>");
            
            if (xml.ToString().Length > 0)
            {
                string Retorno = "<prop>" + xml.ToString() + "</prop>";
                return Retorno;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Written as its plain number without zero padding, unlike tpRod and tpCar, so Outros
        /// gives &lt;tpProp&gt;2&lt;/tpProp&gt;.
        /// </summary>
        public enum TipoProprietario
        {
            TAC_Agregado  = 0,
            TAC_Independente = 1,
            Outros = 2
        }

    }



    
}
