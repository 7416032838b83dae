/*
 * Reads the SEFAZ distribution reply (retDistDFeInt) for one branch and sends it on to the server.
 * Data enters in one of two ways. The constructor that takes a file loads the XML and then parses
 * it in LerArquivo. LerRetornoTxtSefaz parses a pipe-separated key:value text and loads the XML
 * file that text names. Both paths fill TextoXml, cStat and Mensagem, and report file and XML
 * failures through the Erro flag and message instead of exceptions. SalvarTabelas then posts
 * TextoXml, the file path and the branch to the server and returns the request object with its
 * outcome.
 */
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using static Peldedex.Servicos.AcoesDFe;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Peldedex.Business.NFe
{
    public class DFe
    {

        /// <summary>
        /// Manifestation states. GetStatusDocumento turns these numeric values into list ids and
        /// DescricaoOperacao looks them up, so changing a value changes the id callers see.
        /// </summary>
        public enum statusOperacao
        {
            SemManifestacao = 0,
            Confirmado = 210200,
            Desconhecida = 210220,
            NãoRealizada = 210240,
            Ciencia = 210210,
        }

        /// <summary>
        /// Starts as retConsNFeDest, but LerArquivo overwrites it with retDistDFeInt before its
        /// lookup, so the initial value only remains if LerArquivo never runs.
        /// </summary>
        protected string atributo = "retConsNFeDest";
        XmlDocument doc;
        /// <summary>
        /// Error flag shared by every reading path; each path resets or sets it, and callers must
        /// check it together with Mensagem because read failures are caught rather than thrown.
        /// </summary>
        public bool Erro = false;
        public int Empresa = 0;

        /// <summary>
        /// NSU counters from the reply; MensagemContinuacao compares them, and SalvarTabelas uses
        /// maxNSU as the fallback batch number.
        /// </summary>
        public long maxNSU = 0;
        public long ultNSU = 0;
        public string chNFe = string.Empty;
        public string dhRecbto = string.Empty;
        public string NumeroReciboLote = string.Empty;
        public string NumeroProtocolo = string.Empty;
        public string TextoXml = string.Empty;
        protected string _mensagem = string.Empty;
        public int cStat = 0;
        public string ArquivoRetorno { get; private set; }

        public DFe(int filial)
        {
            Empresa = filial;
        }
        /// <summary>
        /// Loads the reply file and checks, case-insensitively, for the text retDistDFeInt&gt;, so
        /// a closing tag satisfies the check even when the opening tag carries attributes. On any
        /// failure Erro is set and the constructor returns early, leaving Empresa at 0 and the
        /// reply fields at their defaults.
        /// </summary>
        public DFe(string arqRetorno, int filial)
        {
            this.ArquivoRetorno = arqRetorno;
            Erro = false;
            try
            {
                doc = new XmlDocument();             
                doc.Load(ArquivoRetorno);
                TextoXml = doc.OuterXml;
                if (!TextoXml.ToUpper().Contains("retDistDFeInt>".ToUpper()))
                {
                    this._mensagem = "tag retDistDFeInt não localizada no Arquivo de Retorno: " + arqRetorno;
                    Erro = true;
                    return;
                }
            }
            catch (Exception e)
            {
                this._mensagem = "Erro ao Ler o Arquivo de Retorno: " + e.Message;
                Erro = true;
                return ;
            }
            // Reached only when the file loaded and holds the tag; LerArquivo parses TextoXml
            // again into a fresh document rather than reusing doc.
            Empresa = filial;
            LerArquivo();
        }

        /// <summary>
        /// Turns text such as cStat:138|Chave:123 into id/name pairs: it splits on pipes, then in
        /// each piece the text before the first colon becomes the id and the rest becomes the name.
        /// Text without any pipe yields an empty list, even if it holds a single pair.
        /// </summary>
        private List<DropValue> splitValues(string txtRetorno)
        {
            var ret = new List<DropValue>();
            if (string.IsNullOrEmpty(txtRetorno))
                return ret;

            if (!txtRetorno.Contains("|"))
                return ret;
            else
            {
                string[] split = txtRetorno.Split('|');
                for (int i = 0; i < split.Length; i++)
                {
                    string item = split[i];
                    var value = new DropValue(string.Empty);
                    if (item.Contains(":"))
                    {
                        var sp = item.Split(':');
                        value.getId = sp[0];
                        // Rejoins everything after the first colon, so Hora:10:30 keeps 10:30 as
                        // its name.
                        value.getName = SplitToString(sp, 1);
                    }
                    // Pieces with an empty key such as :abc are dropped; a colon-less piece is
                    // kept only if the one-argument DropValue constructor gave it a non-empty id.
                    if (value.getId.Length > 0)
                        ret.Add(value);
                }
                return ret;
            }
        }

        /// <summary>
        /// Joins txt[posINI] onward with colons; the decrement plus the i &gt; posINI test make
        /// output start at index posINI. For [Hora, 10, 30] and posINI 1 the result is 10:30, and a
        /// posINI past the end gives an empty string.
        /// </summary>
        private string SplitToString(string[] txt, int posINI)
        {
            try
            {
                var foundIni = false;
                posINI--;
                var sb = new StringBuilder();
                for (int i = 0; i < txt.Length; i++)
                {
                    if (i > posINI)
                        foundIni = true;
                    if (foundIni)
                        sb.Append(sb.ToString().Length == 0 ? txt[i] : ":" + txt[i]);
                }
                return sb.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Parses the pipe-separated reply text, e.g. cStat:138|Mensagem:ok|Arquivo:path, matching
        /// keys case-insensitively, then loads the XML file named by Arquivo into doc and TextoXml.
        /// Unlike the file constructor it does not call LerArquivo, so maxNSU and ultNSU are not
        /// refreshed here.
        /// </summary>
        public void LerRetornoTxtSefaz(string txtRetorno)
        {
            string DATACONSULTA = "";
            string HORACONSULTA = "";
            string Status = "";
            // Cleared first so a path left by an earlier call is not reused when the text lacks an
            // Arquivo entry.
            ArquivoRetorno = string.Empty;
            Erro = false;

            // The text erro:, in any letter case, sends the input to the error branch even when it
            // also holds pipes.
            if (txtRetorno.Contains("|") && !txtRetorno.ToLower().Contains("erro:"))
            {
                var lst = splitValues(txtRetorno);
                foreach (var item in lst)
                {
                    if (item.getId.ToUpper().Equals("NumeroReciboLote".ToUpper()))
                        this.NumeroReciboLote = item.getName;
                    if (item.getId.ToUpper().Equals("Mensagem".ToUpper()))
                        this._mensagem = item.getName;
                    if (item.getId.ToUpper().Equals("Chave".ToUpper()))
                        this.chNFe = item.getName;
                    if (item.getId.ToUpper().Equals("Status".ToUpper()))
                        Status = item.getName;
                    if (item.getId.ToUpper().Equals("cStat".ToUpper()))
                        this.cStat = Fn.CInt(item.getName);
                    if (item.getId.ToUpper().Equals("NumeroProtocolo".ToUpper()))
                        this.NumeroProtocolo = item.getName;

                    if (item.getId.ToUpper().Equals("Data".ToUpper()))
                        DATACONSULTA = item.getName;
                    if (item.getId.ToUpper().Equals("Hora".ToUpper()))
                        HORACONSULTA = item.getName.Replace("@", ":");

                    if (item.getId.ToUpper().Equals("Arquivo".ToUpper()))
                        this.ArquivoRetorno = item.getName;
                }
                // Built even when Data or Hora is missing, which gives a value with a lone space
                // at one end.
                dhRecbto = DATACONSULTA + ' ' + HORACONSULTA;
                Erro = false;
            }
            else
            {
                if (txtRetorno.ToLower().Contains("erro:"))
                {
                    this._mensagem = txtRetorno + Fn.VbCrLf + "Arquivo: " + ArquivoRetorno;
                    Erro = true;
                }
            }
            // Text with neither pipes nor erro: leaves Erro false and ArquivoRetorno empty, so the
            // load below fails on the empty path and the catch reports it.
            if (!Erro)
            {
                try
                {
                    doc = new XmlDocument();
                    doc.Load(ArquivoRetorno);
                    TextoXml = doc.OuterXml;
                }
                catch (Exception e)
                {
                    this._mensagem = "Erro ao Ler o Arquivo de Retorno: " + e.Message;
                    Erro = true;
                }
            }
        }

        /// <summary>
        /// Parses TextoXml and clears Mensagem and cStat first, so no stale values survive. It then
        /// fills the counters, the response time, the reason text and the status from the
        /// retDistDFeInt elements through the Fn helpers. Returns false only when an exception is
        /// caught.
        /// </summary>
        protected bool LerArquivo()
        {
            try
            {
                doc = new XmlDocument();
                doc.LoadXml(TextoXml);
                XmlNodeList nodeLst = null;

                atributo = "retDistDFeInt";
                nodeLst = doc.GetElementsByTagName(atributo);
                this.Mensagem = string.Empty;
                cStat = 0;
                if (nodeLst != null)
                {
                    this.maxNSU = Fn.CLong(Fn.LerNodeInfoProt(nodeLst, "maxNSU"));
                    this.ultNSU = Fn.CLong(Fn.LerNodeInfoProt(nodeLst, "ultNSU"));
                    this.dhRecbto = Fn.LerNodeInfoProt(nodeLst, "dhResp");
                    this._mensagem = Fn.LerNodeInfoProt(nodeLst, "xMotivo");
                    this.cStat = Fn.CInt(Fn.LerNodeInfoProt(nodeLst, "cStat"));
                }
                else
                {
                    this._mensagem = "Atributo " + atributo + " Não Localizado no arquivo de retorno - Arquivo Inválido";
                    this.Erro = true;
                }
                return true;
            }
            catch (Exception e)
            {
                this._mensagem = "Erro ao Ler o Arquivo de Retorno: " + e.Message;
                this.Erro = true;
                return false;
            }
        }

        /// <summary>
        /// Builds the status choices: each entry's id is the enum value as a string, e.g. 210210
        /// for Ciência, and 0 for no manifestation. DescricaoOperacao depends on these ids matching
        /// the enum.
        /// </summary>
        public static List<DropValue> GetStatusDocumento()
        {

            var ret = new List<DropValue>();
            ret.Add(new DropValue("Sem Manifestação do Destinatário", ((int)(0)).ToString()));
            ret.Add(new DropValue("Confirmada Operação", ((int)(statusOperacao.Confirmado)).ToString()));
            ret.Add(new DropValue("Desconhecimento da Operação", ((int)(statusOperacao.Desconhecida)).ToString()));
            ret.Add(new DropValue("Operação Não Realizada", ((int)(statusOperacao.NãoRealizada)).ToString()));
            ret.Add(new DropValue("Ciência da Operação", ((int)(statusOperacao.Ciencia)).ToString()));

            return ret;

        }
        /// <summary>
        /// Linear lookup by id string; a status value not in the list yields an empty string.
        /// </summary>
        protected string DescricaoOperacao(statusOperacao status)
        {
            var lst = GetStatusDocumento();
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].getId == ((int)status).ToString())
                    return lst[i].getName;
            }
            return string.Empty;
        }
        public string Mensagem
        {
            get
            {
                return _mensagem;
            }
            set
            {
                this._mensagem = value;
            }
        }
        /// <summary>
        /// ultNSU equal to or above maxNSU, e.g. 500 and 500, means SEFAZ has no more documents;
        /// 400 and 500 means more remain to be queried.
        /// </summary>
        public string MensagemContinuacao
        {
            get
            {
                if (ultNSU >= maxNSU)
                    return "SEFAZ não possui mais documentos para o CNPJ informado;";
                else
                    return "SEFAZ possui mais documentos para o CNPJ informado, ou ainda não avaliou a totalidade da sua base de dados.";
            }
        }
        /// <summary>
        /// Posts the reply XML, the file path and the branch as a SalvarTabelas action. An empty
        /// response copies the request error into Erro and calls TransmitirDepois; otherwise the
        /// response JSON is loaded into the same object. That object is returned in both cases, so
        /// the caller inspects its Erro.
        /// </summary>
        public AcoesDFeConfig SalvarTabelas()
        {
            var data1 = new AcoesDFeConfig() { userHash = Fn.User.ID, Acao = AcoesDFeConfig.TpAcao.SalvarTabelas };
            data1.Erro = string.Empty;
            data1.SetNullables();
            data1.XML = TextoXml;
            data1.Arquivo = ArquivoRetorno;
            data1.Empresa = Empresa;
            // The batch number falls back to maxNSU when it is still zero after SetNullables;
            // Fn.CInt narrows the long counter to int.
            if (data1.NroLote == 0)
                data1.NroLote = Fn.CInt(maxNSU);
            var server = new ServerRequest(data1);
            server.Encode = Encoding.UTF8;
            server.SetTimeOut(15);
            var response = server.GetJsonResponse(data1);
            if (response.Length == 0)
            {
                data1.Erro = server.Erro;
                data1.TransmitirDepois();
            }
            else
                data1.LoadFromJson(response);

            return data1;
        }
    }
}
