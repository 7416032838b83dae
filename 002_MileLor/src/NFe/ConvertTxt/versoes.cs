namespace NFe.ConvertTxt
{
    /// <summary>Versões dos layouts SEFAZ usadas pelos pedidos.</summary>
    public static class versoes
    {
        public const string VersaoXMLEvento = "1.00";
        public const string VersaoXMLInut = "4.00";
        public const string VersaoXMLMDFePedSit = "3.00";
    }
}
