using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;

namespace MileLor
{
    public partial class MDFeDanfe
    {
        protected void SetFieldFont(string nomeFonte)
        {
            AplicaFonte(Report, nomeFonte);
        }

        /// <summary>
        /// Aplica a fonte escolhida (mantendo tamanho e estilo) aos campos do relatório. Sem nome
        /// de fonte o relatório fica como está.
        /// </summary>
        public static void AplicaFonte(ReportDocument report, string nomeFonte)
        {
            if (report == null || string.IsNullOrEmpty(nomeFonte)) return;
            foreach (Section sec in report.ReportDefinition.Sections)
                foreach (ReportObject obj in sec.ReportObjects)
                    if (obj is FieldObject campo)
                        campo.ApplyFont(new Font(nomeFonte, campo.Font.Size, campo.Font.Style));
        }
    }
}
