/*
 * Abstract serializable base for data objects that fill and normalize their own public members by
 * reflection. A derived instance can be written with JavaScriptSerializer. It can be loaded from a
 * form-style NameValueCollection, from any object with like-named members, or from a dictionary
 * keyed by lower-case member names. SetNullables replaces null strings and null nullable dates
 * with defaults. Each loader sets one member at a time and swallows per-member failures, so a bad
 * value leaves that member as it was instead of aborting the load.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Text;

namespace Peldedex.ClassesApoio
{
    [Serializable]
    public abstract class DataStruct
    {
        /// <summary>
        /// Serializes through this, whose runtime type is the derived class, so all of that class's
        /// public properties are written, not only members declared here.
        /// </summary>
        public virtual string ToJson()
        {
            var js = new JavaScriptSerializer();
            var returnValue = js.Serialize(this);
            return returnValue;
        }
        /// <summary>
        /// Faz uma busca nos campos da classe e verifica se a propriedade e do tipo string e é nulo ou string.empty define o valor vazio
        /// </summary>
        public virtual void SetNullables()
        {
            // Only writable properties are changed; a read-only string property that is null stays
            // null.
            PropertyInfo[] properties = GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                //classes do tipo string verifica se não esta nula
                //ou string vazio define o valor vazio
                if (p.PropertyType == typeof(string))
                {
                    string valor = (string)p.GetValue(this, null);
                    if (String.IsNullOrEmpty(valor))
                    {
                        valor = String.Empty;
                        if (p.CanWrite)
                            p.SetValue(this, valor, null);
                    }
                }
                //Faz a busca por proprieades do tipo nullable datetime verifica
                //Se são nulas ou string.empty define com o valor default
                if (p.PropertyType == typeof(DateTime?))
                {
                    DateTime? valor = (DateTime?)p.GetValue(this, null);
                    if (!valor.HasValue)
                    {
                        // A null DateTime? becomes the local time at the moment of the call, so
                        // two calls can stamp different values.
                        valor = DateTime.Now;
                        if (p.CanWrite)
                            p.SetValue(this, valor, null);
                    }
                }
            }
        }
        public string CreateJsonObject()
        {
            return CreateJsonObject(false);
        }

        /// <summary>
        /// Builds a template with one numbered slot per writable property, in reflection order,
        /// followed by a fixed data entry. For writable properties Id and Nome it returns { Id:
        /// {0}, Nome: {1}, data: null }.
        /// </summary>
        public string CreateJsonObject(bool populate)
        {
            List<string> propNames = new List<string>();
            PropertyInfo[] properties = GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                if (p.CanWrite) propNames.Add(p.Name);
            }

            var json = new StringBuilder();
            json.Append("{ ");
            for (int i = 0; i < propNames.Count; i++)
                json.Append(propNames[i] + ": {" + i + "}, ");
            json.Append("data: null");
            json.Append(" }");
            return json.ToString();
        }
        /// <summary>
        /// Folds DBNull and null into an empty string, so form values always reach the loader as a
        /// non-null string.
        /// </summary>
        private string SetTexto(object row)
        {
            try
            {
                if (System.DBNull.Value.Equals(row)) row = null;
                if (row == null) return string.Empty;
                return row.ToString();
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Loads each public property from the collection entry with the same name. A missing entry
        /// becomes an empty string, so string properties are overwritten with an empty value rather
        /// than kept. The other conversions use Convert with the current culture, and an empty or
        /// unparsable value throws. The catch then moves on, leaving that property unchanged: "abc"
        /// for an int property leaves it as it was. Only string, DateTime?, decimal, double and int
        /// are handled; other types are ignored.
        /// </summary>
        public void SetFormValues(NameValueCollection list)
        {
            PropertyInfo[] properties = GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {

                String valor = SetTexto(list[p.Name]);
                if (String.IsNullOrEmpty(valor)) valor = String.Empty;
                try
                {
                    //classes do tipo string
                    if (p.PropertyType == typeof(string))
                    {
                        if (p.CanWrite)
                            p.SetValue(this, valor, null);
                    }

                    if (p.PropertyType == typeof(DateTime?))
                    {
                        DateTime? dt = Convert.ToDateTime(valor);
                        if (dt.HasValue && p.CanWrite && valor.Length > 0)
                            p.SetValue(this, dt.Value, null);
                    }
                    if (p.PropertyType == typeof(decimal))
                    {
                        decimal dec = Convert.ToDecimal(valor);
                        if (p.CanWrite)
                            p.SetValue(this, dec, null);
                    }
                    if (p.PropertyType == typeof(double))
                    {
                        double dbl = Convert.ToDouble(valor);
                        if (p.CanWrite)
                            p.SetValue(this, dbl, null);
                    }
                    if (p.PropertyType == typeof(int))
                    {
                        Int32 dbl = Convert.ToInt32(valor);
                        if (p.CanWrite)
                            p.SetValue(this, dbl, null);
                    }
                }
                catch (System.Exception)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Same as SetFormValues, so form data can go through the SetData overloads.
        /// </summary>
        public void SetData(NameValueCollection list)
        {
            SetFormValues(list);
        }
        /// <summary>
        /// Trasnfere os dados de uma classe para outra do mesmo tipo
        /// </summary>
        /// <param name="obj"></param>
        public void SetData(Object obj)
        {
            // Copies each readable and writable property, and each public field, from the member
            // of obj with the same name, ignoring case. obj's members come from its own runtime
            // type, so it need not share a class with this one. When a value does not fit the
            // target, SetValue throws and the catch leaves that member as it was. A null obj
            // throws before anything is copied.
            var objpropertiesList = obj.GetType().GetProperties().ToList();
            var objFieldsList = obj.GetType().GetFields().ToList();

            var properties = GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                if ((p.CanRead && p.CanWrite))
                {
                    var index = objpropertiesList.FindIndex(c => c.Name.ToUpper().Equals(p.Name.ToUpper()) && p.GetType().Equals(c.GetType()));
                    if (index == -1) { continue; }
                    try
                    {
                        p.SetValue(this, objpropertiesList[index].GetValue(obj, null), null);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            FieldInfo[] fields = GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                var thisFiel = fields[i];
                int index = objFieldsList.FindIndex(c => c.Name.ToUpper().Equals(thisFiel.Name.ToUpper()) && thisFiel.GetType().Equals(c.GetType()));
                if (index == -1) { continue; }
                try
                {
                    thisFiel.SetValue(this, objFieldsList[index].GetValue(obj));
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// A member is a candidate only when its lower-cased name is a key, so with the default
        /// comparer a key nome reaches property Nome but a key Nome does not. Each value is
        /// converted by Fn.GetObj for the member's type and set inside its own try, so one bad
        /// entry does not stop the rest. Failed entries are only skipped, and any return is true.
        /// </summary>
        public virtual bool SetData(Dictionary<string, object> dictionary)
        {
            var propertiesList = new List<PropertyInfo>();
            var fieldsList = new List<FieldInfo>();

            PropertyInfo[] properties = GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                if ((p.CanRead && p.CanWrite))
                {
                    if (dictionary.ContainsKey(p.Name.ToLower()))
                        propertiesList.Add(p);
                }
            }

            foreach (FieldInfo fieldI in GetType().GetFields())
            {
                try
                {
                    if (dictionary.ContainsKey(fieldI.Name.ToLower())) fieldsList.Add(fieldI);
                }
                catch (Exception ex)
                {
                    continue;
                }
            }

            foreach (var pair in dictionary)
            {
                try
                {
                    var index = propertiesList.FindIndex(c => c.Name.ToUpper().Equals(pair.Key.ToUpper()));
                    if (index == -1) { continue; }
                    var thisPropertie = propertiesList[index];
                    var value = Fn.GetObj(pair.Value, thisPropertie.PropertyType);
                    // A bool property given an integer value is true only for exactly 1: 1 gives
                    // true, while 0 or 2 give false. A null value throws at GetType here, and that
                    // entry is skipped.
                    if (thisPropertie.PropertyType == typeof(bool))
                    {
                        if ((pair.Value.GetType() == typeof(Int32) || pair.Value.GetType() == typeof(int) || pair.Value.GetType() == typeof(Int64)) || pair.Value.GetType() == typeof(long))
                        {
                            var val = false;
                            if (Convert.ToInt64(pair.Value) == 1) val = true;
                            value = val;
                        }

                    }
                    thisPropertie.SetValue(this, value, null);
                }
                catch (Exception ex)
                {

                }
            }

            // Fields are filled in a second pass after all properties, matched the same
            // case-insensitive way.
            foreach (var pair in dictionary)
            {
                try
                {
                    var index = fieldsList.FindIndex(c => c.Name.ToUpper().Equals(pair.Key.ToUpper()));
                    if (index == -1) { continue; }
                    var thisField = fieldsList[index];
                    var value = Fn.GetObj(pair.Value, thisField.FieldType);
                    if (thisField.GetType() == typeof(bool))
                    {
                        if ((pair.Value.GetType() == typeof(Int32) || pair.Value.GetType() == typeof(int) || pair.Value.GetType() == typeof(Int64)) || pair.Value.GetType() == typeof(long))
                        {
                            var val = false;
                            if ((int)pair.Value == 1) val = true;
                            value = val;
                        }
                    }
                    thisField.SetValue(this, value);
                }
                catch (Exception ex)
                {

                }
            }
            return true;
        }
    }
}
