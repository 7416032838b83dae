/*
 * Names the TestarEnvio service; everything else is inherited from Servico.
 */
namespace Peldedex.Servicos
{
    public class TestarEnvio : Servico
    {
        public override string ServiceName { get { return "TestarEnvio"; } }
    }
}
