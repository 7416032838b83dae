/*
 * Describes the GetUserDefinition service call for one user hash, exposing the hash both as a
 * parameter fragment and inside a full query URL.
 */
using Peldedex.ClassesApoio;
using System;

namespace Peldedex.Servicos
{
    public class GetUserDefinition : Servico
    {

        public GetUserDefinition(String hash)
        {
            this.UserHash = hash;
        }

        public String UserHash { get; set; }
        public override String CriaParametros()
        {
            return "&UserHash=" + this.UserHash;
        }

        public override String ToString()
        {
            // Builds the complete query URL directly and does not go through CriaParametros.
            return Fn.Servidor.AppServer + "/API/GetUserDefinition?UserHash=" + this.UserHash;
        }
        public override String ServiceName { get { return "GetUserDefinition"; } }
    }
}
