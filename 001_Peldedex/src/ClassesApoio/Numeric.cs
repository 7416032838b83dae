/*
 * Splits a value into an integer part, a fractional part, a count of decimal places and their sum.
 * It accepts strings with either comma or dot as the separator, as well as decimal, double, int
 * and other objects. The constructor dispatches on the runtime type. Decimal and double are
 * formatted with eight decimals and passed to the string parser, and other objects are first
 * converted with pt-BR rules. The string parser treats the last separator as the decimal point and
 * joins all earlier parts, so group separators are dropped. GetDecimal and GetDouble rebuild the
 * value from Inteiro and Point.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;


namespace Peldedex.ClassesApoio
{
    public class Numeric
    {

        string val = string.Empty;

        /// <summary>
        /// Classe para converter número e texto para numérico legal
        /// </summary>
        /// <param name="valor"></param>
        public Numeric(Object valor)
        {


            if (valor is string)
            {
                SetNumber((string)valor);
            }
            else if (valor is decimal)
            {
                SetNumber((decimal)valor);
            }
            else if (valor is double)
            {
                SetNumber((double)valor);
            }
            else if (valor is int)
            {
                SetNumber((int)valor);
            }
            else
                SetNumber(valor);
        }

        public Int32 Inteiro { get; private set; }
        public Decimal Point { get; private set; }
        public int NrCasas { get; private set; }
        public decimal Valor { get; private set; }


        // atribui string
        private void SetNumber(string s)
        {
            this.NrCasas = 0;
            this.Inteiro = 0;
            this.Point = 0;
            // Comma and dot are made the same, so "1.234,56" becomes "1.234.56"; the last segment
            // "56" is the fraction and "1234" is the integer text.
            s = s.Replace(",", ".");               // padroniza para ponto

            if (s.Contains("."))
            {
                string dez1 = string.Empty;
                string dez2 = string.Empty;

                string[] vCont = s.Split('.');                // separa por ponto
                for (int i = 0; i < vCont.Length; i++)
                {
                    if (i.Equals(vCont.Length - 1))
                        dez2 += vCont[i];
                    else
                        dez1 += vCont[i];
                }
                // A trailing separator, as in "12.", yields the fraction "00". Otherwise trailing
                // zeros are stripped: "500" becomes "5", and "000" becomes empty, which
                // CreateDecimal later reads as 0.
                if (dez2.Length == 0)
                {
                    dez2 = "00";
                }
                else
                {
                    int quant = dez2.Length;
                    for (int i = dez2.Length; i > 0; i--)
                    {
                        string ch1 = dez2.Substring(i - 1, 1);
                        if (ch1 == "0")
                        {
                            quant--;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (quant != dez2.Length)
                    {
                        dez2 = dez2.Substring(0, quant);
                    }

                }
                // NrCasas counts the fraction digits left after stripping, so "3.50" gives 1 and
                // "12." gives 2.
                this.NrCasas = dez2.Length;
                this.Inteiro = Fn.CInt(dez1);
                this.Point = CreateDecimal(string.Empty, dez2);
                // The sign is taken from the integer text because in "-0.5" the text "-0" carries
                // a sign that a zero integer cannot. Negating the fraction keeps that sign in
                // Valor.
                if (dez1.TrimStart().StartsWith("-"))
                    this.Point = -this.Point;
                this.Valor = CreateDecimal(this.Inteiro, this.Point);
            }
            else
            {
                this.Inteiro = Fn.CInt(s);
                this.Point = 0;
                this.NrCasas = 0;
                this.Valor = CreateDecimal(this.Inteiro, this.Point);
            }
        }
        /// <summary>
        /// Rebuilds the text as Inteiro, a dot, then the digits after the separator in Point's own
        /// text. For example, Inteiro 3 with Point 0.5 gives "3.5", and Point 0 gives "3.0".
        /// </summary>
        public override string ToString()
        {

            string inteiro = Inteiro.ToString().Replace(".", string.Empty).Replace(",", string.Empty);
            string ponto = Point.ToString().Replace(",", ".");

            if (ponto.Contains("."))
            {
                string[] retorno = ponto.Split('.');
                ponto = retorno[retorno.Length - 1];

            }

            return inteiro + "." + ponto;
        }

        /// <summary>
        /// N8 formatting uses the current culture's separators, which the string parser normalizes,
        /// and keeps at most eight decimal places.
        /// </summary>
        private void SetNumber(decimal d)
        {
            string dec = d.ToString("N8");
            SetNumber(dec);

        }
        private void SetNumber(double s)
        {
            string dec = s.ToString("N8");
            SetNumber(dec);

        }

        /// <summary>
        /// Int input is taken as is, and NrCasas keeps its default of 0.
        /// </summary>
        private void SetNumber(int s)
        {
            this.Inteiro = s;
            this.Point = 0;
            this.Valor = s;
        }


        /// <summary>
        /// Other objects, including null, go through Convert.ToDecimal with pt-BR rules; a failed
        /// conversion yields 0.
        /// </summary>
        private void SetNumber(Object s)
        {
            decimal d;
            try
            {
                d = Convert.ToDecimal(s, System.Globalization.CultureInfo.GetCultureInfo("pt-BR"));
            }
            catch (Exception)
            {

                d = 0;
            }
            SetNumber(d);
        }

        /// <summary>
        /// Retorna parte inteira
        /// </summary>
        /// <returns></returns>
        public int GetInt()
        {
            return this.Inteiro;
        }


        public decimal GetDecimal()
        {
            decimal d = CreateDecimal(this.Inteiro, this.Point);
            return d;
        }

        public double GetDouble()
        {
            Double d = Convert.ToDouble(GetDecimal());
            return d;
        }

        /// <summary>
        /// Cleans both digit strings with Fn.RemoveLetras, joins them with a dot and parses the
        /// result with en-US rules. An empty side counts as 0, and any parse failure returns 0.
        /// </summary>
        private decimal CreateDecimal(string inteiro, string point)
        {
            decimal d = 0;
            try
            {
                inteiro = Fn.RemoveLetras(inteiro, false, false);
                if (string.IsNullOrEmpty(inteiro))
                    inteiro = "0";

                point = Fn.RemoveLetras(point, false, false);
                if (string.IsNullOrEmpty(point))
                    point = "0";

                string str = inteiro + "." + point;
                d = Convert.ToDecimal(str, System.Globalization.CultureInfo.GetCultureInfo("en-US"));

            }
            catch (Exception)
            {
            }
            return d;
        }
        private decimal CreateDecimal(decimal inteiro, decimal point)
        {
            decimal d = inteiro;
            d += point;
            return d;
        }


        /// <summary>
        /// Valor is the plain sum; for example, 3 + 0.5 = 3.5 and -3 + -0.5 = -3.5.
        /// </summary>
        private decimal CreateDecimal(int inteiro, decimal point)
        {
            decimal d = (decimal)inteiro;
            d += point;
            return d;
        }

    }


}
