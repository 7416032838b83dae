/*
 * Holds the shared vocabulary of the NFe component layer: enums for application kind, emission
 * type, environment and the transmittable services; namespace and file-suffix constants; and the
 * webServices/URLws pair, which holds one state's ID, name, UF and the production WSDL names
 * filled in property by property. Functions adds file and XML helpers. Some of them pass straight
 * to Fn. Others, Move and CopyTo, first create the destination folder so callers can write into
 * folders that do not exist yet. LerTag and StringXmlToStream take XML text in and out without
 * touching the disk.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using NFeDllv2.Apoio;

namespace NFe.Components
{
    public enum TipoAplicativo { Nfe, MDFe, Nenhum, Ecosteinfce }

    public enum TipoProtocolo { Original, Provisorio_de_SCAN }

    /// <summary>Valores do tpEmis da SEFAZ.</summary>
    public enum TipoEmissao { teNormal = 1, teFS = 2, teSCAN = 3 }

    /// <summary>Valores do tpAmb da SEFAZ.</summary>
    public enum TipoAmbiente { taProducao = 1, taHomologacao = 2 }

    /// <summary>Nomes de tags e atributos lidos pelo nome (ToString()).</summary>
    public enum TpcnResources { versao, CNPJ, CPF }

    /// <summary>Serviços que o Processar sabe transmitir.</summary>
    public enum Servicos
    {
        /// <summary>
        /// These members have no explicit values, so each one's integer is its position, starting
        /// at 0. Inserting or reordering a member shifts the value of every member after it.
        /// </summary>
        NFeConsultaStatusServico,
        NFePedidoConsultaSituacao,
        NFePedidoSituacaoLote,
        NFeInutilizarNumeros,
        NFeEnviarLote,
        NFeDownload,
        EventoCCe,
        EventoCancelamento,
        EventoEPEC,
        EventoManifestacaoDest,
        ConsultaCadastroContribuinte,
        DFeEnviar,
        MDFeConsultaStatusServico,
        MDFePedidoConsultaSituacao,
        MDFeAssinarValidarEnvioEmLote,
        MDFeEnviarLote,
        MDFePedidoSituacaoLote,
        MDFeRecepcaoEvento
    }

    /// <summary>Marca as pastas que só valem para um tipo de aplicativo.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeTipoAplicacao : Attribute
    {
        /// <summary>
        /// AttributeUsage limits this to properties. Tipo has a private setter, so the kind given
        /// here is fixed for the attribute's lifetime.
        /// </summary>
        public AttributeTipoAplicacao(TipoAplicativo tipo)
        {
            Tipo = tipo;
        }

        public TipoAplicativo Tipo { get; private set; }
    }

    public static class NFeStrConstants
    {
        /// <summary>
        /// These are the XML namespaces of NFe and MDF-e documents. Elements must be looked up or
        /// created with exactly these strings to match.
        /// </summary>
        public const string NAME_SPACE_NFE = "http://www.portalfiscal.inf.br/nfe";
        public const string NAME_SPACE_MDFE = "http://www.portalfiscal.inf.br/mdfe";
    }

    public static class Propriedade
    {
        /// <summary>Finais dos nomes dos arquivos de envio.</summary>
        public static class ExtEnvio
        {
            /// <summary>
            /// This is the suffix that file names of MDF-e send files end with, including the
            /// ".xml" extension.
            /// </summary>
            public const string MDFe = "-mdfe.xml";
        }
    }

    public static class CNPJ
    {
        public static string FormatCNPJ(string cnpj)
        {
            // The mask has 14 '#' positions, one for each of the 14 digits of a CNPJ, with the
            // dots, slash and hyphen between them.
            return Fn.SetMask(cnpj, "##.###.###/####-##");
        }
    }

    /// <summary>Nomes dos arquivos WSDL de um estado (ver WebServicesSefaz).</summary>
    public class webServices
    {
        /// <summary>
        /// LocalProducao gets an empty URLws here, so it is never null after construction. Its
        /// properties stay null until someone sets them.
        /// </summary>
        public webServices(int id, string nome, string uf)
        {
            ID = id;
            Nome = nome;
            UF = uf;
            LocalProducao = new URLws();
        }

        public int ID { get; private set; }
        public string Nome { get; private set; }
        public string UF { get; private set; }
        public URLws LocalProducao { get; private set; }
    }

    /// <summary>
    /// Each property is a plain string that starts as null. Nothing here checks or fills them, so a
    /// service whose name was never set reads as null.
    /// </summary>
    public class URLws
    {
        public string NFeRecepcao { get; set; }
        public string NFeRetRecepcao { get; set; }
        public string NFeInutilizacao { get; set; }
        public string NFeConsulta { get; set; }
        public string NFeStatusServico { get; set; }
        public string NFeConsultaCadastro { get; set; }
        public string NFeRecepcaoEvento { get; set; }
        public string NFeConsultaNFeDest { get; set; }
        public string NFeDownload { get; set; }
        public string NFeManifDest { get; set; }
        public string NFeAutorizacao { get; set; }
        public string NFeRetAutorizacao { get; set; }
        public string NFCeAutorizacao { get; set; }
        public string NFCeRetAutorizacao { get; set; }
        public string NFCeInutilizacao { get; set; }
        public string NFCeConsultaProtocolo { get; set; }
        public string NFCeStatusServico { get; set; }
        public string NFCeRecepcaoEvento { get; set; }
        public string MDFeRecepcao { get; set; }
        public string MDFeRetRecepcao { get; set; }
        public string MDFeConsulta { get; set; }
        public string MDFeStatusServico { get; set; }
        public string MDFeRecepcaoEvento { get; set; }
        public string MDFeNaoEncerrado { get; set; }
        public string DFeRecepcao { get; set; }
        public string CTeRecepcaoEvento { get; set; }
        public string CTeRecepcao { get; set; }
        public string CTeRetRecepcao { get; set; }
        public string CTeInutilizacao { get; set; }
        public string CTeConsulta { get; set; }
        public string CTeStatusServico { get; set; }
        public string CTeConsultaCadastro { get; set; }
    }

    public static class Functions
    {
        public static bool DeletarArquivo(string arquivo)
        {
            return Fn.DeletarArquivo(arquivo);
        }

        public static string ExtrairNomeArq(string arquivo, string final)
        {
            return Fn.ExtrairNomeArq(arquivo, final);
        }

        /// <summary>Move o arquivo, substituindo o destino e criando a pasta dele.</summary>
        public static void Move(string origem, string destino)
        {
            // File.Move throws when the destination already exists, so any old destination is
            // removed first. Creating the folder lets destinations in new folders work.
            Fn.DeletarArquivo(destino);
            Directory.CreateDirectory(Path.GetDirectoryName(destino));
            File.Move(origem, destino);
        }

        /// <summary>Copia o arquivo, substituindo o destino.</summary>
        public static void CopyTo(string origem, string destino)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(destino));
            // Passing true to File.Copy overwrites an existing destination, so no delete is needed
            // here, unlike in Move.
            File.Copy(origem, destino, true);
        }

        public static MemoryStream StringXmlToStream(string xml)
        {
            // Encoding.UTF8.GetBytes writes no byte-order mark. The stream starts at position 0
            // and can be read at once.
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        /// <summary>Texto da primeira tag com o nome dado ("" se não houver), com ";" no fim se pedido.</summary>
        public static string LerTag(XmlElement elemento, string tag, bool retornaPontoVirgula)
        {
            // GetElementsByTagName matches descendants at any depth, in document order. The
            // XmlNodeList indexer returns null when nothing matches, and that case gives "" below.
            XmlNode node = elemento.GetElementsByTagName(tag)[0];
            if (node == null) return string.Empty;
            // For example, <vNF>10.00</vNF> with retornaPontoVirgula true gives "10.00;". Only the
            // first match is read, even when the tag occurs again later in the document.
            return node.InnerText + (retornaPontoVirgula ? ";" : string.Empty);
        }

        public static DateTime GetDateTime(string valor)
        {
            return Fn.getDateTime(valor);
        }
    }
}
