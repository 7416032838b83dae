/*
 * Holds the application settings. Load rebuilds a ParametrosAplicacao from key/value pairs and
 * records the machine name, and the properties read typed values from those parameters. The
 * enum-typed properties cast stored numbers and return a default when reading or casting throws,
 * so callers get a value instead of an exception.
 */
using System;
using System.Collections.Generic;


namespace Peldedex
{
    [Serializable()]
    public class Configuracao
    {
        public bool EfetuaBaixaEstoquePedido = true;
    
        public Configuracao()
        {
           
            NOME_COMPUTADOR = string.Empty;
            Parametros = new ParametrosAplicacao();
           
        }

       
        public void Load(List<DefinitionJson.PropertyInfo> parametros) {

            // A new instance on each call means values set by an earlier Load do not carry over;
            // keys not in the list keep whatever a new ParametrosAplicacao starts with.
            Parametros = new ParametrosAplicacao();
            foreach (var item in parametros) {

                Parametros.SetParameter(item.Key, item.Val);
            }

            
           
            // If the machine name can't be read, the error is swallowed and NOME_COMPUTADOR keeps
            // its earlier value, which is empty right after the constructor.
            try
            {
                NOME_COMPUTADOR = System.Environment.MachineName;
            }
            catch (Exception) { }
        
        }

       
       

        public string NOME_COMPUTADOR    { get; set; }

        public enum TipoTabelaComercial
        {
            PrecoCadastrado = 1,
            Percentual = 0
        }

        public enum ModeloFaturamento
        {
            Padrao = 0,
            SemComplementos = 1,
            PecasPorcelanato = 2,
            FormulaComComplementos = 3,
            FormulaSemComplementos = 4
        }
        /// <summary>
        /// Parametros da aplicação
        /// </summary>
        public ParametrosAplicacao Parametros { get; set; }



        /// <summary>
        /// Always false; no parameter is read.
        /// </summary>
        public bool DescontoMaximoPorItem
        {
            get { return false; }
        }

       

        public bool UtilizaCustoMedio
        {
            get
            {
                return Parametros.UTILIZA_CUSTO_MEDIO;
            }
        }
        public bool UtilizaMarkUp
        {
            get
            {
                return Parametros.UTILIZA_MARKUP_PRECO_VENDA;
            }
        }

        public TipoAplicacao TipoSistema
        {
            get
            {
                try
                {
                    // Only this property checks for a null Parametros directly. The other enum
                    // properties reach their default through the catch instead.
                    if (Parametros == null) return TipoAplicacao.Marmoraria;
                    return (TipoAplicacao)Parametros.TIPO_SISTEMA;
                }
                catch (Exception)
                { return TipoAplicacao.Marmoraria; }
            }
        }

        public ModeloFaturamento TipoFaturamento
        {
            get
            {
                try
                {
                    return (ModeloFaturamento)Parametros.MODELO_FATURAMENTO_VENDA;
                }
                catch (Exception)
                {
                    return Configuracao.ModeloFaturamento.Padrao;
                }
            }
        }

        /// <summary>
        /// The fallback on error is PrecoCadastrado (1), not Percentual, which is the enum's zero
        /// value.
        /// </summary>
        public TipoTabelaComercial TipoTabelaPreco
        {
            get
            {
                try
                {
                
                    return (TipoTabelaComercial)Parametros.TIPO_TABELA_PRECO;
                }
                catch (Exception)
                {
                    return Configuracao.TipoTabelaComercial.PrecoCadastrado;
                }
            }
        }
    }
}
