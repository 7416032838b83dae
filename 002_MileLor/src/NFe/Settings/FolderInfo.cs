using System;
using System.IO;
using System.Xml.Serialization;
using NFe.Components;

namespace NFe.Settings
{
    /// <summary>
    /// Classe que é usada para criar um objeto de configuração de pastas do app
    /// </summary>
    public class FolderInfo
    {
        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="mainPath">Caminho base do aplicativo</param>
        public FolderInfo(string mainPath)
        {
            // The base is trimmed first so every concatenation below yields exactly one separator.
            // Example: "C:\App\" becomes "C:\App", then "C:\App\NFe\arquivos".
            PathPrincipal = ConfiguracaoApp.RemoveEndSlash(mainPath);

            PastaXmlAssinar = PathPrincipal + "\\NFe\\arquivos";
            // PastaEmpresa, PastaXmlErro, PastaBackup, PastaDanfeMon and PastaDownloadNFeDest all
            // default to the same Temp folder. NomeArquivoConfig is built from PastaEmpresa, so
            // the config file also lands there.
            PastaEmpresa = PathPrincipal + "\\NFe\\arquivos\\Temp";
            PastaXmlEnvio = PathPrincipal + "\\NFe\\arquivos\\assinado";
            PastaXmlRetorno = PathPrincipal + "\\NFe\\retornos";
            PastaXmlEnviado = PathPrincipal + "\\NFe\\lotes\\transmitidos";
            PastaXmlErro = PathPrincipal + "\\NFe\\arquivos\\Temp";
            PastaBackup = PathPrincipal + "\\NFe\\arquivos\\Temp";
            PastaXmlEmLote = PathPrincipal + "\\NFe\\lotes";
            PastaValidar = PathPrincipal + "\\NFe\\arquivos\\gerados";
            PastaDanfeMon = PathPrincipal + "\\NFe\\arquivos\\Temp";
            PastaDownloadNFeDest = PathPrincipal + "\\NFe\\arquivos\\Temp";
            FTPPastaAutorizados = PathPrincipal + "\\NFe\\arquivos\\procNFe";
            PastaInutilizacao = PathPrincipal + "\\NFe\\arquivos\\Inutilizacao";
            PastaEventosNFe = PathPrincipal + "\\NFe\\arquivos\\EventosNFe";
            // Same folder as PastaXmlRetorno by default.
            FTPPastaRetornos = PathPrincipal + "\\NFe\\retornos";
            ArqRetornoXML = PathPrincipal + "\\retorno.xml";
            LogoTipo = PathPrincipal + "\\NFe\\logo.jpg";
            PastaCCe = PathPrincipal + "\\NFe\\arquivos\\CCe";
            PastaCancelamentoNFe = PathPrincipal + "\\NFe\\arquivos\\xmlCancelamento";

            // These have no default under the base path and start empty rather than null.
            PastaExeUniDanfe = String.Empty;
            PastaConfigUniDanfe = String.Empty;
            ConfiguracaoDanfe = String.Empty;
            ConfiguracaoCCe = String.Empty;

            // Runs after every default is assigned, but it only touches the folders it lists.
            RemoveEndSlash();
        }

        /// <summary>
        /// Retorna o caminho e nome do arquivo da nfe autorizada
        /// </summary>
        /// <param name="chNFe">Chave da NFe</param>
        /// <returns>Caminho do arquivo da NFe</returns>
        public string GetArquivoAutorizado(string chNFe)
        {
            // Built by plain concatenation, so a trailing backslash on FTPPastaAutorizados gives a
            // doubled separator. After Limpar the folder is empty and the result starts with "\".
            string str = FTPPastaAutorizados + "\\" + chNFe + "-procNFe.xml";
            return str;
        }

        /// <summary>
        /// Retorna o caminho e nome do arquivo da NFe cancelada
        /// </summary>
        /// <param name="chNFe">Chave da NFe</param>
        /// <returns>Caminho do arquivo da nota</returns>
        public string GetArquivoCancelamentoNFe(string chNFe)
        {
            // Same concatenation rule as GetArquivoAutorizado; PastaCancelamentoNFe is not cleared
            // by Limpar.
            string str = PastaCancelamentoNFe + "\\" + chNFe + "-ret-env-canc.xml";
            return str;
        }

        /// <summary>
        /// Retorna o caminho e nome do arquivo da  carta de correção
        /// </summary>
        /// <param name="chNFe">Chave da NFe</param>
        /// <param name="nSeqEvento">Sequencia da carta de correção da NFe</param>
        /// <returns>Caminho do arquivo da carta de correção</returns>
        public string GetArquivoCCe(string chNFe, int nSeqEvento)
        {
            // Example: sequence 1 gives PastaCCe + "\cce-" + key + "-procEventoNFe_1.xml". Each
            // correction sequence gets its own file.
            string str = PastaCCe + "\\cce-" + chNFe + "-procEventoNFe_" + nSeqEvento.ToString() + ".xml";

            return str;
        }

        /// <summary>
        /// Pasta onde fica gravado os arquivos NFe autorizados, ou seja, já foi reornardo pela SEFAZ e foi enviado para a pasta do cliente
        /// </summary>
        public string PastaAutorizados
        {
            get
            {
                // Alias of FTPPastaAutorizados; setting that property changes this one.
                return FTPPastaAutorizados;
            }
        }

        /// <summary>
        /// Pasta raiz/principal da aplicação.
        /// </summary>
        public string PathPrincipal { get; private set; }

        /// <summary>
        /// Pasta onde ficam os arquivos de definiçao dos webservices (XML) que são uteis para acesso aos webservices
        /// </summary>
        public string PastaArquivosWSDL { get; set; }

        /// <summary>
        /// Diretório onde ficam armazenados os arquivos de schemas (XSD) usados para validar os arquivos XML
        /// </summary>
        public string PastaSchemas { get; set; }

        /// <summary>
        /// Local e nome do arquivo de imagem do logotipo da Empresa.xml usado no DANFE.
        /// Imagem precisa ter o nome logo.jpg.
        /// </summary>
        public string LogoTipo { get; set; }

        /// <summary>
        /// Local onde fica a pasta do CNPJ da Empresa
        /// </summary>
        [XmlIgnore]
        public string PastaEmpresa { get; private set; }

        /// <summary>
        /// Pasta onde os XML serão salvos.
        /// </summary>
        [XmlIgnore]
        public string PastaXmlAssinar { get; private set; }

        /// <summary>
        /// Nome do Arquivo que guhardará as configurações.
        /// </summary>
        [XmlIgnore]
        public string NomeArquivoConfig
        {
            get
            {
                // Depends on PastaEmpresa, which is excluded from XML serialization and only set
                // in the constructor.
                return Path.Combine(PastaEmpresa, "TellaViaConfig.xml");
            }
        }

        /// <summary>
        /// Caminho e nome do arquivo ERRO.err
        /// </summary>
        public string ArquivoErro
        {
            get
            {
                // The error file lives inside the return folder and follows it if that folder
                // changes.
                return PastaXmlRetorno + "\\" + "Erro.err";
            }
        }

        /// <summary>
        /// Caminho destino da pasta das inutilizacoes de numeracao
        /// </summary>
		public string PastaInutilizacao { get; private set; }

        /// <summary>
        /// Caminho e nome do arquivo retorno de eventos
        /// </summary>
		public string PastaEventosNFe { get; private set; }

        /// <summary>
        /// Local das notas autorizadas na pasta de FTP do cliente
        /// </summary>
		public string FTPPastaAutorizados { get; private set; }

        /// <summary>
        /// Local dos retornos de lote da SEFAZ
        /// </summary>
        public string FTPPastaRetornos { get; private set; } 

        /// <summary>
        /// Local do arquivo temporario de notas assinadas
        /// </summary>
        public string xmlLestAsigned { get { return PathPrincipal + "\\xmlLestAsigned.xml"; } }

        /// <summary>
        /// XML de retorno do evento
        /// </summary>
        public string ArqRetornoXML { get; private set; }

        #region Pasta dos Arquivos

        /// <summary>
        /// Pasta que contém os XML a serem enviados.
        /// </summary>
        public string PastaXmlEnvio { get; private set; }

        /// <summary>
        /// Pasta onde serão salvos os XML de retorno da SEFAZ.
        /// </summary>
        public string PastaXmlRetorno { get; private set; }

        /// <summary>
        /// Pasta onde os XML serão movidos após o envio.
        /// Normalmente será a pasta "Enviados". 
        /// </summary>
        public string PastaXmlEnviado { get; private set; }

        /// <summary>
        /// Pasta onde os XML com problema serão salvos.
        /// </summary>
        public string PastaXmlErro { get; private set; }

        /// <summary>
        /// Pasta destino de geração de backup de envio de NFe
        /// </summary>
        public string PastaBackup { get; private set; }

        /// <summary>
        /// Pasta onde será gerado os XMLs em Lote dos Eventos em Lote
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string PastaXmlEmLote { get; set; }

        /// <summary>
        /// Pasta onde os XML para validação serão salvos.
        /// </summary>
        public string PastaValidar { get; set; }

        /// <summary>
        /// Pasta de leitura das notas para gerar o Danfe e Danfe em modo de contingência
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string PastaDanfeMon { get; set; }

        /// <summary>
        /// Pasta destino de gravação dos arquivos de NFe Destinada
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string PastaDownloadNFeDest { get; set; }

        /// <summary>
        /// Local para salvar o XML de cancelamento da NFe
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string PastaCancelamentoNFe { get; set; }

        /// <summary>
        /// Caminho e nome da carta de correção
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string PastaCCe { get; set; }

        /// <summary>
        /// Local onde serão gerados os arquivos XML de envio em contingência.
        /// </summary>
        public string PastaContingencia
        {
            get
            {
                // Computed on each read, so it follows PastaXmlEnvio. When PastaXmlEnvio is empty,
                // Path.Combine returns the relative "Contingencia".
                return Path.Combine(PastaXmlEnvio, "Contingencia");
            }
        }

        /// <summary>
        /// Local onde serão gerados os arquivos XML de envio após uma validação(usado no evento de validação de mensagem XML antes de transmitir na NFe)
        /// </summary>
        public string PastaValidado
        {
            get
            {
                // Computed on each read from PastaValidar, with the same empty-base behaviour as
                // PastaContingencia.
                return Path.Combine(PastaValidar, "Validado");
            }
        }
        #endregion



        /// <summary>
        /// Função usada para limpar as informações do objeto.
        /// </summary>
        public void Limpar()
        {
            // PathPrincipal, PastaEmpresa, PastaXmlAssinar, LogoTipo, ArqRetornoXML, PastaCCe,
            // PastaCancelamentoNFe, PastaSchemas and PastaArquivosWSDL are left unchanged. Derived
            // paths such as ArquivoErro, PastaContingencia and PastaBase then reflect the emptied
            // bases.
            PastaXmlEnvio = string.Empty;
            PastaXmlRetorno = string.Empty;
            PastaXmlEnviado = string.Empty;
            PastaXmlErro = string.Empty;
            PastaBackup = string.Empty;
            PastaXmlEmLote = string.Empty;
            PastaValidar = string.Empty;
            PastaDanfeMon = string.Empty;
            PastaExeUniDanfe = string.Empty;
            ConfiguracaoDanfe = string.Empty;
            ConfiguracaoCCe = string.Empty;
            PastaConfigUniDanfe = string.Empty;
            PastaDownloadNFeDest = string.Empty;
            FTPPastaRetornos = string.Empty;
            FTPPastaAutorizados = string.Empty;
            PastaEventosNFe = string.Empty;
            PastaInutilizacao = string.Empty;
        }

        #region UniDANFE

        /// <summary>
        /// Pasta onde está o executável do UniDANFe.exe
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string PastaExeUniDanfe { get; set; }

        /// <summary>
        /// Pasta onde está o arquivo de configuração do UniDanfe.xml
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string PastaConfigUniDanfe { get; set; }

        /// <summary>
        /// Caminho e nome do arquivo Danfe.xml
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string ConfiguracaoDanfe { get; set; }

        /// <summary>
        /// Caminho e nome do arquivo de CCe.
        /// </summary>
        [AttributeTipoAplicacao(TipoAplicativo.Nfe)]
        public string ConfiguracaoCCe { get; set; }
        #endregion

        /// <summary>
        /// Pasta Base de onde estão sendo gravados os arquivos xml para envio e recebimento
        /// </summary>
        public string PastaBase
        {
            get
            {
                //Separa as pasta numa matriz
                var strPasta = "";
                if (!string.IsNullOrEmpty(PastaXmlEnvio))
                {
                    // Takes the parent of PastaXmlEnvio by dropping its last segment. Example:
                    // "C:\App\NFe\arquivos\assinado" gives "C:\App\NFe\arquivos". A trailing
                    // backslash would make the last segment empty, so the result would be
                    // PastaXmlEnvio itself. That is why RemoveEndSlash must run before this is
                    // read.
                    var mPastas = PastaXmlEnvio.Split('\\');
                    // The upper bound Length - 2 skips the last segment. Each kept segment gets a
                    // backslash appended, and the Substring below removes the final one.
                    for (var i = 0; i <= mPastas.Length - 2; i++)
                    {
                        strPasta += mPastas[i] + "\\"; //Remonta o caminho completo 
                    }

                    //Retira a última caractere do texto resultante pelo caractrere "\" 
                    strPasta = strPasta.Substring(0, strPasta.Length - 1);
                }
                // Empty when PastaXmlEnvio is null or empty.
                return strPasta;
            }
        }

        /// <summary>
        /// Faz a remoção do caractere "\" no final dos nomes dos caminhos das pastas
        /// </summary>
        public void RemoveEndSlash()
        {
            // Only these folders are trimmed. FTPPastaAutorizados, FTPPastaRetornos,
            // PastaEventosNFe, PastaInutilizacao, PastaCCe, PastaCancelamentoNFe,
            // ConfiguracaoDanfe and ConfiguracaoCCe keep whatever ending they were given.
            PastaXmlEnvio = ConfiguracaoApp.RemoveEndSlash(PastaXmlEnvio);
            PastaXmlErro = ConfiguracaoApp.RemoveEndSlash(PastaXmlErro);
            PastaXmlRetorno = ConfiguracaoApp.RemoveEndSlash(PastaXmlRetorno);
            PastaValidar = ConfiguracaoApp.RemoveEndSlash(PastaValidar);
            PastaXmlEnviado = ConfiguracaoApp.RemoveEndSlash(PastaXmlEnviado);
            PastaBackup = ConfiguracaoApp.RemoveEndSlash(PastaBackup);
            PastaXmlEmLote = ConfiguracaoApp.RemoveEndSlash(PastaXmlEmLote);
            PastaDownloadNFeDest = ConfiguracaoApp.RemoveEndSlash(PastaDownloadNFeDest);
            PastaDanfeMon = ConfiguracaoApp.RemoveEndSlash(PastaDanfeMon);
            PastaExeUniDanfe = ConfiguracaoApp.RemoveEndSlash(PastaExeUniDanfe);
            PastaConfigUniDanfe = ConfiguracaoApp.RemoveEndSlash(PastaConfigUniDanfe);
        }
    }
}
