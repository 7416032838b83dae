/*
 * Holds one scheduled visit: the customer's contact and address data, the visit's dates and times,
 * its status and type, links to an order, a quote, a seller and a collaborator, and a list of file
 * attachments. SetNullables makes sure the attachment list exists and passes the call on to each
 * attachment. Each attachment derives a shortened display name and a lowercase identifier from its
 * stored file name.
 */
using Peldedex.ClassesApoio;
using Peldedex.Servicos.OrcamentoMarmoraria;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace Peldedex.Servicos.Agenda
{
    [Serializable]
    public class AgendaData : DataStruct
    {


        public AgendaData()
        {
            
        }

        public int Codigo { get; set; }

        /// <summary>
        /// Empty when no visit date is set; otherwise the day, the month and the four-digit year,
        /// separated by slashes.
        /// </summary>
        public string DiaVisita => DataVisita != null ? DataVisita.Value.ToString("dd/MM/yyyy") : string.Empty;

        public DateTime? DataVisita { get; set; }

        public DateTime DataUltAtualizacao { get; set; }

        public string NomeCliente { get; set; }

        public string UF { get; set; }

        public string Cidade { get; set; }

        public string Endereco { get; set; }

        public string Bairro { get; set; }

        public string CEP { get; set; }

        public string Telefone1 { get; set; }

        public string Telefone2 { get; set; }

        public string EndReferencia { get; set; }

        public string Email { get; set; }

        public string Observacao { get; set; }

        public int CodVisitaAnterior { get; set; }

        public int CodigoCliente { get; set; }

        public StatusAgenda Status { get; set; }

        public int TipoAgendamento { get; set; }

        public string DescTipoAgendamento { get; set; }

        public DateTime? DataFimVisita { get; set; }

        public List<Anexo> Anexos { get; set; }

        public int idColaborador { get; set; }
        public string nomeColaborador { get; set; }

        public int IdPedido { get; set; }

        public int IdOrcamento { get; set; }

        public int IdVendedor { get; set; }

        public int IdUsuario { get; set; }

        public string nomeVendedor { get; set; }

        public string HoraIni { get; set; }

        public string HoraFim { get; set; }

        public string NroDocumento { get; set; }

        public string NomeColaborador { get; set; }

        public string NomeVendedor { get; set; }

        public string xStatus
        {
            get
            {
                // Returns the enum member's name, either "Aberto" or "Visitado".
                return Status.ToString();
            }
        }
        public override void SetNullables()
        {
            base.SetNullables();
            // The list is created first so that the loop, and any caller, can iterate without a
            // null check.
            if (Anexos == null) Anexos = new List<Anexo>();
            foreach (var item in Anexos)
                item.SetNullables();
        }

        [Serializable]
        public class Anexo : DataStruct
        {
            public Anexo()
            {
            }
            public string Nome { get; set; }
            public string Tamanho { get; set; }
            public string Tipo { get; set; }
            public DateTime Modificado { get; set; }
            public string Link { get; set; }
            public string Url { get; set; }
            public string TipoArquivo { get; set; }
            public string Extensao { get; set; }
            public byte[] Array { get; set; }
            /// <summary>
            /// Removes a fixed-length generated prefix from the file name for display; a name
            /// without that prefix is returned as it is.
            /// </summary>
            public string NomeCurto
            {
                get
                {
                    // The literal supplies only the prefix length, which is 18 characters.
                    var qtdlength = ("F20210702_114443_N".Length);
                    if (Fn.SetTexto(Nome).Length > qtdlength)
                    {
                        string subtringf = Fn.Left(Nome.ToUpper(), qtdlength);
                        string subtringf2 = Fn.Right(subtringf, 2);

                        // The upper-cased first 18 characters must start with F, contain an
                        // underscore and end in "_N"; otherwise the full name is returned.
                        // Example: "F12345678_123456_Nfoto.jpg" becomes "foto.jpg".
                        if (subtringf.StartsWith("F") && subtringf.Contains("_") && subtringf2.Equals("_N"))
                        {
                            subtringf = Fn.Left(Nome.ToUpper(), qtdlength);
                            subtringf = Nome.Replace(subtringf, string.Empty);
                            return subtringf;
                        }
                    }
                    return Nome;
                }
            }
            public string ID
            {
                get
                {
                    string retorno = Fn.SetTexto(Nome);

                    // Keeps only the text before the first dot, so "Planta.Final.pdf" gives
                    // "Planta". That text is then lowercased and trimmed before it is passed to
                    // Fn.RemoveAcentos.
                    if (retorno.Contains("."))
                        retorno = Nome.Split('.')[0];

                    return Fn.RemoveAcentos(retorno.ToLower().Trim());
                }
            }
        }
        public enum StatusAgenda { Aberto, Visitado }
    }
}
