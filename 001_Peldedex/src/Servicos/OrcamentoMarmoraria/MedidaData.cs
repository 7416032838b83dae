/*
 * Holds one measured piece: a count, a length and a width each with an optional extra part, the
 * total area and linear length, and the material it is cut from. ToString turns the dimensions
 * into text.
 */
using Peldedex.ClassesApoio;
using System;


namespace Peldedex.Servicos.OrcamentoMarmoraria
{
    [Serializable]
    public class MedidaData : DataStruct
    {
        public MedidaData()
        {
            
        }

        public int Codigo { get; set; }

        public int Qtd { get; set; }

        public decimal Comp { get; set; }

        public decimal CompCompl { get; set; }

        public decimal Larg { get; set; }

        public decimal LargCompl { get; set; }

        public string Descricao { get; set; }

        public decimal QtdTotalM2 { get; set; }

        public decimal QtdTotalML { get; set; }

        public string Medida { get; set; }

        public DetalheMaterial Material { get; set; }

        public override void SetNullables()
        {
            base.SetNullables();
            // Creates the material when it is missing and then normalizes it; GetMaiorMaterial
            // relies on this.
            if (Material == null) Material = new DetalheMaterial();
            Material.SetNullables();
        }

        public override string ToString()
        {
            string retorno = string.Empty;
            string strComp = string.Empty;
            string strLarg = string.Empty;

            // Each dimension is printed with three decimals, and its extra part is added in
            // parentheses only when both values are positive. A zero length or width leaves that
            // side blank. Example: Qtd 2, Comp 1.5, CompCompl 0.1 and Larg 0.6 give "2 X (1.500 +
            // 0.100) X 0.600" with a dot as the decimal separator.
            if (Comp > 0)
                strComp = Comp.ToString("N3");
            if (Comp > 0 && CompCompl > 0)
                strComp = "(" + Comp.ToString("N3") + " + " + CompCompl.ToString("N3") + ")";
            if (Larg > 0)
                strLarg = Larg.ToString("N3");
            if (Larg > 0 && LargCompl > 0)
                strLarg = "(" + Larg.ToString("N3") + " + " + LargCompl.ToString("N3") + ")";

            retorno = strComp + " X " + strLarg;
            if (Qtd > 0)
                retorno = Qtd.ToString() + " X " + retorno;
            return retorno;
        }
    }
}
