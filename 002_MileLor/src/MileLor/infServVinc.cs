/*
 * Holds a list of TChNFe keys named chCTeMultimodal and writes each one inside an
 * <infCTeMultimodal> wrapper within <infServVinc>. Keys enter the list only through
 * AdicionaCteMultimodal, and an empty list gives empty text.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace MileLor
{
    public class infServVinc : DocumentoXml
    {
        //CTe
        //infServVinc
        public infServVinc()
        {
            lsCteMultimodal = new List<TChNFe>();

        }


        private List<TChNFe> lsCteMultimodal { set; get; }
        public List<TChNFe> ListaServVinc
        {
            get
            {
                return lsCteMultimodal;
            }
        }
        public void AdicionaCteMultimodal(string chave)
        {

            TChNFe cte = new TChNFe("chCTeMultimodal");
            cte.Chave = chave;
            // A key is added only when Chave is 44 characters long after assignment; any other key
            // is dropped without an error.
            if (cte.Chave.Length == 44)
                lsCteMultimodal.Add(cte);
        }
        

        public override string GeraXml()
        {
            StringBuilder strRetorno = new StringBuilder();
            foreach(TChNFe cte in ListaServVinc )
            {
                
                // Keys whose output is empty are skipped.
                if (cte.GeraXml().Length > 0)
                    strRetorno.Append( "<infCTeMultimodal>"+ cte.GeraXml() + "</infCTeMultimodal>" );
            }
            if (strRetorno.ToString().Length == 0)
                return string.Empty;
            else
                return "<infServVinc>" + strRetorno.ToString() + "</infServVinc>";
        }

   
        public override void ReadXmlNode(XmlNode node)
        {
            lsCteMultimodal = new List<TChNFe>();
            for (int x = 0; x < node.ChildNodes.Count; x++)
            {
                XmlNode xnodeInf = node.ChildNodes[x];

                if( xnodeInf.Name   == "infCTeMultimodal")
                {
                    TChNFe cte = new TChNFe("chCTeMultimodal");    
                    for (int i = 0; i < xnodeInf.ChildNodes.Count; i++)
                    {
                        XmlNode xnode = xnodeInf.ChildNodes[i];
                        // The same TChNFe reads each child in turn, and its Chave at that moment
                        // is passed to AdicionaCteMultimodal, which stores a new object. One
                        // wrapper can therefore add several keys, or none if no Chave passes the
                        // length check.
                        cte.ReadXmlNode(xnode);
                        AdicionaCteMultimodal(cte.Chave);
                    }
                }
               
            }
        }


    }
}
