/*
 * A serializable set of per-user settings held as public fields with default values. It has no
 * methods, so every default is set by the field initializers when an instance is created.
 */
using System;
using System.Drawing.Drawing2D;
using System.Security.Cryptography ;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using Peldedex.Business.Cadastros;
using Peldedex.ClassesApoio;

namespace Peldedex.Objetos    {
    /// <summary>
    /// Every field is a public bool, int or string, so the Serializable attribute covers the whole
    /// class with no custom serialization code.
    /// </summary>
    [Serializable]
    public class ConfiguracoesUsuario
    {
        /// <summary>
        /// Of these three, only rdbDataEmissao starts true.
        /// </summary>
        public bool    rdbDataEmissao = true;
        public bool    rdbDataRecebimento = false;
        public bool    rdbDataRecebCarteira = false;
        public string  chqBuscaAutomaticaTexto = String.Empty;
        /// <summary>
        /// This default is the string "1", not a bool, even though the neighbouring options are
        /// bools.
        /// </summary>
        public string  chqBuscaContemPalavras = "1";
        public bool    rdbPedidosPagos = false;
        /// <summary>
        /// rdbTodosPedidos starts true and rdbPedidosPagos starts false.
        /// </summary>
        public bool    rdbTodosPedidos = true;
        public bool    checkComissaoInformada = false;
        public bool    checkDescontarRT = false;
        public string  DiretorioSINTEGRA = String.Empty;
        public bool    chqExibirTitulosAberto = false;
        public int     cmbExibirMedidas = 0;
        public bool    chqExibeDadosObra = false;
        public bool    chqExibeValorM2 = false;
        public bool    chqExibeValoresServicos = false;
        public bool    chqExibeTotalM2 = false;
        public bool    chqExibirValorPecas = false;
        public bool    ChkExibeServ = false;
        public String  CamposVisiveisCarteiraCheques = String.Empty;
        public String  CamposVisiveisOrcamentos = String.Empty;
        public String  DataPadraoAtividades = String.Empty ;
        public String  CamposVisiveisPedidos = String.Empty;
        public String  CamposVisiveisVisitas = String.Empty ;
        public String  CamposVisiveisGridItensProducao = String.Empty;
        /// <summary>
        /// This is the only text setting with a non-empty default.
        /// </summary>
        public string  PortaModem = "COM8";
        public String     ImpressoraEtiqueta = String.Empty;
        public String     StringBancoDadosServidor = String.Empty;
        public bool    RateioCustoEntrada = true ;
        public bool    RomaneioSaidaExibeMedidas = false;
        public bool    RomaneioSaidaExibeInfoMaterial = false;
        public bool    AjustarCustoChapaAutomaticamente = true;
    }


}
