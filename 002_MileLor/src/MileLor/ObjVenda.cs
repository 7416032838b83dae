using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Schema;
using NFeDllv2.Apoio;
using NFeDllv2.GerenciaNFe.Interface;

namespace MileLor
{
    /// <summary>
    /// Atributo de um elemento do XML (nome, valor).
    /// </summary>
    public class Parametro
    {
        public string Nome;
        public string Valor;

        public Parametro(string nome, string valor)
        {
            Nome = nome;
            Valor = valor;
        }
    }

    /// <summary>
    /// Base dos geradores do XML da NF-e a partir da capa da venda (ObjVendaV20, ObjVendaV40).
    /// O XML é montado em xmlDoc, gravado em XmlPath e conferido com o schema xsdFile.
    /// </summary>
    public abstract class ObjVenda
    {
        public NFE_Capa Venda;
        public string m_Error = string.Empty;
        public string DoctstInfo = string.Empty;
        public string stChave = string.Empty;
        public string stCodigoNf = string.Empty;
        public string Versao = string.Empty;
        public string tpEmis = "1";
        public string xsdFile = string.Empty;
        public string targetNamespace = string.Empty;
        public string xmlns_xsi = string.Empty;
        public string stXml = string.Empty;
        public string XMLNFe = string.Empty;
        public string NroPedido = string.Empty;
        public string GMT = "-03:00";
        public string XmlSAssinatura = string.Empty;
        public string XmlPath = string.Empty;
        public string DescNatOperacao = string.Empty;
        public string nrSerieNF = string.Empty;
        public XmlDocument xmlDoc;
        public int stStatus;
        public int nrTipoOperacao;
        public bool isEmpty = true;
        public decimal ValorFreteNota, ValorDescontoNota, ValorSeguroNota, ValorTotalProdutos;

        protected ObjVenda(NFE_Capa DadosNf)
        {
            Venda = DadosNf;
        }

        public abstract bool CreateXml();
        public abstract bool CreateICMSs(NFE_Produtos it, XmlElement ParentElement);
        public abstract string GerarChave();

        public virtual bool ValidaXML()
        {
            return Validator(xsdFile, null);
        }

        public virtual bool Validator(NFe.Settings.Empresa Emp)
        {
            return Validator(xsdFile, Emp);
        }

        /// <summary>
        /// Confere xmlDoc com o schema; um nome sem pasta é procurado na pasta de schemas da empresa.
        /// Sem o arquivo do schema não há o que conferir e o XML é aceito. Erros que citam a
        /// assinatura são ignorados, pois a nota ainda não foi assinada.
        /// </summary>
        public bool Validator(string xsd, NFe.Settings.Empresa Emp)
        {
            string arq = xsd;
            if (!File.Exists(arq) && Emp != null)
                arq = Path.Combine(Emp.Pastas.PastaSchemas, Path.GetFileName(xsd));
            if (!File.Exists(arq))
                return true;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
                settings.Schemas.Add(targetNamespace, arq);
                using (XmlReader rx = XmlReader.Create(new StringReader(xmlDoc.OuterXml), settings))
                    while (rx.Read()) { }
                return true;
            }
            catch (XmlSchemaValidationException ex)
            {
                if (ex.Message.Contains("Signature"))
                    return true;
                m_Error = TrataErroXML(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Grava xmlDoc em XmlPath (apagando o anterior) e guarda o texto gravado para a assinatura.
        /// </summary>
        public virtual bool CriaArqTemp(XmlDocument xmlDoc)
        {
            try
            {
                if (File.Exists(XmlPath)) File.Delete(XmlPath);
                xmlDoc.Save(XmlPath);
                XmlSAssinatura = File.ReadAllText(XmlPath);
                XMLNFe = xmlDoc.OuterXml;
                return true;
            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                return false;
            }
        }

        public void SetXmlFile(string arquivo)
        {
            XmlPath = arquivo;
        }

        public string GetXml()
        {
            return XMLNFe;
        }

        /// <summary>
        /// Código numérico aleatório de 8 dígitos (cNF) que compõe a chave de acesso.
        /// </summary>
        public string CriaCodigoNf()
        {
            byte[] bytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            return (BitConverter.ToUInt32(bytes, 0) % 100000000u).ToString("00000000");
        }

        protected void CreateXmlDocument()
        {
            xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
        }

        protected XmlElement RootElement(string nome, params Parametro[] atributos)
        {
            XmlElement root = xmlDoc.CreateElement(nome, targetNamespace);
            xmlDoc.AppendChild(root);
            foreach (Parametro p in atributos) root.SetAttribute(p.Nome, p.Valor);
            return root;
        }

        protected XmlElement AddElement(XmlElement pai, string nome, params Parametro[] atributos)
        {
            XmlElement el = xmlDoc.CreateElement(nome, targetNamespace);
            pai.AppendChild(el);
            foreach (Parametro p in atributos) el.SetAttribute(p.Nome, p.Valor);
            return el;
        }

        protected XmlElement AddElement(XmlElement pai, string nome, string valor)
        {
            XmlElement el = AddElement(pai, nome);
            el.InnerText = valor ?? string.Empty;
            return el;
        }

        /// <summary>
        /// Número com casas decimais fixas e ponto decimal, como o leiaute pede. Ex.: (12.5, 2) = "12.50".
        /// </summary>
        public string SetValue(object valor, int casas)
        {
            return Math.Round(Fn.SetValue(valor), casas).ToString("F" + casas, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// DBNull e null viram texto vazio; o texto é aparado e perde as aspas duplas (o escape
        /// de &amp;, &lt;, &gt; fica com o XmlDocument).
        /// </summary>
        public string ValorLinha(object valor)
        {
            return Fn.SetTexto(valor).Replace("\"", "").Trim();
        }

        public string GetMsgTributos(decimal valor, decimal perc)
        {
            return "Val Aprox dos Tributos R$ " + valor.ToString("N2") + " (" + perc.ToString("N2") + "%) Fonte: IBPT";
        }

        /// <summary>
        /// Data no formato do leiaute com o fuso GMT. Ex.: 2024-03-02T14:05:09-03:00.
        /// </summary>
        public string ConvertDataUTC(DateTime data)
        {
            return data.ToString("yyyy-MM-dd") + "T" + data.ToString("HH:mm:ss") + GMT;
        }

        /// <summary>
        /// Minutos de agora até a data (positivo quando a data está no futuro).
        /// </summary>
        public int DifMinutos(DateTime data)
        {
            return (int)data.Subtract(DateTime.Now).TotalMinutes;
        }

        /// <summary>
        /// Hora em texto ("14h05", "14:05") para TimeSpan; texto inválido dá zero.
        /// </summary>
        public TimeSpan CTime(string texto)
        {
            TimeSpan retorno;
            TimeSpan.TryParse(Fn.SetTexto(texto).Replace("m", "").Replace("h", ":").TrimEnd(':'), out retorno);
            return retorno;
        }

        public string TrataErroXML(string erro)
        {
            return "Erro na validação do XML: " + erro.Replace("'" + targetNamespace + ":", "'");
        }

        public string GeraDigito(string chave)
        {
            return Fn.GeraDigito(chave);
        }

        /// <summary>
        /// Item com dados de veículo novo (coluna Chassi preenchida).
        /// </summary>
        public bool CriaVeiculo(DataRow row)
        {
            return row != null && row.Table.Columns.Contains("Chassi") && Fn.SetTexto(row["Chassi"]).Length > 0;
        }

        /// <summary>
        /// Grupo veicProd dentro de prod, com as colunas de NFE_Produtos_Veiculos.
        /// </summary>
        public void AddVeiculo(XmlElement det, DataRow row)
        {
            XmlElement prod = det.LocalName == "prod" ? det : (XmlElement)det.GetElementsByTagName("prod")[0];
            XmlElement veic = AddElement(prod, "veicProd");
            AddElement(veic, "tpOp", "0");
            string[,] campos = {
                { "chassi", "Chassi" }, { "cCor", "CodigoCorMontadora" }, { "xCor", "Cor" }, { "pot", "txtPotenciaMotor" },
                { "cilin", "Cilindradas" }, { "pesoL", "PesoLiquido" }, { "pesoB", "PesoBruto" }, { "nSerie", "Serial" },
                { "tpComb", "codCombustivel" }, { "nMotor", "NroMotor" }, { "CMT", "CMT" }, { "dist", "DistanciaEixos" },
                { "anoMod", "AnoModelo" }, { "anoFab", "AnoFabricacao" }, { "tpPint", "TipoPintura" }, { "tpVeic", "CodTipoVeiculo" },
                { "espVeic", "EspecieVeiculo" }, { "VIN", "VIN" }, { "condVeic", "Condicao" }, { "cMod", "CodigoMarcaModelo" },
                { "cCorDENATRAN", "CorDenatran" }, { "lota", "Lotacao" }, { "tpRest", "Restricao" } };
            for (int i = 0; i < campos.GetLength(0); i++)
            {
                string coluna = campos[i, 1];
                object valor = row.Table.Columns.Contains(coluna) ? row[coluna] : null;
                bool peso = coluna == "PesoLiquido" || coluna == "PesoBruto" || coluna == "CMT";
                AddElement(veic, campos[i, 0], peso ? SetValue(valor, 4) : ValorLinha(valor));
            }
        }
    }

    /// <summary>
    /// Leiaute 3.10: o gerador usado para qualquer versão que não seja 2.00 nem 4.00.
    /// </summary>
    public class ObjVendaV30 : ObjVendaV40
    {
        public ObjVendaV30(NFE_Capa DadosNf) : base(DadosNf) { }
    }
}
