using System.Text;
using System.Xml;

namespace MileLor
{
    //é a Tag principal do CT-e de complemento  <infCteComp> 
    //este CT-e só é necessário existir a partir da versão 3.00
    public class infCteComp : DocumentoXml
    {
        public infCteComp()
        {
            chCTe = new TChNFe("chCTe");
        }

        //Chave de acesso do CT-e que será complementado(chave de acesso do CT-e de complementação, versões anteriores) <xs:element name="chCTe" type="TChCTe"/>
        public TChNFe chCTe { get; set; }
       
       

        /// <summary>
        /// chCTe is used without a null check, so setting it to null makes this throw.
        /// </summary>
        public override string GeraXml()
        {
            StringBuilder strRetorno = new StringBuilder();

            strRetorno.Append(chCTe.GeraXml());
          

            if (strRetorno.ToString().Length > 0)
                return "<infCteComp>" + strRetorno.ToString() + "</infCteComp>";
            else
                return string.Empty;
        }

        /// <summary>
        /// The key is searched for from this node down, just as LerElementoXml does.
        /// </summary>
        public override void ReadXmlNode(XmlNode node)
        {
            chCTe = new TChNFe("chCTe");
            chCTe.ReadXmlNode(node);
        }
    }
}
