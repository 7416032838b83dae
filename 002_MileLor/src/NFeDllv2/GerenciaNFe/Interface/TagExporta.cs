using System;

namespace NFeDllv2.GerenciaNFe.Interface
{
    using System;
    using System.Text;

    /// <summary>
    /// Implementado na V3.10
    ///Grupo de informação de Exportação
    /// </summary>
    public class TagExporta
    {
        /// <summary>
        /// Grupo de Exportação
        /// </summary>
        public TagExporta()
        {
            this.UFSaidaPais = string.Empty;
            this.xLocExporta = string.Empty;
            this.xLocDespacho = string.Empty;
        }

        /// <summary>
        /// UF de embarque ou de Transposição de fronteira
        /// </summary>        
        public string UFSaidaPais { get; set; }
        /// <summary>
        /// xLocExporta: Informar o local de embarque ( Exportação Maritima) ou 
        //transposição de fronteira (Rodoviária, Aeroviário ou Vias terreas)
        /// </summary>
        public string xLocExporta { get; set; }
        /// <summary>
        /// xLocDespacho - Informar o local de despacho
        /// </summary>
        public string xLocDespacho { get; set; }

        /// <summary>
        /// Retorna se há configuração de exportação
        /// </summary>
        public bool HasValue
        {
            get
            {
                // Only when all three parts are null or empty is there no export group.
                if (string.IsNullOrEmpty(this.UFSaidaPais) && string.IsNullOrEmpty(this.xLocExporta) && string.IsNullOrEmpty(this.xLocDespacho))
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Obtém os dados desta configuração
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (!this.HasValue)
                return string.Empty;

            var str = new StringBuilder();

            // Written as three parts each followed by "|", for example "SP|Porto|Terminal|", which
            // Load reads back.
            str.Append(this.UFSaidaPais);
            str.Append("|");
            str.Append(this.xLocExporta);
            str.Append("|");
            str.Append(this.xLocDespacho);
            str.Append("|");

            return str.ToString();
        }

        /// <summary>
        /// Carrega os dados desta configuração
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public bool Load(string valor)
        {
            if (string.IsNullOrEmpty(valor))
                return false;
            // Text without a separator is rejected, so a single bare value is never loaded.
            if (!valor.Contains("|"))
                return false;

            try
            {
                // With fewer than three parts the index throws after the parts before it are set;
                // the catch keeps those and true is still returned.
                var dados = valor.Split('|');
                this.UFSaidaPais = dados[0];
                this.xLocExporta = dados[1];
                this.xLocDespacho = dados[2];
            }
            catch (Exception) { }

            return true;
        }
    }
}
