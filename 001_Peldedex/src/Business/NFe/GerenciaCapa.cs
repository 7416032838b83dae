using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NFeDllv2;
using Peldedex.ClassesApoio;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using static Peldedex.Servicos.ObterXmlNFe;
using System.Windows.Forms;

using NFe.Settings;

namespace Peldedex.Business.NFe
{
    /// <summary>
    /// Classe para gerenciar os dados da tabela Capa de
    /// Nf-e. Exemplo de uso:
    /// GerenciaCapaNFe ncp = new GerenciaCapaNFe();
    /// ncp.Codigo = 26;
    /// </summary>
    public class GerenciaCapaNFe
    {
        /// <summary>
        /// Chave primária da tabela NFE_Capa.
        /// </summary>
        public Int32 Codigo { get; set; }
        public Int32 NroNfe { get; set; }
        public String stChave { get; set; }
        public String ProtocoloNFE { get; set; }
        public String NroProtocolo { get; set; }
        public enum status
        {
            Pendente = 0,
            Assinada = 1,
            Transmitida = 2,
            Autorizada = 3,
            Cancelada = 4,
            Rejeitada = 6,
            Excluída = 10, 
            Denegada = 11,
            ContigenciaEPEC = 12,
            Inutilizado = 13,
            EmProcessamento = 14
        }

        /// <summary>
        /// Deverá informar se em determinadas condições o Cpf ou Cnpj do cliente poderá ser utilizado no Cupom Fiscal
        /// </summary>
        /// <param name="dados"></param>
        public static void SetCpfCnpjCupomFiscal(Peldedex.Servicos.ObterXmlNFe.GetXMLNFeConfig dados)
        {
            // Id of the shared default customer record in Empresa, used on consumer receipts
            // issued without an identified buyer.
            Int32 dbpDfltCliente = -5;

            dados.Modelo = Fn.CInt(Fn.GetData("SELECT nrModeloNF FROM NFE_Capa WHERE Codigo = " + dados.Codigo, "nrModeloNF", true));

            // Only model 65, the consumer receipt (NFC-e), is handled; other models keep the
            // customer's registered document.
            if (dados.Modelo != 65) return;

            int idCliente = Fn.CInt(Fn.GetData("SELECT idCliente FROM NFE_Capa WHERE Codigo = " + dados.Codigo, "idCliente", true));
            // Only when the invoice has no customer (0) or uses the default one is the shared
            // record written. An identified customer's data is never overwritten.
            if (!(idCliente == 0 || idCliente == dbpDfltCliente)) return;

            // This changes the default customer row for every later invoice that uses it, not only
            // this one; a receipt without CPF/CNPJ clears it.
            Fn.ExecuteCommand("UPDATE Empresa SET cpfCnpj = @cpfCnpj WHERE Codigo = " + dbpDfltCliente, Fn.CriarParametro("@cpfCnpj", DbType.String, dados.ConsumidorCpfCnpj));
        }
    }

    /// <summary>
    /// Esta classe efetua uma busca em um 
    /// path principal para criar uma lista de 
    /// arquivos relacionados pelo numero da nota fiscal.
    /// <example>
    /// Ex. uso na rotina
    ///     ListaNotas ln=new ListaNotas(empNfe,Numero.Text);
    ///     ln.GeraListagem();
    ///     TextoConsulta(ln.ExibeTexto());
    /// </example>
    /// </summary>
    public class ListaNotas
    {
        /// <summary>
        /// String contendo erros reportados na criação do 
        /// objeto.
        /// </summary>
        public string erro = string.Empty;
        /// <summary>
        /// List de Datalhe arquivo contendo os dados de arquivos
        /// associados a uma nota fiscal.
        /// </summary>
        public List<DetalheArquivo> Arquivos = new List<DetalheArquivo>();
        /// <summary>
        /// List de Datalhe arquivo contendo os dados de arquivos
        /// associados a um lote da nota fiscal.
        /// </summary>
        public List<DetalheArquivo> Lotes = new List<DetalheArquivo>();
        /// <summary>
        /// List de Datalhe de arquivos de cartas de correcao para a nota.
        /// </summary>
        public List<FileInfo> CartasCorrecao = new List<FileInfo>();
        /// <summary>
        /// List de Datalhe de arquivos de Cancelamentos para a nota.
        /// </summary>
        public List<FileInfo> Cancelamentos = new List<FileInfo>();


        /// <summary>
        /// Cria instancia de object ListaNotas contendo os dados de Arquivos, Lotes.
        /// </summary>
        /// <param name="empresa">Dados do Emitente</param>
        /// <param name="numero">Numero de nota Fiscal</param>
        public ListaNotas(global::NFe.Settings.Empresa empresa, string numero)
        {
            Emp = empresa;
            // The CNPJ is reduced to bare characters because it is matched as a substring of file
            // paths and key segments.
            Emp.CNPJ = Fn.RemoveChar(Emp.CNPJ, true).Trim();
            this.Numero = numero;
            this.Arquivos = new List<DetalheArquivo>();
            erro = string.Empty;
        }


        /// <summary>
        /// Cria instancia de object ListaNotas contendo os dados de Arquivos, Lotes.
        /// </summary>
        /// <param name="empresa">Dados do Emitente</param>
        /// <param name="numero">Numero de nota Fiscal</param>
        public ListaNotas(Peldedex.Business.Cadastros.Empresa empresa, string numero)
        {
            NFeAux nAux = new NFeAux(empresa);
            Emp = nAux.Settings;
            Emp.CNPJ = Fn.RemoveChar(Emp.CNPJ, true).Trim();
            this.Numero = numero;
            this.Arquivos = new List<DetalheArquivo>();
            erro = string.Empty;
        }

        /// <summary>
        /// Obtem os dados do emitente.
        /// </summary>
        public global::NFe.Settings.Empresa Emp { get; private set; }
      
        /// <summary>
        /// Obtem o Número Da Nota Fiscal;
        /// </summary>
        public string Numero { get; set; }

        /// <summary>
        /// Pega O Numero do ultimo Lote da Primeira Nota.
        /// </summary>
        public string NumeroLote
        {
            get
            {

                // Returns the lot of the first invoice file; empty if nothing was found or no lot
                // was assigned.
                if (Arquivos.Count > 0)
                    return Arquivos[0].NumeroLote;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Cria uma Lista com o Particionamento por 
        /// Pasta.
        /// </summary>
        public void GeraListagem()
        {

            erro = string.Empty;
            // Recursively collects invoice files under arquivos; lots and auxiliary files are
            // searched only when at least one invoice was found, since both use Arquivos[0].Chave.
            BuscaDiretorio(new DirectoryInfo(Emp.Pastas.PathPrincipal+"\\NFe\\arquivos"));
            if (Arquivos.Count > 0)
            {
                BuscaLotes();
                BuscaAuxiliares();
            }
        }
        
        /// <summary>
        /// Busca Arquivos Auxiliares como Correcoes e cartas.
        /// </summary>
        public void BuscaAuxiliares()
        {
            CartasCorrecao = new List<FileInfo>();
            Cancelamentos = new List<FileInfo>();

            DirectoryInfo dir = new DirectoryInfo(Emp.Pastas.PathPrincipal+"\\NFe\\retornos");
            if (dir.Exists)
            {
                foreach (FileInfo fl in dir.GetFiles())
                {
                    // Correction letters are matched on the first 36 characters of the key, while
                    // cancellations below need the whole key. The key holds only digits, so
                    // lowercasing the path does not affect the match.
                    if (fl.FullName.ToLower().Contains("cce") && fl.FullName.ToLower().Contains(Fn.Left(Arquivos[0].Chave, 36)))
                    {
                        CartasCorrecao.Add(fl);
                    }
                    if (fl.FullName.ToLower().Contains("can") && fl.FullName.ToLower().Contains(Arquivos[0].Chave))
                    {
                        Cancelamentos.Add(fl);
                    }
                }
            }
        }
        
        public void BuscaLotes()
        {
            try
            {
                Lotes = new List<DetalheArquivo>();
                BuscaAuxiliaresLote(new DirectoryInfo(Emp.Pastas.PathPrincipal+"\\NFe\\lotes"), string.Empty);
                BuscaAuxiliaresLote(new DirectoryInfo(Emp.Pastas.PathPrincipal+"\\NFe\\retornos"), "pro-rec");
                if (Lotes.Count > 0)
                {
                    // Every lot file is stamped with the lot number of the first one found. Files
                    // from the lotes folder are added before those from retornos, so that first
                    // entry comes from a submission file when one exists.
                    foreach (var item in Lotes)
                        item.NumeroLote = Lotes[0].NumeroLote;

                    // Only the first authorized receipt decides the lot number copied onto the
                    // invoice files; without one they keep the value set when their own
                    // DetalheArquivo was built.
                    for(int x=0;x<Lotes.Count;x++)
                    {
                        if (Lotes[x].IsAutorizado)
                        {
                            foreach (var no in Arquivos)
                                no.NumeroLote = Lotes[x].NumeroLote;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected void Remove(string chave)
        {
            for (int a = 0; a < Arquivos.Count; a++)
            {
                if (Arquivos[a].Chave == chave)
                {
                    Arquivos.RemoveAt(a);
                    break;
                }
            }
            // After removing the first match the method recurses until no entry with this key
            // remains, so every duplicate is removed, one per call.
            int conta=Arquivos.Where(c=>c.Chave==chave).Count();
            if(conta>0)
                Remove(chave);
        }
        /// <summary>
        /// Busca diretórios por arquivos existentes. 
        /// </summary>
        /// <param name="dir">DirectoryInfo a ser explorado.</param>
        protected void BuscaDiretorio(DirectoryInfo dir)
        {
            if (dir.Exists)
            {
                if (dir.GetDirectories().Count() > 0)
                {
                    foreach (DirectoryInfo subDir in dir.GetDirectories())
                        BuscaDiretorio(subDir);
                }
                // The file pattern only narrows the listing. The exact comparison against
                // NumeroNota below keeps "12" from also matching invoice 123. With an empty Numero
                // the pattern is "**" and every NFe file for the issuer is taken.
                foreach (FileInfo fl in dir.GetFiles("*" + Numero + "*"))
                {
                    DetalheArquivo da = new DetalheArquivo(fl, Emp.CNPJ);
                    if (da.IsNfe)
                    {
                        if (Numero.Length == 0)
                            Arquivos.Add(da);
                        else
                            if (Numero == da.NumeroNota)
                                Arquivos.Add(da);
                    }
                }
            }
        }

        protected bool ContemTexto(string texto, FileInfo file)
        {
            bool ret = false;
            try
            {
                using (StreamReader sr = file.OpenText())
                {
                    string t = sr.ReadToEnd();
                    ret = t.ToLower().Contains(texto.ToLower());
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        protected void BuscaAuxiliaresLote(DirectoryInfo dir, string search)
        {
            if (dir.Exists)
            {
                if (dir.GetDirectories().Count() > 0)
                {
                    foreach (DirectoryInfo subDir in dir.GetDirectories())
                        BuscaAuxiliaresLote(subDir,search);
                }
                FileInfo[] Arqs=dir.GetFiles();
                if (search.Length>0)
                    Arqs = dir.GetFiles("*" + search + "*");

                foreach (FileInfo fl in Arqs)
                {
                    if (fl.Extension.ToLower().Contains("xml"))
                    {
                        // Reads the whole file and tests for the key case-insensitively. Arquivos
                        // must not be empty here, which GeraListagem guarantees before calling
                        // BuscaLotes.
                        if (ContemTexto(Arquivos[0].Chave, fl))
                        {
                            DetalheArquivo da = new DetalheArquivo(fl, Emp.CNPJ);
                            da.Chave = Arquivos[0].Chave;
                            da.Arquivo = fl;
                            da.NumeroNota = Arquivos[0].NumeroNota;
                            // ObtemNumeroLote returns error text on failure. CLong of that text is
                            // expected to give 0, so only files that yield a numeric lot are kept.
                            string nr = da.ObtemNumeroLote(da.Chave);
                            if (Fn.CLong(nr) != 0)
                            {
                                Lotes.Add(da);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Cria Uma Strig das Informações do Arquivos.
        /// </summary>
        /// <returns>String contendo as informações dos arquivos.</returns>
        public string ExibeTexto()
        {
            if (Arquivos.Count == 0)
                return "Não foram Localizados Arquivos com esta Numeração de Nfe";
            else
            {
                StringBuilder sb = new StringBuilder();
                string barrasT = "=====================================";
                sb.Append("### Arquivos de Nfe ###" + Fn.VbCrLf);

                foreach (DetalheArquivo da in this.Arquivos)
                {
                    if (da.IsDistribuicao)
                        sb.Append("#Distribuição: " + da.Arquivo.FullName + Fn.VbCrLf);
                    else
                        sb.Append(da.Arquivo.FullName + Fn.VbCrLf);
                }
                sb.Append(Fn.VbCrLf);


                if (Lotes.Count > 0)
                {
                    sb.Append("### Arquivos de Envio de Lotes ###" + Fn.VbCrLf);
                    sb.Append(barrasT + Fn.VbCrLf);
                    foreach (DetalheArquivo da in this.Lotes)
                        if (da.IsAutorizado)
                            sb.Append("Rec[" + da.NumeroLote + "] #Autorizado# " + da.Arquivo.FullName + Fn.VbCrLf);
                        else
                            sb.Append("Rec[" + da.NumeroLote + "] " + da.Arquivo.FullName + Fn.VbCrLf);
                    sb.Append(barrasT + Fn.VbCrLf);
                }

                if (CartasCorrecao.Count > 0)
                {
                    sb.Append("### Arquivos de Carta de Correção ###" + Fn.VbCrLf);
                    sb.Append(barrasT + Fn.VbCrLf);
                    foreach (FileInfo fl in this.CartasCorrecao)
                        sb.Append(fl.FullName + Fn.VbCrLf);
                    sb.Append(barrasT + Fn.VbCrLf);
                }

                if (Cancelamentos.Count > 0)
                {
                    sb.Append("### Arquivos de Cancelamentos ###" + Fn.VbCrLf);
                    sb.Append(barrasT + Fn.VbCrLf);
                    foreach (FileInfo fl in Cancelamentos)
                        sb.Append(fl.FullName + Fn.VbCrLf);
                    sb.Append(barrasT + Fn.VbCrLf);
                }

                return sb.ToString();
            }
        
        }

        /// <summary>
        /// Classe que representa um detalhe de arquivo 
        /// associados a uma nota fiscal.
        /// </summary>
        public class DetalheArquivo
        {
            /// <summary>
            /// CNPJ de emitente
            /// </summary>
            public string Cnpj = string.Empty;
            /// <summary>
            /// Boolean que indica se o arquivo de Lote foi recebido com autorizado.
            /// </summary>
            public Boolean IsAutorizado = false;
            /// <summary>
            /// Construtor do detalhe de arquivo normalmente FileInfo
            /// campo do CNPJ e empresa.
            /// </summary>
            /// <param name="arq">Arquivo</param>
            /// <param name="cnpj">Cnpj</param>
            public DetalheArquivo(FileInfo arq, string cnpj)
            {
                this.Chave = string.Empty;
                this.Arquivo = arq;
                this.Cnpj = cnpj;
                NumeroLote = string.Empty;
                if (IsNfe)
                {
                    string[] dos;

                    dos = Fn.Split(this.Arquivo.Name, "-");
                    for (int a = 0; a < dos.Length; a++)
                    {
                        if (dos[a].Contains(this.Cnpj))
                        {
                            this.Chave = Fn.RemoveLetras(Fn.RemoveChar(dos[a], true), false, false);
                        }
                    }

                    if (this.Chave.Length > 0)
                    {
                        // NFe access keys are 44 digits; the first 34 end with the 9-digit invoice
                        // number, so Left(34) then Right(9) isolates it. Converting through CLong
                        // drops leading zeros, e.g. "000001234" becomes "1234", which is the form
                        // compared against Numero in BuscaDiretorio.
                        this.NumeroNota = Fn.Left(this.Chave, 34);
                        this.NumeroNota = Fn.Right(this.NumeroNota, 9);
                        this.NumeroNota = Fn.CLong(this.NumeroNota).ToString();
                    }
                }
            }
            /// <summary>
            /// Busca ID de Cnpj e Numero da Nota.
            /// </summary>
            public string IdArquivo
            {
                get
                {
                    return Cnpj + NumeroNota;
                }
            }
            /// <summary>
            /// Informa se o detalhe do arquivo é de uma nota fiscal.
            /// </summary>
            public bool IsNfe
            {
                get
                {
                    try
                    {
                        // A file counts as an invoice only when its path contains "NFE", its
                        // extension contains "XML" and the path contains the issuer CNPJ. Any
                        // exception is treated as not an invoice.
                        if (this.Arquivo.FullName.ToUpper().Contains("NFE") && this.Arquivo.Extension.ToUpper().Contains("XML"))
                        {
                            if (this.Arquivo.FullName.Contains(Cnpj))
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            /// <summary>
            /// Salva o nome do Arquivo.
            /// </summary>
            public FileInfo Arquivo { get; set; }
            /// <summary>
            /// Salva a Chave da Nota no Sefaz.
            /// </summary>
            public string Chave { get; set; }
            /// <summary>
            /// Salva o Número da Nota.
            /// </summary>
            public string NumeroNota { get; set; }
            /// <summary>
            /// Salva o Número do Lote da Nota.
            /// </summary>
            public string NumeroLote { get; set; }
            public bool IsDistribuicao
            {
                get
                {
                    // Files ending in "-procnfe.xml" are the distribution version of the invoice,
                    // which carries the authorization protocol.
                    return Arquivo.FullName.ToLower().Contains("-procnfe.xml");
                }
            }

            /// <summary>
            /// Obtem nmero Do Lote da nota
            /// </summary>
            /// <param name="ch">Chave da nota</param>
            /// <returns></returns>
            public string ObtemNumeroLote(string ch)
            {
                try
                {
                    Chave = string.Empty;
                    NumeroLote = string.Empty;
                    string falha = string.Empty;
                    XmlDocument xml = new XmlDocument();
                    xml.Load(this.Arquivo.FullName);
                    // A plain text search over the whole XML. A key that is empty would match
                    // every file.
                    if (xml.InnerXml.Contains(ch))
                        Chave = ch;
                    else
                    {
                        falha = "Erro: Chave Acesso Não Localizada";
                        return falha;
                    }
                    // A receipt query response takes precedence: its nRec becomes the lot number,
                    // and IsAutorizado is set from the parsed return. If reading that status
                    // fails, the file is still treated as a lot, just not authorized.
                    XmlNodeList Xcert = xml.GetElementsByTagName("retConsReciNFe");
                    if (Xcert != null)
                    {
                        NumeroLote = this.LerNodeInfoProt(Xcert, "nRec");
                        if (NumeroLote.Length > 0)
                        {
                            try
                            {
                                NFE_Lotes nf = new NFE_Lotes();
                                nf.LerArquivoRetorno(this.Arquivo);
                                IsAutorizado = nf.Status == NFE_Lotes.status.Enviado;
                            }
                            catch (Exception)
                            {

                            }
                            return NumeroLote;
                        }

                    }
                    // For a submission file the idLote only confirms it is a submission. The
                    // number returned is the receipt number taken from the text after the last
                    // "nRec" in the file path; without "nRec" in the name the error text below is
                    // returned.
                    Xcert = xml.GetElementsByTagName("enviNFe");
                    if (Xcert != null)
                    {
                        NumeroLote = this.LerNodeInfoProt(Xcert, "idLote");
                        if (NumeroLote.Length > 0)
                        {
                            if (Arquivo.FullName.Contains("nRec"))
                            {
                                string[] dos = Fn.Split(Arquivo.FullName, "nRec");
                                NumeroLote = dos[dos.Length - 1];
                                // Letters and separators are stripped before conversion, so an
                                // extension such as ".xml" after the number does not break it.
                                NumeroLote = Fn.CLong(Fn.RemoveChar(Fn.RemoveLetras(NumeroLote), true).Trim()).ToString();
                                if(NumeroLote.Length>0)
                                    return NumeroLote;
                            }
                        }
                    }
                    return "Erro: Não foi Loalizado o Número do Lote no Arquivo";
                }
                catch (Exception x)
                {

                    return "Erro: " + x.Message;
                }
                
            }

            protected string LerNodeInfoProt(XmlNodeList pai, string element)
            {
                string val = string.Empty;
                try
                {
                    foreach (XmlNode n in pai)
                    {
                        XmlElement e = (XmlElement)n;
                        // Only the first element with this tag, in the first parent node that has
                        // one, is used.
                        if (e.GetElementsByTagName(element)[0] != null)
                        {
                            val = e.GetElementsByTagName(element)[0].InnerText;
                            return val;
                        }
                    }
                }
                catch (Exception)
                {
                    val = string.Empty;
                }
                return val;
            }
           
        }
    }
}
