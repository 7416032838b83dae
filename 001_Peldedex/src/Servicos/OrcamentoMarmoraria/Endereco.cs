/*
 * Holds a postal address together with contact details and identification numbers. It builds a
 * one-line street description, and Merge fills its own empty fields from another address.
 */
using Peldedex.ClassesApoio;
using System;


namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    [Serializable]
    public class Endereco : DataStruct
    {
        public Endereco()
        {
            
        }

        public int Codigo { get; set; }

        public string Nome { get; set; }

        public string Rua { get; set; }

        public string Numero { get; set; }

        public string EndCompl { get; set; }

        public string Bairro { get; set; }

        public string Cidade { get; set; }

        public string Estado { get; set; }

        public string CEP { get; set; }

        public string InscRG { get; set; }

        public string CpfCnpj { get; set; }

        public string Celular { get; set; }

        public string Telefone { get; set; }

        public string Email { get; set; }

        public string Contato { get; set; }



        /// <summary>
        /// Builds "street, number, complement"; an empty street becomes " não informado ", and an
        /// empty number or complement is left out.
        /// </summary>
        public string EnderecoCompleto
        {
            get
            {
                string endereco = Rua;

                if (Rua == string.Empty)
                    endereco = " não informado ";

                if (!string.IsNullOrEmpty(Numero))
                    endereco = endereco + ", " + Numero;
                if (!string.IsNullOrEmpty(EndCompl))
                    endereco = endereco + ", " + EndCompl;

                return endereco;
            }
        }

        /// <summary>
        /// Fills only the fields that are null or empty here, taking them from end, which must not
        /// be null. Codigo, InscRG and CpfCnpj are never copied.
        /// </summary>
        public void Merge(Endereco end)
        {
            if (string.IsNullOrEmpty(Nome))
                Nome = end.Nome;

            // With no street here, the whole street block is taken from end, replacing any number,
            // complement, district or postal code already present, so all street parts come from
            // the same address. Example: Rua empty and Numero "10" here, with end holding Rua "Av.
            // Central" and Numero "200", gives "Av. Central" and "200".
            if (string.IsNullOrEmpty(Rua))
            {
                Rua = end.Rua;
                Numero = end.Numero;
                EndCompl = end.EndCompl;
                Bairro = end.Bairro;
                CEP = end.CEP;
            }
            else
            {
                // When a street is already present, only a missing district and a missing postal
                // code are borrowed.
                if (string.IsNullOrEmpty(Bairro))
                    Bairro = end.Bairro;
                if (string.IsNullOrEmpty(CEP))
                    CEP = end.CEP;
            }

            if (string.IsNullOrEmpty(Bairro))
                Bairro = end.Bairro;

            // The remaining contact fields are filled one at a time, each only when it is empty
            // here.
            if (string.IsNullOrEmpty(Cidade))
                Cidade = end.Cidade;
            if (string.IsNullOrEmpty(Estado))
                Estado = end.Estado;
            if (string.IsNullOrEmpty(Celular))
                Celular = end.Celular;
            if (string.IsNullOrEmpty(Telefone))
                Telefone = end.Telefone;
            if (string.IsNullOrEmpty(Email))
                Email = end.Email;
            if (string.IsNullOrEmpty(Contato))
                Contato = end.Contato;


        }
    }
}
