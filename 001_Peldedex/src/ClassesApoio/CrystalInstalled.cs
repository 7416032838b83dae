using System;
using System.Linq;
using System.Reflection;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// Verifica se as dlls do Crystal Reports estão presentes (carregadas ou ao lado do programa)
    /// e qual a versão encontrada.
    /// </summary>
    public class CrystalInstalled
    {
        public enum TpCrystalVersion { None, Versao10, Versao13 }

        public TpCrystalVersion GetCrystalDLL()
        {
            var asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name.StartsWith("CrystalDecisions"));
            foreach (var nome in new[] { "CrystalDecisions.CrystalReports.Engine", "CrystalDecisions.StandIn" })
            {
                if (asm != null) break;
                try
                {
                    asm = Assembly.Load(nome);
                }
                catch (Exception)
                {
                }
            }
            if (asm == null) return TpCrystalVersion.None;
            int versao = asm.GetName().Version.Major;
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
