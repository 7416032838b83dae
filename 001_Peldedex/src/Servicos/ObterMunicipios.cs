/*
 * Fetches the municipality list for one state code and turns it into DropValue entries. The
 * constructor stores the state in upper case. ListaMunicipios sends a request to the URL from
 * ToString with a timeout argument of 15, deserializes the JSON array into Data items and maps
 * each item to a DropValue. An empty response or a parse failure returns an empty list and leaves
 * a message in Erro.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Peldedex.Servicos
{
    public class ObterMunicipios : Servico
    {
        //Construc
        public ObterMunicipios(String uf)
        {
            // The state is upper-cased here, so "sp" is stored as "SP".
            UF = Peldedex.ClassesApoio.Fn.SetTexto(uf).ToUpper();
            Erro = String.Empty;
        }

        //Propriedades
        public String UF{ get; set; }
        public override String Url { get { return Peldedex.ClassesApoio.Fn.Servidor.AppServer + "/API/" + ServiceName; } }
        /// <summary>
        /// Each ListaMunicipios call resets this, so it only describes the latest call.
        /// </summary>
        public String Erro { get; private set; }

        //Métodos
        public override String ToString() { return Url + "?uf=" + Uri.EscapeDataString(Peldedex.ClassesApoio.Fn.SetTexto(UF).ToUpper()) + "&userHash=" + Peldedex.ClassesApoio.Fn.GetUser().ID; }
        public override String ServiceName { get { return "ListaMunicipios"; } }
        public List<Peldedex.ClassesApoio.DropValue> ListaMunicipios()
        {
            List<Peldedex.ClassesApoio.DropValue> retorno = new List<ClassesApoio.DropValue>();
            List<ObterMunicipios.Data> itens = new List<ObterMunicipios.Data>();
            Erro = String.Empty;

            //faz a chamada do serviço
            ServerRequest request = new ServerRequest(this.ToString());
            request.Encode = Encoding.UTF8;
            request.SetTimeOut(15);

            var json = request.GetJsonResponse();
            // An empty body means the request failed, and the request's own Erro text is copied.
            if (json.Length == 0)
                Erro = request.Erro;
            else
            {
                //deserializa
                try
                {
                    itens = JsonConvert.DeserializeObject<List<ObterMunicipios.Data>>(json);
                }
                catch (Exception ex)
                {
                    itens = new List<ObterMunicipios.Data>();
                    Erro = "Falha ao Deserializar Objeto [Data]: " + ex.Message;
                }
            }

            //prepara o retorno
            if (itens == null)
                itens = new List<ObterMunicipios.Data>();
            retorno = new List<ClassesApoio.DropValue>();

            // Each item passes getName and then getId to a DropValue. itens was made non-null just
            // above, because a JSON null deserializes to null.
            foreach (var item in itens)
                retorno.Add(new ClassesApoio.DropValue(item.getName, item.getId));

            return retorno;
        }

        [Serializable()]
        public class Data : Peldedex.ClassesApoio.DataStruct
        {
            #region "Construc"
            /// <summary>
            /// These defaults keep both fields non-null when the JSON leaves them out.
            /// </summary>
            public Data()
            {
                getName = String.Empty;
                getId = String.Empty;
            }
            #endregion

            public String getName { get; set; }
            public String getId { get; set; }
        }
    }
}
