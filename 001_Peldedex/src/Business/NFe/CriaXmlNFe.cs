/*
 * Loads a stored invoice header with its product and installment rows from the database, fills an
 * NFE_Capa with emitter, recipient, carrier, model, environment and emission type, and hands it to
 * a versioned ObjVenda builder that produces the XML. The constructor runs LoadNFe at once, so an
 * instance is ready for GeraXML unless Mensagem reports a failure. Both steps report most failures
 * through Mensagem and a bool result rather than by throwing. GeraXML writes the generated XML,
 * access key and random code back into DadosVenda. The other public helpers compute an access key
 * with its check digit, format times and dates, and clean text before it goes into the XML.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using NFeDllv2.GerenciaNFe.Interface;

using NFe.Settings;

namespace Peldedex.Business.NFe {
    public class CriaXmlNFe {
        /// <summary>
        /// Code of the NFE_Capa row being handled; LoadNFe overwrites it with its argument before
        /// querying, even when no row is then found.
        /// </summary>
        public int CodigoNFe = 0;
        /// <summary>
        /// Builder created by GeraXML; it stays null until then and is reset by every LoadNFe that
        /// finds a header row, which is what ArquivoXml checks.
        /// </summary>
        private MileLor.ObjVenda objNfe = null;
        private UserDefinition User = null;
        private bool geraICMSUFDest = true;
        private string obsPartilha = string.Empty;

        /// <summary>
        /// The recipient starts as an empty client with code 0 so LoadNFe can set its Codigo before
        /// reloading it. The defaults set here (normal emission, production environment, offset
        /// "-03:00") hold unless LoadNFe replaces them.
        /// </summary>
        public CriaXmlNFe(int codigo) {
            User = ClassesApoio.Fn.GetUser();
            CodigoNFe = codigo;
            ConvertToUTF = false;
            DadosVenda = new NFeDllv2.GerenciaNFe.Interface.NFE_Capa();
            Emitente = User.GetEmpresa(User.Empresa);
            Destinatario = Cadastros.Endereco.CriaCliente(0, User);
            Mensagem = string.Empty;
            stCodigoNf = string.Empty;
            Status = GerenciaCapaNFe.status.Pendente;
            isNFCe = false;
            Versao = "4.00";            // Versão NFE
            GMT = "-03:00";
            tpEmis = global::NFe.Components.TipoEmissao.teNormal;
            tpAmb = global::NFe.Components.TipoAmbiente.taProducao;
            // LoadNFe runs last because it reads User, Destinatario and the defaults above; its
            // result is discarded, so callers must check Mensagem after construction.
            LoadNFe(CodigoNFe);
        }

        #region "Propriedades"

        public string Mensagem { get; private set; }
        public MileLor.ObjVenda NotaFiscal {
            get {
                return objNfe;
            }
        }
        public Cadastros.Empresa Emitente { get; private set; }
        public Cadastros.Cliente Destinatario { get; private set; }
        public Cadastros.Prestadores Transportador { get; private set; }
        public NFeDllv2.GerenciaNFe.Interface.NFE_Capa DadosVenda { get; private set; }
        public bool ConvertToUTF { get; private set; }
        public string stCodigoNf { get; private set; }
        public GerenciaCapaNFe.status Status { get; private set; }
        public bool isNFCe { get; private set; }
        public string Versao { get; private set; }
        public string GMT { get; private set; }
        public global::NFe.Components.TipoEmissao tpEmis {
            get;
            set;
        }
        public global::NFe.Components.TipoAmbiente tpAmb {
            get;
            set;
        }
        public string DoctstInfo {
            get;
            set;
        }
        /// <summary>
        /// Returns empty text both before GeraXML has built objNfe and when reading the path
        /// throws.
        /// </summary>
        public string ArquivoXml {
            get {
                try {
                    if (objNfe == null) return string.Empty;
                    return objNfe.XmlPath;
                } catch (Exception) {
                    return string.Empty;
                }
            }
        }

        #endregion "Propriedades"

        #region "Funções Publicas"

        public bool GeraXML() {
            return GeraXML(User.Config.Parametros.NFE_VERSAO);
        }

        /// <summary>
        /// Picks the builder by version text: "4.00" and "2.00" map to their own classes and any
        /// other value falls back to ObjVendaV30. Returns true only when Mensagem stays empty
        /// through builder creation and CreateXml. Requires LoadNFe to have filled DadosVenda and
        /// Emitente first.
        /// </summary>
        public bool GeraXML(string versao) {
            objNfe = null;
            Mensagem = string.Empty;
            if (versao == "4.00") objNfe = new MileLor.ObjVendaV40(DadosVenda);
            if (versao == "2.00") objNfe = new MileLor.ObjVendaV20(DadosVenda);
            if (objNfe == null) objNfe = new MileLor.ObjVendaV30(DadosVenda);
            if (objNfe == null)
                Mensagem = "Não Foi Possível Criar o Objeto de Geração do Xml!";
            else if (objNfe.m_Error.Length > 0)
                Mensagem = objNfe.m_Error;
            if (string.IsNullOrEmpty(Mensagem)) {
                // Series, code, status, stored XML and nature description are copied into the
                // builder before any file is built.
                objNfe.nrSerieNF = DadosVenda.Serie.ToString();
                objNfe.stCodigoNf = DadosVenda.stCodigoNf;
                // When the stored header has no random code yet, the builder creates one; it is
                // copied back to DadosVenda after a successful CreateXml, so a later run reuses
                // it.
                if (string.IsNullOrEmpty(objNfe.stCodigoNf)) objNfe.stCodigoNf = objNfe.CriaCodigoNf();
                objNfe.stStatus = (int)Status;
                objNfe.stXml = DadosVenda.stXml;
                objNfe.DescNatOperacao = DadosVenda.DescNatOperacao;
                string pasta = NFeAux.GetFolders(Emitente.Codigo).PastaSchemas;
                // The builder's schema file name is made into a path by prefixing the emitter's
                // schema folder.
                objNfe.xsdFile = pasta + "\\" + objNfe.xsdFile;
                
                // Output goes to the temp folder as F + current yyyyMMdd + _ + code + _ + invoice
                // number + .xml, so regenerating the same invoice on the same day targets the same
                // file name.
                objNfe.SetXmlFile(ClassesApoio.Fn.TempDir + "\\F" + DateTime.Now.ToString("yyyyMMdd") + "_" + objNfe.stCodigoNf + "_" + DadosVenda.NroNfe + ".xml");

                if (!objNfe.CreateXml()) {
                    Mensagem = objNfe.m_Error;
                    // Falls back to a fixed message when the builder failed without error text, so
                    // a false result always carries a reason.
                    Mensagem = Mensagem.Length == 0 ? "Não Foi Possível Gerar o XML!" : Mensagem;
                } else {
                    // The generated XML, access key and code go back into DadosVenda.
                    DadosVenda.stXml = objNfe.GetXml();
                    DadosVenda.stChave = objNfe.stChave;
                    DadosVenda.stCodigoNf = objNfe.stCodigoNf;
                }
            }

            if (string.IsNullOrEmpty(Mensagem)) return true;
            else return false;
        }

        /// <summary>
        /// Loads the header by NFE_Capa.codigo and the product and installment rows by the same
        /// number. Returns false with Mensagem set when emitter or recipient loading fails, a
        /// setter fails or anything throws; a missing header returns false with Mensagem left
        /// empty.
        /// </summary>
        public bool LoadNFe(int NroNotaFiscal) {
            CodigoNFe = NroNotaFiscal;
            Mensagem = string.Empty;
            // The configured offset replaces the current GMT only when it is not empty.
            if (!string.IsNullOrEmpty(User.Config.Parametros.GMT)) GMT = User.Config.Parametros.GMT;
            try {
                DataTable t = ClassesApoio.Fn.ExecuteDataTable("SELECT NFE_Capa.* FROM NFE_Capa WHERE (codigo = " + CodigoNFe + ")");
                if (t.Rows.Count == 0) return false;
                objNfe = null;
                DataRow r = t.Rows[0];
                DataTable dp = ClassesApoio.Fn.ExecuteDataTable("SELECT NFE_Produtos.* FROM NFE_Produtos WHERE (nrNotaFiscal = " + NroNotaFiscal + ")");
                // Installments come ordered by due date, so they reach DadosVenda in that order.
                DataTable dd = ClassesApoio.Fn.ExecuteDataTable("SELECT NFE_Duplicatas.* FROM NFE_Duplicatas WHERE (idVenda = " + NroNotaFiscal + ") order by dtVencimento ");
                string NatOperacao = ClassesApoio.Fn.GetString(r, "stCfop");
                Emitente = User.GetEmpresa(ClassesApoio.Fn.GetInt(r, "idEmitente"));
                if (!Emitente.Success) {
                    Mensagem = Emitente.GetError;
                    return false;
                }
                //optante pelo simples
                int simples = 0;
                // Simples Nacional status is decided from the first product row only; with no
                // product rows it stays 0, not optant. First path: that row's tributação code plus
                // the header's operation, mapped through cad_TiposOperacoes.codOpEstoque, locate a
                // Produto_Tributacao row.
                if (dp.Rows.Count > 0) {
                    int tributacao = ClassesApoio.Fn.CInt(dp.Rows[0]["CodigoTributacao"]);
                    int Operacao = ClassesApoio.Fn.CInt(ClassesApoio.Fn.GetData("SELECT nrTipoOperacao FROM NFE_Capa WHERE Codigo = " + NroNotaFiscal, "nrTipoOperacao", true));
                    Operacao = ClassesApoio.Fn.CInt(ClassesApoio.Fn.GetData("SELECT codOpEstoque FROM cad_TiposOperacoes WHERE idTipoOperacao = " + Operacao, "codOpEstoque", true));
                    tributacao = ClassesApoio.Fn.CInt(ClassesApoio.Fn.GetData("SELECT Codigo FROM Produto_Tributacao WHERE CodigoProduto = " + tributacao + " AND Operacao = " + Operacao, "Codigo", true));
                    if (tributacao != 0) {
                        string Tmpsimples = ClassesApoio.Fn.GetData("SELECT OptanteSimpesNacional FROM Produto_Tributacao WHERE Codigo = " + tributacao, "OptanteSimpesNacional", false);
                        // An empty per-product flag falls back to the emitter's own flag;
                        // otherwise any non-zero value counts as optant.
                        if (Tmpsimples.Length == 0) simples = Emitente.OptanteSimpesNacional ? 1 : 0;
                        else simples = ClassesApoio.Fn.CInt(Tmpsimples);
                    } else {
                        // Fallback when no tributação row matched: the product's CFOP is mapped to
                        // an operation type and then to its stock operation, and the product's
                        // tributação code is read from Produto, before the same flag lookup.
                        simples = ClassesApoio.Fn.CInt(dp.Rows[0]["nrCfop"]);
                        simples = ClassesApoio.Fn.CInt(ClassesApoio.Fn.GetData("SELECT idTipoOperacao FROM cad_NaturezasOperacoes WHERE idCfop = " + simples, "idTipoOperacao", true));
                        simples = ClassesApoio.Fn.CInt(ClassesApoio.Fn.GetData("SELECT codOpEstoque FROM cad_TiposOperacoes WHERE idTipoOperacao = " + simples, "codOpEstoque", true));
                        int codPrd = ClassesApoio.Fn.CInt(dp.Rows[0]["nrCodigoProduto"]);
                        codPrd = ClassesApoio.Fn.CInt(ClassesApoio.Fn.GetData("SELECT CodigoTributacao FROM Produto WHERE Codigo = " + codPrd, "", true));
                        string Tmpsimples = ClassesApoio.Fn.GetData("SELECT OptanteSimpesNacional FROM Produto_Tributacao WHERE CodigoProduto = " + codPrd + " AND Operacao = " + simples, "OptanteSimpesNacional", false);
                        if (Tmpsimples.Length == 0) simples = Emitente.OptanteSimpesNacional ? 1 : 0;
                        else simples = ClassesApoio.Fn.CInt(Tmpsimples);
                    }
                }

                // FillDados must run before SetDadosEmitente, which replaces DadosVenda.Emitente;
                // nrNFe and the Simples flags are set afterwards so they survive that replacement.
                DadosVenda = new NFE_Capa();
                DadosVenda.FillDados(r);
                DadosVenda.FillDadosProduto(dp);
                DadosVenda.FillDadosDuplicatas(dd);
                if (!SetDadosEmitente()) return false;
                DadosVenda.Emitente.nrNFe = ClassesApoio.Fn.GetString(r, "NroNfe");
                DadosVenda.Serie = Emitente.SerieNfe.ToString();
                // For an emitter whose UF is "MT" (any case) ConvertToUTF is switched on; nothing
                // here switches it off, so it stays true for later loads on the same instance.
                if (Emitente.UF.ToUpper().Equals("MT")) ConvertToUTF = true;
                DadosVenda.autXML = User.Config.Parametros.NFE_AUT_XML;
                stCodigoNf = ClassesApoio.Fn.GetString(r, "stCodigoNf");
                Status = (GerenciaCapaNFe.status)ClassesApoio.Fn.GetInt(r, "stStatus");
                DadosVenda.stXml = ClassesApoio.Fn.GetString(r, "stXml");
                DadosVenda.stChave = ClassesApoio.Fn.GetString(r, "stChave");
                DadosVenda.stCodigoNf = ClassesApoio.Fn.GetString(r, "stCodigoNf");
                DadosVenda.GMT = GMT;
                // Only model 65 becomes NFCe; GetModeloNfe maps everything else to 55.
                if (GetModeloNfe(r) == 65) DadosVenda.Modelo = NFE_Capa.TiposModelo.NFCe;
                else DadosVenda.Modelo = NFE_Capa.TiposModelo.NFe;
                DadosVenda.DescNatOperacao = DescNatOperacao(NatOperacao, NroNotaFiscal);
                // The description is cut to 60 characters, then trimmed and cut again to 60 by
                // AjustaTextos.
                DadosVenda.DescNatOperacao = AjustaTextos(ClassesApoio.Fn.Left(DadosVenda.DescNatOperacao, 60), 60);
                // Overrides the emitter flag copied by SetDadosEmitente with the per-product
                // result computed above.
                DadosVenda.Emitente.flSimplesNacional = (simples == 0 ? false : true);
                DadosVenda.Emitente.flSimplesNacionalExcesso = false;

                // The supplier code takes precedence; the client code is used only when the
                // supplier code is 0.
                Destinatario.Codigo = ClassesApoio.Fn.GetInt(r, "idFornecedor");
                if (Destinatario.Codigo == 0) Destinatario.Codigo = ClassesApoio.Fn.GetInt(r, "idCliente");
                if (Destinatario.Codigo == 0) {
                    Mensagem = "Necessário Informar o Código do Destinatário!";
                    return false;
                }
                // The recipient object is replaced by a fresh load of that code.
                Destinatario = Cadastros.Endereco.CriaCliente(Destinatario.Codigo, User.ConexaoDB);
                if (!Destinatario.Success) {
                    Mensagem = Destinatario.GetError;
                    return false;
                }
                if (!SetDadosDestinatario()) return false;
                int codEnderecoDest = ClassesApoio.Fn.GetInt(r, "CodEnderecoDest");
                // A delivery address on the header overrides the recipient's registered address
                // fields.
                if (codEnderecoDest != 0) SetEnderecoDestinatario(codEnderecoDest);

                if (ClassesApoio.Fn.GetInt(r, "idTransportadora") != 0) {
                    if (!SetDadosTransportador(ClassesApoio.Fn.GetInt(r, "idTransportadora"))) return false;
                }

                #region "Tipo de Emissao"

                // tpEmis only moves to SCAN here; otherwise it keeps its current value, teNormal
                // from the constructor or whatever a caller set.
                if (User.Config.Parametros.UNID_FEDERATIVA.ToUpper() == "SCAN") {
                    tpEmis = global::NFe.Components.TipoEmissao.teSCAN;
                }

                // Only AMBIENTE 1 selects production; any other value selects homologation.
                if (User.Config.Parametros.AMBIENTE == 1) tpAmb = global::NFe.Components.TipoAmbiente.taProducao;
                else tpAmb = global::NFe.Components.TipoAmbiente.taHomologacao;

                #endregion "Tipo de Emissao"
                DadosVenda.tpEmis = (int)tpEmis;
                DadosVenda.nrAmbiente = (int)tpAmb;
                DoctstInfo = DadosVenda.stInfo;
                return true;
            } catch (Exception ex) {
                Mensagem = ex.Message;
                return false;
            }
        }

        #endregion "Funções Publicas"

        #region "Funções Privadas"

        /// <summary>
        /// Copies the registered company into a new DadosEmitente, stripping punctuation from CNPJ,
        /// CEP, IE and IM and cutting name and address fields to 60 characters. Any exception
        /// becomes Mensagem and false.
        /// </summary>
        private bool SetDadosEmitente() {
            try {
                DadosVenda.Emitente = new DadosEmitente();
                DadosVenda.Emitente.nrMunicipio = Emitente.codCidade.ToString();
                DadosVenda.Emitente.stCnpj = RemoveCaracteres(Emitente.cpfCnpj);
                DadosVenda.Emitente.stRazaoSocial = AjustaTextos(Emitente.RazaoSocial, 60);
                DadosVenda.Emitente.stNomeFantasia = AjustaTextos(Emitente.NomeFantasia, 60);
                DadosVenda.Emitente.stEndereco = AjustaTextos(Emitente.Rua, 60);
                DadosVenda.Emitente.nrEndereco = Emitente.Numero;
                DadosVenda.Emitente.stComplemento = AjustaTextos(Emitente.Compl, 60);
                DadosVenda.Emitente.stBairro = AjustaTextos(Emitente.Bairro, 60);
                DadosVenda.Emitente.stCidade = AjustaTextos(Emitente.Cidade, 60);
                DadosVenda.Emitente.stEstado = Emitente.UF;
                DadosVenda.Emitente.stCep = RemoveCaracteres(Emitente.CEP);
                DadosVenda.Emitente.nrPais = Emitente.codPais;
                DadosVenda.Emitente.stPais = Emitente.pais;
                DadosVenda.Emitente.stIe = RemoveCaracteres(Emitente.inscRG);
                DadosVenda.Emitente.stIm = RemoveCaracteres(Emitente.InscricaoMunicipal);
                DadosVenda.Emitente.stCnaeFiscal = Emitente.CnaeFiscal;
                DadosVenda.Emitente.nrUF = Emitente.codUF.ToString();
                // getTelefone also drops one leading zero after cleaning.
                DadosVenda.Emitente.Telefone = getTelefone(Emitente.telefone1);

                DadosVenda.Emitente.flSimplesNacional = Emitente.OptanteSimpesNacional;
                DadosVenda.Emitente.flSimplesNacionalExcesso = false;
                return true;
            } catch (Exception ex) {
                Mensagem = ex.Message;
                return false;
            }
        }
        
        /// <summary>
        /// Builds a new DadosDestinatario from the loaded client with the same cleaning rules as
        /// the emitter, then fills defaults for a missing number, country, municipality and state.
        /// </summary>
        private bool SetDadosDestinatario() {
            try {
                DadosVenda.Destinatario = new DadosDestinatario();
                DadosVenda.Destinatario.nrEndereco = Destinatario.Numero;
                if (DadosVenda.Destinatario.nrEndereco.Length == 0) DadosVenda.Destinatario.nrEndereco = "S/N";
                DadosVenda.Destinatario.nrMunicipio = Destinatario.codCidade.ToString();
                DadosVenda.Destinatario.nrPais = Destinatario.codPais;
                DadosVenda.Destinatario.stBairro = AjustaTextos(Destinatario.Bairro, 60);
                DadosVenda.Destinatario.stCep = RemoveCaracteres(Destinatario.CEP);
                DadosVenda.Destinatario.stCidade = AjustaTextos(Destinatario.Cidade, 60);
                DadosVenda.Destinatario.stCnpj = RemoveCaracteres(Destinatario.cpfCnpj);
                DadosVenda.Destinatario.stComplemento = AjustaTextos(Destinatario.Compl, 60);
                DadosVenda.Destinatario.stEndereco = AjustaTextos(Destinatario.Rua, 60);
                DadosVenda.Destinatario.stEstado = Destinatario.UF;
                DadosVenda.Destinatario.stIe = RemoveCaracteres(Destinatario.inscRG);
                DadosVenda.Destinatario.stPais = Destinatario.pais;
                DadosVenda.Destinatario.stRazaoSocial = AjustaTextos(Destinatario.Nome, 60);
                // Razão social wins over Nome whenever it is not empty.
                if (Destinatario.RazaoSocial.Length > 0) DadosVenda.Destinatario.stRazaoSocial = AjustaTextos(Destinatario.RazaoSocial, 60);
                // The phone keeps only its last 10 characters after cleaning: "(011) 3333-4444"
                // cleans to "01133334444" and becomes "1133334444".
                DadosVenda.Destinatario.stTelefone = ClassesApoio.Fn.Right(RemoveCaracteres(Destinatario.telefone1), 10).ToString();
                DadosVenda.Destinatario.indIEDest = Destinatario.indIEDest;

                // Codes 0 and -5 mark the invoice as having no identified recipient.
                DadosVenda.Destinatario.PossuiDestinatario = (Destinatario.Codigo == 0 || Destinatario.Codigo == -5) ? false : true;

                if (DadosVenda.Destinatario.nrPais == 0) DadosVenda.Destinatario.nrPais = 1058;
                if (DadosVenda.Destinatario.nrMunicipio == null) DadosVenda.Destinatario.nrMunicipio = "0";
                if (DadosVenda.Destinatario.stEstado == null) DadosVenda.Destinatario.stEstado = string.Empty;
                return true;
            } catch (Exception ex) {
                Mensagem = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Re-reads the address code from Empresa_Enderecos, so an id with no matching row leaves
        /// the registered address untouched. Otherwise the number, city, country, district, CEP,
        /// complement, street and state are replaced, while the phone is replaced only when it is
        /// empty.
        /// </summary>
        private bool SetEnderecoDestinatario(int CodEnderecoDest) {
            try {
                if (CodEnderecoDest != 0) CodEnderecoDest = ClassesApoio.Fn.CInt(ClassesApoio.Fn.GetData("SELECT Codigo FROM Empresa_Enderecos WHERE Codigo = " + CodEnderecoDest, "Codigo", true));
                if (CodEnderecoDest != 0) {
                    Cadastros.Empresa_Enderecos endereco = new Cadastros.Empresa_Enderecos(Destinatario);
                    endereco.Load(CodEnderecoDest);
                    // A number that Fn.RemoveChar reduces to empty is written as "S/N"; otherwise
                    // the raw number is kept.
                    DadosVenda.Destinatario.nrEndereco = ClassesApoio.Fn.RemoveChar(endereco.Numero, true) == string.Empty ? "S/N" : endereco.Numero;
                    DadosVenda.Destinatario.nrMunicipio = endereco.codCidade.ToString();
                    DadosVenda.Destinatario.nrPais = endereco.codPais;
                    DadosVenda.Destinatario.stBairro = AjustaTextos(endereco.Bairro, 60);
                    DadosVenda.Destinatario.stCep = RemoveCaracteres(endereco.CEP);
                    DadosVenda.Destinatario.stCidade = AjustaTextos(endereco.Cidade, 60);
                    DadosVenda.Destinatario.stComplemento = AjustaTextos(endereco.Compl, 60);
                    DadosVenda.Destinatario.stEndereco = AjustaTextos(endereco.Rua, 60);
                    DadosVenda.Destinatario.stEstado = endereco.UF;
                    DadosVenda.Destinatario.stPais = endereco.pais;
                    if (DadosVenda.Destinatario.stTelefone.Length == 0) DadosVenda.Destinatario.stTelefone = ClassesApoio.Fn.Right(RemoveCaracteres(endereco.telefone1), 10).ToString();
                }
                return true;
            } catch (Exception ex) {
                Mensagem = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes into the existing DadosVenda.Transportador, so it depends on LoadNFe having built
        /// DadosVenda first. It returns true whenever it does not throw, and exceptions reach
        /// LoadNFe's catch.
        /// </summary>
        private bool SetDadosTransportador(int codTransp) {
            if (codTransp != 0) {
                Transportador = Cadastros.Endereco.CriaPessoa<Cadastros.Prestadores>(codTransp, User);
                DadosVenda.Transportador.stCidade = AjustaTextos(Transportador.Cidade, 60);
                DadosVenda.Transportador.stCnpj = RemoveCaracteres(Transportador.cpfCnpj);
                DadosVenda.Transportador.stEndereco = AjustaTextos(Transportador.EnderecoCompleto, 60);
                DadosVenda.Transportador.stEstado = Transportador.UF;
                DadosVenda.Transportador.stIe = RemoveCaracteres(Transportador.inscRG);
                DadosVenda.Transportador.stRazaoSocial = AjustaTextos(Transportador.Nome, 60);
            }
            return true;
        }

        /// <summary>
        /// Concatenates UF (2 digits), emission yyMM, emitter CNPJ, model (2), series (3), invoice
        /// number (9) and emission type (1), appends an 8-digit random code and then the check
        /// digit from GeraDigito. As a side effect the random code is stored in stCodigoNf.
        /// </summary>
        public string GerarChave() {
            string Estado = Convert.ToInt32(DadosVenda.Emitente.nrUF).ToString("00");
            string Emissao = Convert.ToDateTime(ValorLinha(DadosVenda.dtEmissao)).ToString("yyMM");
            string Modelo = DadosVenda.nrModeloNF.ToString("00");
            string Serie = Convert.ToInt32(DadosVenda.Serie).ToString("000");
            string NumeroNF = Convert.ToInt32(DadosVenda.NroNfe).ToString("000000000");
            string TipoEmissao = ((int)tpEmis).ToString();
            
            string Str = Estado + Emissao + DadosVenda.Emitente.stCnpj + Modelo + Serie + NumeroNF + TipoEmissao;

            byte[] bytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            // Four random bytes form a UInt32 reduced to 0..999999999 and padded to 9 digits; the
            // next line keeps the last 8, so 3000000123 gives "000000123" and then "00000123".
            stCodigoNf = (BitConverter.ToUInt32(bytes, 0) % 1000000000).ToString("000000000");
            stCodigoNf = ClassesApoio.Fn.Right("00000000" + stCodigoNf, 8);
            string Chave = Str + stCodigoNf;

            return GeraDigito(Chave);
        }

        /// <summary>
        /// Modulo-11 check digit: weights 2 to 9 are applied from the rightmost digit, restarting
        /// at 2 after 9. Example "123": 3*2 + 2*3 + 1*4 = 16, 16 % 11 = 5, digit 11 - 5 = 6, result
        /// "1236". Remainders 0 and 1 give digit 0. Any non-digit character makes Convert.ToInt32
        /// throw.
        /// </summary>
        public string GeraDigito(string args) {
            int cont = 2;
            int total = 0;
            
            for (int i = args.Length; i > 0; i--) {
                total += Convert.ToInt32(args.Substring(i - 1, 1)) * cont;
                cont += 1;
                if (cont > 9) {
                    cont = 2;
                }
            }

            total %= 11;
            if (total == 0 || total == 1) {
                total = 0;
            } else {
                total = 11 - total;
            }

            return args + total.ToString();
        }

        /// <summary>
        /// Minutes from now until data, positive for future times and truncated toward zero, so
        /// 90.7 minutes ahead gives 90.
        /// </summary>
        public int DifMinutos(DateTime data) {
            try {
                int diferenca = (int)data.Subtract(System.DateTime.Now).TotalMinutes;
                return diferenca;
            } catch (Exception) {
                return 0;
            }
        }

        /// <summary>
        /// DBNull and null both become empty text; any other value goes through ToString and then
        /// AlteraParser.
        /// </summary>
        public string ValorLinha(object _TmpRow) {
            string Result = string.Empty;
            if (DBNull.Value.Equals(_TmpRow)) _TmpRow = null;
            if (_TmpRow == null) Result = string.Empty;
            else Result = _TmpRow.ToString();

            if (Result == string.Empty)
                return Result;
            else
                return AlteraParser(Result);
        }
        
        /// <summary>
        /// Drops one leading and one trailing space, removes double quotes and escapes &amp;, &lt;,
        /// &gt; and ' as XML entities, with &amp; first so entities added afterwards are not
        /// escaped again: A &amp; 'B' becomes A &amp;amp; &amp;#39;B&amp;#39;.
        /// </summary>
        private string AlteraParser(string Texto) {
            if (Texto.Length == 0) return Texto;
            else {
                if (ClassesApoio.Fn.Right(Texto, 1) == " ") Texto = ClassesApoio.Fn.Left(Texto, Texto.Length - 1);
                if (ClassesApoio.Fn.Left(Texto, 1) == " ") Texto = ClassesApoio.Fn.Right(Texto, Texto.Length - 1);
                Texto = Texto.Replace("<", "<").Replace(">", ">");
                Texto = Texto.Replace("&", "&").Replace("'", "'");
                Texto = Texto.Replace("\"", "");
                Texto = Texto.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&#39;");
                return Texto.Trim();
            }
        }

        /// <summary>
        /// The row's nrModeloNF decides: 0 becomes 55, and anything other than 65 becomes 55. The
        /// emitter's ModeloNfe is returned only when reading that column throws.
        /// </summary>
        public int GetModeloNfe(DataRow r) {
            int nrmodeloNf = 55;
            if (Emitente != null) nrmodeloNf = Emitente.ModeloNfe;
            try {
                nrmodeloNf = ClassesApoio.Fn.CInt(r["nrModeloNF"]);
                nrmodeloNf = nrmodeloNf == 0 ? 55 : nrmodeloNf;
                nrmodeloNf = nrmodeloNf == 65 ? 65 : 55;
            } catch (Exception) { }
            return nrmodeloNf;
        }

        /// <summary>
        /// Strips "h" and "m" before parsing, so "12:30h" parses as 12 hours 30 minutes; unparsable
        /// text gives a zero TimeSpan.
        /// </summary>
        public TimeSpan CTime(string texto) {
            TimeSpan retorno = new TimeSpan();
            try {
                TimeSpan.TryParse(texto.Replace("m", "").Replace("h", ""), out retorno);
            } catch (Exception) {
            }
            return retorno;
        }

        /// <summary>
        /// Writes the local date and time with the current GMT text appended, ending like
        /// T14:05:09-03:00; the time itself is not converted.
        /// </summary>
        public string ConvertDataUTC(DateTime data) {
            return data.ToString("yyyy-MM-dd") + "T" + data.ToString("HH:mm:ss") + GMT;
        }

        /// <summary>
        /// Both numbers use N2 formatting, so the decimal and group separators follow the current
        /// culture.
        /// </summary>
        public string GetMsgTributos(decimal valor, decimal perc) {
            return "Val Aprox dos Tributos R$ " + valor.ToString("N2") + " (" + perc.ToString("N2") + "%) Fonte: IBPT";
        }

        /// <summary>
        /// Strips spaces, keeps the part before the first "/", keeps only digits and looks up the
        /// description by CFOP: "5.102 / 6.102" queries idCfop 5102. Empty input returns empty
        /// without a query.
        /// </summary>
        public string DescNatOperacao(string NatOperacao, int NroNota) {
            if (NatOperacao == string.Empty) {return string.Empty; } else {
                string result = null;
                NatOperacao = NatOperacao.Replace(" ", "");
                if (NatOperacao.Contains("/")) {
                    string[] arrTmp = ClassesApoio.Fn.Split(NatOperacao, "/");
                    NatOperacao = arrTmp[0];
                }
                NatOperacao = new string(Array.FindAll(NatOperacao.ToCharArray(), char.IsDigit));
                result = ClassesApoio.Fn.GetData("SELECT stNaturezaOperacao FROM cad_NaturezasOperacoes WHERE (idCfop = " + NatOperacao + ")", "stNaturezaOperacao", false);
                return result;
            }
        }

        /// <summary>
        /// Removes punctuation and spaces, then drops one leading zero: "(011) 3333" becomes
        /// "113333".
        /// </summary>
        public string getTelefone(string telefone) {
            telefone = RemoveCaracteres(telefone);
            telefone = ClassesApoio.Fn.Left(telefone, 1) == "0" ? ClassesApoio.Fn.Right(telefone, telefone.Length - 1) : telefone;                        
            return telefone;
        }

        /// <summary>
        /// Removes . - / \ , ( ) _ and spaces, so a formatted CPF, CNPJ, IE or CEP keeps only its
        /// remaining characters.
        /// </summary>
        private string RemoveCaracteres(string Texto) {
            // Pegar so os valores do CPF e CNPJ e Inscricao Estadual;
            Texto = Texto.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Replace(",", "");
            Texto = Texto.Replace("(", "").Replace(")", "").Replace("_", "");
            Texto = Texto.Replace(" ", "");
            return Texto.Trim();
        }

        /// <summary>
        /// Trims, then cuts to the given length: a 70-character name keeps its first 60.
        /// </summary>
        private string AjustaTextos(string Texto, int Lenght) {
            Texto = Texto.Trim();
            if (ClassesApoio.Fn.Right(Texto, 1) == " ") {
                Texto = ClassesApoio.Fn.Left(Texto, Texto.Length - 1);
            }
            if (ClassesApoio.Fn.Left(Texto, 1) == " ") {
                Texto = ClassesApoio.Fn.Right(Texto, Texto.Length - 1);
            }
            Texto = ClassesApoio.Fn.Left(Texto, Lenght);
            return Texto;
        }

        #endregion "Funções Privadas"
        
    }
}
