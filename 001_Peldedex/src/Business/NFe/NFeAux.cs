/*
 * Wraps a single nfecsharp instance that is configured for one issuing company and forwards
 * electronic invoice operations to it: service status, signing, validation, queries, batch
 * sending, distribution files and events. Every constructor chooses the company and sets the
 * application type, using Ecosteinfce when the model is 65 and Nenhum otherwise, and then calls
 * CriaClasseNFe. CriaClasseNFe reads XMLConfig, fills its gaps from the user's parameters, builds
 * the settings and loads the company certificate. Most operations catch exceptions and return text
 * beginning with "Erro: ", so callers must inspect the returned string. The logo helpers resolve
 * or create the file logo{code}.jpg under NFe, and DadosChaveAcesso splits a 44-character access
 * key into its fields.
 */
using Peldedex.ClassesApoio;
using Peldedex.Business.Cadastros;
using static Peldedex.Servicos.ObterXmlNFe;
using NFe.ConvertTxt;
using NFe.Components;
using NFe.Service;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using MileLor;
using System.Xml;
using Peldedex.Properties;
using System.Runtime.InteropServices;
using Peldedex.Certificado;

namespace Peldedex.Business.NFe
{
    using Empresa = Peldedex.Business.Cadastros.Empresa;
    /// <summary>
    /// Holds the engine together with the company it was built for; the certificate and settings
    /// members reach the engine through Settings, which reads NFe.Emp.
    /// </summary>
    public class NFeAux
    {
        /// <summary>
        /// Reassigned by CriaClasseNFe and again by every successful
        /// SetCertificado(CertificadoInfo), so callers should read it through this property rather
        /// than keep an earlier instance.
        /// </summary>
        public nfecsharp NFe { get; private set; }
        public global::NFe.Components.TipoAplicativo TipoAplicacao { get; private set; }
        public global::NFe.Components.TipoProtocolo TipoProtocolo { get; private set; }
        private Empresa filial = null;
        /// <summary>
        /// Set only by the parameterless SetCertificado when it returns false; nothing in this
        /// class resets it after a later success.
        /// </summary>
        public string Erro = string.Empty;
        /// <summary>
        /// The company chosen at construction; GetUnidadeFederativa and SetLogoNFe() fall back to
        /// defaults when it is null.
        /// </summary>
        public Empresa Emitente { get { return filial; } }

        #region UF-CST

        /// <summary>
        /// Builds a new list on every access. Id "0" means "use the issuer's own state"; the other
        /// ids are the alternative authorizer codes that GetUnidadeFederativa translates into
        /// names.
        /// </summary>
        public static List<DropValue> UnidadesFederativas
        {
            get
            {
                List<DropValue> unidades = new List<DropValue>();
                unidades.Add(new DropValue("UF do Estado", "0"));
                unidades.Add(new DropValue("SVAN", "70"));
                unidades.Add(new DropValue("SVC-RS", "72"));
                unidades.Add(new DropValue("SVC-AN", "73"));
                unidades.Add(new DropValue("EPEC", "74"));
                return unidades;
            }
        }

        /// <summary>
        /// Translates a code into the UnidadeFederativa name. For example, 73 gives "SVC-AN", while
        /// 0 or a code not in the list, such as 35, gives Emitente.UF, or an empty string when
        /// there is no issuer.
        /// </summary>
        public string GetUnidadeFederativa(int codigo)
        {
            try
            {
                // Code 0 is handled before the list search so that the "UF do Estado" label is
                // never returned as a state.
                if (codigo == 0)
                    return Emitente == null ? string.Empty : Emitente.UF;

                string retorno = string.Empty;
                foreach (DropValue item in UnidadesFederativas)
                {
                    if (item.getId.Equals(codigo.ToString()))
                    {
                        retorno = item.getName;
                        break;
                    }
                }

                // An unmatched code leaves retorno empty, so the result falls back to the issuer's
                // state as in the code-0 case.
                if (retorno.Length == 0)
                    retorno = Emitente == null ? string.Empty : Emitente.UF;

                return retorno;
            }
            catch (Exception)
            {
                return Emitente == null ? string.Empty : Emitente.UF;
            }
        }


        /// <summary>
        /// Returns the engine's live settings. If reading NFe.Emp throws, for example while NFe is
        /// still null during the first CriaClasseNFe, it returns a freshly built default object
        /// instead.
        /// </summary>
        public global::NFe.Settings.Empresa Settings
        {
            get
            {
                try
                {
                    return NFe.Emp;
                }
                catch (Exception ex)
                {
                    // The fallback is built from user parameters and from the folders of the
                    // user's current company (Fn.User.Empresa), not from filial, and it is new on
                    // every call, so values assigned to it are not kept.
                    global::NFe.Settings.Empresa e = new global::NFe.Settings.Empresa(Fn.DiretorioAplicacao, Fn.User.Config.Parametros.NFE_VERSAO, Fn.User.Config.Parametros.AMBIENTE, TipoAplicacao, TipoProtocolo);
                    e.Pastas = GetFolders(Fn.User.Empresa);
                    return e;
                }
            }
        }

        #endregion

        /// <summary>
        /// Uses the given company and always configures for the NFe model, because TipoAplicacao
        /// stays Nenhum.
        /// </summary>
        public NFeAux(Empresa Filial)
        {
            filial = Filial;
            TipoAplicacao = TipoAplicativo.Nenhum;
            CriaClasseNFe(Filial, TipoAplicacao);
        }

        /// <summary>
        /// Uses the first company in the user's list.
        /// </summary>
        public NFeAux()
        {
            filial = Fn.User.Empresas[0];
            TipoAplicacao = TipoAplicativo.Nenhum;
            CriaClasseNFe(filial, TipoAplicacao);
        }

        public NFeAux(Empresa Filial, bool isNFCe)
        {
            filial = Filial;
            TipoAplicacao = TipoAplicativo.Nenhum;

            if (isNFCe)
                TipoAplicacao = TipoAplicativo.Ecosteinfce;

            CriaClasseNFe(Filial, TipoAplicacao);
        }

        /// <summary>
        /// Resolves the company from its code through Fn.User.GetEmpresa.
        /// </summary>
        public NFeAux(int Filial, bool isNFCe)
        {
            filial = Fn.User.GetEmpresa(Filial);
            TipoAplicacao = TipoAplicativo.Nenhum;

            if (isNFCe)
                TipoAplicacao = TipoAplicativo.Ecosteinfce;

            CriaClasseNFe(filial, TipoAplicacao);
        }

        /// <summary>
        /// Only model 65 selects Ecosteinfce; any other model number leaves Nenhum.
        /// </summary>
        public NFeAux(int Filial, int modelo)
        {
            filial = Fn.User.GetEmpresa(Filial);
            TipoAplicacao = TipoAplicativo.Nenhum;

            if (modelo == 65)
                TipoAplicacao = TipoAplicativo.Ecosteinfce;

            CriaClasseNFe(filial, TipoAplicacao);
        }

        /// <summary>
        /// Configures from a stored invoice row: the issuer and the model are both read from
        /// NFe_Capa by its Codigo.
        /// </summary>
        public NFeAux(int codigoNFe)
        {
            DalHelper DAL = new DalHelper(Fn.User.ConexaoDB);
            int codEmpresa = Fn.CInt(DAL.GetData("SELECT idEmitente FROM NFe_Capa WHERE Codigo = " + codigoNFe, "idEmitente"));
            // An issuer id of 0 falls back to the user's current company; if the lookup still
            // yields Codigo 0, the user's first company is used.
            codEmpresa = codEmpresa == 0 ? Fn.User.Empresa : codEmpresa;
            filial = Fn.User.GetEmpresa(codEmpresa);
            if (filial.Codigo == 0)
                filial = Fn.User.Empresas[0];

            TipoAplicacao = TipoAplicativo.Nenhum;

            if (Fn.CInt(DAL.GetData("SELECT nrModeloNF FROM NFe_Capa WHERE Codigo = " + codigoNFe, "nrModeloNF")) == 65)
                TipoAplicacao = TipoAplicativo.Ecosteinfce;

            // The connection is disposed before CriaClasseNFe, which does not use it.
            DAL.Dispose();
            CriaClasseNFe(filial, TipoAplicacao);
        }

        public NFeAux(GetXMLNFeConfig dados)
        {
            filial = Fn.User.GetEmpresa(dados.Empresa);
            this.TipoAplicacao = TipoAplicativo.Nenhum;
            if (dados.Modelo == 65)
                TipoAplicacao = TipoAplicativo.Ecosteinfce;

            CriaClasseNFe(filial, TipoAplicacao);
        }


        /// <summary>
        /// Builds the engine configuration. The order matters: NFe must be assigned before
        /// SetCertificado, because the certificate members write through Settings into NFe.Emp.
        /// </summary>
        public void CriaClasseNFe(Empresa Filial, TipoAplicativo tpAplic)
        {
            TipoAplicacao = tpAplic;
            XMLConfig ni = new XMLConfig();
            ni.CarregarDados();

            // -1 marks a protocol that the config file does not set; the user's parameter replaces
            // it.
            if (ni.PROTOCOLO_SEGURANCA_NFE == -1)
                ni.PROTOCOLO_SEGURANCA_NFE = Fn.User.Config.Parametros.PROTOCOLO_SEGURANCA_NFE;

            if (String.IsNullOrEmpty(ni.NFE_VERSAO))
                ni.NFE_VERSAO = Fn.User.Config.Parametros.NFE_VERSAO;

            if (String.IsNullOrEmpty(ni.AMBIENTE))
                ni.AMBIENTE = Fn.User.Config.Parametros.AMBIENTE.ToString();

            if (String.IsNullOrEmpty(ni.GMT))
                ni.GMT = Fn.User.Config.Parametros.GMT;

            if (String.IsNullOrEmpty(ni.UNID_FEDERATIVA))
                ni.UNID_FEDERATIVA = Fn.User.Config.Parametros.UNID_FEDERATIVA;

            // Checked a second time so that an empty user parameter still ends as "0", which
            // GetUnidadeFederativa maps to the issuer's own state.
            if (String.IsNullOrEmpty(ni.UNID_FEDERATIVA))
                ni.UNID_FEDERATIVA = "0";

            // Protocol 0 selects Original and any other value selects Provisorio_de_SCAN; for
            // example, a file value of -1 whose user parameter is 1 ends as Provisorio_de_SCAN.
            TipoProtocolo = (ni.PROTOCOLO_SEGURANCA_NFE == 0 ? TipoProtocolo.Original : TipoProtocolo.Provisorio_de_SCAN);
            global::NFe.Settings.Empresa objConfig = new global::NFe.Settings.Empresa(Fn.DiretorioAplicacao, ni.NFE_VERSAO, Fn.CInt(ni.AMBIENTE), TipoAplicacao, TipoProtocolo);
            objConfig.GMT = ni.GMT;
            objConfig.UrlConsultaNFCe = Filial.URL_CONSULTA_NFCE;
            objConfig.Pastas.PastaArquivosWSDL = Fn.DiretorioAplicacao + @"\NFe\Sefaz\WSDL";
            objConfig.Pastas.PastaSchemas = Fn.DiretorioAplicacao + @"\NFe\Schemas";
            // UnidadeFederativa receives a name, either the issuer UF or an alternative authorizer
            // such as "SVC-RS", while the numeric UF fields below always take the company's codUF.
            objConfig.UnidadeFederativa = GetUnidadeFederativa(Fn.CInt(ni.UNID_FEDERATIVA));
            objConfig.UnidadeFederativaCodigo = Filial.codUF;
            objConfig.CNPJ = Filial.cpfCnpj;
            objConfig.Nome = Filial.Nome;
            objConfig.UFCod = Filial.codUF;
            // The logo path is PathPrincipal\NFe\logo{Codigo}.jpg, for example logo3.jpg for
            // company 3. SetLogoNFe then keeps that path or asks the company to write the file.
            objConfig.Pastas.LogoTipo = objConfig.Pastas.PathPrincipal + @"\NFe\logo" + Filial.Codigo + ".jpg";
            objConfig.Pastas.LogoTipo = SetLogoNFe(objConfig.Pastas.LogoTipo);
            // Synchronous sending is off unless one of the two application types below takes it
            // from its own user parameter.
            objConfig.IndSinc = false;

            if (tpAplic == TipoAplicativo.Ecosteinfce)
                objConfig.IndSinc = Fn.GetUser().Config.Parametros.NFCE_SINCRONO;

            if (tpAplic == TipoAplicativo.Nenhum)
                objConfig.IndSinc = Fn.GetUser().Config.Parametros.NFE_SINCRONO;

            this.NFe = new nfecsharp(objConfig);

            // Folders are created from objConfig before the company is registered with the engine.
            NFe.CriaPastasNFe();
            NFe.SetEmpresa(objConfig);

            // Loads the certificate of the company held in the filial field, which every
            // constructor has already assigned.
            SetCertificado(filial.CertificadoInfo);
        }

        /// <summary>
        /// seta para contingencia
        /// </summary>
        public void SetContigencia()
        {
            // Mutates the engine's current settings to the EPEC entry (code 74 in
            // UnidadeFederativas) and registers them again so the engine uses them.
            global::NFe.Settings.Empresa emp = NFe.Emp;

            emp.UnidadeFederativa = "EPEC";
            emp.UnidadeFederativaCodigo = 74;
            NFe.SetEmpresa(emp);
        }

        /// <summary>
        /// Copies every certificate field into Settings and then rebuilds NFe from those settings.
        /// A null cert or a failing GetCertificado is caught and gives false; fields copied before
        /// the failure stay in Settings.
        /// </summary>
        public bool SetCertificado(CertificadoInfo cert)
        {
            try
            {
                Settings.X509Certificado = cert.GetCertificado();
                Settings.Certificado = cert.Subject.ToString();
                Settings.CertificadoArquivo = cert.CertificadoArquivo;
                Settings.CertificadoSenha = cert.CertificadoSenha;
                Settings.CertificadoPIN = cert.CertificadoPIN;
                Settings.CertificadoDigitalThumbPrint = cert.CertificadoDigitalThumbPrint;
                Settings.TipoCertificado = cert.Tipo;
                NFe = new nfecsharp(Settings);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a CertificadoInfo for filial when it has none, stores the given X509 certificate
        /// in it, and delegates to the CertificadoInfo overload, so the engine is rebuilt as well.
        /// </summary>
        public bool SetCertificado(X509Certificate2 cert)
        {
            try
            {
                if (filial.CertificadoInfo == null)
                    filial.CertificadoInfo = new CertificadoInfo(filial);

                filial.CertificadoInfo.SetCertificado(cert);
                return SetCertificado(filial.CertificadoInfo);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// With reload false this is the parameterless check. With reload true it only re-reads the
        /// certificate through BuscaConfiguracaoCertificado and returns true; there is no try block
        /// here, so exceptions reach the caller.
        /// </summary>
        public bool SetCertificado(bool reload)
        {
            if (!reload)
                return SetCertificado();
            else
            {
                Settings.X509Certificado = Settings.BuscaConfiguracaoCertificado(reload);
                return true;
            }
        }

        /// <summary>
        /// Makes sure a certificate is usable: it loads one when Settings has none, applies the PIN
        /// once for A3 smart cards, and re-reads the configuration for every other type. Failures
        /// set Erro and return false.
        /// </summary>
        public bool SetCertificado()
        {
            try
            {
                if (Settings.X509Certificado == null)
                    SetCertificado(filial.CertificadoInfo);

                if (Settings.TipoCertificado == global::NFe.Settings.Empresa.TpCertificado.A3_SmartCard)
                {
                    try
                    {
                        // The PIN is applied only when one is configured, the certificate is A3
                        // and the PIN has not yet been loaded, so repeated calls do not apply it
                        // again.
                        if (!String.IsNullOrEmpty(Settings.CertificadoPIN) && Settings.X509Certificado.IsA3() && !Settings.CertificadoPINCarregado)
                        {
                            Settings.X509Certificado.SetPinPrivateKey(Settings.CertificadoPIN);
                            Settings.CertificadoPINCarregado = true;
                        }
                    }
                    catch (Exception w)
                    {
                        Erro = "Falha ao carregar os dados do certificado para a empresa " + Settings.Nome + ": " + w.Message + Environment.NewLine + "Verifique se o certificado esta plugado no computador!";
                        return false;
                    }

                    // Also reached when the PIN is empty or the certificate is not A3; unless a
                    // PIN was loaded earlier, the result is false with the invalid-PIN message.
                    if (!Settings.CertificadoPINCarregado)
                    {
                        Erro = "Erro ao Carregar os Dados do Certificado: Código PIN invalido!";
                        return false;
                    }

                    return true;
                }
                else
                {
                    // Non-A3 types re-read the certificate configuration on every call.
                    Settings.X509Certificado = Settings.BuscaConfiguracaoCertificado(true);
                }
            }
            catch (Exception ex)
            {
                Erro = ex.Message;
                return false;
            }

            return true;
        }

        #region Metodos NFe

        /// <summary>
        /// Returns the engine's status reply, or "Erro: " plus the exception message; the methods
        /// below follow the same pattern.
        /// </summary>
        public string StatusServico()
        {
            try
            {
                return NFe.NfeStatusServico();
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        public string AssinarArquivoXML(string path)
        {
            try
            {
                // Signs the element named infNFe in the file at path.
                return NFe.AssinarArquivoXML(path, "infNFe");
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        public string ValidarArquivoXML(string pathArquivo)
        {
            try
            {
                return NFe.ValidarArquivoXML(pathArquivo);
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        public string ConsultarNotaFiscal(string chave)
        {
            try
            {
                return NFe.NfeConsulta(chave);
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        public string ConsultarProcessamentoLote(string nrLote)
        {
            try
            {
                return NFe.NfeRetRecepcao(nrLote);
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        public string EnviarLote(string pathArquivo)
        {
            try
            {
                return NFe.NfeRecepcao(pathArquivo);
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// With a receipt number, the engine builds the distribution file directly. Without one,
        /// the signed XML NFe{chave}-assinado.xml must exist in PastaXmlEnvio, and when it is
        /// missing the invoice code is looked up and passed to VerificaXMLLocal first. A null
        /// nRecibo throws inside the try and is returned as "Erro: ...".
        /// </summary>
        public string GeraArquivoDistribuição(string chave, string nRecibo)
        {
            string resultado = string.Empty;

            try
            {
                if (nRecibo.Length > 0)
                    resultado = NFe.DistribuicaoNFe(chave, nRecibo);
                else
                {
                    FileInfo req = new FileInfo(Settings.Pastas.PastaXmlEnvio + "\\NFe" + chave + "-assinado.xml");

                    if (!req.Exists)
                    {
                        DalHelper DAL = new DalHelper(Fn.User.ConexaoDB);
                        // Single quotes in the key are doubled before it is placed in the SQL
                        // literal; a null key becomes an empty string.
                        int codigo = Fn.CInt(DAL.GetData("select Codigo from nfe_capa where chave = '" + (chave ?? string.Empty).Replace("'", "''") + "'", "Codigo"));
                        FuncoesNFe NF = new FuncoesNFe();
                        NF.VerificaXMLLocal(codigo);
                        DAL.Dispose();
                    }

                    resultado = NFe.DistribuicaoNFe(chave);

                    // A result that names an existing file is reported as success together with
                    // that path; any other engine text is returned unchanged.
                    if (File.Exists(resultado))
                    {
                        resultado = "Arquivo de Distribuição da NFe gerado com sucesso: " + resultado;
                    }
                }
                return resultado;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        public string GeraArquivoDistribuição(string chNFe, string nRecLote, string xmlNfePath, string pathRecLote)
        {
            string resultado = string.Empty;
            try
            {
                resultado = NFe.DistribuicaoNFe(chNFe, nRecLote, xmlNfePath, pathRecLote);
                return resultado;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// The reader is created outside the try block, so a failure while constructing it reaches
        /// the caller instead of becoming "Erro: " text.
        /// </summary>
        public string GeraArquivoDistribuição(FileInfo arqEnvio, FileInfo arqRetorno)
        {
            nfecsharp.LerXmlRetorno XmlRet = new nfecsharp.LerXmlRetorno(NFe.Emp);

            try
            {
                return XmlRet.GeraArquivoDistribuicao(arqEnvio.FullName, arqRetorno.FullName);
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// A note number whose Fn.CLong value is 0 is rejected with a message; any other value
        /// lists the matching files as text.
        /// </summary>
        public string LocalizarArquivos(string nrNota)
        {
            try
            {
                string arquivos = string.Empty;

                if (Fn.CLong(nrNota) != 0)
                {
                    ListaNotas lista = new ListaNotas(NFe.Emp, nrNota);
                    lista.GeraListagem();
                    Fn.Hourglass(false);
                    arquivos = lista.ExibeTexto();
                    return arquivos;
                }

                return "Obrigatório Informar um Número de Nota Válido!";
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        /// <summary>
        /// Static folder settings for a company; an id of 0 means the logged user's current
        /// company. The logo path here is built from DiretorioAplicacao, while the instance
        /// overloads use PathPrincipal.
        /// </summary>
        public static global::NFe.Settings.FolderInfo GetFolders(int idEmitente)
        {

            if (idEmitente == 0 && Fn.User != null)
                idEmitente = Fn.User.Empresa;

            string logoNFe = Fn.DiretorioAplicacao + @"\NFe\logo" + idEmitente + ".jpg";

            global::NFe.Settings.FolderInfo pastas = new global::NFe.Settings.FolderInfo(Fn.DiretorioAplicacao);
            pastas.LogoTipo = logoNFe;
            pastas.PastaArquivosWSDL = Fn.DiretorioAplicacao + @"\NFe\Sefaz\WSDL";
            pastas.PastaSchemas = Fn.DiretorioAplicacao + @"\NFe\Schemas";
            return pastas;
        }

        /// <summary>
        /// Recovers the company code from the path by removing the PathPrincipal\NFe\logo prefix
        /// and ".JPG" without regard to case; for example, ...\NFe\logo12.jpg gives 12. When that
        /// yields 0, the user's current company is used.
        /// </summary>
        public string SetLogoNFe(string pathLogo)
        {
            if (String.IsNullOrEmpty(pathLogo))
                pathLogo = Settings.Pastas.LogoTipo;

            int codigo = Fn.CInt(pathLogo.ToUpper().Replace((Settings.Pastas.PathPrincipal + @"\NFe\logo").ToUpper(), string.Empty).Replace(@".jpg".ToUpper(), string.Empty));

            if (codigo == 0)
                codigo = Fn.User.Empresa;

            // An existing file is returned as given; otherwise the company writes its logo and the
            // path returned by GravaLogoNfe is used.
            if (File.Exists(pathLogo))
                return pathLogo;
            else
            {
                Empresa empresa = Fn.User.GetEmpresa(codigo);
                pathLogo = empresa.GravaLogoNfe();
                return pathLogo;
            }
        }

        /// <summary>
        /// Confirms that the invoice row exists, reads its issuer, and resolves that issuer's logo
        /// through the string overload; an unknown code keeps the Settings logo path.
        /// </summary>
        public string SetLogoNFe(int codigoNFe)
        {
            string logoNFe = Settings.Pastas.LogoTipo;
            DalHelper DAL = new DalHelper(Fn.User.ConexaoDB);

            codigoNFe = Fn.CInt(DAL.GetData("SELECT Codigo FROM NFE_CAPA WHERE Codigo = " + codigoNFe, "Codigo"));

            if (codigoNFe == 0)
                return logoNFe;
            else if (codigoNFe != 0)
            {
                int codEmpresa = Fn.CInt(DAL.GetData("SELECT idEmitente FROM NFE_CAPA WHERE Codigo = " + codigoNFe, "idEmitente"));
                logoNFe = Settings.Pastas.PathPrincipal + @"\NFe\logo" + codEmpresa + ".jpg";
                return SetLogoNFe(logoNFe);
            }
            else
                return logoNFe;
        }


        /// <summary>
        /// Resolves the logo of the company chosen at construction, or returns the Settings logo
        /// path when there is none.
        /// </summary>
        public string SetLogoNFe()
        {
            string logoNFe = Settings.Pastas.LogoTipo;

            if (Emitente == null)
                return logoNFe;
            else
                return SetLogoNFe(Emitente);
        }

        /// <summary>
        /// The company path is returned only when this call had to create the file and the file
        /// then exists; in every other case the result is the current Settings logo path.
        /// </summary>
        public string SetLogoNFe(Empresa empresa)
        {
            string logoNFe = Settings.Pastas.LogoTipo;

            if (empresa == null)
                return logoNFe;

            if (empresa.Codigo == 0)
                return logoNFe;

            string caminhoLogo = Settings.Pastas.PathPrincipal + @"\NFe\logo" + empresa.Codigo + ".jpg";

            if (!File.Exists(caminhoLogo))
            {
                empresa.GravaLogoNfe();

                if (File.Exists(caminhoLogo))
                    logoNFe = caminhoLogo;
            }

            return logoNFe;
        }

        /// <summary>
        /// With update true, the company always rewrites its logo and the company path is returned
        /// when the file exists afterwards; with update false, this behaves like the
        /// single-argument overload.
        /// </summary>
        public string SetLogoNFe(Empresa empresa, bool update)
        {
            string logoNFe = Settings.Pastas.LogoTipo;

            if (empresa == null)
                return logoNFe;

            if (empresa.Codigo == 0)
                return logoNFe;

            if (!update)
                return SetLogoNFe(empresa);
            else
            {
                empresa.GravaLogoNfe();

                string caminhoLogo = Settings.Pastas.PathPrincipal + @"\NFe\logo" + empresa.Codigo + ".jpg";

                if (File.Exists(caminhoLogo))
                    logoNFe = caminhoLogo;
            }

            return logoNFe;
        }


        /// <summary>
        /// Picks the logo of the issuer named inside an invoice XML. With a single company, or when
        /// the file is missing, it returns the Settings logo path.
        /// </summary>
        public string SetLogoNFe(FileInfo arqXml)
        {
            string logoNFe = Settings.Pastas.LogoTipo;

            if (Fn.User.Empresas.Count == 1)
                return logoNFe;

            if (!arqXml.Exists)
                return logoNFe;


            string cnpjEmitente = string.Empty;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(arqXml.FullName);

                // Reads the CNPJ under the emit element; when it is empty the default logo is
                // kept.
                XmlNodeList ret = xmlDoc.GetElementsByTagName("emit");

                if (ret != null)
                    cnpjEmitente = Fn.LerNodeInfoProt(ret, "CNPJ");

                if (string.IsNullOrEmpty(cnpjEmitente))
                    return logoNFe;

                DalHelper DAL = new DalHelper(Fn.User.ConexaoDB);

                // Matches only companies with tipoEmpresa 0, and doubles quotes in the CNPJ taken
                // from the file.
                int codEmpresa = Fn.CInt(DAL.GetData(@"SELECT Codigo FROM Empresa WHERE tipoEmpresa = 0 AND cpfCnpj = '" + cnpjEmitente.Replace("'", "''") + "'", "Codigo"));

                DAL.Dispose();

                if (codEmpresa == 0)
                    return logoNFe;

                string caminhoLogo = Settings.Pastas.PathPrincipal + @"\NFe\logo" + codEmpresa + ".jpg";

                // A missing logo is delegated to the Empresa overload, which may create it; any
                // exception during parsing or lookup returns the Settings logo path.
                if (!File.Exists(caminhoLogo))
                    return SetLogoNFe(Fn.User.GetEmpresa(codEmpresa));
                else
                    logoNFe = caminhoLogo;
            }
            catch (Exception ex)
            {
                logoNFe = Settings.Pastas.LogoTipo;
            }

            return logoNFe;
        }




        #region Evento da Nota
        /// <summary>
        /// Builds and sends a single event for one access key. A description is set only for the
        /// four recipient-manifestation types; other tpEvento values leave descEvento unset.
        /// </summary>
        public string EnviarEvento(int tpEvento, string chNFe, string xJust, int nSeqEvento)
        {
            global::NFe.Service.DadosenvEvento objEnv = new DadosenvEvento();
            global::NFe.Service.Evento objEve = new Evento();
            objEve.chNFe = chNFe;
            if (tpEvento == (int)tpEventos.ManifestaDest_Confirmacao)
                objEve.descEvento = "Confirmacao da Operacao";

            if (tpEvento == (int)tpEventos.ManifestaDest_Ciencia)
                objEve.descEvento = "Ciencia da Operacao";

            if (tpEvento == (int)tpEventos.ManifestaDest_Desconhecimento)
                objEve.descEvento = "Desconhecimento da Operacao";

            if (tpEvento == (int)tpEventos.ManifestaDest_NaoRealizada)
                objEve.descEvento = "Operacao nao Realizada";

            objEve.xJust = Fn.AjustaTextos(xJust);
            objEve.tpEvento = tpEvento.ToString();

            objEve.nSeqEvento = nSeqEvento;

            // A sequence of 0 is treated as the first event.
            if (objEve.nSeqEvento == 0)
                objEve.nSeqEvento = 1;

            // The Id is "ID" followed by the event type, the key and a two-digit sequence;
            // Fn.Right keeps the last two characters, so 1 gives "01", 12 gives "12" and 123 gives
            // "23".
            objEve.Id = "ID" + objEve.tpEvento + objEve.chNFe + Fn.Right("0" + objEve.nSeqEvento, 2);
            objEve.versao = versoes.VersaoXMLEvento;
            objEve.versao = "1.00";
            objEve.cOrgao = this.Settings.UFCod;
            objEve.cOrgao = 91;
            objEve.tpAmb = Settings.tpAmb;

            // A 14-character document fills CNPJ; any other length is sent as CPF.
            if (Settings.CNPJ.Length == 14)
                objEve.CNPJ = Settings.CNPJ;
            else
                objEve.CPF = Settings.CNPJ;

            // The event time is the local clock converted by the engine's ConvertDataUTC.
            objEve.dhEvento = NFe.ConvertDataUTC(DateTime.Now);
            objEnv.eventos.Add(objEve);
            // The lot always carries this one event under a fixed lot id.
            objEnv.idLote = "000000000000001";
            objEnv.versao = "1.00";

            try
            {
                string retorno = NFe.EnviarEvento(objEnv);

                return retorno;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }

        #endregion


        #region CHAVE NFE
        /// <summary>
        /// Splits an access key into its parts as soon as it is constructed; callers should check
        /// Erro before using the fields.
        /// </summary>
        public class DadosChaveAcesso
        {
            public DadosChaveAcesso(string chaveNFe)
            {
                Chave = chaveNFe;
                LerChaveAcesso();
            }

            public string Chave
            {
                get;
                private set;
            }
            public string cUF
            {
                get;
                private set;
            }

            public int AnoEmit
            {
                get;
                private set;
            }

            public int MesEmit
            {
                get;
                private set;
            }

            public string CNPJ
            {
                get;
                private set;
            }

            public string mod
            {
                get;
                private set;
            }

            public string serie
            {
                get;
                private set;
            }

            public string nNF
            {
                get;
                private set;
            }

            public string cNF
            {
                get;
                private set;
            }

            public string tpEmis
            {
                get;
                private set;
            }

            public string cDV
            {
                get;
                private set;
            }

            public string versao
            {
                get;
                private set;
            }
            public string Erro
            {
                get;
                private set;
            }

            /// <summary>
            /// Lê as informações da chava de acesso da nfe e coloca os valores nas propriedades
            /// </summary>
            private void LerChaveAcesso()
            {
                // Every field is reset first, so an empty key, a key of the wrong size or a failed
                // parse leaves empty strings and zeros. versao is never filled from the key.
                cUF = "";
                AnoEmit = 0;
                MesEmit = 0;
                CNPJ = "";
                mod = "";
                serie = "";
                nNF = "";
                cNF = "";
                tpEmis = "";
                cDV = "";
                versao = "";
                Erro = string.Empty;

                if (string.IsNullOrEmpty(Chave))
                {
                    Erro = "ERRO: CHAVE NÃO INFORMADA";
                    return;
                }

                // Only a key of exactly 44 characters is parsed.
                if (Chave.Length != 44)
                {
                    Erro = "ERRO: TAMANHO DE CHAVE INVÁLIDA";
                    return;
                }

                try
                {
                    // Layout by position: 0-1 UF, 2-5 two-digit year and month, 6-19 CNPJ, 20-21
                    // model, 22-24 series, 25-33 number, 34 emission type, 35-42 numeric code and
                    // 43 check digit.
                    cUF = Chave.Substring(0, 2);
                    string AnoMesEmit = Chave.Substring(2, 4);
                    // Year and month are stored as integers, so "07" becomes 7.
                    AnoEmit = Fn.CInt(AnoMesEmit.Substring(0, 2));
                    MesEmit = Fn.CInt(AnoMesEmit.Substring(2, 2));
                    CNPJ = Chave.Substring(6, 14);
                    mod = Chave.Substring(20, 2);
                    serie = Chave.Substring(22, 3);
                    // Leading zeros are dropped from the series, so "001" becomes "1".
                    serie = Fn.CInt(serie).ToString();
                    nNF = Chave.Substring(25, 9);
                    tpEmis = Chave.Substring(34, 1);
                    cNF = Chave.Substring(35, 8);
                    cDV = Chave.Substring(43, 1);
                }
                catch (Exception e)
                {
                    // Any exception during parsing is recorded in Erro together with its message,
                    // and fields assigned before it keep their values.
                    Erro = "ERRO: ERRO VALORES DA CHAVE:" + e.Message + " - CHAVE INVÁLIDA";
                }
            }
        }

        #endregion

        #endregion

    }
}
