/*
 * Records NF-e events such as correction letters and cancellations as rows of table NFE_Eventos,
 * one event per object. The static ArmazenaXml and ArmazenaXmlCancelamento entry points create the
 * table when it is missing and then hand a file to the instance ArmazenaXml. That method reads the
 * infEvento data and keeps the whole XML text in stXml. It links the event to its invoice in
 * NFE_Capa, by code when given and otherwise by the access key read from the XML, and then saves.
 * ExportaXml works the other way round, writing the stored stXml back to a file under a name from
 * CriaNomeArquivo.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Peldedex.ClassesApoio;
using NFe.ConvertTxt;
namespace Peldedex.Business.NFe
{
    /// <summary>
    /// The constructors bind the current user's connection, set the table name and call
    /// SetDetaultValues, in that order. So every new record starts stamped with the current time,
    /// user, computer name and the correction-letter type.
    /// </summary>
    [Serializable]
    public class NFE_Eventos : ObjSave
    {        
        public NFE_Eventos()
        {
            SetConexaoDB(Fn.User.ConexaoDB);
            TableName = "NFE_Eventos";
            NomeObjeto = "Evento NFe";
            Struct = this;
            SetDetaultValues();
        }
        /// <summary>
        /// Success holds the result of Load, so a caller must check it to know whether the row for
        /// this code was read.
        /// </summary>
        public NFE_Eventos(int codigo)
        {
            SetConexaoDB(Fn.User.ConexaoDB);
            TableName = "NFE_Eventos";
            NomeObjeto = "Evento NFe";
            Struct = this;
            SetDetaultValues();
            Success = Load(codigo);
        }
        /// <summary>
        /// Copies the invoice code, number and access key from the given invoice, so the event is
        /// linked without a database lookup.
        /// </summary>
        public NFE_Eventos(GerenciaCapaNFe nfe)
        {
            SetConexaoDB(Fn.User.ConexaoDB);
            TableName = "NFE_Eventos";
            NomeObjeto = "Evento NFe";
            Struct = this;
            SetDetaultValues();
            CodNotaFiscal = nfe.Codigo;
            NroNfe = nfe.NroNfe;
            stChave = nfe.stChave;
        }
        private void SetDetaultValues()
        {
            Data = DateTime.Now;
            CodNotaFiscal = 0;
            NroNfe = 0;
            stChave = string.Empty;
            Numero = 0;
            Sequ = 0;
            stXml = string.Empty;
            NroProtocolo = string.Empty;
            ArquivoXml = string.Empty;
            Usuario = Fn.User.Codigo;
            UsuarioNome = Fn.User.Nome;
            Computador = Fn.User.Config.Parametros.NOME_COMPUTADOR;
            // This goes through the TipoEvento setter, so CodTipoEvento and DescTipoEvento are
            // filled as well as the type.
            TipoEvento = tpEventos.CartaCorrecao;
        }

        #region Atributos

        public DateTime Data { get; set; }
        public int CodNotaFiscal { get; set; }
        public int NroNfe { get; set; }
        public string stChave { get; set; }
        public string DescTipoEvento { get; set; }
        public int CodTipoEvento { get; set; }
        public int Numero { get; set; }
        public int Sequ { get; set; }
        public string stXml { get; set; }
        public string NroProtocolo { get; set; }
        public string ArquivoXml { get; set; }
        public int Usuario { get; set; }
        public string UsuarioNome { get; set; }
        public string Computador { get; set; }
        #endregion
        
        #region Metodos
        /// <summary>
        /// The type is held only as the number in CodTipoEvento, and the getter casts it back.
        /// Setting a type always rewrites both persisted columns, so set the type through this
        /// property rather than writing those columns by hand.
        /// </summary>
        public tpEventos TipoEvento
        {
            get
            {
                return (tpEventos)CodTipoEvento;
            }
            set
            {
                CodTipoEvento = (int)value;
                DescTipoEvento = value.ToString();
                // The description starts as the enum member name and is replaced only for the
                // types listed here; any other type keeps its member name. Example: Cancelamento
                // gives the description "Cancelamento". Every listed text fits the nvarchar(44)
                // column.
                switch (value)
                {
                    case tpEventos.CartaCorrecao:
                        DescTipoEvento = "Carta de Correcao";
                        break;
                    case tpEventos.Cancelamento:
                        DescTipoEvento = "Cancelamento";
                        break;
                    case tpEventos.ManifestaDest_Confirmacao:
                        DescTipoEvento = "Confirmacao da Operacao";
                        break;
                    case tpEventos.ManifestaDest_Ciencia:
                        DescTipoEvento = "Ciencia da Operacao";
                        break;
                    case tpEventos.ManifestaDest_Desconhecimento:
                        DescTipoEvento = "Desconhecimento da Operacao";
                        break;
                    case tpEventos.EventoEpec:
                        DescTipoEvento = "EPEC";
                        break;
                    case tpEventos.ManifestaDest_NaoRealizada:
                        DescTipoEvento = "Operação nao Realizada";
                        break;
                    case tpEventos.EncerramentoMDFe:
                        DescTipoEvento = "Encerramento MDFe";
                        break;
                    case tpEventos.IncluirCondutor:
                        DescTipoEvento = "Inclusao de condutor";
                        break;
                    case tpEventos.RegistroPassagem:
                        DescTipoEvento = "Registro de passagem";
                        break;
                    case tpEventos.RegistroPassagem_BRid:
                        DescTipoEvento = "Registro de passagem-BRid";
                        break;
                }
            }
        }

       
        /// <summary>
        /// Clears CodNotaFiscal first. If no NFE_Capa row has this code, it stays 0, and the inner
        /// overload then falls back to looking the invoice up by the access key in the XML.
        /// </summary>
        public bool ArmazenaXml(FileInfo arquivo, int codNotaFiscal)
        {
            if (!arquivo.Exists)
            {
                m_Error = "Arquivo Não Localizado";
                return false;
            }
            CodNotaFiscal = 0;
            DataTable EVENTO = GetDal().ExecuteDataTable("SELECT Codigo, NroNfe, Chave FROM NFE_Capa WHERE Codigo = " + codNotaFiscal);
            if (EVENTO.Rows.Count > 0)
            {
                CodNotaFiscal = Fn.GetInt(EVENTO.Rows[0], "Codigo");
                NroNfe = Fn.GetInt(EVENTO.Rows[0], "NroNfe");
                stChave = Fn.GetString(EVENTO.Rows[0], "Chave");
            }
            EVENTO.Dispose();
            return ArmazenaXml(arquivo);
        }
        /// <summary>
        /// Example with Sequ = 2: a correction letter becomes "cce-" + key +
        /// "-procEventoNFe_2.xml", and a cancellation becomes key + "-ret-env-canc.xml".
        /// </summary>
        private string CriaNomeArquivo()
        {
            switch (TipoEvento)
            { 
                case tpEventos.CartaCorrecao:
                    return "cce-" + stChave + "-procEventoNFe_" + Sequ.ToString() + ".xml";
                case tpEventos.Cancelamento:
                    return stChave + "-ret-env-canc.xml";
            }
            // Other event types get the numeric event code put in front of the key, with nothing
            // between them.
            return ((int)TipoEvento).ToString() + stChave + "-procEventoNFe_" + Sequ.ToString() + ".xml";
        }
        /// <summary>
        /// Returns the full path of the written file on success, or text starting with "Erro:".
        /// Callers tell the two apart only by that prefix, because every exception is caught,
        /// including XML parse errors.
        /// </summary>
        public string ExportaXml(string diretorio)
        {
            try
            {
                if (stXml.Length != 0)
                {
                    XmlDocument xmlEvento = new XmlDocument();
                    xmlEvento.LoadXml(stXml);
                    // A generated name is kept in ArquivoXml on this object but is not saved to
                    // the database here.
                    if (String.IsNullOrEmpty(ArquivoXml))
                        ArquivoXml = CriaNomeArquivo();
                    FileInfo arq = new FileInfo(diretorio + "\\" + ArquivoXml);
                    if (!arq.Directory.Exists)
                        arq.Directory.Create();
                    // An existing file with the same name is deleted and replaced.
                    if (arq.Exists)
                        arq.Delete();
                    xmlEvento.Save(arq.FullName);
                    return arq.FullName;
                }
                return "Erro: Sem informações do XML";
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }
        /// <summary>
        /// Armazena o XML
        /// </summary>
        /// <param name="arquivo">Arquivo - Defalt: Toda vez que for criado um arquivo, ele tem que salvar</param>
        /// <returns>Retorna TRUE ou FALSE</returns>
        public bool ArmazenaXml(FileInfo arquivo)
        {
            // The file must exist before anything is read. Otherwise m_Error is set and nothing is
            // saved.
            if (!arquivo.Exists)
            {
                m_Error = "Arquivo Não Localizado";
                return false;
            }
            bool achou = false;
            // ArquivoXml briefly holds the full path so the XML can be loaded. It is cut down to
            // the bare file name just before saving.
            ArquivoXml = arquivo.FullName;
            XmlDocument xmlEvento = new XmlDocument();
            xmlEvento.Load(ArquivoXml);
            stXml = xmlEvento.OuterXml;
            XmlNodeList nodeLeiaute = xmlEvento.GetElementsByTagName("infEvento");
            if (nodeLeiaute != null)
            {
                Int32 tp = Fn.CInt(Fn.LerNodeInfoProt(nodeLeiaute, "tpEvento"));
                // The event counts as found only when tpEvento gives a nonzero number. Otherwise
                // achou stays false, and the method still runs the invoice lookup before it fails.
                if (tp != 0)
                {
                    achou = true;
                    // The access key from the XML replaces any key that the code-based lookup put
                    // in stChave.
                    stChave = Fn.SetTexto(Fn.LerNodeInfoProt(nodeLeiaute, "chNFe"));
                    string fdh = Fn.SetTexto(Fn.LerNodeInfoProt(nodeLeiaute, "dhEvento"));
                    if (fdh.Length > 0)
                        Data = Fn.SetDateTime(fdh);
                    Sequ = Fn.CInt(Fn.LerNodeInfoProt(nodeLeiaute, "nSeqEvento"));
                    // Numero always copies the sequence number from nSeqEvento.
                    Numero = Sequ;
                    TipoEvento = (tpEventos)tp;
                    XmlNodeList nodeLeiaute2 = xmlEvento.GetElementsByTagName("retEvento");
                    if (nodeLeiaute2 != null)
                        NroProtocolo = Fn.SetTexto(Fn.LerNodeInfoProt(nodeLeiaute2, "nProt"));
                }
            }
            // The key lookup runs only when no invoice code is known yet. Single quotes are
            // doubled so the key stays one SQL string literal.
            if (CodNotaFiscal == 0)
            {
                if (stChave.Length > 0)
                {
                    DataTable EVENTO = GetDal().ExecuteDataTable("SELECT Codigo, NroNfe, Chave FROM NFE_Capa WHERE Chave = '" + stChave.Replace("'", "''") + "'");
                    if (EVENTO.Rows.Count > 0)
                    {
                        CodNotaFiscal = Fn.GetInt(EVENTO.Rows[0], "Codigo");
                        NroNfe = Fn.GetInt(EVENTO.Rows[0], "NroNfe");
                    }
                    EVENTO.Dispose();
                }
            }
            // Invoice fields may already be filled when this fails, but no row is saved.
            if (achou == false)
            {
                m_Error = "Não Foi Possível Obter os Dados do XML!";
                return false;
            }
            // Example: "C:/nfe/x.xml" first becomes "C:\nfe\x.xml" and then "x.xml", so only the
            // file name is stored in the 255-character column.
            ArquivoXml = ArquivoXml.Replace("/", "\\");
            if (ArquivoXml.Contains("\\"))
            {
                String[] nomeArquivo = ArquivoXml.Split(new String[] { "\\" }, StringSplitOptions.None);
                ArquivoXml = nomeArquivo[nomeArquivo.Length - 1];
            }
            // The result is the result of Save. A failure there does not set m_Error in this
            // method.
            return Save();
        }
        /// <summary>
        /// Esta Função deve-se passar para a tabela o codigo da NF-e
        /// </summary>
        public static String ArmazenaXmlCancelamento(int codigoNFe)
        {
            // Returns an empty string on success, otherwise text starting with "Erro:". The
            // invoice must have a stored access key, or the method stops before looking for any
            // file.
            NFE_Eventos eve = new NFE_Eventos();
            if (!eve.TableExist())
                eve.CreateTableDB();
            DataTable EVENTO = Fn.ExecuteDataTable("SELECT Codigo, NroNfe, Chave FROM NFE_Capa WHERE Codigo = " + codigoNFe);
            if (EVENTO.Rows.Count > 0)
            {
                eve.CodNotaFiscal = Fn.GetInt(EVENTO.Rows[0], "Codigo");
                eve.NroNfe = Fn.GetInt(EVENTO.Rows[0], "NroNfe");
                eve.stChave = Fn.GetString(EVENTO.Rows[0], "Chave");
            }
            EVENTO.Dispose();
            if (String.IsNullOrEmpty(eve.stChave))
                return "Erro: Não Localizado Base Dados";
            try
            {
                // Any failure while building the cancellation file path is ignored. ArquivoXml
                // then stays empty and the method reports that the file was not found.
                NFeAux nfeAux = new NFeAux(codigoNFe);
                MileLor.nfecsharp.GerenciaArquivos arquivos = nfeAux.NFe.GetArquivos();
                arquivos.CriaArquivosEventoCancelamento(eve.stChave);
                eve.ArquivoXml = arquivos.ArquivoArmazenar.FullName;
                // A path that points to a missing file is cleared, so the check below treats it
                // like no path at all.
                if (eve.ArquivoXml.Length > 0)
                    if (!File.Exists(eve.ArquivoXml))
                        eve.ArquivoXml = string.Empty;
            }
            catch (Exception)
            {

            }
            if (String.IsNullOrEmpty(eve.ArquivoXml))
                return "Erro: Arquivo Não Localizado";
            try
            {
                string ret = string.Empty;
                // The invoice code is passed on, so the invoice is looked up by code again rather
                // than by the key in the XML.
                if (!eve.ArmazenaXml(new FileInfo(eve.ArquivoXml), codigoNFe))
                {
                    ret = eve.m_Error;
                    // An empty m_Error gives a generic message, and a non-empty one is prefixed
                    // with "Erro: ".
                    if (ret.Length == 0)
                        ret = "Erro ao Armazenar o XML";
                    else
                        ret = "Erro: " + ret;
                }
                return ret;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }
        /// <summary>
        /// Success is an empty string. Without an invoice code, the link to the invoice comes only
        /// from the access key inside the XML.
        /// </summary>
        public static String ArmazenaXml(String arquivo)
        {
            try
            {
                string ret = string.Empty;
                NFE_Eventos eve = new NFE_Eventos();
                if (!eve.TableExist())
                    eve.CreateTableDB();
                if (!eve.ArmazenaXml(new FileInfo(arquivo)))
                {
                    ret = eve.m_Error;
                    if (ret.Length == 0)
                        ret = "Erro ao Armazenar o XML";
                    else
                        ret = "Erro: " + ret;
                }
                return ret;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }
        /// <summary>
        /// Same as the overload above, except that the invoice is first looked up by the given code
        /// in NFE_Capa.
        /// </summary>
        public static String ArmazenaXml(String arquivo, int codigoNFe)
        {
            try
            {
                string ret = string.Empty;
                NFE_Eventos eve = new NFE_Eventos();
                if (!eve.TableExist())
                    eve.CreateTableDB();
                if (!eve.ArmazenaXml(new FileInfo(arquivo), codigoNFe))
                {
                    ret = eve.m_Error;
                    if (ret.Length == 0)
                        ret = "Erro ao Armazenar o XML";
                    else
                        ret = "Erro: " + ret;
                }
                return ret;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }
        /// <summary>
        /// The table does not generate Codigo itself, because the column is a plain NOT NULL int
        /// with the primary key on it.
        /// </summary>
        public override bool CreateTableDB()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" CREATE TABLE [NFE_Eventos](");
            sb.Append("\t[Codigo] [int] NOT NULL,");
            sb.Append("\t[Data] [datetime] NULL,");
            sb.Append("\t[CodNotaFiscal] [int] NULL,");
            sb.Append("\t[NroNfe] [int] NULL,");
            // 44 characters is the length of an NF-e access key.
            sb.Append("\t[stChave] [nvarchar](44) NULL,");
            sb.Append("\t[DescTipoEvento] [nvarchar](44) NULL,");
            sb.Append("\t[CodTipoEvento] [int] NULL,");
            sb.Append("\t[Numero] [int] NULL,");
            sb.Append("\t[Sequ] [int] NULL,");
            sb.Append("\t[stXml] [nvarchar](max) NULL,");
            sb.Append("\t[NroProtocolo] [nvarchar](255) NULL,");
            sb.Append("\t[ArquivoXml] [nvarchar](255) NULL,");
            sb.Append("\t[Usuario] [int] NULL,");
            sb.Append("\t[UsuarioNome] [nvarchar](100) NULL,");
            sb.Append("\t[Computador] [nvarchar](100) NULL,");
            sb.Append("CONSTRAINT [PK_NFE_Eventos] PRIMARY KEY CLUSTERED ");
            sb.Append("(");
            sb.Append("\t[Codigo] ASC");
            sb.Append(")WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]");
            sb.Append(") ON [PRIMARY]");
            DalHelper dal = GetDal();
            int x = dal.ExecuteNonQuery(sb.ToString());
            // A result of -1 from ExecuteNonQuery is taken as failure, and the DAL's error text is
            // copied into m_Error.
            if (x == -1)
            {
                m_Error = dal.erro;
                return false;
            }
            return true;
        }
        #endregion
    }
}
