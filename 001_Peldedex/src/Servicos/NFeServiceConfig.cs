/*
 * Base type for the NFe-family service configs and for their deferred transmission.
 * TransmitirDepois saves a config as ISO-8859-1 JSON in Fn.PastaTransmissão, under a name that
 * starts with its TipoServico name and an underscore. LoadFromFile reads that prefix back, creates
 * the matching subclass and lets its LoadFromJson override fill it. Subclasses need to override
 * TipoServico and LoadFromJson for this round trip to work. Unrecognized files yield an
 * NFeServiceError.
 */
using Peldedex.ClassesApoio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Peldedex.Servicos
{
    [Serializable]
    public class NFeServiceConfig : DataStruct
    {
        /// <summary>
        /// Member names double as file-name prefixes in TransmitirDepois and are matched back by
        /// LoadFromFile. After a rename, LoadFromFile no longer recognizes files saved under the
        /// old name.
        /// </summary>
        public enum TpServico
        {
            None,
            Inutilizacao,
            ObterXmlNFe,
            SalvarXmlNFe,
            EventosNFe,
            ListaTransmissaoNFe,
            ObterDanfeNFe,
            TransmitirNFe,
            UploadArquivosFiscais,
            ListaTransmissaoMDFe,
            AcoesMDFe,
            ListaTransmissaoDFe,
            AcoesDFe
        }

        /// <summary>
        /// Overridden by each concrete config; the base reports None.
        /// </summary>
        public virtual NFeServiceConfig.TpServico TipoServico
        {
            get
            {
                return NFeServiceConfig.TpServico.None;
            }
        }

        public string Erro { get; set; }
        public string xJust { get; set; }
        public string XML { get; set; }
        public int Empresa { get; set; }
        public string userHash { get; set; }
        public string Arquivo { get; set; }


        /// <summary>
        /// Writes this config as JSON to the transmission folder, creating the folder when needed,
        /// and returns false with Erro set on any exception. MDFe configs are named by Chave, and
        /// DFe configs by Chave or, when it is empty, by NroLote. Saving the same document again
        /// therefore replaces its earlier file, while other configs get a new name on each call.
        /// </summary>
        public bool TransmitirDepois()
        {
            try
            {
                // The default name is a timestamp to the second followed by a unique suffix, for
                // example AcoesDFe_20240101120000&lt;guid&gt;.txt.
                FileInfo f = new FileInfo(Fn.PastaTransmissão + "\\" + this.TipoServico.ToString() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N") + ".txt");

                if (this is AcoesMDFe.AcoesMDFeConfig)
                {
                    var mdfe = (AcoesMDFe.AcoesMDFeConfig)this;
                    f = new FileInfo(Fn.PastaTransmissão + "\\" + this.TipoServico.ToString() + "_mdfe" + mdfe.Chave + ".txt");
                }

                if (this is AcoesDFe.AcoesDFeConfig)
                {
                    var dfe = (AcoesDFe.AcoesDFeConfig)this;
                    f = new FileInfo(Fn.PastaTransmissão + "\\" + this.TipoServico.ToString() + "_dfe" + dfe.NroLote + ".txt");

                    if (Fn.SetTexto(dfe.Chave).Length > 0)
                        f = new FileInfo(Fn.PastaTransmissão + "\\" + this.TipoServico.ToString() + "_dfe" + dfe.Chave + ".txt");
                }

                if (!f.Directory.Exists)
                    f.Directory.Create();

                if (f.Exists)
                    Fn.ExcluiArquivo(f);

                // ISO-8859-1 here matches the encoding LoadFromFile reads with.
                Encoding encode = Encoding.GetEncoding("iso-8859-1");
                string json = this.ToJson();
                File.WriteAllText(f.FullName, json, encode);

                return true;
            }
            catch (Exception e)
            {
                this.Erro = "Falha ao Salvar o Arquivo:" + e.Message;
                return false;

            }

        }

        /// <summary>
        /// Rebuilds a saved config from its file. The text before the first underscore is matched,
        /// ignoring case, against the TpServico names. For example, AcoesDFe_dfe123.txt gives
        /// AcoesDFe, and so an AcoesDFeConfig filled from the file's JSON. A name without an
        /// underscore, or with an unknown prefix, returns an NFeServiceError without reading the
        /// file.
        /// </summary>
        public static NFeServiceConfig LoadFromFile(FileInfo arq)
        {
            var tipo = TpServico.None;
            if (arq.Name.Contains("_"))
            {
                var arrName = arq.Name.Split('_');
                string nameTipo = arrName[0];
                List<DropValue> values = Fn.GetEnumeradores(typeof(TpServico));

                foreach (DropValue d in values)
                {
                    if (d.getName.ToUpper().Equals(nameTipo.ToUpper()))
                        tipo = (TpServico)Fn.CInt(d.getId);
                }
            }

            // Default result; it stays the return value for unmatched names and for types with no
            // case below.
            NFeServiceConfig response = new NFeServiceError();

            if (tipo == TpServico.None)
                return response;

            Encoding encode = Encoding.GetEncoding("iso-8859-1");
            string json = File.ReadAllText(arq.FullName, encode);

            switch (tipo)
            {
                case TpServico.Inutilizacao:
                    response = new InutilizarNumeracao.NFeInutilizarConfig();
                    // The LoadFromJson result is not checked here, so a failed load shows only in
                    // the returned object's Erro.
                    response.LoadFromJson(json);
                    break;
                case TpServico.EventosNFe:
                    response = new EventosNFe.NFeEventosConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.ListaTransmissaoNFe:
                    response = new ListaTransmissaoNFe.ListaTransmissaoNFeConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.ListaTransmissaoMDFe:
                    response = new ListaTransmissaoMDFe.ListaTransmissaoMDFeConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.ListaTransmissaoDFe:
                    response = new ListaTransmissaoDFe.ListaTransmissaoDFeConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.ObterXmlNFe:
                    response = new ObterXmlNFe.GetXMLNFeConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.AcoesMDFe:
                    response = new AcoesMDFe.AcoesMDFeConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.AcoesDFe:
                    response = new AcoesDFe.AcoesDFeConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.ObterDanfeNFe:
                    response = new ObterDanfeNFe.GetDanfeNFeConfig();
                    response.LoadFromJson(json);
                    break;
                case TpServico.UploadArquivosFiscais:
                    response = new UploadArquivosFiscais.UploadArquivosFiscaisConfig();
                    response.LoadFromJson(json);
                    break;
                // SalvarXmlNFe, and any type without a case such as TransmitirNFe, return the
                // NFeServiceError even though the file was read.
                case TpServico.SalvarXmlNFe:
                    break;
                default:
                    break;
            }

            return response;
        }


        /// <summary>
        /// The base version only reports that loading is not implemented. LoadFromFile relies on
        /// the subclass it creates overriding this method.
        /// </summary>
        public virtual bool LoadFromJson(string json)
        {
            this.Erro = "Método Não Implementado";
            return false;
        }

    }

    /// <summary>
    /// Result of LoadFromFile for unrecognized files; its Erro carries the reason from
    /// construction.
    /// </summary>
    [Serializable]
    public class NFeServiceError : NFeServiceConfig
    {
        public NFeServiceError()
            : base()
        {
            this.Erro = "Não Foi Possível Identificar o Tipo de Serviço para NFe";
            this.SetNullables();
        }
    }
}
