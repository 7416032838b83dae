/*
 * Parses the XML file at the given path as soon as the object is built, keeping the loaded
 * document private.
 */
using System.Xml;

namespace MileLor
{
    public class LerXmlRetorno
    {
        public string CaminhoArquivo;
        private XmlDocument XmlDocument;

        public LerXmlRetorno(string _CaminhoArquivo)
        {
            CaminhoArquivo = _CaminhoArquivo;
            XmlDocument = new XmlDocument();
            // With no resolver, external resources referenced by the file, such as DTDs or
            // entities, are not fetched.
            XmlDocument.XmlResolver = null;
            XmlDocument.Load(CaminhoArquivo);
        }
    }
}
