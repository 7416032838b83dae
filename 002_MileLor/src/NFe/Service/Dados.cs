using System;
using System.Collections.Generic;
using NFe.ConvertTxt;

namespace NFe.Service
{
    /// <summary>Lote de eventos (envEvento).</summary>
    public class DadosenvEvento
    {
        public List<Evento> eventos = new List<Evento>();
        public string idLote = string.Empty;
        public string versao = versoes.VersaoXMLEvento;
    }

    /// <summary>Um evento de NF-e (também usado pelos eventos de MDF-e e CT-e).</summary>
    public class Evento
    {
        public string Id = string.Empty;
        public string versao = versoes.VersaoXMLEvento;
        public int cOrgao;
        public int tpAmb;
        public string CNPJ = string.Empty;
        public string CPF = string.Empty;
        public string chNFe = string.Empty;
        public string dhEvento = string.Empty;
        public string tpEvento = string.Empty;
        public int nSeqEvento;
        public string descEvento = string.Empty;
        public string xCorrecao = string.Empty;
        public string xCondUso = string.Empty;
        public string nProt = string.Empty;
        public string xJust = string.Empty;
        public Epec epec = new Epec();
    }

    /// <summary>Detalhe do evento EPEC (110140).</summary>
    public class Epec
    {
        public int cOrgaoAutor;
        public TpcnTipoAutor tpAutor;
        public string verAplic = string.Empty;
        public DateTime dhEmi;
        public TpcnTipoNFe tpNF;
        public string IE = string.Empty;
        public EpecDest dest = new EpecDest();
    }

    public class EpecDest
    {
        public string UF = string.Empty;
        public string CNPJ = string.Empty;
        public string CPF = string.Empty;
        public string IE = string.Empty;
        public double vNF;
        public double vICMS;
        public double vST;
    }

    /// <summary>Pedido de distribuição de DF-e por NSU.</summary>
    public class distDFeInt
    {
        public int tpAmb;
        public string cUFAutor = string.Empty;
        public string CNPJ = string.Empty;
        public string ultNSU = "0";
    }

    /// <summary>Pedido de download de uma NF-e pela chave (distDFeInt/consChNFe).</summary>
    public class DadosenvDownload
    {
        public int tpAmb;
        public string CNPJ = string.Empty;
        public string chNFe = string.Empty;
    }

    /// <summary>Retorno da consulta cadastro (retConsCad).</summary>
    public class RetConsCad
    {
        public int cStat;
        public string xMotivo = string.Empty;
        public string UF = string.Empty;
        public int cUF;
        public string CNPJ = string.Empty;
        public string CPF = string.Empty;
        /// <summary>Dados de cada infCad, uma linha por campo.</summary>
        public string infCad = string.Empty;
    }

    /// <summary>Recibo do envio de lote (retEnviNFe).</summary>
    public class DadosRecClass
    {
        public string cStat = string.Empty;
        public string xMotivo = string.Empty;
        public string nRec = string.Empty;
    }
}
