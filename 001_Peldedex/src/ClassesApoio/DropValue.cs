/*
 * Holds a code and a description for a combo box item, exposes both as non-null strings, and
 * displays them as 'CODE - DESCRIPTION' in upper case. Equality compares those display strings, so
 * two items match when code and description agree, ignoring case.
 */
namespace Peldedex.ClassesApoio
{
    using System;

    /// <summary>
    /// retorna o valor selecionado do combo
    /// </summary>
    public class DropValue
    {


        private string _getName;
        private string _getId;



        public DropValue(String Descricao, string Valor)
        {
            this.getName = Descricao;
            this.getId = Valor;
        }
        /// <summary>
        /// The single-argument form uses the description as the code too; for example,
        /// DropValue("abc") shows "ABC - ABC".
        /// </summary>
        public DropValue(String Descricao)
        {
            getName = Descricao;
            getId = Descricao;

        }

        /// <summary>
        /// Integer codes are stored as text; for example, ("abc", 5) has getId "5" and shows "5 -
        /// ABC".
        /// </summary>
        public DropValue(String Descricao, int Valor)
        {
            getName = Descricao;
            getId = Valor.ToString();

        }


        public String getName
        {
            get { return _getName; }
            set { _getName = value; }
        }

        public String getId
        {
            get { return _getId; }
            set { _getId = value; }
        }

        /// <summary>
        /// Codigo and Descricao turn a null backing field into an empty string, while getId and
        /// getName can still return null.
        /// </summary>
        public String Codigo
        {
            get
            {
                if (string.IsNullOrEmpty(_getId))
                    return string.Empty;
                else
                    return _getId;
            }
        }

        public String Descricao
        {
            get
            {
                if (string.IsNullOrEmpty(_getName))
                    return string.Empty;
                else
                    return _getName;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Two items are equal when their upper-cased ToString results match; a null or a
        /// non-DropValue argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null)
                    return false;
                if (!(obj is DropValue))
                    return false;
                DropValue dv = (DropValue)obj;
                bool ret = this.ToString().Equals(dv.ToString());
                return ret;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Null fields are replaced by empty strings here and stay replaced, so getId and getName
        /// return "" after the first call. With both fields empty the text is "0 -".
        /// </summary>
        public override string ToString()
        {
            if (String.IsNullOrEmpty(_getId))
                _getId = "";
            if (String.IsNullOrEmpty(_getName))
                _getName = "";



            if (_getId.Length == 0 && _getName.Length == 0)
                return "0 -";
            else
                return _getId.ToUpper() + " - " + _getName.ToUpper();


        }



    }

}
