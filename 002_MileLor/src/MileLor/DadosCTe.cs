using NFeDllv2.Apoio;
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// DadosCTe -informações de identificação e código de verificação da Cte
    /// </summary>
    public class DadosCTe : DocumentoXml
    {
        #region Obrigatorias
        /// <summary>
        /// <p>Código da UF do emitente do Conhecimento</p>
        /// <p>Domínio= tabelaUF</p>
        /// </summary>
        public int cUF { get; set; }
        /// <summary>
        /// <p>Código Numérico que compõe a Chave de Acesso. Número aleatório gerado</p>
        /// <p>pelo emitente para cada Conhecimento.</p>
        /// <p>preencher com código da UF para o evento de EPEC</p>
        /// </summary>
        public string cCT { get; set; }
        /// <summary>
        /// Código Fiscal de Operações e Prestações
        /// </summary>
        public string CFOP { get; set; }
        /// <summary>
        /// Descrição da Natureza da Operação
        /// </summary>
        public string natOp { get; set; }
        /// <summary>
        /// Código do Modelo do Documento Fiscal. Utilizar o código 57 para Conhecimento de Transporte Eletrônico.
        /// </summary>
        public string mod = "57";
        /// <summary>
        ///  Série do Conhecimento. No caso de EPEC, série 900.
        /// </summary>
        public int serie { get; set; }
        /// <summary>
        /// Número do Conhecimento
        /// </summary>
        public int nCT { get; set; }
        /// <summary>
        /// Data e hora de emissão do Conhecimento Formato UTC (AAAA-MM-DDTHH:MM:SSTZD)
        /// </summary>
        public DateTime dhEmi { get; set; }
        /// <summary>
        /// Formato de Impressão do DACTE
        /// </summary>
        public TImp tpImp { get; set; }
        /// <summary>
        /// Numeric values are written into tpImp, so Retrato emits 1 and Paisagem 2.
        /// </summary>
        public enum TImp
        {
            Retrato = 1,
            Paisagem
        }
        /// <summary>
        /// Forma de Emissão do Conhecimento
        /// </summary>
        public TEmis tpEmis = TEmis.Normal;
        /// <summary>
        /// The explicit numbers are what reach tpEmis in the XML; the gaps (2, 3, 6) mean a
        /// read-back value outside these members still casts without error.
        /// </summary>
        public enum TEmis
        {
            Normal = 1,
            EPEC = 4,
            Contigencia = 5,
            AutorizacaoSVC_RS = 7,
            AutorizacaoSVC_SP = 8
        }
        /// <summary>
        /// Dígito verificador da chave de acesso
        /// </summary>
        public int cDV { get; set; }
        /// <summary>
        /// Identificação do Ambiente:
        /// <p>1 - Produção</p>
        /// <p>2 - Homologação</p>
        /// </summary>
        public int tpAmb = 1;
        /// <summary>
        /// Tipo do Conhecimento
        /// </summary>
        public TCTe tpCTe { get; set; }
        /// <summary>
        /// Values start at 0 and count up, so Complemento is 1, Anulação 2 and Substituto 3 in
        /// tpCTe.
        /// </summary>
        public enum TCTe
        {
            Normal = 0,
            Complemento,
            Anulação,
            Substituto
        }
        /// <summary>
        /// Processo de emissão do Conhecimento:
        /// <p>* 0 - emissão de Conhecimento com aplicativo do contribuinte;</p>
        /// <p>* 1 - emissão de Conhecimento avulsa, pelo Fisco;</p>
        /// <p>* 2 - emissão de Conhecimento avulsa, pelo contribuinte com seu certificado digital, através do site do Fisco;</p>
        /// <p>* 3 - emissão Conhecimento pelo contribuinte com aplicativo fornecido pelo Fisco;</p>
        /// </summary>
        public int procEmi = 0;
        /// <summary>
        /// Versão do Processo de emissão do Conhecimento(última geração do aplicativo emissor do Conhecimento)
        /// </summary>
        public string verProc = "1.00";
        #endregion

        #region Globalizado
        /// <summary>
        /// <p>Indicador de operação com tomador não contribuinte do ICMS/Conhecimento Globalizado</p>
        /// <p>0- SITUACAO NORMAL;</p>
        /// <p>1- CONHECIMENTO GLOBALIZADO</p>
        /// </summary>
        public int indGlobalizado { get; set; }
        #endregion

        /// <summary>
        /// Código do Município de envio do Conhecimento (Origem da prestação)
        /// </summary>
        public int cMunEnv { get; set; }
        /// <summary>
        /// Nome do Município de envio do Conhecimento (Origem da prestação)
        /// </summary>
        public string xMunEnv { get; set; }
        /// <summary>
        /// Sigla da UF de envio do Conhecimento (Origem da prestação)
        /// </summary>
        public string UFEnv { get; set; }
        /// <summary>
        /// Modal do transporte do CTE.
        /// </summary>
        public TModalMD modal { get; set; }
        /// <summary>
        /// modal is written with a leading "0", so Rodoviário becomes "01" and MultiModal "06".
        /// </summary>
        public enum TModalMD
        {
            /// <summary>
            /// Rodoviário
            /// </summary>
            Rodoviário = 1,
            /// <summary>
            /// Aéreo
            /// </summary>
            Aéreo = 2,
            /// <summary>
            /// Aquaviário
            /// </summary>
            Aquaviário = 3,
            /// <summary>
            /// Ferroviário
            /// </summary>
            Ferroviário = 4,
            /// <summary>
            /// DutoViário
            /// </summary>
            DutoViário = 5,
            /// <summary>
            /// Multimodal
            /// </summary>
            MultiModal = 6
        }

        /// <summary>
        /// <p>Tipo do Serviço de Transporte do Conhecimento;</p>
        /// <p>Serviço Normal;</p>
        /// <p>Serviço Subcontratado;</p>
        /// <p>Serviço de Redespacho;</p>
        /// <p>Serviço de Redespacho Intermediário</p>
        /// </summary>
        public TtpServ tpServ { get; set; }
        /// <summary>
        /// The integer value goes straight into tpServ.
        /// </summary>
        public enum TtpServ
        {
            Normal = 0,
            Subcontratação = 1,
            Redespacho = 2,
            Redespacho_Intermediário = 3,
            /// <summary>
            /// Serviço Vinculado a Multimodal
            /// </summary>
            Serviço_Vinculado_Multimodal = 4
        }
        /// <summary>
        /// Código do Município do Início da Prestação:
        /// </summary>
        public int cMunIni { get; set; }
        /// <summary>
        /// Nome do Município do Início da Prestação
        /// </summary>
        public string xMunIni { get; set; }
        /// <summary>
        /// Sigla da UF do Início da Prestação
        /// </summary>
        public string UFIni { get; set; }
        /// <summary>
        /// Código do Município do Término da Prestação
        /// </summary>
        public int cMunFim { get; set; }
        /// <summary>
        /// Nome do Município do Término da Prestação
        /// </summary>
        public string xMunFim { get; set; }
        /// <summary>
        /// Sigla da UF do Término da Prestação
        /// </summary>
        public string UFFim { get; set; }
        /// <summary>
        /// <p>Tipo do Percurso do Serviço de Transporte</p>
        /// <p>Sim</p>
        /// <p>Não</p>
        /// </summary>
        public TRetira retira { get; set; }
        /// <summary>
        /// With no explicit values, Sim is 0 and Não is 1, and those are the numbers written into
        /// retira.
        /// </summary>
        public enum TRetira
        {
            Sim,
            Não
        }
        /// <summary>
        /// Informações Adicionais do Tipo do Percurso do Serviço de Transporte
        /// </summary>
        public string xDetRetira { get; set; }
        /// <summary>
        /// <p>Indicador do IE do tomador </p>
        /// <p>1 - Contribuinte ICMS</p>
        /// <p>2 - Contribuinte isento de Inscrição</p>
        /// <p>9 - Não Contribuinte</p>
        /// </summary>
        public TIndIEToma indIEToma { get; set; }
        /// <summary>
        /// ConstribuinteISENTO takes 2 by following ContribuinteICMS; NaoContribuinte is pinned to
        /// 9.
        /// </summary>
        public enum TIndIEToma
        {
            ContribuinteICMS = 1,
            ConstribuinteISENTO,
            NaoContribuinte = 9
        }

        #region Complementar

        /// <summary>
        /// Data e Hora da entrada em contingência (Formato UTC (AAAA-MM-DDTHH:MM:SSTZD))
        /// </summary>
        public DateTime? dhCont { get; set; }
        /// <summary>
        /// Justificativa da entrada em contingência
        /// </summary>
        public string xJust { get; set; }
        /// <summary>
        /// <p>Tomador do Serviço (Opção que se aplica ao tomador)</p>
        /// <p>0-Remetente;</p>
        /// <p>1-Expedidor;</p>
        /// <p>2-Recebedor;</p>
        /// <p>3-Destinatário;</p>
        /// </summary>
        public TTomador Toma3 { get; set; }
        /// <summary>
        /// Values 0 to 3 go into the toma element of toma3 in declaration order, so reordering
        /// members changes the output.
        /// </summary>
        public enum TTomador
        {
            Remetente,
            Expedidor,
            Recebedor,
            Destinatário
        }
        /// <summary>
        /// Esse campo deve ser informado caso o tomador do serviço seja outro (não rementente, destinatário, expedidor, recebedor).
        /// </summary>
        public Tomador Toma4 { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public DadosCTe()
        {
            // Identificação da CTe
            serie = 0;
            // serie and cDV are set again further down; the second assignment is the one that
            // holds.
            cDV = 0;

            cUF = 0;
            tpAmb = 1;

            mod = "57";
            cCT = String.Empty;
            CFOP = String.Empty;
            natOp = String.Empty;
            serie = 0;
            nCT = 0;
            // The default emission time is the local clock at construction, not the moment the XML
            // is generated.
            dhEmi = DateTime.Now;
            tpImp = TImp.Retrato;
            tpEmis = TEmis.Normal;
            cDV = 0;
            tpCTe = TCTe.Normal;
            procEmi = 0;
            verProc = "1.00";
            indGlobalizado = 0;
            cMunEnv = 0;
            xMunEnv = String.Empty;
            UFEnv = String.Empty;
            modal = TModalMD.Rodoviário;
            tpServ = TtpServ.Normal;
            cMunIni = 0;
            xMunIni = String.Empty;
            UFIni = String.Empty;
            cMunFim = 0;
            xMunFim = String.Empty;
            UFFim = String.Empty;
            retira = TRetira.Não;
            xDetRetira = String.Empty;
            indIEToma = TIndIEToma.NaoContribuinte;
            dhCont = null;
            xJust = String.Empty;
            Toma3 = DadosCTe.TTomador.Remetente;
            // Toma4 starts as an empty Tomador rather than null, so toma4 is only emitted once its
            // CNPJ is filled.
            Toma4 = new Tomador();
            // Versao is inherited from DocumentoXml; this constructor sets it to "1.04".
            Versao = "1.04";
        }
        #endregion

        #region Metodos
        /// <summary>
        /// <p>Gera a tag de Identificação do Conhecimento</p>
        /// <h1>CTe</h1>
        /// <h2>ide</h2>
        /// Identificação da CTe
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            // Values are concatenated without XML escaping, so text fields must not contain markup
            // characters.
            StringBuilder texto = new StringBuilder();
            texto.Append("<ide>");
            texto.Append("<cUF>" + this.cUF.ToString() + "</cUF>");
            texto.Append("<cCT>" + this.cCT + "</cCT>");
            texto.Append("<CFOP>" + this.CFOP + "</CFOP>");
            texto.Append("<natOp>" + System.Security.SecurityElement.Escape(this.natOp) + "</natOp>");
            texto.Append("<mod>" + mod + "</mod>");
            texto.Append("<serie>" + this.serie.ToString() + "</serie>");
            texto.Append("<nCT>" + this.nCT.ToString() + "</nCT>");
            texto.Append("<dhEmi>" + ConvertDataUTC(this.dhEmi) + "</dhEmi>");
            texto.Append("<tpImp>" + ((int)this.tpImp).ToString() + "</tpImp>");
            texto.Append("<tpEmis>" + ((int)this.tpEmis).ToString() + "</tpEmis>");
            texto.Append("<cDV>" + this.cDV.ToString() + "</cDV>");
            texto.Append("<tpAmb>" + this.tpAmb.ToString() + "</tpAmb>");
            texto.Append("<tpCTe>" + ((int)this.tpCTe).ToString() + "</tpCTe>");
            texto.Append("<procEmi>" + this.procEmi.ToString() + "</procEmi>");
            texto.Append("<verProc>" + this.verProc + "</verProc>");
            // indGlobalizado is emitted only when it equals 1; 0 or any other value omits the tag.
            if (indGlobalizado == 1)
                texto.Append($"<indGlobalizado>{indGlobalizado}</indGlobalizado>");
            texto.Append("<cMunEnv>" + this.cMunEnv.ToString() + "</cMunEnv>");
            // The municipality names are passed through AjustaTextos with a 60-character limit;
            // the UF and code fields are not.
            texto.Append("<xMunEnv>" + AjustaTextos(this.xMunEnv, 60) + "</xMunEnv>");
            texto.Append("<UFEnv>" + this.UFEnv.ToString() + "</UFEnv>");
            // Prefixing "0" gives the two-digit modal code, e.g. Aéreo (2) becomes "02".
            texto.Append("<modal>0" + ((int)this.modal).ToString() + "</modal>");
            texto.Append("<tpServ>" + ((int)this.tpServ).ToString() + "</tpServ>");
            texto.Append("<cMunIni>" + this.cMunIni.ToString() + "</cMunIni>");
            texto.Append("<xMunIni>" + AjustaTextos(this.xMunIni, 60) + "</xMunIni>");
            texto.Append("<UFIni>" + this.UFIni + "</UFIni>");
            texto.Append("<cMunFim>" + this.cMunFim.ToString() + "</cMunFim>");
            texto.Append("<xMunFim>" + AjustaTextos(this.xMunFim, 60) + "</xMunFim>");
            texto.Append("<UFFim>" + this.UFFim + "</UFFim>");
            texto.Append("<retira>" + ((int)this.retira).ToString() + "</retira>");
            // xDetRetira is optional and is left out when empty; a null value would throw here.
            if (this.xDetRetira.Length > 0)
                texto.Append("<xDetRetira>" + System.Security.SecurityElement.Escape(this.xDetRetira) + "</xDetRetira>");
            texto.Append("<indIEToma>" + ((int)this.indIEToma).ToString() + "</indIEToma>");
            // toma3 is written only when toma4 is not written below.
            if (Toma4 == null || Toma4.CNPJ.Length == 0)
                texto.Append("<toma3><toma>" + ((int)this.Toma3).ToString() + "</toma></toma3>");
            if (Toma4 != null)
            {
                // A Toma4 with an empty CNPJ is treated as absent.
                if (Toma4.CNPJ.Length > 0)
                    texto.Append("<toma4>" + Toma4.GeraXml() + "</toma4>");
            }
            // xJust is only written together with dhCont; a justification without a contingency
            // time is dropped.
            if (this.dhCont != null)
            {
                texto.Append("<dhCont>" + ConvertDataUTC(this.dhCont.Value) + "</dhCont>");
                if (this.xJust.Length > 0)
                    texto.Append("<xJust>" + System.Security.SecurityElement.Escape(this.xJust) + "</xJust>");
            }
            texto.Append("</ide>");
            return texto.ToString();
        }
        /// <summary>
        /// Ler dados do node XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // Missing elements are read as empty strings here and then pass through CInt, the
            // casts and the date conversion as they stand.
            cUF = LerElementoXml(node, "cUF").CInt();
            tpAmb = LerElementoXml(node, "tpAmb").CInt();
            cCT = LerElementoXml(node, "cCT");
            CFOP = LerElementoXml(node, "CFOP");
            natOp = LerElementoXml(node, "natOp");
            mod = LerElementoXml(node, "mod");
            serie = LerElementoXml(node, "serie").CInt();
            nCT = LerElementoXml(node, "nCT").CInt();
            dhEmi = ConvertStringToDate(LerElementoXml(node, "dhEmi"));
            tpImp = (TImp)LerElementoXml(node, "tpImp").CInt();
            tpEmis = (TEmis)LerElementoXml(node, "tpEmis").CInt();
            cDV = LerElementoXml(node, "cDV").CInt();
            tpAmb = LerElementoXml(node, "tpAmb").CInt();
            tpCTe = (TCTe)LerElementoXml(node, "tpCTe").CInt();
            procEmi = LerElementoXml(node, "procEmi").CInt();
            verProc = LerElementoXml(node, "verProc");
            // indGlobalizado is read unconditionally, so a document without the tag yields
            // whatever CInt returns for empty text.
            indGlobalizado = LerElementoXml(node, "indGlobalizado").CInt();
            // CInt parses the "0"-prefixed modal text written by GeraXml, e.g. "02" back to Aéreo.
            modal = (TModalMD)LerElementoXml(node, "modal").CInt();
            procEmi = LerElementoXml(node, "procEmi").CInt();
            verProc = LerElementoXml(node, "verProc");
            tpServ = (TtpServ)LerElementoXml(node, "tpServ").CInt();
            UFIni = LerElementoXml(node, "UFIni");
            UFFim = LerElementoXml(node, "UFFim");
            UFEnv = LerElementoXml(node, "UFEnv");
            cMunEnv = LerElementoXml(node, "cMunEnv").CInt();
            xMunEnv = LerElementoXml(node, "xMunEnv");
            cMunIni = LerElementoXml(node, "cMunIni").CInt();
            xMunIni = LerElementoXml(node, "xMunIni");
            cMunFim = LerElementoXml(node, "cMunFim").CInt();
            xMunFim = LerElementoXml(node, "xMunFim");
            retira = (TRetira)LerElementoXml(node, "retira").CInt();
            xDetRetira = LerElementoXml(node, "xDetRetira");
            indIEToma = (TIndIEToma)LerElementoXml(node, "indIEToma").CInt();

            // The contingency fields are reset first so a reused instance does not keep values
            // from a previous read.
            dhCont = null;
            xJust = string.Empty;
            // xJust is only taken when dhCont is present, mirroring GeraXml.
            if (LerElementoXml(node, "dhCont").Length > 0)
            {
                dhCont = ConvertStringToDate(LerElementoXml(node, "dhCont")); ;
                xJust = LerElementoXml(node, "xJust");
            }
            // When no toma3 group is present, the tomador defaults to Destinatário, unlike the
            // constructor's default of Remetente.
            Toma3 = TTomador.Destinatário;
            Toma4 = new Tomador();
            // Both the "toma3"/"toma03" and "toma4"/"toma04" spellings are accepted; if a name
            // repeats, the later element wins.
            foreach (XmlNode DocumentNode in node.ChildNodes)
            {
                // Grupo do tomador Tomador do Serviço (Opção que se aplica ao tomador)
                if (DocumentNode.Name == "toma03" || DocumentNode.Name == "toma3")
                {
                    Toma3 = (TTomador)LerElementoXml(DocumentNode, "toma").CInt();
                }
                if (DocumentNode.Name == "toma04" || DocumentNode.Name == "toma4")
                {
                    Toma4 = new Tomador();
                    Toma4.ReadXmlNode(DocumentNode);
                }
            }
        }
        #endregion
    }
}
