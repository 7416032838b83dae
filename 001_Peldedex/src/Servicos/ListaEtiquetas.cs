/*
 * Fetches the current user's etiquetas from the server and deletes them by id. ObterLista calls
 * the URL built by ToString and replaces Config with the EtiquetaConfig the server returns. It
 * then decodes that config's Etiquetas JSON text into the Data table. Failures surface through
 * Config.Erro and the boolean results rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Peldedex.ClassesApoio;
using Peldedex.Business.NFe;


namespace Peldedex.Servicos
{
    public class ListaEtiquetas
    {
        /// <summary>
        /// Serves both as the request settings and as the shape of the server's reply. Etiquetas
        /// carries the rows as JSON table text, which GetDataTable decodes.
        /// </summary>
        [Serializable]
        public class EtiquetaConfig : DataStruct
        {
            public EtiquetaConfig()
            {
            }
            public SQLCommand.CommandConfig.TpStatus Status { get; set; }
            public string Erro { get; set; }
            public string Etiquetas { get; set; }
            public int Empresa { get; set; }
            public string userHash { get; set; }
            public int Max { get; set; }

            public Peldedex.Etiquetas.ModEtiqueta TipoEtiqueta { get; set; }
            public bool IsTermica { get; set; }
            public bool AjustaPosicaoEtiqueta { get; set; }

            public bool EtiquetaPorPeca { get; set; }
            public bool VerificaModelo { get; set; }



        }

        public EtiquetaConfig Config { get; set; }
        public DataTable Data { get; set; }

        public ListaEtiquetas(UserDefinition user)
        {
            Config = new EtiquetaConfig();
            Config.userHash = user.ID;
            Config.SetNullables();
            Data = new DataTable();
        }

        /// <summary>
        /// Builds the list URL with userHash and Max in the query string. A Max of 0 is set to 200
        /// on Config itself, so later calls keep that value. The hash is appended without URL
        /// encoding.
        /// </summary>
        public override string ToString()
        {
            if (Config.Max == 0) Config.Max = 200;
            return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/ListaEtiquetas?userHash=" + Config.userHash + "&Max=" + Config.Max.ToString();
        }

        public bool ExcluirEtiquetas(int id)
        {
            if (id == 0) return false;
            List<int> ids = new List<int>();
            ids.Add(id);
            return ExcluirEtiquetas(ids);
        }

        /// <summary>
        /// Keeps only positive ids, so [5, 0, -2, 7] becomes [5, 7], and passes them on as the text
        /// that Fn.SetTexto produces.
        /// </summary>
        public bool ExcluirEtiquetas(List<int> ids)
        {
            List<int> exclui = new List<int>();
            foreach (int id in ids) if (id>0) exclui.Add(id);
            string sids = Fn.SetTexto(exclui);
            return ExcluirEtiquetas(sids);
        }

        /// <summary>
        /// The id text goes into the Ids query parameter. The response body is not examined:
        /// success means only that the request reported no error, and on failure the request's
        /// message is copied to Config.Erro.
        /// </summary>
        public bool ExcluirEtiquetas(string ids)
        {
            if (string.IsNullOrEmpty(ids)) return false;
            string server = Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/Etiquetas/Excluir" + "?userHash=" + Config.userHash + "&Ids=" + ids;
            ServerRequest request = new ServerRequest(server);
            string result = request.GetJsonResponse();
            if (!string.IsNullOrEmpty(request.Erro))
            {
                Config.Erro = request.Erro;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when no error was recorded. An empty response keeps the current Config and
        /// copies the request's error. Any other response replaces Config entirely, including
        /// userHash and Max as sent, and later URLs use those values. A failed or null
        /// deserialization still replaces Config, with a fresh object carrying the error.
        /// </summary>
        public bool ObterLista()
        {
            Config.Erro = string.Empty;
            Data = new DataTable();

            ServerRequest request = new ServerRequest(this.ToString());
            request.Encode = System.Text.Encoding.UTF8;
            request.SetTimeOut(15);

            string result = request.GetJsonResponse();
            if (result.Length == 0)
            {
                Config.Erro = request.Erro;
            }
            else
            {
                EtiquetaConfig json = new EtiquetaConfig();
                try
                {
                    json = Newtonsoft.Json.JsonConvert.DeserializeObject<EtiquetaConfig>(result);
                }
                catch (Exception ex)
                {
                    json = new EtiquetaConfig();
                    json.Erro = "Falha ao Deserializar Objeto [EtiquetaConfig]: " + ex.Message;
                }
                if (json == null)
                {
                    json = new EtiquetaConfig();
                    json.Erro = "Não Foi Possível criar objeto!";
                }
                Config = json;
            }

            Config.SetNullables();
            Data = new DataTable();
            // The table is decoded only for an error-free reply that has etiquetas text. Otherwise
            // Data stays an empty table.
            if (Config.Erro.Length == 0 && Config.Etiquetas.Length > 0)
                Data = GetDataTable();
            return Config.Erro.Length == 0;

        }


        /// <summary>
        /// Decodes Etiquetas into a DataTable. On failure the message is appended to Config.Erro,
        /// which makes ObterLista return false, and Data remains the empty table assigned first.
        /// </summary>
        private DataTable GetDataTable()
        {
            Data = new DataTable();
            try
            {
                Data = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(Config.Etiquetas);
            }
            catch (Exception ex)
            {
                Config.Erro += "Erro ao Deserializar Tabela: " + ex.Message;
            }
            return Data;
        }

    }
}
