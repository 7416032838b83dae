/*
 * Holds the local transmission settings and per-company certificates in one XML file read and
 * written with XmlSerializer. CarregarDados copies every field from a deserialized instance, then
 * assigns each of the logged-in user's companies its certificate. SetCertificado keeps one entry
 * per company code, and SalvaDados writes the whole object back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Peldedex.Certificado;
using Peldedex.ClassesApoio;

namespace Peldedex
{
    /// <summary>
    /// Parâmetros locais da transmissão (NFe/Configuracao.xml na pasta do programa), com os nomes
    /// de ParametrosAplicacao: campo vazio (PROTOCOLO_SEGURANCA_NFE -1) usa o parâmetro do
    /// usuário. Guarda também o certificado de cada empresa, que CarregarDados põe nas empresas
    /// do usuário.
    /// </summary>
    public class XMLConfig
    {
        public XMLConfig()
        {
            // -1 is the "not set" value of this field.
            PROTOCOLO_SEGURANCA_NFE = -1;
            Certificados = new List<CertificadoInfo>();
        }

        public XMLConfig(bool carregar) : this()
        {
            if (carregar) CarregarDados();
        }

        public int PROTOCOLO_SEGURANCA_NFE { get; set; }
        public string NFE_VERSAO { get; set; }
        public string AMBIENTE { get; set; }
        public string GMT { get; set; }
        public string UNID_FEDERATIVA { get; set; }
        public int TIMEOUT { get; set; }
        public int NRO_ULT_LOTE_NFE { get; set; }
        public List<CertificadoInfo> Certificados { get; set; }

        private static string Arquivo
        {
            get { return Path.Combine(Fn.DiretorioAplicacao, "NFe", "Configuracao.xml"); }
        }

        /// <summary>Lê o arquivo (sem ele, ou ilegível, ficam os valores vazios).</summary>
        public void CarregarDados()
        {
            try
            {
                if (File.Exists(Arquivo))
                    using (var s = File.OpenRead(Arquivo))
                    {
                        // XmlSerializer builds the instance through the parameterless constructor,
                        // so elements missing from the file keep those defaults.
                        var x = (XMLConfig)new XmlSerializer(typeof(XMLConfig)).Deserialize(s);
                        PROTOCOLO_SEGURANCA_NFE = x.PROTOCOLO_SEGURANCA_NFE;
                        NFE_VERSAO = x.NFE_VERSAO;
                        AMBIENTE = x.AMBIENTE;
                        GMT = x.GMT;
                        UNID_FEDERATIVA = x.UNID_FEDERATIVA;
                        TIMEOUT = x.TIMEOUT;
                        NRO_ULT_LOTE_NFE = x.NRO_ULT_LOTE_NFE;
                        Certificados = x.Certificados;
                    }
            }
            catch (Exception)
            {
            }
            // With no logged-in user or no companies, only the settings are loaded.
            if (Fn.User == null || Fn.User.Empresas == null) return;
            foreach (var emp in Fn.User.Empresas)
                emp.CertificadoInfo = Certificados.Find(c => c.CodigoEmpresa == emp.Codigo) ?? emp.CertificadoInfo ?? new CertificadoInfo(emp);
        }

        public void SetCertificado(CertificadoInfo info, Business.Cadastros.Empresa empresa)
        {
            // The code is stamped first so that the Find in CarregarDados matches this entry
            // later.
            info.CodigoEmpresa = empresa.Codigo;
            // Remove, then add: saving company 5 twice leaves a single entry for 5.
            Certificados.RemoveAll(c => c.CodigoEmpresa == empresa.Codigo);
            Certificados.Add(info);
        }

        public void SalvaDados()
        {
            // The NFe folder is created if missing; an existing folder is left as is.
            Directory.CreateDirectory(Path.GetDirectoryName(Arquivo));
            // File.Create overwrites the file, so the whole object is written again, not merged.
            using (var s = File.Create(Arquivo))
                new XmlSerializer(typeof(XMLConfig)).Serialize(s, this);
        }

        public void SalvaDados(Business.Cadastros.Empresa empresa)
        {
            // The company's current CertificadoInfo becomes its stored entry before the file is
            // written.
            SetCertificado(empresa.CertificadoInfo, empresa);
            SalvaDados();
        }
    }
}
