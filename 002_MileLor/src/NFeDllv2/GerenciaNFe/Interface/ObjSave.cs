/*
 * Copies one DataRow into an object by reflection. TransferRowToStruct walks every column of the
 * row's table and passes each column name and value to SetStructValue. SetStructValue finds public
 * fields, then public properties, whose names match the column ignoring case, and stores the value
 * after GetObj converts it to the member's type. GetObj turns DBNull into null, maps null or empty
 * input to a per-type default such as 0, empty string or false, and unwraps Nullable types by
 * recursion.
 */
namespace NFeDllv2.GerenciaNFe.Interface
{
    using System;
    using System.Data;
    using System.Reflection;

    /// <summary>
    /// Base for the NF-e data classes, whose FillDados methods call TransferRowToStruct(this, row)
    /// to load themselves from a query result.
    /// </summary>
    public abstract class ObjSave
    {
        /// <summary>
        /// Transfere os dados da DataRow para o objeto
        /// </summary>
        /// <param name="_StructA"></param>
        /// <param name="_Row"></param>
        /// <returns></returns>
        protected bool TransferRowToStruct(object _StructA, DataRow _Row)
        {

            try
            {
                // A null row copies nothing and reports false rather than throwing.
                if (_Row == null)
                    return false;

                foreach (DataColumn item in _Row.Table.Columns)
                {
                    // SetStructValue catches its own exceptions, so a column that cannot be
                    // converted or matched does not stop the remaining columns; columns with no
                    // matching member are simply ignored.
                    SetStructValue(item.ColumnName, _StructA, _Row[item.ColumnName]);
                }

                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// True only for a constructed Nullable&lt;T&gt;, such as DateTime? or int?.
        /// </summary>
        public static bool IsNullableType(Type theType)
        {
            return (theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(System.Nullable<>)));
        }

        public object GetObj(object _obj, Type _type)
        {
            try
            {
                // Database nulls arrive as DBNull.Value; treating them as null lets every branch
                // below share the same null-or-empty test.
                if (DBNull.Value.Equals(_obj))
                    _obj = null;

                // A Nullable type keeps null and converts any other value as its underlying type.
                if (IsNullableType(_type))
                {
                    if (_obj == null)
                    {
                        _obj = null;

                    }
                    else
                    {
                        // A non-null value for a Nullable member is converted as its underlying
                        // type; for DateTime? a value of "2020-01-31" goes through the DateTime
                        // branch.
                        _obj = GetObj(_obj, Nullable.GetUnderlyingType(_type));

                    }
                    return _obj;
                }


                if (_type == typeof(System.DateTime))
                {
                    // DateTime gets null, not a default date, when the column is null or empty.
                    if (_obj == null || _obj.ToString().Length == 0)
                    {
                        _obj = null;

                    }
                    else
                    {
                        _obj = Convert.ToDateTime(_obj);

                    }
                    return _obj;
                }

                else if (_type == typeof(System.Decimal))
                {
                    // Null or empty becomes 0 before conversion, so DBNull read into nrNotaFiscal
                    // ends as 0 instead of failing.
                    _obj = Convert.ToDecimal((_obj == null || _obj.ToString().Length == 0) ? 0 : _obj);
                    return _obj;

                }
                else if (_type == typeof(System.Double))
                {
                    _obj = Convert.ToDouble((_obj == null || _obj.ToString().Length == 0) ? 0 : _obj);
                    return _obj;

                }
                else if (_type == typeof(System.String))
                {
                    _obj = Convert.ToString((_obj == null || _obj.ToString().Length == 0) ? "" : _obj);
                    return _obj;

                }
                else if (_type == typeof(System.Int32))
                {
                    _obj = Convert.ToInt32((_obj == null || _obj.ToString().Length == 0) ? 0 : _obj);
                    return _obj;

                }
                else if (_type == typeof(System.Int64))
                {
                    if (_obj.ToString().Length == 0) { _obj = 0; }
                    _obj = Convert.ToInt64((_obj == null || _obj.ToString().Length == 0) ? 0 : _obj);
                    return _obj;

                }
                else if (_type == typeof(System.Int16))
                {
                    _obj = Convert.ToInt16((_obj == null || _obj.ToString().Length == 0) ? 0 : _obj);
                    return _obj;

                }
                else if (_type == typeof(Boolean))
                {

                    _obj = ((_obj == null || _obj.ToString().Length == 0) ? false : _obj);

                    // Text "1" and "0" are mapped by hand because Convert.ToBoolean only accepts
                    // "True" or "False" strings; numeric 1 or 0 is also accepted by
                    // Convert.ToBoolean.
                    if ((Convert.ToString(_obj) == "1") | (Convert.ToString(_obj) == "0"))
                    {
                        if (Convert.ToString(_obj) == "1")
                        {
                            _obj = true;
                        }
                        else
                        {
                            _obj = false;
                        }

                    }

                    _obj = Convert.ToBoolean(_obj);
                    return _obj;
                }
                else if (_type == typeof(Byte[]))
                {
                    _obj = ((Byte[])_obj);
                    return _obj;

                }
                else if (_type == typeof(UInt64))
                {
                    _obj = Convert.ToBoolean((_obj == null || _obj.ToString().Length == 0) ? false : _obj);
                    return _obj;

                }
                else
                {
                    // Any other type, such as an enum or class, is returned unconverted and must
                    // already match the member's type.
                    return _obj;
                }
            }
            catch (System.Exception ex)
            {
                // A failed conversion yields null, which the caller then tries to store.
                return null;
            }
        }

        protected void SetStructValue(string ColumnNameComparer, object _Struct, object _Value)
        {

            string ColumnName = null;
            try
            {
                Object value = null;
                FieldInfo _information = null;
                PropertyInfo _information2 = null;


                // Fields are searched before properties; a name matching both would be written
                // twice.
                foreach (FieldInfo field in _Struct.GetType().GetFields())
                {

                    _information = field;

                    if (_information.Name.ToUpper() == ColumnNameComparer.ToUpper())
                    {

                        value = (_Value == null ? null : _Value);

                        if (_information.FieldType == typeof(Boolean))
                        {
                            // An Int32 of 1 or 0 from the database becomes true or false before
                            // the general conversion.
                            if (value is Int32 && ((Int32)value == 1 | (Int32)value == 0))
                            {
                                if ((Int32)value == 1)
                                {
                                    value = true;
                                }
                                else
                                {
                                    value = false;
                                }

                            }

                            value = this.GetObj(value, _information.FieldType);

                        }

                        // Boolean, Int32, Int64, Decimal, String, DateTime, Double


                        value = this.GetObj(value, _information.FieldType);

                        _information.SetValue(_Struct, value);

                        // The loop keeps going after a match, so every field with the same
                        // upper-cased name is set.
                        continue;
                    }

                }

                _information2 = null;
                foreach (PropertyInfo field in _Struct.GetType().GetProperties())
                {
                    _information2 = field;

                    if (_information2.Name.ToUpper() == ColumnNameComparer.ToUpper())
                    {


                        // A read-only property such as CodigoExibicao ends the whole method for
                        // that column, so a computed value is never overwritten from the row.
                        if (!_information2.CanWrite)
                            return;


                        value = (_Value == null ? null : _Value);

                        value = this.GetObj(value, _information2.PropertyType);
                        _information2.SetValue(_Struct, value, null);
                        continue;
                    }

                }


            }
            catch (System.Exception ex)
            {
             
                // Any reflection or conversion error leaves this member unchanged and is not
                // reported to TransferRowToStruct.
                return;
            }





        }
    }
}
