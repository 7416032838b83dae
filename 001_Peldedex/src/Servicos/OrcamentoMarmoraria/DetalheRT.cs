/*
 * Serializable record that pairs a code, a collaborator code and a name with a decimal percentage;
 * it only holds data.
 */
using Peldedex.ClassesApoio;
using System;

namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    [Serializable]
    public class DetalheRT : DataStruct
    {
        public DetalheRT()
        {
            
        }

        public int Codigo { get; set; }

        public int CodColaborador { get; set; }

        public string Nome { get; set; }

        public decimal Perc { get; set; }
    }
}
