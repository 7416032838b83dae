/*
 * Contact person attached to a company, kept in the Empresa_Contatos table through ObjSave. Both
 * constructors set the table and object name and point Struct at the instance itself. The numbered
 * one also loads the row and records in Success whether the load worked. The only validation rule
 * is that a name is required.
 */
using System;

namespace Peldedex.Business.Cadastros
{
    [Serializable]
    public class Empresa_Contatos : Peldedex.ClassesApoio.ObjSave 
    {
        #region Construtores

        public Empresa_Contatos()
        {
            TableName = "Empresa_Contatos";

            this.NomeObjeto = "Empresa_Contatos";

            Struct = this;
            SetDefaultValue();
        }

        public Empresa_Contatos(int codigo)
        {
            TableName = "Empresa_Contatos";

            this.NomeObjeto = "Empresa_Contatos";

            Struct = this;
            SetDefaultValues();
            Success = Load(codigo);
        }

        #endregion

        /// <summary>
        /// Resets every field, leaving the birth date null rather than a default date.
        /// </summary>
        public void SetDefaultValue()
        {
            CodigoEmpresa = 0;
            Indice = 0;
            this.Empresa = 0;
            Nome = string.Empty;
            Data_Nascimento = null;
            Email = string.Empty;
            Usuario = 0;
            Fone = string.Empty;
            Departamento = string.Empty;
             Observacao = string.Empty;
        }
        
        public int Indice { get; set; }
        public int CodigoEmpresa { get; set; }
        public int Empresa { get; set; }
        public string Nome { get; set; }

        public DateTime? Data_Nascimento { get; set; }
        
        public string Email { get; set; }
        public int Usuario { get; set; }
        public string Fone { get; set; }
        public string Departamento { get; set; }
        public string Observacao { get; set; }

        /// <summary>
        /// An empty string means valid. Only a missing or empty Nome adds a message.
        /// </summary>
        public override string ErroValidacao()
        {

            System.Text.StringBuilder erro = new System.Text.StringBuilder();

            if (string.IsNullOrEmpty(Nome))
                erro.Append(" - Obrigatório Informar o NOME do CONTATO " + Peldedex.ClassesApoio.Fn.VbCrLf);

            return erro.ToString();
        }


    }
}
