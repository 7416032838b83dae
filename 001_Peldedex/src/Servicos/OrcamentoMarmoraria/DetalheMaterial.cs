/*
 * Extends the list service's DetalheData with a material code, which MedidaData holds and
 * ItemVendaData.GetMaiorMaterial compares.
 */
using Peldedex.ClassesApoio;
using System;


namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    [Serializable]
    public class DetalheMaterial : ObterListaService.DetalheData
    {
        public DetalheMaterial()
            : base()
        {
            
        }


        public int CodMaterial { get; set; }

    }
}
