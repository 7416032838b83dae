/*
 * Builds the URL for a connection test against one of two server kinds, with an optional company
 * ID. Response is the reply shape, holding a connection status and error text.
 */
using System;
using Newtonsoft.Json;
using Peldedex.ClassesApoio;

namespace Peldedex.Servicos
{
    public class TestarConexao : Servico
    {
        #region ENUMERADOR
        public enum TpServidor : int
        {
            Website = 0,
            ServidorAplicacao
        }
        #endregion

        #region CONSTRUTOR
        public TestarConexao(TpServidor server)
        {
            this.Servidor = server;
            this.EmpresaID = 0;
        }
        #endregion
 
        #region PROPRIEDADES
        public TpServidor Servidor { get; set; }
        public Int32 EmpresaID { get; set; }
        #endregion

        #region MÉTODOS
        public override String ServiceName { get { return "TestarConexao"; } }
        /// <summary>
        /// First builds the Fn.Servidor.AppServer endpoint, adding "?empresaID=" only for a
        /// non-zero ID. For Website this is replaced by the inherited Url plus the service name,
        /// and the company ID is appended for any value, including 0. Example: ServidorAplicacao
        /// with ID 7 ends in "/API/TestarConexao?empresaID=7".
        /// </summary>
        public override String ToString()
        {
            //teste
            String endpoint = Fn.Servidor.AppServer + "/API/TestarConexao";
            if (this.EmpresaID != 0)
                endpoint += "?empresaID=" + this.EmpresaID.ToString();

            //produção
            if (Servidor == TpServidor.Website)
            {
                endpoint = this.Url + this.ServiceName;
                endpoint += "&empresaID=" + this.EmpresaID.ToString();
            }
            return endpoint;
        }
        #endregion

        [Serializable()]
        public class Response : DataStruct
        {
            #region CONSTRUTOR
            public Response() { }
            #endregion

            public Peldedex.ClassesApoio.ServerInfo.TpStatusConexao Status { get; set; }
            public String Erro { get; set; }
        }
    }
}
