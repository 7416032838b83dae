/*
 * Tracks the outcome of sending an NF-e through rows of table NFE_Lotes, one per attempt. The load
 * methods read return XML files and fill in the protocol, receipt, access key, status code and
 * message. They set Status to Enviado when the authorization code or text is found, and to Erro
 * otherwise. Rejeitou, Denegou and EmProcessamento then classify the result by searching the
 * message text, and EmProcessamento also changes Status. Save caps the long text fields before the
 * base class stores them.
 */
using System;
using System.Text;
using Peldedex.ClassesApoio;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Data;
using static Peldedex.Servicos.ObterXmlNFe;
using System.Linq;
namespace Peldedex.Business.NFe
{
    /// <summary>
    /// String fields start out empty, and the setters that use Fn.Left cap values at 250
    /// characters.
    /// </summary>
    [Serializable]
    public class NFE_Lotes : ObjSave
    {
        /// <summary>
        /// Unlike the other constructors, this one binds no connection, sets no table name and sets
        /// no Status.
        /// </summary>
        public NFE_Lotes()
        { }
        /// <summary>
        /// The number given here is stored as NroNotaFiscal, which the receipt queries filter on.
        /// </summary>
        public NFE_Lotes(int nroNotaFiscal)
        {
            SetConexaoDB(Fn.User.ConexaoDB);
            TableName = "NFE_Lotes";
            Struct = this;
            Status = status.NaoEnviado;
            DataGeracao = DateTime.Now;
            NroNotaFiscal = nroNotaFiscal;
        }
        /// <summary>
        /// Uses the emission date when there is one and the current time otherwise. Note the
        /// crossover: ProtocoloNFE fills NumeroProtocolo and NroProtocolo fills NumeroRecibo.
        /// </summary>
        public NFE_Lotes(GetXMLNFeConfig dados)
        {
            SetConexaoDB(Fn.User.ConexaoDB);
            TableName = "NFE_Lotes";
            Struct = this;
            Status = status.NaoEnviado;
            if (dados.Emissao.HasValue)
                DataGeracao = dados.Emissao.Value;
            else
                DataGeracao = DateTime.Now;
            NroNotaFiscal = dados.Codigo;
            NroChaveNF = dados.Chave;
            NumeroProtocolo = dados.ProtocoloNFE;
            NumeroRecibo = dados.NroProtocolo;
        }
        /// <summary>
        /// Same field mapping as the constructor above, taken from a loaded invoice and dated with
        /// the current time.
        /// </summary>
        public NFE_Lotes(GerenciaCapaNFe documento)
        {
            SetConexaoDB(Fn.User.ConexaoDB);
            TableName = "NFE_Lotes";
            Struct = this;
            Status = status.NaoEnviado;
            DataGeracao = DateTime.Now;
            NroNotaFiscal = documento.Codigo;
            NroChaveNF = documento.stChave;
            NumeroProtocolo = documento.ProtocoloNFE;
            NumeroRecibo = documento.NroProtocolo;
        }
        /// <summary>
        /// Loads the newest row for this invoice, meaning the highest Codigo. The NroNotaFiscal
        /// &gt; 0 condition means an invoice number of 0 matches no row.
        /// </summary>
        public void ObterUltimoRecibo()
        {
            Codigo = Fn.CInt(GetDal().GetData("SELECT MAX(Codigo) AS C FROM NFE_Lotes WHERE NroNotaFiscal = " + NroNotaFiscal + " AND NroNotaFiscal > 0", "C", true));
            Load(Codigo);
        }
        /// <summary>
        /// Same as above, but only rows whose stored status number matches are considered.
        /// </summary>
        public void ObterUltimoRecibo(status Status)
        {
            Codigo = Fn.CInt(GetDal().GetData("SELECT MAX(Codigo) AS C FROM NFE_Lotes WHERE NroNotaFiscal = " + NroNotaFiscal + " AND NroNotaFiscal > 0 AND codStatus = " + (int)Status, "C", true));
            Load(Codigo);
        }
        /// <summary>
        /// Retorna o texto resumindo o lote
        /// </summary>
        public string ExibeMensagem()
        {
            // Builds a text with one line per item, each ending in a newline, including the last.
            // The date is shown as dd/MM/yyyy and the time as HH:mm.
            StringBuilder msg = new StringBuilder();
            msg.Append("Lote gerado em: " + DataGeracao.ToString("dd/MM/yyyy") + " às " + DataGeracao.ToString("HH:mm"));
            msg.Append(Environment.NewLine);
            msg.Append("Chave: " + NroChaveNF);
            msg.Append(Environment.NewLine);
            msg.Append("Nro Protocolo: " + NumeroProtocolo);
            msg.Append(Environment.NewLine);
            msg.Append("Nro Recibo: " + NumeroRecibo);
            msg.Append(Environment.NewLine);
            msg.Append("Status: " + txtStatus);
            msg.Append(Environment.NewLine);
            msg.Append("Retorno Sefaz: " + Mensagem);
            msg.Append(Environment.NewLine);
            return msg.ToString();
        }
        /// <summary>
        /// Overwrites the invoice number, message and date, then saves. The result of Save is
        /// ignored, so this returns false only when an exception is thrown.
        /// </summary>
        public bool AddRejeicaoNFe(GetXMLNFeConfig dados)
        {
            try
            {
                NroNotaFiscal = dados.Codigo;
                Mensagem = dados.Erro;
                DataGeracao = DateTime.Now;
                Save();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true whenever the file was loaded, even if Status ends as Erro. It returns false
        /// only when the file is missing or reading it throws.
        /// </summary>
        public bool LerArquivoDistribuicao(string path)
        {
            try
            {
                _caminhoArquivo = path;
                if (File.Exists(_caminhoArquivo))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(_caminhoArquivo);
                    // The receipt number is cleared because this kind of file is not read for one.
                    NumeroRecibo = string.Empty;
                    XmlNodeList ideXML = doc.GetElementsByTagName("ide");
                    if (ideXML != null)
                        nNF = Fn.LerNodeInfoProt(ideXML, "nNF");
                    XmlNodeList nodeLeiautePROT = doc.GetElementsByTagName("infProt");
                    if (nodeLeiautePROT != null)
                    {
                        NroChaveNF = Fn.LerNodeInfoProt(nodeLeiautePROT, "chNFe");
                        cStat = Fn.CInt(Fn.LerNodeInfoProt(nodeLeiautePROT, "cStat"));
                        Mensagem = Fn.LerNodeInfoProt(nodeLeiautePROT, "xMotivo");
                        NumeroProtocolo = Fn.LerNodeInfoProt(nodeLeiautePROT, "nProt");
                        ObterNumeroNfe();
                        // Status becomes Enviado when there is an access key and cStat is 100, or
                        // when the message contains "Autorizado o uso da NF" in any letter case.
                        // Anything else becomes Erro.
                        if (NroChaveNF.Length > 0 && cStat == 100)
                            Status = status.Enviado;
                        else
                        {
                            String Autorizado = "Autorizado o uso da NF";
                            if (Mensagem.ToLower().Contains(Autorizado.ToLower()))
                                Status = status.Enviado;
                            else
                                Status = status.Erro;
                        }

                    }
                    else
                    {
                        _mensagem = "Atributo infProt Não Localizado no arquivo de retorno - Arquivo Inválido";
                        _numeroProtocolo = string.Empty;
                        _numeroRecibo = string.Empty;
                        Status = status.Erro;
                    }
                    return true;
                }
                else
                {
                    _mensagem = "Arquivo Não Localizado";
                    _numeroProtocolo = string.Empty;
                    _numeroRecibo = string.Empty;
                    Status = status.Erro;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _mensagem = "Erro ao Ler o Arquivo de Retorno: " + ex.Message;
                _numeroProtocolo = string.Empty;
                _numeroRecibo = string.Empty;
                Status = status.Erro;
                return false;
            }
        }
        /// <summary>
        /// Text without an "Arquivo Xml:" line is taken as a receipt number. The return file for
        /// that receipt is located through GerenciaArquivos and then read.
        /// </summary>
        public bool LerArquivoRetorno(string recibo)
        {
            if (String.IsNullOrEmpty(recibo))
                return false;
            // The text may be a status message holding a line "Arquivo Xml: <path>". Only the
            // first such line is used; the path keeps its case.
            if (recibo.ToLower().Contains("Arquivo Xml:".ToLower()))
            {
                var tx = Fn.Split(recibo, Environment.NewLine.ToString(), false);
                for (int t = 0; t < tx.Length; t++)
                {
                    if (tx[t].ToLower().Contains("Arquivo Xml: ".ToLower()))
                    {
                        string[] sub = System.Text.RegularExpressions.Regex.Replace(tx[t], "Arquivo Xml:", "@", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Split('@');
                        return LerArquivoRetorno(new FileInfo(sub[1].Trim()));
                    }
                }
            }
            var nfeAux = new NFeAux();
            var gerenciaArquivos = new MileLor.nfecsharp.GerenciaArquivos(nfeAux.NFe.Emp);
            gerenciaArquivos.CriaArquivosNfeRetRecepcao(recibo);
            _caminhoArquivo = gerenciaArquivos.ArquivoRetorno.FullName;
            return LerArquivoRetorno(new FileInfo(_caminhoArquivo));

        }
        /// <summary>
        /// Fills the same fields as the distribution reader. In addition, the receipt number and a
        /// batch-level cStat and message can come from retConsReciNFe.
        /// </summary>
        public bool LerArquivoRetorno(FileInfo arquivo)
        {
            string Recibo = string.Empty;
            try
            {
                // The receipt number is guessed from the file name's digits, with 0 meaning none.
                // It is used only to fill NumeroRecibo in the failure branches.
                Recibo = Fn.CLong(Fn.RemoveLetras(Fn.RemoveChar(arquivo.Name, true)).Trim()).ToString();
                if (Recibo == "0")
                    Recibo = string.Empty;
            }
            catch (Exception)
            {

            }
            try
            {
                _caminhoArquivo = arquivo.FullName;
                if (File.Exists(_caminhoArquivo))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(_caminhoArquivo);
                    XmlNodeList nodeLeiauteRecibo = doc.GetElementsByTagName("retConsReciNFe");
                    if (nodeLeiauteRecibo != null)
                    {
                        NumeroRecibo = Fn.LerNodeInfoProt(nodeLeiauteRecibo, "nRec");
                        cStat =  Fn.CInt(Fn.LerNodeInfoProt(nodeLeiauteRecibo, "cStat"));
                        Mensagem = Fn.LerNodeInfoProt(nodeLeiauteRecibo, "xMotivo");
                    }
                    XmlNodeList ideXML = doc.GetElementsByTagName("ide");
                    if (ideXML != null)
                        nNF = Fn.LerNodeInfoProt(ideXML, "nNF");
                    XmlNodeList nodeRecibo = doc.GetElementsByTagName("infRec");
                    if (nodeRecibo != null)
                        if (String.IsNullOrEmpty(NumeroRecibo))
                            NumeroRecibo = Fn.LerNodeInfoProt(nodeRecibo, "nRec");
                    XmlNodeList nodeLeiautePROT = doc.GetElementsByTagName("infProt");
                    if (nodeLeiautePROT != null)
                    {
                        NroChaveNF = Fn.LerNodeInfoProt(nodeLeiautePROT, "chNFe");
                        string Motivo = Fn.LerNodeInfoProt(nodeLeiautePROT, "xMotivo");
                        // The protocol's cStat and message replace the batch-level ones only when
                        // the protocol has a message text, so an empty xMotivo keeps the batch
                        // status.
                        if (Motivo.Length > 0)
                        {
                            cStat = Fn.CInt(Fn.LerNodeInfoProt(nodeLeiautePROT, "cStat"));
                            Mensagem = Motivo;
                        }
                        NumeroProtocolo = Fn.LerNodeInfoProt(nodeLeiautePROT, "nProt");
                        ObterNumeroNfe();
                        // Same authorization rule as in LerArquivoDistribuicao.
                        if (NroChaveNF.Length > 0 && cStat == 100)
                            Status = status.Enviado;
                        else
                        {
                            String Autorizado = "Autorizado o uso da NF";
                            if (Mensagem.ToLower().Contains(Autorizado.ToLower()))
                                Status = status.Enviado;
                            else
                                Status = status.Erro;
                        }
                        
                    }
                    else
                    {
                        this._mensagem = "Atributo infProt Não Localizado no arquivo de retorno - Arquivo Inválido";
                        this._numeroProtocolo = string.Empty;
                        this._numeroRecibo = Recibo;
                        Status = status.Erro;
                    }
                    return true;
                }
                else
                {
                    this._mensagem = "Arquivo Não Localizado";
                    this._numeroProtocolo = string.Empty;
                    this._numeroRecibo = Recibo;
                    Status = status.Erro;
                    return false;
                }
            }
            catch (Exception ex)
            {
                this._mensagem = "Erro ao Ler o Arquivo de Retorno: " + ex.Message;
                this._numeroProtocolo = string.Empty;
                this._numeroRecibo = Recibo;
                Status = status.Erro;
                return false;
            }
        }

        /// <summary>
        /// Falls back to the invoice number inside the access key when no nNF was read. In the
        /// 44-digit key, the number is the 9 digits starting at offset 25, and a length above 33 is
        /// what makes Substring(25, 9) fit. Example: digits "000001234" become "1234" after the
        /// conversion to long.
        /// </summary>
        protected void ObterNumeroNfe()
        {
            if (nNF.Length == 0)
                if (NroChaveNF.Length > 33)
                {
                    try
                    {
                        nNF = Fn.CLong(NroChaveNF.Substring(25, 9)).ToString();
                    }
                    catch (Exception)
                    {

                    }
                }
        }
        /// <summary>
        /// Also sets Status to EmProcessamento when the message matches, in any letter case, so
        /// calling it changes state.
        /// </summary>
        public bool EmProcessamento()
        {
            if (Mensagem.ToUpper().Contains("Lote em processamento".ToUpper()))
            {
                Status = status.EmProcessamento;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The order of checks matters. A denial is never counted as a rejection, and a lot still
        /// being processed is not either; that check also switches Status to EmProcessamento. After
        /// those, any form of "rejeic" in the message counts. Failing that, a status of Erro or
        /// NaoEnviado counts as rejected, so a lot that was never sent and has an empty message
        /// returns true.
        /// </summary>
        public bool Rejeitou()
        {
            if (Denegou())
                return false;
            if (EmProcessamento())
                return false;
            if (Mensagem.Contains("Rejeição") || Mensagem.Contains("Rejeicao")
                || Mensagem.ToLower().Contains("rejeicao") || Mensagem.ToLower().Contains("rejeição")
                || Mensagem.ToLower().Contains("rejeic"))
                return true;
            else
            {
                if (Status == status.Erro || Status == status.NaoEnviado)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Matches "denegado" in any letter case, which also covers "uso denegado".
        /// </summary>
        public bool Denegou()
        {
            if (Mensagem.ToLower().Contains("uso denegado") || Mensagem.ToLower().Contains("denegado"))
                return true;
            return false;
        }
        /// <summary>
        /// Uses the same rejection words as Rejeitou but looks only at the given text, not at the
        /// status.
        /// </summary>
        public bool RejeitouCancelamentoNfe(string texto)
        {
            if (texto.Contains("Rejeição") || texto.Contains("Rejeicao")
                || texto.ToLower().Contains("rejeicao") || texto.ToLower().Contains("rejeição")
                || texto.ToLower().Contains("rejeic"))
                return true;
            return false;
        }
        /// <summary>
        /// Reads &lt;application directory&gt;\nfe\retornos\&lt;lote&gt;-pro-rec.xml and returns
        /// the first nProt text. On failure it returns text starting with "Erro:"; a file with no
        /// nProt fails on Item(0), and that error text ends with the file's raw content.
        /// </summary>
        private string NrProtocoloNFe(string NroProtocoloLote)
        {
            try
            {
                string Result = null;
                Result = string.Empty;
                string TextNfe = string.Empty;
                try
                {
                    //Le arquivo XML de protocolo do Lote
                    String nomeArquivo = Fn.DiretorioAplicacao;
                    nomeArquivo += "\\nfe\\retornos\\" + NroProtocoloLote + "-pro-rec.xml";
                    if(!File.Exists(nomeArquivo))
                    {
                        return "Erro: Não foi localizado o arquivo " + nomeArquivo;
                    }
                    StreamReader leitor = null;
                    leitor = File.OpenText(nomeArquivo);
                    TextNfe = leitor.ReadToEnd();
                    leitor.Close();
                    XmlDocument xmlRetorno = new XmlDocument();
                    xmlRetorno.LoadXml(TextNfe);
                    XmlNodeList Nodelist = xmlRetorno.GetElementsByTagName("nProt");
                    string numeroProtocolo = (Nodelist.Item(0).InnerText);
                    Result = numeroProtocolo;
                }
                catch (Exception Erro)
                {
                    Result = "Erro: " + Erro.Message + Fn.VbCrLf + TextNfe;
                }
                return Result;
            }
            catch (Exception ex)
            {
                return "Erro: " + ex.Message;
            }
        }
        /// <summary>
        /// Reads the emitter's CNPJ from the last file loaded into CaminhoArquivo. If none is
        /// found, it takes 14 characters at offset 6 of the access key, which is the emitter's CNPJ
        /// in the NF-e key layout. A key length above 19 is what makes that substring fit.
        /// </summary>
        public string GetCnpjEmitente()
        {
            String Retorno = string.Empty;
            try
            {
                if (File.Exists(_caminhoArquivo))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(_caminhoArquivo);
                    XmlNodeList nodeLeiautePROT = doc.GetElementsByTagName("emit");
                    if (nodeLeiautePROT != null)
                        Retorno =  Fn.LerNodeInfoProt(nodeLeiautePROT, "CNPJ");
                }
            }
            catch (Exception)
            {
                Retorno = string.Empty;
            }
            if (Retorno.Length == 0)
            {
                if (NroChaveNF == null)
                    NroChaveNF = string.Empty;
                if (NroChaveNF.Length > 19)
                {
                    Retorno = NroChaveNF.Substring(6, 14);
                }
            }
            return Retorno;
        }

        #region Atributos
        /// <summary>
        /// NroLote, NumeroProtocolo, NumeroRecibo and NroChaveNF are capped at 250 characters
        /// through Fn.Left when they are set.
        /// </summary>
        public string NroLote
        {
            get { return _nroLote; }
            set { _nroLote = Fn.Left(value, 250); }
        }
        public int NroNotaFiscal { get; set; }
        public string nNF
        {
            get { return _nf; }
            set { _nf = value; }
        }
        public string NumeroProtocolo
        {
            get { return _numeroProtocolo; }
            set { _numeroProtocolo = Fn.Left(value, 250); }
        }
        public string NumeroRecibo
        {
            get { return _numeroRecibo; }
            set { _numeroRecibo = Fn.Left(value, 250); }
        }
        public string NroChaveNF
        {
            get { return _nroChaveNF; }
            set { _nroChaveNF = Fn.Left(value, 250); }
        }
        public DateTime DataGeracao { get; set; }
        public string Mensagem
        {
            get { return _mensagem; }
            set { _mensagem = value; }
        }
        public string CaminhoArquivo
        {
            get { return _caminhoArquivo; }
            set { _caminhoArquivo = value; }
        }
        public int codStatus { get; set; }
        /// <summary>
        /// Status is a view over codStatus, which holds the number; the numbers are defined in the
        /// status enum below.
        /// </summary>
        public status Status
        {
            get { return (status)codStatus; }
            set { codStatus = (int)value; }
        }
        /// <summary>
        /// Enum.GetName returns null for a number that has no status member.
        /// </summary>
        public string txtStatus { get { return Enum.GetName(typeof(status), codStatus); } }
        /// <summary>
        /// A lot that is still processing counts as containing an error, as well as one marked
        /// Erro.
        /// </summary>
        public bool ContemErro { get { return Status == status.Erro || Status == status.EmProcessamento; } }
        /// <summary>
        /// The protocol is valid when it is a nonzero number after spaces are removed. Text that
        /// fails conversion gives false instead of throwing.
        /// </summary>
        public bool NumeroProtocoloValido
        {
            get
            {
                try
                {
                    return Fn.CLong(NumeroProtocolo.Replace(" ", string.Empty).Trim()) != 0;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
        }
        protected string _nroLote = string.Empty;
        protected string _nf = string.Empty;
        protected string _numeroProtocolo = string.Empty;
        protected string _numeroRecibo = string.Empty;
        public int cStat = 0;
        protected string _nroChaveNF = string.Empty;
        protected string _mensagem = string.Empty;
        protected string _caminhoArquivo = string.Empty;
        /// <summary>
        /// The numbers are what ObterUltimoRecibo(status) compares against codStatus, so changing
        /// them would make it match different rows.
        /// </summary>
        public enum status
        {
            NaoEnviado = 0,
            Enviado = 1,
            Erro = 2,
            EmProcessamento = 3
        }
        #endregion
        #region Funções Próprias
        /// <summary>
        /// The file path is passed through Fn.SetTexto and the path and message are cut to 250
        /// characters before the base save; other fields are already capped by their setters.
        /// </summary>
        public override bool Save()
        {
            CaminhoArquivo = Fn.Left(Fn.SetTexto(CaminhoArquivo), 250);
            Mensagem = Fn.Left(Mensagem, 250);
            return base.Save();
        }
        #endregion
    }
}
