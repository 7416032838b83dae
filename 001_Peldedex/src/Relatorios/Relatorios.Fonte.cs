using System;
using CrystalDecisions.CrystalReports.Engine;

namespace Peldedex.Relatorios
{
    public partial class Relatorios
    {
        /// <summary>
        /// Aplica a fonte informada, mantendo tamanho e estilo, a todos os campos (FieldObject) do
        /// documento.
        /// </summary>
        public void SetFieldFont(String NomeFonte, ReportDocument documento)
        {
            MileLor.MDFeDanfe.AplicaFonte(documento, NomeFonte);
        }
    }
}
