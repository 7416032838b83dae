/*
 * Fetches label rows for a user through ListaEtiquetas and groups them into a shared static list
 * of EtiquetaMgr, one per label ID compared case-insensitively. A public flag marks when loading
 * is underway, and the returned string is empty on success or an error message otherwise.
 */
using Peldedex.Etiquetas;
using Peldedex.Servicos;
using System.Collections.Generic;
using System;

namespace Peldedex.UI.Etiquetas
{
    public static class Lista
    {
        public static List<EtiquetaMgr> Etiquetas { get; set; }

        /// <summary>
        /// Set true at the start of AtualizaLista and reset before each return.
        /// </summary>
        public static bool inProcess = false;

        public static string AtualizaLista(UserDefinition user)
        {
            inProcess = true;
            ListaEtiquetas el = new ListaEtiquetas(user);
            el.Config.Max = 10000;
            if (!el.ObterLista())
            {
                inProcess = false;
                return el.Config.Erro;
            }

            // Replaced only after a successful fetch, so a failed fetch leaves the previous list
            // in place.
            Etiquetas = new List<EtiquetaMgr>();
            try
            {
                List<EtiquetaDetalhe> ETQS = new List<EtiquetaDetalhe>();
                foreach (System.Data.DataRow Linha in el.Data.Rows)
                {
                    EtiquetaDetalhe EtqDetalhe = new EtiquetaDetalhe(Linha);
                    EtqDetalhe.SetNullables();
                    ETQS.Add(EtqDetalhe);
                }

                foreach (EtiquetaDetalhe etq in ETQS)
                {
                    string Comentario = "Etiquetas geradas Por " + etq.Usuario + " as " + etq.Data.ToString("dd/MM/yyyy - HH:mm");

                    int indx = -1;
                    if (Etiquetas.Count > 0)
                        indx = Etiquetas.FindIndex(c => c.EtiquetaID.ToUpper().Equals(etq.EtiquetaID.ToUpper()));

                    if (indx == -1)
                    {
                        EtiquetaMgr NovaEtiqueta = new EtiquetaMgr(etq, Comentario, el.Config);
                        Etiquetas.Add(NovaEtiqueta);
                    }
                    else
                    {
                        // Later rows with a known ID join that manager; their user and date don't
                        // change its comment.
                        Etiquetas[indx].ObjEtiqueta.Etiquetas.Add(etq);
                    }
                };
            }
            catch (Exception e)
            {
                inProcess = false;
                // A failure here returns the message and leaves Etiquetas partly filled.
                return e.Message;
            }

            inProcess = false;
            return string.Empty;
        }
    }
}
