/*
 * Sends a person-import request to the server and turns the JSON reply into an
 * ImportaPessoasConfig, which carries the spreadsheet column map, the person type, the returned
 * rows and an error text. The service is built from an existing config or from a user whose ID
 * becomes userHash, and both constructors run SetNullables before any call.
 * ConsumirServico(FileInfo) uploads a file to the service URL with userHash in the query string,
 * while ConsumirServico() sends Config itself as the request body. Both overloads put error text
 * into Erro when the reply is empty or fails to parse, may log the exchange, and return a result
 * passed through SetNullables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Peldedex.ClassesApoio;
using System.Web.Script.Serialization;
using System.Web;
using System.IO;

namespace Peldedex.Servicos
{
    /// <summary>
    /// Client for the ImportaPessoas endpoint; its only state is Config and the GravaLog switch,
    /// and each ConsumirServico call builds its own ServerRequest.
    /// </summary>
    public class ImportaPessoasService : Servico
    {

        /// <summary>
        /// Request state read by both overloads: userHash goes into the upload URL, and the whole
        /// object is the payload of ConsumirServico().
        /// </summary>
        public ImportaPessoasConfig Config
        {
            get;
            set;
        }

        /// <summary>
        /// When true, the request log is passed to Erro after the reply is handled; exceptions in
        /// that step are swallowed, so logging cannot change the returned result.
        /// </summary>
        public bool GravaLog = false;

        public ImportaPessoasService(ImportaPessoasConfig config)
        {
            // The caller's object is kept by reference and normalised in place, so it gains empty
            // lists where it had nulls; a null config throws on the next line.
            Config = config;
            Config.SetNullables();
        }


        public ImportaPessoasService(UserDefinition user)
        {
            Config = new ImportaPessoasConfig();
            Config.SetNullables();
            // Set after SetNullables so the ID is not overwritten; it becomes the userHash query
            // value in ConsumirServico(FileInfo).
            Config.userHash = user.ID;
        }

        public override string ToString()
        {
            // Endpoint URL is the server base plus "/API/" plus ServiceName, e.g. base +
            // "/API/ImportaPessoas"; ConsumirServico(FileInfo) builds its Url from this.
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName;
        }

        public override string ServiceName
        {
            get { return "ImportaPessoas"; }
        }

        public ImportaPessoasConfig ConsumirServico(FileInfo configFile)
        {
            ImportaPessoasConfig oResult = new ImportaPessoasConfig();

            ServerRequest oService = new ServerRequest(this);
            oService.Encode = Encoding.UTF8;
            // The value is appended as is, so userHash must not hold characters that need URL
            // escaping.
            oService.Url = ToString() + "?userHash=" + Config.userHash;

            string sJson = oService.SendFile(configFile);
            // An empty reply is treated as failure: the request's error text is copied, and any
            // details follow a <br> with single quotes turned into double quotes and newlines into
            // <br>, for display as HTML.
            if (sJson.Length == 0)
            {
                oResult.Erro = oService.Erro;
                if (!string.IsNullOrEmpty(oService.DetalhesErro))
                    oResult.Erro += "<br>" + oService.DetalhesErro.Replace("'", "\"").Replace(Environment.NewLine, "<br>");
            }
            else
            {
                try
                {
                    // A reply of the JSON literal null deserialises to null; the null check
                    // further down replaces it.
                    oResult = JsonConvert.DeserializeObject<ImportaPessoasConfig>(sJson);
                }
                catch (Exception ex)
                {
                    // On a parse failure a fresh object replaces the result, so only the error
                    // message goes back to the caller.
                    oResult = new ImportaPessoasConfig();
                    oResult.Erro = "Erro ao Deserializar Objeto [ImportaPessoasConfig]: " + ex.Message;
                }
            }

            try
            {
                if (GravaLog)
                {
                    string sLog = oService.GetLog();
                    string sPath = (HttpContext.Current.Server.MapPath(null) + @"\App_Data\logConsumoAPI.txt").Replace("/", @"\").Replace(@"\\", @"\");
                    new Erro(sLog.Replace(Environment.NewLine, "<br>"), "Editar Medidas", true);
                }
            }
            catch (Exception) { }

            // Keeps the return value non-null even when the reply body was the JSON literal null.
            if (oResult == null)
                oResult = new ImportaPessoasConfig();

            // Runs last so callers get non-null Colunas, Lista and Operacao whichever branch
            // produced the result.
            oResult.SetNullables();
            return oResult;
        }

        /// <summary>
        /// Sends Config as the request body through GetJsonResponse instead of uploading a file;
        /// reply handling matches the file overload step for step.
        /// </summary>
        public ImportaPessoasConfig ConsumirServico()
        {
            ImportaPessoasConfig oResult = new ImportaPessoasConfig();
            // This object is kept only when the reply is empty; otherwise deserialisation or the
            // parse-error branch replaces it.
            oResult.SetNullables();

            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                string jj = serializer.Serialize(Config);
            }
            catch (Exception) { }

            ServerRequest oService = new ServerRequest(this);
            oService.Encode = Encoding.UTF8;
            string sJson = oService.GetJsonResponse(Config);
            if (sJson.Length == 0)
            {
                oResult.Erro = oService.Erro;
                if (!string.IsNullOrEmpty(oService.DetalhesErro))
                    oResult.Erro += "<br>" + oService.DetalhesErro.Replace("'", "\"").Replace(Environment.NewLine, "<br>");
            }
            else
            {
                try
                {
                    oResult = JsonConvert.DeserializeObject<ImportaPessoasConfig>(sJson);
                }
                catch (Exception ex)
                {
                    oResult = new ImportaPessoasConfig();
                    oResult.Erro = "Erro ao Deserializar Objeto [ImportaPessoasConfig]: " + ex.Message;
                }
            }

            try
            {
                if (GravaLog)
                {
                    string sLog = oService.GetLog();
                    string sPath = (HttpContext.Current.Server.MapPath(null) + @"\App_Data\logConsumoAPI.txt").Replace("/", @"\").Replace(@"\\", @"\");
                    new Erro(sLog.Replace(Environment.NewLine, "<br>"), "Editar Medidas", true);
                }
            }
            catch (Exception) { }

            if (oResult == null)
                oResult = new ImportaPessoasConfig();

            oResult.SetNullables();
            return oResult;
        }
    }

    /// <summary>
    /// Round-trip payload: the client fills userHash, column mappings and the person type, and the
    /// reply comes back in the same shape with Lista rows and Erro. Json.NET reads and writes it,
    /// so property names are the wire format.
    /// </summary>
    [Serializable]
    public class ImportaPessoasConfig : Peldedex.ClassesApoio.DataStruct
    {
        //Auxiliar para resultado do servico
        public ImportaPessoasConfig() { }

        public string Erro { get; set; }
        public string userHash { get; set; }

        public OperacaoInfo Operacao { get; set; }

        //Colunas da Planilha
        public List<ColunaInfo> Colunas { get; set; }

        //Opcoes para o Tipo de Pessoa
        //Propriedade Principal do Objeto
        public string TipoPessoa { get; set; }

        /// <summary>
        /// Numbers are assigned explicitly and are not in declaration order, so reordering members
        /// does not change their values.
        /// </summary>
        public enum TpPessoa
        {
            None = 0, Cliente = 1, Fornecedor = 2, Prestador = 5, Colaborador = 4, Funcionario = 6
        }

        public List<DetalhePessoa> Lista { get; set; }

        public string JsonData { get; set; }

        /// <summary>
        /// Finds a column whose Data matches ignoring case, e.g. "nome" matches "NOME". Returns the
        /// stored instance itself after SetNullables, which mutates it, or a new empty ColunaInfo
        /// when nothing matches, so the result is never null. Colunas and data must be non-null.
        /// </summary>
        public ColunaInfo GetColunaInfo(string data)
        {
            ColunaInfo oResult = new ColunaInfo();
            foreach (ColunaInfo col in Colunas)
            {
                if (col.Data.ToUpper().Equals(data.ToUpper()))
                {
                    oResult = col;
                    oResult.SetNullables();
                    return oResult;
                }
            }
            oResult = new ColunaInfo();
            oResult.SetNullables();
            return oResult;
        }

        /// <summary>
        /// Keeps one entry per column as judged by ColunaInfo.Equals: a new column is appended and
        /// an equal one is replaced by the incoming instance. A column whose Data text is empty is
        /// ignored.
        /// </summary>
        public void AddColuna(ColunaInfo col)
        {
            if (Colunas == null)
                Colunas = new List<ColunaInfo>();

            if (Fn.SetTexto(col.Data).Length == 0)
                return; //Nada Adiciona sem nome da planilha

            // With an empty list there is nothing to compare against, so the column is added
            // straight away.
            if (Colunas.Count == 0)
            {
                Colunas.Add(col);
                return;
            }

            int nIndice = 0;
            if (!Colunas.Contains(col))
            {
                Colunas.Add(col);
            }
            else
            {
                // Replaces the first equal entry so the newest settings win; FindIndex uses the
                // same Equals as Contains, so -1 is only a guard here.
                nIndice = Colunas.FindIndex(c => c.Equals(col));
                if (nIndice != -1)
                    Colunas[nIndice] = col;
            }
        }

        /// <summary>
        /// Converts the TipoPessoa text with Fn.GetEnumerador; any exception from that conversion
        /// gives None, so callers get a value without a try block.
        /// </summary>
        public TpPessoa GetTipoPessoa()
        {
            TpPessoa oResult = TpPessoa.None;
            try
            {
                oResult = (TpPessoa)Fn.GetEnumerador<TpPessoa>(TipoPessoa);
            }
            catch (Exception) { oResult = TpPessoa.None; }
            return oResult;
        }


        /// <summary>
        /// Order matters: Colunas must exist before the loop that normalises each column, and
        /// Operacao is created before its own SetNullables call.
        /// </summary>
        public override void SetNullables()
        {
            base.SetNullables();
            if (Colunas == null)
                Colunas = new List<ColunaInfo>();

            if (Lista == null)
                Lista = new List<DetalhePessoa>();

            foreach (ColunaInfo col in Colunas)
                col.SetNullables();

            if (Operacao == null)
                Operacao = new OperacaoInfo();
            Operacao.SetNullables();
        }


        /// <summary>
        /// One person row in the reply, with Pais, UF and Cidade as DetalheData lookups and a
        /// per-row status plus error text.
        /// </summary>
        [Serializable]
        public class DetalhePessoa : DataStruct
        {
            public DetalhePessoa() { }

            public enum TpStatus
            {
                None = 0, Importado = 1, Erro = 2
            }

            //Colocar Dados Setados nos Controles                               
            public TpPessoa Tipo { get; set; }
            /// <summary>
            /// Display text of Tipo, e.g. "Cliente".
            /// </summary>
            public string xTipo { get { return Tipo.ToString(); } }

            public int Cod { get; set; }
            public string Nome { get; set; }
            public string Fantasia { get; set; }
            public string CpfCnpj { get; set; }
            public string InscRG { get; set; }

            public ObterListaService.DetalheData Pais { get; set; }
            public ObterListaService.DetalheData UF { get; set; }
            public ObterListaService.DetalheData Cidade { get; set; }

            public string CEP { get; set; }
            public string Rua { get; set; }
            public string Bairro { get; set; }
            public string Numero { get; set; }
            public string Compl { get; set; }

            public string Telefone { get; set; }
            public string Telefone1 { get; set; }
            public string Telefone2 { get; set; }
            public string Celular { get; set; }

            public string Email { get; set; }
            public string Observacao { get; set; }

            public string Responsavel { get; set; }
            public string Contato { get; set; }

            public Boolean Bloqueado { get; set; }
            
            public TpStatus cStatus { get; set; }
            /// <summary>
            /// Blank for None so rows without a status show nothing; otherwise the member name,
            /// e.g. "Importado".
            /// </summary>
            public string xStatus { get { return ((int)cStatus == 0) ? string.Empty : cStatus.ToString(); } }
            public string Erro { get; set; }

            /// <summary>
            /// Creates any missing Pais, UF and Cidade and normalises each, so address fields can
            /// be read without null checks.
            /// </summary>
            public override void SetNullables()
            {
                base.SetNullables();
                if (Pais == null) Pais = new ObterListaService.DetalheData();
                Pais.SetNullables();

                if (UF == null) UF = new ObterListaService.DetalheData();
                UF.SetNullables();

                if (Cidade == null) Cidade = new ObterListaService.DetalheData();
                Cidade.SetNullables();
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            //igual se tiver o mesmo CpfCNPJ, ou mesmo nome
            public override bool Equals(object obj)
            {
                // Matching order: an object of another type is compared by its ToString against
                // Nome; otherwise non-zero Cod on both sides decides alone; else non-empty CpfCnpj
                // on both sides decides; else trimmed, upper-cased names, where an empty name
                // never matches. Example: Cod 0 vs 7 with the same CpfCnpj are equal, but Cod 3 vs
                // 4 with the same CpfCnpj are not.
                if (obj == null) return false;
                if (!(obj is DetalhePessoa))
                    return Fn.SetTexto(Nome).ToUpper().Trim().Equals(Fn.SetTexto(obj.ToString()).ToUpper().Trim());

                DetalhePessoa det = (DetalhePessoa)obj;
                if (det.Cod != 0 && Cod != 0)
                    return det.Cod.Equals(Cod);

                if (Fn.SetTexto(CpfCnpj).Length > 0 && Fn.SetTexto(det.CpfCnpj).Length > 0)
                    return Fn.SetTexto(CpfCnpj).ToUpper().Trim().Equals(Fn.SetTexto(det.CpfCnpj).ToUpper().Trim());

                if (string.IsNullOrEmpty(Nome) || string.IsNullOrEmpty(det.Nome))
                    return false;

                return Fn.SetTexto(Nome).ToUpper().Trim().Equals(Fn.SetTexto(det.Nome).ToUpper().Trim());
            }

            public override string ToString()
            {
                // Yields "Cod - Nome", e.g. "12 - Loja Centro".
                return Cod.ToString() + " - " + Fn.SetTexto(Nome);
            }
        }
    }
}
