/*
 * Keeps a user's list of PermissaoUsuario entries and answers allow/deny queries. LoadPermissoes
 * creates one allowed entry per Permissao enum value, then applies stored key/value settings by
 * permission code. GetPermissao looks entries up by enum name and allows anything unknown. Update
 * merges allow flags into a new list, and GetPermissaoTxt writes the list out as code=flag pairs.
 */
using Peldedex.ClassesApoio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Peldedex
{
    [Serializable]
    public class PermissoesDeAcesso
    {
        public List<PermissaoUsuario> Permissoes { get; set; }

        /// <summary>
        /// Rebuilds the list from scratch, so entries loaded earlier are discarded. Keys are
        /// converted with Fn.CInt and compared to CodPermissao. A key that matches no code is
        /// ignored, and only the first entry with a matching code is changed.
        /// </summary>
        public void LoadPermissoes(List<DefinitionJson.PropertyInfo> parametros)
        {
            Permissoes = new List<PermissaoUsuario>();

            foreach (object p in Enum.GetValues(typeof(Permissao)))
            {
                PermissaoUsuario P = new PermissaoUsuario();
                P.CodPermissao = (int)p;
                P.CodPermissaoAssoci = 0;
                P.Descricao = p.ToString();
                P.nomeVariavel = p.ToString();
                P.IsPermissaoEspecial = false;
                Permissoes.Add(P);
            }

            foreach (DefinitionJson.PropertyInfo pinfo in parametros)
            {
                int indx = this.Permissoes.FindIndex(c => c.CodPermissao.Equals(Fn.CInt(pinfo.Key)));
                if (indx != -1)
                    this.Permissoes[indx].Allow = Fn.CBool(pinfo.Val.ToUpper());
            }
        }

        /// <summary>
        /// Matches the enum name against nomeVariavel ignoring case. A permission not in the list,
        /// a list that was never loaded, or any exception during the search all yield true.
        /// </summary>
        public bool GetPermissao(Permissao nomeVariavel)
        {
            try
            {
                int indx = this.Permissoes.FindIndex(c => c.nomeVariavel.ToLower().Equals(nomeVariavel.ToString().ToLower()));
                if (indx != -1)
                    return this.Permissoes[indx].Allow;
                else
                    return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public PermissaoUsuario CriaPermissao(Permissao Permissao, Permissao PermissaoPai, string Descricao, bool isPermissaoEspecial)
        {
            return this.CriaPermissao(Permissao, (int)PermissaoPai, Descricao, isPermissaoEspecial);
        }

        /// <summary>
        /// Builds a standalone entry without adding it to Permissoes. The entry starts allowed
        /// because permissao is initialised to 0.
        /// </summary>
        public PermissaoUsuario CriaPermissao(Permissao permissao, int CodPermissaoAssoci, string Descricao, bool isPermissaoEspecial)
        {
            PermissaoUsuario pUs = new PermissaoUsuario();
            pUs.CodPermissao = (int)permissao;
            pUs.CodPermissaoAssoci = CodPermissaoAssoci;
            pUs.Descricao = Descricao;
            pUs.nomeVariavel = permissao.ToString();
            pUs.IsPermissaoEspecial = isPermissaoEspecial;
            return pUs;
        }

        /// <summary>
        /// Copies this object's Allow flags onto matching codes in objPermissao, then adopts
        /// objPermissao's list as its own. Codes only in the old list are dropped. Example: old {1
        /// denied, 2 allowed} and new {1 allowed, 3 denied} give {1 denied, 3 denied}.
        /// </summary>
        public void Update(PermissoesDeAcesso objPermissao)
        {
            for (int i = 0; i < objPermissao.Permissoes.Count; i++)
            {
                PermissaoUsuario objPerm = objPermissao.Permissoes[i];
                int pos = this.Permissoes.FindIndex(c => c.CodPermissao == objPerm.CodPermissao);
                if (pos != -1)
                    objPermissao.Permissoes[i].Allow = this.Permissoes[pos].Allow;
            }
            this.Permissoes = objPermissao.Permissoes;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Equal when both lists hold the same codes in the same order; Allow flags are not
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((!(obj is PermissoesDeAcesso)))
                return false;
            PermissoesDeAcesso objPermissao = (PermissoesDeAcesso)obj;
            if (this.Permissoes.Count != objPermissao.Permissoes.Count)
                return false;
            try
            {
                for (int i = 0; i < objPermissao.Permissoes.Count; i++)
                {
                    if (!objPermissao.Permissoes[i].CodPermissao.Equals(this.Permissoes[i].CodPermissao))
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: code 5 allowed and code 7 denied give "5=1|7=0|", with a bar after every pair,
        /// including the last.
        /// </summary>
        public string GetPermissaoTxt()
        {
            StringBuilder strB = new StringBuilder();
            for (int i = 0; i < this.Permissoes.Count; i++)
            {
                strB.Append(this.Permissoes[i].CodPermissao.ToString());
                strB.Append("=");
                if (this.Permissoes[i].Allow)
                    strB.Append("1");
                else
                    strB.Append("0");
                strB.Append("|");
            }
            return strB.ToString();
        }
    }
}
