using System.Linq;
using System.Text;

namespace MileLor
{
    /// <summary>
    /// Impostos devidos à Prestação do Serviço Detalhado
    /// </summary>
    public class Impostos : MileLor.DocumentoXml
    {
		/// <summary>
		/// Impostos devidos à Prestação do Serviço Detalhado
		/// </summary>
		public Impostos()
		{
			infAdFisco = string.Empty;
			vTotTrib = 0;
			// Defaults to ICMS00 so that GeraXml can always call ICMS.GeraXml even before any tax
			// data is loaded.
			ICMS = new ICMS00();
			ICMSUFFim = new ICMSUFFim();
		}

		/// <summary>
		/// Informações adicionais de interesse do fisco
		/// </summary>
		public string infAdFisco { get; set; }

		/// <summary>
		/// Informa o valor estimado total de impostos, em reais, incidentes sobre o serviço transportado
		/// </summary>
		public decimal vTotTrib { get; set; }

		/// <summary>
		/// Informações relativas ao ICMS da prestação do serviço
		/// </summary>
		public MileLor.ICMS ICMS { get; set; }

		/// <summary>
		/// Informações referentes ao ICMS a serem repassados para a UF de término da prestação de serviço, na operação interestadual.
		/// </summary>
		public MileLor.ICMSUFFim ICMSUFFim { get; set; }

        /// <summary>
        /// Retorna string XML do agrupamento Impostos
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
		{
			StringBuilder sTmp = new StringBuilder();

            // The imp and ICMS wrappers are always written, so the result is never empty even when
            // no value is set.
            sTmp.Append("<imp>");

            sTmp.Append("<ICMS>");
            sTmp.Append(ICMS.GeraXml());
            sTmp.Append("</ICMS>");

            // vTotTrib is left out only when it is exactly zero; unlike the price totals, a
            // negative value is still written.
            if (vTotTrib != 0)
				sTmp.Append("<vTotTrib>" + SetValue(ValorLinha(vTotTrib), 2 ) + "</vTotTrib>");
			if (infAdFisco.Length > 0)
				sTmp.Append("<infAdFisco>" + System.Security.SecurityElement.Escape(infAdFisco) + "</infAdFisco>");

			// ICMSUFFim may be set to null by the caller to leave its group out; the constructor
			// never leaves it null.
			if (ICMSUFFim != null)
				sTmp.Append(ICMSUFFim.GeraXml());

			sTmp.Append("</imp>");

			return sTmp.ToString();
		}

        /// <summary>
        /// Carrega valores de um objeto XmlNode
        /// </summary>
        /// <param name="node">objeto XmlNode</param>
        public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			// Both fields are reset before the read; the assignments right after overwrite them
			// either way.
			infAdFisco = string.Empty;
			vTotTrib = 0;
			infAdFisco = LerElementoXml(node, "infAdFisco");
			vTotTrib = CDec(LerElementoXml(node, "vTotTrib"));

			// Child nodes are matched by name, so an unrecognised child under ICMS leaves ICMS as
			// it was, ICMS00 after construction or the type loaded earlier.
			foreach (System.Xml.XmlNode vNode in node.ChildNodes)
			{
				if (vNode.Name == "ICMSUFFim")
				{
					ICMSUFFim = new ICMSUFFim();
					ICMSUFFim.ReadXmlNode(vNode);
				}
				if (vNode.Name == "ICMS")
				{
					// Each recognised child replaces ICMS with a new instance of the matching
					// type; if several are present, the last one wins.
					foreach (System.Xml.XmlNode vTmpNode in vNode.ChildNodes)
					{
						if (vTmpNode.Name == "ICMS00")
						{
							ICMS = new ICMS00();
							ICMS.ReadXmlNode(vTmpNode);
						}
						if (vTmpNode.Name == "ICMS20")
						{
							ICMS = new ICMS20();
							ICMS.ReadXmlNode(vTmpNode);
						}
						if (vTmpNode.Name == "ICMS45")
						{
							ICMS = new ICMS45();
							ICMS.ReadXmlNode(vTmpNode);
						}
						if (vTmpNode.Name == "ICMS60")
						{
							ICMS = new ICMS60();
							ICMS.ReadXmlNode(vTmpNode);
						}
						if (vTmpNode.Name == "ICMS90")
						{
							ICMS = new ICMS90();
							ICMS.ReadXmlNode(vTmpNode);
						}
						if (vTmpNode.Name == "ICMSOutraUF")
						{
							ICMS = new ICMSOutraUF();
							ICMS.ReadXmlNode(vTmpNode);
						}
						if (vTmpNode.Name == "ICMSSN")
						{
							ICMS = new ICMSSN();
							ICMS.ReadXmlNode(vTmpNode);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Classe base abstrata do(s) Tipo(s) de ICMS
    /// </summary>
    public abstract class ICMS : DocumentoXml
	{
		/// <summary>
		/// Enumerador com os tipos de ICMS
		/// </summary>
		public enum TpICMS
		{
			/// <summary>
			/// The enum order matches the order in which the subtypes are recognised in
			/// Impostos.ReadXmlNode.
			/// </summary>
			ICMS00 = 0,
			ICMS20 = 1,
			ICMS45 = 2,
			ICMS60 = 3,
			ICMS90 = 4,
			ICMSOutraUF = 5,
			ICMSSN = 6
		}

		/// <summary>
		/// Virtual so a subtype can override it; each subtype's constructor sets its own default
		/// value.
		/// </summary>
		public virtual string CST { get; set; }

		/// <summary>
		/// Tipo de ICMS
		/// </summary>
		public ICMS.TpICMS TipoICMS { get; set; }
	}

	/// <summary>
	/// Informa à qual UF da prestação do serviço se destina o ICMS ICMS00, levando em conta uma alíquota de UF alíquota interestadual
	/// </summary>
	public class ICMS00 : ICMS
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		public ICMS00()
		{
			// CST defaults to "00" to match this group, and every value starts at zero so the
			// group is complete even when nothing is set.
			TipoICMS = TpICMS.ICMS00;
			CST = "00";
			vBC = 0;
			pICMS = 0;
			vICMS = 0;
		}

		/// <summary>
		/// Valor do BC do ICMS
		/// </summary>
		public decimal vBC { get; set; }

        /// <summary>
        /// Aliquota do ICMS
        /// </summary>
        public decimal pICMS { get; set; }

        /// <summary>
        /// Valor do ICMS
        /// </summary>
        public decimal vICMS { get; set; }

		/// <summary>
		/// Retorna string XML do agrupamento ICMS Normal e ST
		/// </summary>
		/// <returns></returns>
		public override string GeraXml()
		{
			StringBuilder vXml = new StringBuilder();
			vXml.Append("<ICMS00>");

			if (CST.Length > 0)
				vXml.Append("<CST>" + AjustaTextos(CST, 2) + "</CST>");
			// vBC, pICMS and vICMS are written even when zero, so the group always has all its
			// elements.
			vXml.Append("<vBC>" + SetValue(ValorLinha(vBC), 2 ) + "</vBC>");
			vXml.Append("<pICMS>" + SetValue(ValorLinha(pICMS), 2 ) + "</pICMS>");
			vXml.Append("<vICMS>" + SetValue(ValorLinha(vICMS), 2 ) + "</vICMS>");

			vXml.Append("</ICMS00>");

			return vXml.ToString();
		}

		/// <summary>
		/// Carrega valores de um objeto XmlNode
		/// </summary>
		/// <param name="node">objeto XmlNode</param>
		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			TipoICMS = TpICMS.ICMS00;
			vBC = 0;
			pICMS = 0;
			vICMS = 0;

			// The default CST is overwritten by whatever LerElementoXml returns, even when the
			// element is missing.
			CST = LerElementoXml(node, "CST");
			vBC = CDec(LerElementoXml(node, "vBC"));
			pICMS = CDec(LerElementoXml(node, "pICMS"));
			vICMS = CDec(LerElementoXml(node, "vICMS"));
		}
	}

	/// <summary>
	/// Informa à qual UF da prestação do serviço se destina o ICMS ICMS20, com redução de base de cálculo
	/// </summary>
	public class ICMS20 : ICMS
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		public ICMS20()
		{
			TipoICMS = TpICMS.ICMS20;
			CST = "20";
			pRedBC = 0;
			vBC = 0;
			pICMS = 0;
			vICMS = 0;
		}

		/// <summary>
		/// Valor do BC do ICMS
		/// </summary>
		public decimal vBC { get; set; }

		/// <summary>
		/// Percentual de redução da BC
		/// </summary>
		public decimal pRedBC { get; set; }

        /// <summary>
        /// Aliquota do ICMS
        /// </summary>
        public decimal pICMS { get; set; }

		/// <summary>
		/// Valor do ICMS
		/// </summary>
		public decimal vICMS { get; set; }

		/// <summary>
		/// Retorna string XML do agrupamento ICMS Normal e ST
		/// </summary>
		/// <returns></returns>
		public override string GeraXml()
		{
			StringBuilder vXml = new StringBuilder();
			vXml.Append("<ICMS20>");

			if (CST.Length > 0)
				vXml.Append("<CST>" + AjustaTextos(CST, 2) + "</CST>");
			// pRedBC is written before vBC in output, though the reader pulls it last; reading is
			// by name, so order does not matter on read.
			vXml.Append("<pRedBC>" + SetValue(ValorLinha(pRedBC), 2) + "</pRedBC>");
			vXml.Append("<vBC>" + SetValue(ValorLinha(vBC), 2) + "</vBC>");
			vXml.Append("<pICMS>" + SetValue(ValorLinha(pICMS), 2) + "</pICMS>");
			vXml.Append("<vICMS>" + SetValue(ValorLinha(vICMS), 2) + "</vICMS>");

			vXml.Append("</ICMS20>");

			return vXml.ToString();
		}

		/// <summary>
		/// Carrega valores de um objeto XmlNode
		/// </summary>
		/// <param name="node">objeto XmlNode</param>
		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			TipoICMS = TpICMS.ICMS20;
			CST = "20";
			pRedBC = 0;
			vBC = 0;
			pICMS = 0;
			vICMS = 0;

			CST = LerElementoXml(node, "CST");
			vBC = CDec(LerElementoXml(node, "vBC"));
			pICMS = CDec(LerElementoXml(node, "pICMS"));
			vICMS = CDec(LerElementoXml(node, "vICMS"));
			pRedBC = CDec(LerElementoXml(node, "pRedBC"));
		}
	}

	/// <summary>
	/// Informa à qual UF da prestação do serviço se destina o ICMS ICMS45, isento, não tributado ou diferido
	/// </summary>
	public class ICMS45 : ICMS
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		public ICMS45()
		{
			TipoICMS = TpICMS.ICMS45;
			// This group is named ICMS45 but defaults to CST "40".
			CST = "40";
		}

		/// <summary>
		/// The override only hands values to the base property and adds no behaviour of its own.
		/// </summary>
		public override string CST
		{
			get
			{
				return base.CST;
			}
			set
			{
				base.CST = value; 
			}
		}



		public override string GeraXml()
		{
			StringBuilder vXml = new StringBuilder();
			vXml.Append("<ICMS45>");

			// Only CST is written, since this group has no values.
			if (CST.Length > 0)
				vXml.Append("<CST>" + AjustaTextos(CST, 2) + "</CST>");

			vXml.Append("</ICMS45>");

			return vXml.ToString();
		}

		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			TipoICMS = TpICMS.ICMS45;
			// "40" is written and then overwritten by the node's CST, so the default lasts only
			// until the read.
			CST = "40";
			CST = LerElementoXml(node, "CST");
		}
	}
	
    /// <summary>
    /// Informa à qual UF da prestação do serviço se destina o ICMS ICMS60, cobrado anteriormente por substituição tributária
    /// </summary>
    public class ICMS60 : ICMS
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		public ICMS60()
		{
			TipoICMS = TpICMS.ICMS60;
			CST = "60";
			vBCSTRet = 0;
			vICMSSTRet = 0;
			pICMSSTRet = 0;
			vCred = 0;
		}

		/// <summary>
		/// Valor do ICMS ST do Retido
		/// </summary>
		public decimal vICMSSTRet { get; set; }

		/// <summary>
		/// Valor do BC do ICMS ST do Retido
		/// </summary>
		public decimal vBCSTRet { get; set; }

		/// <summary>
		/// Alíquota do ICMS ST do Retido
		/// </summary>
		public decimal pICMSSTRet { get; set; }

		/// <summary>
		/// Valor do Crédito Outorgado
		/// </summary>
		public decimal vCred { get; set; }


		/// <summary>
		/// Retorna string XML do agrupamento ICMS Normal e ST
		/// </summary>
		/// <returns></returns>
		public override string GeraXml()
		{
			StringBuilder vXml = new StringBuilder();
			vXml.Append("<ICMS60>");

			if (CST.Length > 0)
				vXml.Append("<CST>" + AjustaTextos(CST, 2) + "</CST>");
			// All four values are always written, zeros included, in the order shown.
			vXml.Append("<vBCSTRet>" + SetValue(ValorLinha(vBCSTRet), 2 ) + "</vBCSTRet>");
			vXml.Append("<vICMSSTRet>" + SetValue(ValorLinha(vICMSSTRet), 2 ) + "</vICMSSTRet>");
			vXml.Append("<pICMSSTRet>" + SetValue(ValorLinha(pICMSSTRet), 2 ) + "</pICMSSTRet>");
			vXml.Append("<vCred>" + SetValue(ValorLinha(vCred), 2 ) + "</vCred>");

			vXml.Append("</ICMS60>");

			return vXml.ToString();
		}

		/// <summary>
		/// Carrega valores de um objeto XmlNode
		/// </summary>
		/// <param name="node">objeto XmlNode</param>
		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			TipoICMS = TpICMS.ICMS60;
			CST = "60";
			vBCSTRet = 0;
			vICMSSTRet = 0;
			pICMSSTRet = 0;
			vCred = 0;

			CST = LerElementoXml(node, "CST");
			vBCSTRet = CDec(LerElementoXml(node, "vBCSTRet"));
			vICMSSTRet = CDec(LerElementoXml(node, "vICMSSTRet"));
			pICMSSTRet = CDec(LerElementoXml(node, "pICMSSTRet"));
			vCred = CDec(LerElementoXml(node, "vCred"));
		}
	}

	/// <summary>
	/// Informa à qual UF da prestação do serviço se destina o ICMS ICMS90, outros
	/// </summary>
	public class ICMS90 : ICMS
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		public ICMS90()
		{
			TipoICMS = TpICMS.ICMS90;
			CST = "90";
			pRedBC = 0;
			vBC = 0;
			pICMS = 0;
			vCred = 0;
			vICMS = 0;
		}

		/// <summary>
		/// Valor do BC do ICMS
		/// </summary>
		public decimal vBC { get; set; }

		/// <summary>
		/// Percentual de redução da BC
		/// </summary>
		public decimal pRedBC { get; set; }

        /// <summary>
        /// Aliquota do ICMS
        /// </summary>
        public decimal pICMS { get; set; }

        /// <summary>
        /// Valor do ICMS
        /// </summary>
        public decimal vICMS { get; set; }

        /// <summary>
        /// Valor do Crédito Outorgado
        /// </summary>
        public decimal vCred { get; set; }

        /// <summary>
        /// Retorna string XML do agrupamento ICMS Normal e ST
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder vXml = new StringBuilder();
            vXml.Append("<ICMS90>");


            if (CST.Length > 0)
                vXml.Append("<CST>" + AjustaTextos(CST, 2) + "</CST>");
            // Every value is always written in this fixed order, zeros included.
            vXml.Append("<pRedBC>" + SetValue(ValorLinha(pRedBC), 2) + "</pRedBC>");
            vXml.Append("<vBC>" + SetValue(ValorLinha(vBC), 2) + "</vBC>");
            vXml.Append("<pICMS>" + SetValue(ValorLinha(pICMS), 2) + "</pICMS>");
            vXml.Append("<vICMS>" + SetValue(ValorLinha(vICMS), 2) + "</vICMS>");
            vXml.Append("<vCred>" + SetValue(ValorLinha(vCred), 2) + "</vCred>");

            vXml.Append("</ICMS90>");

            return vXml.ToString();
        }

        /// <summary>
        /// Carrega valores de um objeto XmlNode
        /// </summary>
        /// <param name="node">objeto XmlNode</param>
        public override void ReadXmlNode(System.Xml.XmlNode node)
        {
			TipoICMS = TpICMS.ICMS90;
			CST = "90";
			pRedBC = 0;
			vBC = 0;
			pICMS = 0;
			vCred = 0;
			vICMS = 0;

			CST = LerElementoXml(node, "CST");
			pRedBC = CDec(LerElementoXml(node, "pRedBC"));
			vBC = CDec(LerElementoXml(node, "vBC"));
			pICMS = CDec(LerElementoXml(node, "pICMS"));
			vCred = CDec(LerElementoXml(node, "vCred"));
			vICMS = CDec(LerElementoXml(node, "vICMS"));
			
		}
    }

    /// <summary>
    /// Informa à qual UF da prestação do serviço se destina o ICMS ICMSOutraUF, outros
    /// </summary>
    public class ICMSOutraUF : ICMS
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		public ICMSOutraUF()
		{
			TipoICMS = TpICMS.ICMSOutraUF;
			// The default CST is "90", the same as ICMS90 and ICMSSN; the element name, not the
			// CST, tells these groups apart when reading.
			CST = "90";
			pRedBCOutraUF = 0;
			vBCOutraUF = 0;
			pRedBCOutraUF = 0;
			pICMSOutraUF = 0;
			vICMSOutraUF = 0;
		}

		/// <summary>
		/// Valor do BC do ICMS da UF Destino
		/// </summary>
		public decimal vBCOutraUF { get; set; }

		/// <summary>
		/// Percentual de redução de BC
		/// </summary>
		public decimal pRedBCOutraUF { get; set; }

		/// <summary>
		/// Alíquota do ICMS da UF Destino
		/// </summary>
		public decimal pICMSOutraUF { get; set; }

		/// <summary>
		/// Valor do ICMS da UF Destino
		/// </summary>
		public decimal vICMSOutraUF { get; set; }


		/// <summary>
		/// Retorna string XML do agrupamento ICMS Normal e ST
		/// </summary>
		/// <returns></returns>
		public override string GeraXml()
		{
			StringBuilder vXml = new StringBuilder();
			vXml.Append("<ICMSOutraUF>");

			if (CST.Length > 0)
				vXml.Append("<CST>" + AjustaTextos(CST, 2) + "</CST>");
			// All four OutraUF values are always written in this order, zeros included.
			vXml.Append("<pRedBCOutraUF>" + SetValue(ValorLinha(pRedBCOutraUF), 2 ) + "</pRedBCOutraUF>");
			vXml.Append("<vBCOutraUF>" + SetValue(ValorLinha(vBCOutraUF), 2 ) + "</vBCOutraUF>");
			vXml.Append("<pICMSOutraUF>" + SetValue(ValorLinha(pICMSOutraUF), 2 ) + "</pICMSOutraUF>");
			vXml.Append("<vICMSOutraUF>" + SetValue(ValorLinha(vICMSOutraUF), 2 ) + "</vICMSOutraUF>");

			vXml.Append("</ICMSOutraUF>");

			return vXml.ToString();
		}

		/// <summary>
		/// Carrega valores de um objeto XmlNode
		/// </summary>
		/// <param name="node">objeto XmlNode</param>
		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			TipoICMS = TpICMS.ICMSOutraUF;
			CST = "90";
			pRedBCOutraUF = 0;
			vBCOutraUF = 0;
			pICMSOutraUF = 0;
			vICMSOutraUF = 0;

			CST = LerElementoXml(node, "CST");
			pRedBCOutraUF = CDec(LerElementoXml(node, "pRedBCOutraUF"));
			vBCOutraUF = CDec(LerElementoXml(node, "vBCOutraUF"));
			pICMSOutraUF = CDec(LerElementoXml(node, "pICMSOutraUF"));
			vICMSOutraUF = CDec(LerElementoXml(node, "vICMSOutraUF"));

		}
	}

    /// <summary>
    /// Informa nas operações interestaduais se deve ser desconsiderado o imposto do remetente para efeito de crédito na localidade de destino, ou seja, se prestação do serviço está enquadrada como Simples Nacional
    /// </summary>
    public class ICMSSN : ICMS
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		public ICMSSN()
		{
			TipoICMS = TpICMS.ICMSSN;
			CST = "90";
			// indSN defaults to true, so a new instance writes 1 unless it is cleared.
			indSN = true;
		}

		/// <summary>
		/// Indicador para informar nas operações interestaduais se deve ser desconsiderado o imposto do remetente para efeito de crédito na localidade de destino, ou seja, se prestação do serviço está enquadrada como Simples Nacional
		/// </summary>
		public bool indSN { get; set; }


		/// <summary>
		/// Retorna string XML do agrupamento ICMS Normal e ST
		/// </summary>
		/// <returns></returns>
		public override string GeraXml()
		{
			StringBuilder vXml = new StringBuilder();
			vXml.Append("<ICMSSN>");

			if (CST.Length > 0)
				vXml.Append("<CST>" + AjustaTextos(CST, 2) + "</CST>");
			// The boolean is written as "1" or "0".
			vXml.Append("<indSN>" + (indSN ? "1" : "0") + "</indSN>");

			vXml.Append("</ICMSSN>");

			return vXml.ToString();
		}

		/// <summary>
		/// Carrega valores de um objeto XmlNode
		/// </summary>
		/// <param name="node">objeto XmlNode</param>
		public override void ReadXmlNode(System.Xml.XmlNode node)
		{
			TipoICMS = TpICMS.ICMSSN;
			CST = "90";
			indSN = true;

			CST = LerElementoXml(node, "CST");
			// Only an integer value of 1 reads as true; a missing or other value gives false even
			// though the default was true.
			indSN = (NFeDllv2.Apoio.Fn.CInt(LerElementoXml(node, "indSN")) == 1 ? true : false);
		}
	}
}
