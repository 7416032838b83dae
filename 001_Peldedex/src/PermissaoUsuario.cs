/*
 * Represents one access permission as a code plus a numeric flag, where 0 means allowed and any
 * other value means denied. Allow reads and writes that flag as a bool, Permissao exposes the raw
 * number, and ToString renders the variable name followed by the Allow result.
 */
using Peldedex.ClassesApoio;
using System;
using System.Linq;
using System.Text;

namespace Peldedex
{
    [Serializable]
    public class PermissaoUsuario
    {
        public int permissao = 0;

        public PermissaoUsuario(int codigopermissao)
        {
            this.IsPermissaoEspecial = false;
            this.CodPermissao = codigopermissao;
        }

        public PermissaoUsuario()
        {
            this.IsPermissaoEspecial = false;
        }

        public bool IsPermissaoEspecial { get; set; }
        public int Permissao
        {
            get
            {
                return this.permissao;
            }
            set
            {
                this.permissao = value;
            }
        }
        /// <summary>
        /// Only 0 counts as allowed, and setting false stores 1. A raw Permissao value such as 2 is
        /// therefore also reported as denied.
        /// </summary>
        public bool Allow
        {
            get
            {
                if (this.permissao == 0)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                    this.permissao = 0;
                else
                    this.permissao = 1;
            }
        }
        public int CodPermissao { get; set; }
        public int CodPermissaoAssoci { get; set; }
        public string Descricao { get; set; }
        public string nomeVariavel { get; set; }

        public override string ToString()
        {
            StringBuilder strB = new StringBuilder();
            strB.Append(this.nomeVariavel.SetTexto());
            strB.Append(" = ");
            strB.Append(this.Allow.ToString());
            return strB.ToString();
        }
    }
}
