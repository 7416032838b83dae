using System.Text;
using System.Xml;

namespace MileLor
{
    //é a Tag principal do CT-e de anulação  <infCteAnu> 
    //este CT-e só é necessário existir a partir da versão 3.00
    public class infCteAnu : DocumentoXml
    {
        public infCteAnu()
        {
            chCte = new TChNFe("chCte");
            dEmi = null;   
        }

        //Chave de acesso do CT-e <xs:element name="chCTe" type="TChCTe"/>
        public TChNFe chCte { get; set; }
        //Data de emissão (AAAA-MM-DD)  <xs:element name="dEmi" type="TData"/> 
        public System.Nullable<System.DateTime> dEmi { get; set; }
        
       

        /// <summary>
        /// chCte is written before dEmi, and chCte must not be null.
        /// </summary>
        public override string GeraXml()
        {
            StringBuilder strRetorno = new StringBuilder();

            strRetorno.Append(chCte.GeraXml());
            if (dEmi.HasValue)
                strRetorno.Append("<dEmi>" + dEmi.Value.ToString("yyyy-MM-dd") + "</dEmi>");

            if (strRetorno.ToString().Length > 0)
                return "<infCteAnu>" + strRetorno.ToString() + "</infCteAnu>";
            else
                return string.Empty;
        }

        public override void ReadXmlNode(XmlNode node)
        {
            // Reads element chCte, the name the constructor gives it and GeraXml writes.
            chCte = new TChNFe("chCte");
            chCte.ReadXmlNode(node);

            string strDEmi = LerElementoXml(node, "dEmi");
            if (strDEmi.Length > 0)
                dEmi = ConvertStringToDate(strDEmi);
            else
                dEmi = null;
        }
    }
}
