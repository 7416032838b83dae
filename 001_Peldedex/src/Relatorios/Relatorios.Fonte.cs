using System;
using System.Drawing;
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
            foreach (Section sec in documento.ReportDefinition.Sections)
                foreach (ReportObject obj in sec.ReportObjects)
                    if (obj is FieldObject campo)
                        campo.ApplyFont(new Font(NomeFonte, campo.Font.Size, campo.Font.Style));
        }
    }
}
