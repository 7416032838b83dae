/*
 * Names the ServerInfo service; everything else is inherited from Servico.
 */
namespace Peldedex.Servicos
{
    public class ServerInfo : Servico
    {
        public override string ServiceName { get { return "ServerInfo"; } }
    }
}
