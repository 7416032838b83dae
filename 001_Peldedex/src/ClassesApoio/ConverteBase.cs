/*
 * Maps values between ADO.NET DataRow and DataTable objects and the public fields and properties
 * of any object by reflection, matching member names to column names without regard to case.
 * Reading a row goes TransferRowToStruct, then SetStructValue for each column, then GetObj, which
 * turns DBNull and blank values into type defaults before converting. Writing back goes
 * TransferStructToRow, then GetStructValue for each field. Most errors are caught and stored in
 * one shared text held in mm_Error, which callers read and clear through GetError. SetNullables
 * separately replaces null string properties of the instance itself with empty strings.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Collections.Generic;

namespace Peldedex.ClassesApoio
{
    [Serializable]
    public abstract class ConverteBase
    {
        #region HideObj

        /// <summary>
        /// Backing store for all error text; the m_Error property and both SetError overloads read
        /// and write this same string. As a field of a [Serializable] type it is serialized with
        /// the object.
        /// </summary>
        private string mm_Error = "";
        #endregion HideObj

        #region EditorVisivel
        public bool isEmpty = false;
        public bool Success = false;
        #endregion EditorVisivel

        #region Construtor / Destrutor
        protected ConverteBase() { }
        #endregion

        #region Metodos Virtuais

        /// <summary>
        /// True only for closed Nullable&lt;T&gt; types such as int?; a plain int or a reference
        /// type gives false.
        /// </summary>
        private bool IsNullableType(Type theType)
        {
            return (theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)));
        }
        /// <summary>
        /// Converts a raw value, usually a DataRow cell, to the given member type. DBNull becomes
        /// null first; then each listed type maps null, or a value whose ToString() is empty, to a
        /// default (0, false, "", or null for DateTime and Nullable&lt;T&gt;) before calling
        /// Convert. Types not listed are returned unchanged. Any conversion failure is swallowed
        /// and yields null, and the error text is left untouched.
        /// </summary>
        protected Object GetObj(Object _obj, Type _type)
        {
            try
            {

                if (DBNull.Value.Equals(_obj))
                    _obj = null;

                // Nullable targets keep null as null; otherwise the value is converted to the
                // underlying type, e.g. a long 5 for an int? member becomes the int 5.
                if (IsNullableType(_type))
                {
                    if (_obj == null)
                        _obj = null;
                    else
                        _obj = Convert.ChangeType(_obj, Nullable.GetUnderlyingType(_type));
                    return _obj;
                }

                if (_type == typeof(DateTime))
                {
                    // A blank DateTime yields null here, not DateTime.MinValue.
                    if (_obj == null || _obj.ToString().Length == 0)
                        _obj = null;
                    else
                        _obj = Convert.ToDateTime(_obj);
                    return _obj;
                }
                if (_type == typeof(Decimal))
                {
                    // Blank input becomes the int 0 and is then converted by Convert.ToDecimal, so
                    // "" gives 0m, while "abc" throws and the catch returns null.
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    _obj = Convert.ToDecimal(_obj);
                    return _obj;
                }
                if (_type == typeof(double))
                {
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    _obj = Convert.ToDouble(_obj);
                    return _obj;
                }
                if (_type == typeof(string))
                {
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? "" : _obj);
                    _obj = Convert.ToString(_obj);
                    return _obj;
                }
                if (_type == typeof(Int32))
                {
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    _obj = Convert.ToInt32(_obj);
                    return _obj;
                }
                if (_type == typeof(Int64))
                {
                    // ToString() runs here before any null check, so a null value throws and the
                    // catch returns null; an empty string becomes 0.
                    if (_obj.ToString().Length == 0)
                    { _obj = 0; }
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    _obj = Convert.ToInt64(_obj);
                    return _obj;
                }
                if (_type == typeof(Int16))
                {
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    _obj = Convert.ToInt16(_obj);
                    return _obj;
                }
                if (_type == typeof(bool))
                {
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? false : _obj);
                    // The strings "1" and "0" (and the numbers 1 and 0, via Convert.ToString) are
                    // mapped to true and false first, because Convert.ToBoolean accepts only
                    // "True"/"False" text. Other numbers still convert, with nonzero meaning true.
                    if (Convert.ToString(_obj) == "1" | Convert.ToString(_obj) == "0")
                    {
                        if (Convert.ToString(_obj) == "1")
                            _obj = true;
                        else
                            _obj = false;
                    }
                    _obj = Convert.ToBoolean(_obj);
                    return _obj;
                }
                // The cast throws for any value that is not a byte array, so the catch returns
                // null; a null value passes through as null.
                if (_type == typeof(byte[]))
                {
                    _obj = (byte[])_obj;
                    return _obj;
                }
                if (_type == typeof(ulong))
                {
                    _obj = (_obj == null || _obj.ToString().Length == 0 ? 0 : _obj);
                    _obj = Convert.ToUInt64(_obj);
                    return _obj;
                }
                return _obj;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Assigns _Value to every public field, then every public property, of _Struct whose name
        /// equals ColumnNameComparer ignoring case, converting through GetObj to the member's type.
        /// The loops have no break, so every matching member is set. Because _Struct is typed as
        /// object, a value-type instance changes only in the boxed copy the caller passed.
        /// Exceptions replace the error text and are not rethrown.
        /// </summary>
        protected void SetStructValue(string ColumnNameComparer, Object _Struct, Object _Value)
        {
            string Error = null;
            try
            {

                Object objValue;

                FieldInfo theFieldGeneric = null;

                foreach (FieldInfo theFieldGenericAux in _Struct.GetType().GetFields())
                {
                    theFieldGeneric = theFieldGenericAux;
                    if (theFieldGeneric.Name.ToUpper() == ColumnNameComparer.ToUpper())
                    {
                        objValue = _Value == null ? null : _Value;

                        if (theFieldGeneric.FieldType == typeof(System.Boolean))
                        {
                            // For bool fields an int 1 or 0 becomes true or false before GetObj.
                            // Other values that are neither strings nor DBNull go through
                            // Convert.ToBoolean, so an int 2 becomes true. Strings are left for
                            // GetObj, which handles "1" and "0".
                            if (objValue is int && ((int)objValue == 1 | (int)objValue == 0))
                            {
                                if ((int)objValue == 1)
                                    objValue = true;
                                else
                                    objValue = false;
                            }

                            if (!DBNull.Value.Equals(objValue) && !(objValue is string))
                                objValue = System.Convert.ToBoolean(objValue);
                        }
                        objValue = GetObj(objValue, theFieldGeneric.FieldType);
                        theFieldGeneric.SetValue(_Struct, objValue);
                    }

                }

                PropertyInfo propertyGeneric = null;
                foreach (PropertyInfo theFieldPropertyAux in _Struct.GetType().GetProperties())
                {
                    propertyGeneric = theFieldPropertyAux;
                    if (propertyGeneric.Name.ToUpper() == ColumnNameComparer.ToUpper())
                    {
                        // A matching read-only property ends the whole method, so properties after
                        // it in reflection order are not examined; fields were already handled
                        // above.
                        if (!propertyGeneric.CanWrite)
                        {
                            return;
                        }
                        objValue = _Value == null ? null : _Value;

                        objValue = GetObj(objValue, propertyGeneric.PropertyType);

                        propertyGeneric.SetValue(_Struct, objValue, null);
                    }
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                m_Error = Error;
                 
            }

        }
        /// <summary>
        /// Copies every column of the row's table into same-named members of _StructA through
        /// SetStructValue. It returns true even when single columns fail, because SetStructValue
        /// catches its own errors and only records them in the error text. False means the loop
        /// itself failed, e.g. on a null row.
        /// </summary>
        protected bool TransferRowToStruct(Object _StructA, string NomeColuna, DataRow _Row)
        {
            try
            {
                DataColumn theColumn = null;
                foreach (DataColumn theColumnAux in _Row.Table.Columns)
                {
                    theColumn = theColumnAux;
                    SetStructValue(theColumn.ColumnName, _StructA, _Row[theColumn.ColumnName]);
                }

                return true;
            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Same column loop as the overload that takes NomeColuna.
        /// </summary>
        protected bool TransferRowToStruct(Object _StructA, DataRow _Row)
        {
            try
            {
                DataColumn theColumn = null;
                foreach (DataColumn theColumnAux in _Row.Table.Columns)
                {
                    theColumn = theColumnAux;
                    SetStructValue(theColumn.ColumnName, _StructA, _Row[theColumn.ColumnName]);
                }

                return true;
            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Returns the value of the first public field whose name matches ColumnNameComparer
        /// ignoring case, then falls back to public properties, so a field wins over a property
        /// with the same name. Gives null when nothing matches or when reading fails; a read
        /// failure is also recorded in the error text.
        /// </summary>
        protected object GetStructValue(string ColumnNameComparer, Object _Struct)
        {
            Object objValue = null;
            try
            {

                FieldInfo theFieldGeneric = null;

                foreach (FieldInfo theFieldGenericAux in _Struct.GetType().GetFields())
                {
                    theFieldGeneric = theFieldGenericAux;
                    if (ColumnNameComparer.ToLower() == theFieldGeneric.Name.ToLower())
                    {
                        objValue = theFieldGeneric.GetValue(_Struct);
                        return objValue;
                    }
                }


                PropertyInfo propertyGeneric = null;
                foreach (PropertyInfo theFieldPropertyAux in _Struct.GetType().GetProperties())
                {
                    propertyGeneric = theFieldPropertyAux;
                    if (ColumnNameComparer.ToLower() == propertyGeneric.Name.ToLower())
                    {
                        objValue = propertyGeneric.GetValue(_Struct, null);
                        return objValue;
                    }
                }
                return objValue;

            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                return objValue;
            }

        }
        /// <summary>
        /// Builds a new DataTable with no rows. Its columns are those of dt, in dt's order and with
        /// the same names and data types, that also exist as a public field or property of _Struct,
        /// compared in lower case. For example, dt columns Id, Nome and Extra with struct members
        /// id and nome give a table with only Id and Nome. On failure the partly built table is
        /// still returned.
        /// </summary>
        protected DataTable GetStructDataTable(DataTable dt, Object _Struct)
        {
            DataTable dtNew = new DataTable();
            try
            {


                // Lists every public field and property name of _Struct in lower case for the
                // column lookup below.
                List<DropValue> Resultado_ = new List<DropValue>();

                DataColumn theColumnAux;
                foreach (FieldInfo theFieldPropertyAux in _Struct.GetType().GetFields())
                    Resultado_.Add(new DropValue(theFieldPropertyAux.Name.ToLower(), "0"));

                foreach (PropertyInfo theFieldPropertyAux in _Struct.GetType().GetProperties())
                    Resultado_.Add(new DropValue(theFieldPropertyAux.Name.ToLower(), "0"));


                foreach (DataColumn dc in dt.Columns)
                {

                    try
                    {
                        // Any nonzero count adds the column once, even if several members share
                        // the lowered name.
                        int Existe = Resultado_.Where(c => c.getName == dc.ColumnName.ToLower()).Count();
                        if (Existe != 0)
                        {
                            theColumnAux = new DataColumn(dc.ColumnName, dc.DataType);
                            dtNew.Columns.Add(theColumnAux);
                        }

                    }
                    catch (Exception ex)
                    {
                        m_Error = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                   
            }


            return dtNew;
        }
        /// <summary>
        /// Writes each public field of _StructA into the row column of the same name; properties
        /// are not copied. Columns.Contains matches names without regard to case, and
        /// GetStructValue then reads the member again by name. A failure on one column is ignored
        /// without an error entry and the loop goes on. False is returned only if the loop itself
        /// fails.
        /// </summary>
        protected bool TransferStructToRow(DataRow _Row, string NomeColuna, Object _StructA)
        {
            try
            {
                object objValue = null;
                FieldInfo theField = null;
                foreach (FieldInfo theFieldAux in _StructA.GetType().GetFields())
                {
                    theField = theFieldAux;
                    if (_Row.Table.Columns.Contains(theField.Name))
                    {

                        try
                        {
                            objValue = GetStructValue(theField.Name, _StructA);
                            _Row[theField.Name] = objValue;

                        }
                        catch (Exception) { }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Same field-to-column copy as the overload that takes NomeColuna.
        /// </summary>
        protected bool TransferStructToRow(DataRow _Row, Object _StructA)
        {
            try
            {
                object objValue = null;
                FieldInfo theField = null;
                foreach (FieldInfo theFieldAux in _StructA.GetType().GetFields())
                {
                    theField = theFieldAux;
                    if (_Row.Table.Columns.Contains(theField.Name))
                    {

                        try
                        {
                            objValue = GetStructValue(theField.Name, _StructA);
                            _Row[theField.Name] = objValue;

                        }
                        catch (Exception) { }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {

                m_Error = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Records the exception by appending its Message through the string overload.
        /// </summary>
        public void SetError(Exception ex)
        {
            string Error = ex.Message;
            try
            {
                Exception eBase = null;

                if (ex.InnerException == null)
                {
                    eBase = ex;
                }
                else
                {
                    eBase = ex.GetBaseException();
                }
                Error = Error + " .. " + eBase.Message;

            }
            catch (Exception) { }
            SetError(ex.Message);
        }
        /// <summary>
        /// Appends mensagem to the stored error text with no separator, after turning null or empty
        /// text into string.Empty. m_Error is a property over mm_Error, so both statements here act
        /// on the same string.
        /// </summary>
        public void SetError(string mensagem)
        {
            if (string.IsNullOrEmpty(m_Error)) m_Error = string.Empty;
            if (string.IsNullOrEmpty(mm_Error)) mm_Error = string.Empty;
            m_Error += mensagem;
            mm_Error += mensagem;
        }
        /// <summary>
        /// Read-once: returns the stored error text and clears it, so a second read with no new
        /// errors returns an empty string.
        /// </summary>
        public string GetError
        {
            get
            {
                string value = m_Error;
                m_Error = "";

                return value;
            }
        }
        /// <summary>
        /// Protected accessor over mm_Error. Each m_Error assignment in this class replaces the
        /// stored text instead of adding to it, unlike SetError.
        /// </summary>
        protected string m_Error
        {
            get { return mm_Error; }
            set
            {
                mm_Error = value;
            }
        }
        /// <summary>
        /// Sets each writable public string property of this instance that holds null to
        /// string.Empty. GetType() gives the runtime type, so properties declared by derived
        /// classes are included. Fields are not touched. A property whose read throws, such as an
        /// indexer, is skipped by the catch for that property.
        /// </summary>
        public void SetNullables()
        {
            var fields = this.GetType().GetProperties();
            foreach (var field in fields)
            {
                try
                {
                    if (field.PropertyType == typeof(string))
                    {
                        string text = (string)field.GetValue(this, null);
                        if (string.IsNullOrEmpty(text))
                        {
                            text = string.Empty;
                            if (field.CanWrite)
                                field.SetValue(this, text, null);
                        }
                    }
                }
                catch (Exception) { }
            }
        }
        #endregion



    }
}
