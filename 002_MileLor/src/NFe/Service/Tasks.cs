using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using NFe.Components;
using NFe.Settings;
using NFe.Validate;
using NFeDllv2.Apoio;

namespace NFe.Service
{
    /// <summary>Base das tarefas sobre um arquivo XML da empresa.</summary>
    public abstract class TaskAbst
    {
        protected TaskAbst(Empresa emp)
        {
            Emp = emp;
        }

        public Empresa Emp { get; private set; }
        public string NomeArquivoXML { get; set; }

        /// <summary>Executada pelo Processar; uma exceção vai para o arquivo de erro.</summary>
        public virtual void Execute()
        {
        }
    }

    public class TaskNFeRecepcao : TaskAbst
    {
        public TaskNFeRecepcao(Empresa emp) : base(emp)
        {
        }

        /// <summary>Lê cStat, xMotivo e o número do recibo de um retEnviNFe.</summary>
        public DadosRecClass GetInfoRecibo(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNodeList ret = doc.GetElementsByTagName("retEnviNFe");
            return new DadosRecClass
            {
                cStat = Fn.LerNodeInfoProt(ret, "cStat"),
                xMotivo = Fn.LerNodeInfoProt(ret, "xMotivo"),
                nRec = Fn.LerNodeInfoProt(doc.GetElementsByTagName("infRec"), "nRec")
            };
        }
    }

    /// <summary>
    /// Assina o MDF-e de NomeArquivoXML (com o QR Code em infMDFeSupl), valida e grava o assinado
    /// com o mesmo nome na pasta de envio.
    /// </summary>
    public class TaskMDFeAssinarValidar : TaskAbst
    {
        public TaskMDFeAssinarValidar(Empresa emp) : base(emp)
        {
        }

        public int NumeroLote;

        public override void Execute()
        {
            Directory.CreateDirectory(Emp.Pastas.PastaXmlEnvio);
            AssinarValidar().Save(Emp.Pastas.PastaXmlEnvio + "\\" + Path.GetFileName(NomeArquivoXML));
        }

        /// <summary>Garante o QR Code no arquivo NomeArquivoXML. Devolve "" ou o erro.</summary>
        public string CriaQRCode()
        {
            try
            {
                XmlDocument doc = ValidarXML.Carregar(NomeArquivoXML);
                InserirQRCode(doc);
                doc.Save(NomeArquivoXML);
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        protected XmlDocument AssinarValidar()
        {
            XmlDocument doc = ValidarXML.Carregar(NomeArquivoXML);
            if (ValidarXML.AssinarPendentes(doc, Emp.X509Certificado))
                InserirQRCode(doc);
            string erros = new ValidarXML(NomeArquivoXML, Emp).Validar(doc);
            if (erros.Length > 0)
                throw new Exception("MDF-e inválido: " + erros);
            return doc;
        }

        /// <summary>infMDFeSupl/qrCodMDFe logo após o infMDFe (fora da parte assinada).</summary>
        private static void InserirQRCode(XmlDocument doc)
        {
            if (doc.GetElementsByTagName("infMDFeSupl").Count > 0) return;
            XmlElement inf = (XmlElement)doc.GetElementsByTagName("infMDFe")[0];
            XmlElement supl = doc.CreateElement("infMDFeSupl", NFeStrConstants.NAME_SPACE_MDFE);
            supl.AppendChild(doc.CreateElement("qrCodMDFe", NFeStrConstants.NAME_SPACE_MDFE)).InnerText =
                "https://dfe-portal.svrs.rs.gov.br/mdfe/qrCode?chMDFe=" + inf.GetAttribute("Id").Substring(4) +
                "&tpAmb=" + inf.GetElementsByTagName("tpAmb")[0].InnerText;
            inf.ParentNode.InsertAfter(supl, inf);
        }
    }

    /// <summary>Assina e valida (se preciso) e monta o lote enviMDFe &lt;lote&gt;-env-lot.xml com um MDF-e.</summary>
    public class TaskMDFeMontarLoteUm : TaskMDFeAssinarValidar
    {
        public TaskMDFeMontarLoteUm(Empresa emp) : base(emp)
        {
        }

        public override void Execute()
        {
            XmlDocument doc = AssinarValidar();
            Directory.CreateDirectory(Emp.Pastas.PastaXmlEmLote);
            File.WriteAllText(Emp.Pastas.PastaXmlEmLote + "\\" + NumeroLote.ToString("000000000000") + "-env-lot.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><enviMDFe versao=\"3.00\" xmlns=\"" + NFeStrConstants.NAME_SPACE_MDFE +
                "\"><idLote>" + NumeroLote + "</idLote>" + doc.DocumentElement.OuterXml + "</enviMDFe>");
        }
    }

    public class TaskDFeRecepcao : TaskAbst
    {
        public TaskDFeRecepcao(Empresa emp) : base(emp)
        {
        }

        /// <summary>Os documentos (resNFe, procNFe, eventos) do retDistDFeInt, um por linha.</summary>
        public string LeRetornoDFe(string arquivo)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(arquivo);
            StringBuilder documentos = new StringBuilder();
            foreach (XmlElement zip in doc.GetElementsByTagName("docZip"))
                documentos.Append(Descompactar(zip.InnerText) + Fn.VbCrLf);
            return documentos.ToString();
        }

        /// <summary>docZip: XML em GZip codificado em Base64.</summary>
        internal static string Descompactar(string docZip)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(Convert.FromBase64String(docZip)), CompressionMode.Decompress))
            using (StreamReader leitor = new StreamReader(zip, Encoding.UTF8))
                return leitor.ReadToEnd();
        }
    }

    public class TaskNFeDownload : TaskAbst
    {
        public TaskNFeDownload(Empresa emp) : base(emp)
        {
        }

        /// <summary>Grava em arqSaida o procNFe do retDistDFeInt; devolve arqSaida ou "Erro: ...".</summary>
        public string ObterXmlNFe(string arqRetorno, string arqSaida)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(arqRetorno);
            foreach (XmlElement zip in doc.GetElementsByTagName("docZip"))
            {
                if (!zip.GetAttribute("schema").StartsWith("procNFe")) continue;
                string xml = TaskDFeRecepcao.Descompactar(zip.InnerText);
                File.WriteAllText(arqSaida, xml);
                return arqSaida;
            }
            return "Erro: " + Fn.LerNodeInfoProt(doc.GetElementsByTagName("retDistDFeInt"), "xMotivo");
        }
    }
}
