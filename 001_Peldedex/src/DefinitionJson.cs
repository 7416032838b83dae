using Peldedex.ClassesApoio;
using System;
using System.Collections.Generic;

namespace Peldedex
{
    /// <summary>
    /// Objeto Json Padrão de Comunicação cliente x servidor Peldedex
    /// </summary>
    [Serializable]
    public class DefinitionJson : DataStruct
    {
        #region Construtores
        /// <summary>
        /// Objeto Json Padrão de Comunicação cliente x servidor Peldedex
        /// </summary>
        public DefinitionJson()
        {
            // Every member starts non-null, so callers can use the lists and nested objects
            // without checks.
            Erro = string.Empty;
            User = new UserDefinition();
            ServerInfo = string.Empty;
            Parametros = new List<PropertyInfo>();
            Permissoes = new List<PropertyInfo>();
            InfoEmpresa = new Empresa();
        }
        #endregion

        #region Propriedades Gerais
        /// <summary>
        /// Dados do Usuário Logado
        /// </summary>
        public UserDefinition User { get; set; }

        /// <summary>
        /// Informação de Erro: ocorrida na verificação das informações do Usuário
        /// </summary>
        public string Erro { get; set; }

        /// <summary>
        /// String de conexão utilizada pelo um servidor 
        /// </summary>
        public string ServerInfo { get; set; }

        /// <summary>
        /// Informações de cadastro da empresa do usuário Logado.
        /// </summary>
        public Empresa InfoEmpresa { get; set; }

        /// <summary>
        /// Lista de Parametros do usuário Logado
        /// </summary>
        public List<PropertyInfo> Parametros { get; set; }

        /// <summary>
        /// Lista de Permissões de segurança configuradas para o usuario logado.
        /// </summary>
        public List<PropertyInfo> Permissoes { get; set; }


        #endregion

        #region Interface
        /// <summary>
        /// Informações do Parametro 
        /// </summary>
        public class PropertyInfo
        {
            /// <summary>
            /// Informações do Parametro
            /// </summary>
            public PropertyInfo()
            {
                // Key and Val start as empty strings so ToString can call ToUpper on a new
                // instance.
                Key = string.Empty;
                Val = string.Empty;
            }

            /// <summary>
            /// Apelido da Informação Parametro 
            /// </summary>
            public string Key { get; set; }

            /// <summary>
            /// Valor da Informação 
            /// </summary>
            public string Val { get; set; }

            /// <summary>
            /// Retorna a informação como Texto 
            /// </summary>
            /// <returns>return KEY maiusculo e VAL maiusculo</returns>
            public override string ToString()
            {
                // For example, Key "cor" and Val "azul" give "COR - AZUL".
                return Key.ToUpper() + " - " + Val.ToUpper();
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Instancia os objetos não Nulos 
        /// </summary>
        public override void SetNullables()
        {
            // A JSON payload with explicit nulls overwrites what the constructor set. This puts
            // those members back, so call it after deserialising.
            base.SetNullables();
            if (Parametros == null) Parametros = new List<PropertyInfo>();
            if (Permissoes == null) Permissoes = new List<PropertyInfo>();
            if (InfoEmpresa == null) InfoEmpresa = new Empresa();
            if (User == null) User = new UserDefinition(); 
        }
        #endregion
    }
}
