using CrystalDecisions.CrystalReports.Engine;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// Verifica a versão das dlls do Crystal Reports que o programa usa.
    /// </summary>
    public class CrystalInstalled
    {
        public enum TpCrystalVersion { None, Versao10, Versao13 }

        public TpCrystalVersion GetCrystalDLL()
        {
            int versao = typeof(ReportDocument).Assembly.GetName().Version.Major;
            return versao >= 13 ? TpCrystalVersion.Versao13 : versao >= 10 ? TpCrystalVersion.Versao10 : TpCrystalVersion.None;
        }

        /// <summary>
        /// O instalador do Crystal Reports 13 não é distribuído com o sistema: apenas informa que a
        /// dll do runtime está faltando.
        /// </summary>
        public void InstalaCrystal13()
        {
            Fn.msgBox("O runtime do Crystal Reports 13 não está instalado nesta máquina." + Fn.VbCrLf +
                      "Instale-o e abra o sistema novamente.", "Crystal Reports 13", true);
        }
    }
}
