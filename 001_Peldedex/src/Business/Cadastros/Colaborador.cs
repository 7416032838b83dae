/*
 * Staff record built on Pessoa with company type 4; it can load an existing record by code and
 * prefixes base validation with a duplicate-registration check.
 */
using System;
using System.Linq;
using System.Text;
using Peldedex.Business.Cadastros;

namespace Peldedex.Business.Cadastros
{
    [Serializable()]
    public class Colaborador : Pessoa
    {   
        public string Celular;

        public Colaborador()
        {
            NomeObjeto = "Colaborador";
            SetDefaultValues();

            this.tipoEmpresa = 4;
        }

        public Colaborador(int codigoCliente)
        {
            SetDefaultValues();
            NomeObjeto = "Colaborador";
            this.tipoEmpresa = 4;

            // Code 0 keeps defaults; any other code loads that record through the base, then runs
            // DetectaTipoPessoa on it.
            if (codigoCliente != 0){
                base.Load(codigoCliente);

                DetectaTipoPessoa();
            }          
        }

        public override string ErroValidacao()
        {
            StringBuilder RetEmail = new StringBuilder();
            
            // Any nonzero result counts as already registered; this message precedes the base
            // validation text.
            if (this.ClienteJaCadastrado() != 0)
                RetEmail.Append(" - Este colaborador já se encontra cadastrado no sistema " + Peldedex.ClassesApoio.Fn.VbCrLf);
            return RetEmail.ToString() + base.ErroValidacao();
        }

        /// <summary>
        /// Auto-property override keeps its own storage, bypassing the base implementation.
        /// </summary>
        public override string DescCatProfissional { get; set; }

        public override int TipoCatProfissional
        {
            get { return base.TipoCatProfissional; }
            set { base.TipoCatProfissional = value; }
        }


    }
}
