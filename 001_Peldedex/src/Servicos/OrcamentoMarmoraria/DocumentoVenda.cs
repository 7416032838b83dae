/*
 * Serializable summary of a sales document: the customer and site, the branch, the document and
 * revision numbers, the creation and last-change times, a type code with its text, the
 * collaborator, and totals for items, discount, other charges and freight. It holds data only and
 * has no logic of its own.
 */
using Peldedex.ClassesApoio;
using System;

namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    [Serializable]
    public class DocumentoVenda : DataStruct
    {
        public DocumentoVenda()
        {
            
        }

        public string Hash { get; set; }
        public string ClienteNome { get; set; }
        public int Filial { get; set; }
        public string ObraNome { get; set; }
        public string NroDocumento { get; set; }
        public string NroRevisao { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime DataUltAlteracao { get; set; }
        public int Tipo { get; set; }
        public string xTipo { get; set; }
        public string Colaborador { get; set; }
        public decimal ValorTotalDocumento { get; set; }
        public decimal ValorTotalItens { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal PercDesconto { get; set; }
        public decimal ValorOutros { get; set; }
        public decimal ValorFrete { get; set; }

    }

}
