/*
 * Extension methods that turn ADO.NET tables, single rows, row arrays and row sequences into lists
 * of typed objects by matching column names to property names through reflection. They also turn
 * tables into lists of name-to-value dictionaries, copy dictionary keys and sort a list by a
 * property named at run time. Each mapping overload creates one instance per row through the
 * parameterless constructor. It picks a conversion from the target property's exact type and hands
 * the cell to the matching Fn method. Nothing is cached, so reflection runs again on every call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;

namespace Peldedex.ClassesApoio
{
    public static class DataMapper
    {
        /// <summary>
        /// Maps every row of the table to a new TSource. Names are compared upper-cased, so a
        /// column ID fills a property Id, and the cell is then read by property name, which the
        /// DataRow indexer resolves to that column. A property of any type other than DateTime,
        /// int, long, decimal or string gets the raw cell, with DBNull turned into null first. So a
        /// nullable int property receives either a boxed int or null, unchanged.
        /// </summary>
        public static List<TSource> ToList<TSource>(this DataTable dataTable) where TSource : new()
        {
            var dataList = new List<TSource>();
            //Define os campos a buscar nos parametros de entrada a partir de uma determinada classe
            var definitionProperties =
                typeof(TSource).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Cast<PropertyInfo>().Select(aProp => new { aProp.Name, Type = Nullable.GetUnderlyingType(aProp.PropertyType) ?? aProp.PropertyType }).ToList();
            //Define dados a partir do dicionario conforme dados oriundos de uma consulta do tipo DataTable
            var dtlFieldNames = dataTable.Columns.Cast<DataColumn>().Select(aHeader => new { aHeader.ColumnName, Type = aHeader.DataType }).ToList();
            //Pega somente os campos que existem no datatable consulta
            var commonFields = definitionProperties
                .Intersect(dtlFieldNames.Select(x => new { Name = x.ColumnName, x.Type })).ToList();
            //Recupera os campos da classe que existem no datatable
            List<string> ListFields = new List<string>();
            // Keeps only properties that have a same-named column, ignoring case; this list, not
            // the column list, drives the copy below.
            foreach (var field in definitionProperties)
            {
                var index = dtlFieldNames.FindIndex(c => c.ColumnName.ToUpper().Equals(field.Name.ToUpper()));
                if (index == -1) { continue; }
                ListFields.Add(field.Name);
            }
            foreach (var data in dataTable.AsEnumerable().ToList())
            {
                // The new() constraint guarantees a parameterless constructor; this call sits
                // outside the try, so a constructor that throws ends the whole call.
                var myClass = Activator.CreateInstance<TSource>();
                //Faz o mapeamento dos campos
                foreach (string campo in ListFields)
                {
                    // Each property is set inside its own try, so a failed lookup or conversion
                    // leaves only that property at its default and the rest of the row is still
                    // copied.
                    try
                    {
                        //Recupera a propriedade da classe dinamica de forma a ser manipulada
                        PropertyInfo classProperty = myClass.GetType().GetProperty(campo);
                        //Faz a leitura do valor a ser passado para propriedade da classe
                        object value = data[campo] == DBNull.Value ? null : data[campo];
                        object pValue = null;
                        // These are separate ifs on the exact property type, and at most one can
                        // match. A null from the Fn call, or a type none of them lists, falls back
                        // to the raw value at the null check below.
                        if (classProperty.PropertyType == typeof(DateTime))
                            pValue = Fn.SetDateTimeNull(value, false);
                        if (classProperty.PropertyType == typeof(int))
                            pValue = Fn.CInt(value);
                        if (classProperty.PropertyType == typeof(long))
                            pValue = Fn.CLong(value);
                        // Decimal is the only conversion here given a second argument, 8; the
                        // row-based overloads pass Fn.CDec the cell alone.
                        if (classProperty.PropertyType == typeof(decimal))
                            pValue = Fn.CDec(value, 8);
                        if (classProperty.PropertyType == typeof(string) || classProperty.PropertyType == typeof(String))
                            pValue = Fn.SetTexto(value);
                        if (pValue == null)
                            pValue = value;
                        //Passa o valor para propriedade da classe dinamica
                        classProperty.SetValue(myClass, pValue, null);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                dataList.Add(myClass);
            }
            return dataList;
        }
        /// <summary>
        /// Maps a single row into a one-element list, taking the column list from the row's table.
        /// Only public instance properties are considered, and a column is copied only when a
        /// property has exactly its name, because the lookup below compares with ==. Properties
        /// whose type is not DateTime, int, long, decimal or string, such as bool, double or any
        /// nullable type, are never set and keep their defaults. There is no try here, so a failing
        /// conversion throws out to the caller.
        /// </summary>
        public static List<T> ToList<T>(this DataRow row) where T : new()
        {
            List<T> COLFinal = new List<T>();
            //Define os campos a buscar a partir de uma determinada classe
            var definitionProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Cast<PropertyInfo>()
                .Select(item => new
                {
                    item.Name,
                    Type = Nullable.GetUnderlyingType(item.PropertyType) ?? item.PropertyType
                })
                .ToList();
            //Define os campos a partir do dicionario conforme dados de uma consulta em um DataTable
            var dataReaderFieldNames = row.Table.Columns.Cast<DataColumn>()
                .Select(item => new {item.ColumnName, Type = item.DataType})
                .ToList();
            //Pega somente os campos que existem na DataTable que foi passada de parametro para pesquisa
            var commonFields = dataReaderFieldNames
                .Select(x => new { x.ColumnName, x.Type })
                .ToList();
            //Recupera os campos da classe que existem no datatable
            List<string> ListFields = new List<string>();
            foreach (var field in definitionProperties)
            {
                var index = commonFields.FindIndex(c => c.ColumnName.ToUpper().Equals(field.Name.ToUpper()));
                if (index == -1) { continue; }
                ListFields.Add(field.Name);
            }
            var myClass = Activator.CreateInstance<T>();
            // Walks the columns, not the properties: for a column Nome and a property nome, Find
            // fails on the exact name and the column is skipped.
            foreach (var item in commonFields)
            {
                PropertyInfo classProperty = myClass.GetType().GetProperty(item.ColumnName);
                var myField = definitionProperties.Find(x => x.Name == item.ColumnName);
                if (myField != null)
                {
                    if (classProperty.PropertyType == typeof(DateTime))
                    {
                        classProperty.SetValue(myClass, Fn.SetDateTimeNull(row[item.ColumnName], false), null);
                    }
                    else if (classProperty.PropertyType == typeof(int))
                        classProperty.SetValue(myClass, Fn.CInt(row[item.ColumnName]), null);
                    else if (classProperty.PropertyType == typeof(long))
                        classProperty.SetValue(myClass, Fn.CLong(row[item.ColumnName]), null);
                    else if (classProperty.PropertyType == typeof(decimal))
                        classProperty.SetValue(myClass, Fn.CDec(row[item.ColumnName]), null);
                    else if (classProperty.PropertyType == typeof(string))
                    {
                        // A DateTime cell bound for a string property goes through
                        // Fn.SetDateTimeNull instead of Fn.SetTexto; a DBNull cell reports its
                        // type as DBNull and takes the SetTexto branch.
                        if (row[item.ColumnName].GetType() == typeof(DateTime))
                        {
                            classProperty.SetValue(myClass, Fn.SetDateTimeNull(row[item.ColumnName], false), null);
                        }
                        else
                        {
                            classProperty.SetValue(myClass, Fn.SetTexto(row[item.ColumnName]), null);
                        }
                    }

                }
            }
            COLFinal.Add(myClass);
            return COLFinal;
        }

        /// <summary>
        /// Applies the single-row mapping to each row, keeping the input order. The column list
        /// comes from the first row's table only, so every row must carry those columns: reading a
        /// missing one throws, and nothing here catches it. An empty array returns an empty list
        /// before any row is touched.
        /// </summary>
        public static List<T> ToList<T>(this DataRow[] dataRowArray) where T : new()
        {
            var returnValue = new List<T>();
            if (dataRowArray.Length == 0)
                return returnValue;

            //Define os campos a buscar a partir de uma determinada classe
            var definitionProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Cast<PropertyInfo>()
                .Select(item => new
                {
                    item.Name,
                    Type = Nullable.GetUnderlyingType(item.PropertyType) ?? item.PropertyType
                })
                .ToList();
            //Define os campos a partir do dicionario conforme dados de uma consulta em um DataTable
            var dataReaderFieldNames = dataRowArray[0].Table.Columns.Cast<DataColumn>()
                .Select(item => new {item.ColumnName, Type = item.DataType})
                .ToList();
            foreach (var data in dataRowArray.ToList().AsEnumerable())
            {
                var myClass = Activator.CreateInstance<T>();
                foreach (var item in dataReaderFieldNames)
                {
                    // classProperty is null for a column with no matching property; it is used
                    // only after myField confirms an exact-name match.
                    PropertyInfo classProperty = myClass.GetType().GetProperty(item.ColumnName);
                    //Faz a busca dos campos na primeira linha que determinam se os campos existem na classe de definição
                    var myField = definitionProperties.Find(x => x.Name == item.ColumnName);
                    if (myField != null)
                    {
                        if (classProperty.PropertyType == typeof(DateTime))
                        {
                            classProperty.SetValue(myClass, Fn.SetDateTimeNull(data[item.ColumnName], false), null);
                        }
                        else if (classProperty.PropertyType == typeof(int))
                            classProperty.SetValue(myClass, Fn.CInt(data[item.ColumnName]), null);
                        else if (classProperty.PropertyType == typeof(long))
                            classProperty.SetValue(myClass, Fn.CLong(data[item.ColumnName]), null);
                        else if (classProperty.PropertyType == typeof(decimal))
                            classProperty.SetValue(myClass, Fn.CDec(data[item.ColumnName]), null);
                        else if (classProperty.PropertyType == typeof(string))
                        {
                            if (data[item.ColumnName].GetType() == typeof(DateTime))
                            {
                                classProperty.SetValue(myClass, Fn.SetDateTimeNull(data[item.ColumnName], false), null);
                            }
                            else
                            {
                                classProperty.SetValue(myClass, Fn.SetTexto(data[item.ColumnName]), null);
                            }
                        }

                    }
                }
                returnValue.Add(myClass);
            }
            return returnValue;
        }

        /// <summary>
        /// Sequence version of the row-array mapping that also converts DateTime? properties. The
        /// sequence is enumerated by Count(), by the ToList() that finds the first row and by the
        /// ToList() that drives the loop. A lazily built query therefore runs up to three times and
        /// must yield the same rows each time.
        /// </summary>
        public static List<T> ToList<T>(this System.Collections.Generic.IEnumerable<DataRow> dataRowArray) where T : new()
        {
            var returnValue = new List<T>();
            if (dataRowArray.Count() == 0)
                return returnValue;
            //Define os campos a buscar a partir de uma determinada classe
            var definitionProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Cast<PropertyInfo>()
                .Select(item => new
                {
                    item.Name,
                    Type = Nullable.GetUnderlyingType(item.PropertyType) ?? item.PropertyType
                })
                .ToList();
            //Define os campos a partir do dicionario
            var primeiraLinha = dataRowArray.ToList().First();
            // The first row's table supplies the column set for every row, as in the array
            // overload.
            var dataTable = primeiraLinha.Table;
            var dataReaderFieldNames = dataTable.Columns.Cast<DataColumn>()
                .Select(item => new { item.ColumnName, Type = item.DataType })
                .ToList();
            foreach (var data in dataRowArray.ToList().AsEnumerable())
            {
                var myClass = Activator.CreateInstance<T>();
                foreach (var item in dataReaderFieldNames)
                {
                    PropertyInfo classProperty = myClass.GetType().GetProperty(item.ColumnName);
                    //Faz a busca dos campos na primeira linha que determinam se os campos existem na classe de definição
                    var myField = definitionProperties.Find(x => x.Name == item.ColumnName);
                    //Faz o mapeamento dos campos
                    if (myField != null)
                    {
                        if (classProperty.PropertyType == typeof(DateTime))
                        {
                            classProperty.SetValue(myClass, Fn.SetDateTimeNull(data[item.ColumnName], false), null);
                        }
                        else if (classProperty.PropertyType == typeof(DateTime?))
                        {
                            // Only this overload sets nullable DateTime properties; the single-row
                            // and array overloads leave them null.
                            classProperty.SetValue(myClass, Fn.SetDateTimeNull(data[item.ColumnName], false), null);
                        }
                        else if (classProperty.PropertyType == typeof(int))
                            classProperty.SetValue(myClass, Fn.CInt(data[item.ColumnName]), null);
                        else if (classProperty.PropertyType == typeof(long))
                            classProperty.SetValue(myClass, Fn.CLong(data[item.ColumnName]), null);
                        else if (classProperty.PropertyType == typeof(decimal))
                            classProperty.SetValue(myClass, Fn.CDec(data[item.ColumnName]), null);
                        else if (classProperty.PropertyType == typeof(string))
                        {
                            if (data[item.ColumnName].GetType() == typeof(DateTime))
                            {
                                classProperty.SetValue(myClass, Fn.SetDateTimeNull(data[item.ColumnName], false), null);
                            }
                            else
                            {
                                classProperty.SetValue(myClass, Fn.SetTexto(data[item.ColumnName]), null);
                            }
                        }

                    }
                }
                returnValue.Add(myClass);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a new list holding a copy of the keys in the dictionary's enumeration order. If
        /// valores is null, reading Keys throws and the catch returns the empty list made first, so
        /// a null input looks the same as an empty dictionary.
        /// </summary>
        public static List<string> GetKeys(this Dictionary<string, string> valores)
        {
            var returnValue = new List<string>();
            try
            {
                returnValue = new List<string>(valores.Keys);
                return returnValue;
            }
            catch (Exception ex)
            {
                return returnValue;
            }
        }

        /// <summary>
        /// Turns each row into a dictionary from column name to cell, in column order. Column names
        /// are unique within a DataTable, so Add never meets a duplicate key. Cells are stored as
        /// they are, so a database null stays DBNull.Value rather than null.
        /// </summary>
        public static List<Dictionary<string, object>> ToJsonList(this DataTable dtData)
        {
            var rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            foreach (DataRow dr in dtData.Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in dtData.Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            return rows;
        }
        /// <summary>
        /// Copies the rows into a new table first so the same column walk as the DataTable overload
        /// applies. CopyToDataTable throws when given no rows, hence the early return of an empty
        /// list.
        /// </summary>
        public static List<Dictionary<string, object>> ToJsonList(this List<DataRow> rows)
        {
            var returnValue = new List<Dictionary<string, object>>();
            if (rows.Count == 0) return returnValue;
            Dictionary<string, object> row = null;
            var dtData = rows.CopyToDataTable<DataRow>();
            foreach (DataRow dr in dtData.Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in dtData.Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                returnValue.Add(row);
            }
            return returnValue;
        }

        /// <summary>
        /// Orders the list by the named property, read by reflection from each element's runtime
        /// type with a case-sensitive name. Values are ordered with the default comparer, so they
        /// must be comparable with one another. ToList runs inside the try because OrderBy is
        /// deferred; otherwise a missing property or an incomparable value would throw only after
        /// the method returned. On such a failure the same list instance comes back unsorted. On
        /// success a new list is returned and the input list is left as it was.
        /// </summary>
        public static List<TSource> Sort<TSource>(this List<TSource> lista, string property, bool asc) where TSource : new()
        {
            try
            {
                if (asc)
                {
                    var retorno = lista.OrderBy(p => p.GetType().GetProperty(property).GetValue(p, null)).ToList();
                    return retorno;
                }
                else
                {
                    var retorno = lista.OrderByDescending(p => p.GetType().GetProperty(property).GetValue(p, null)).ToList();
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                return lista;
            }
        }
    }
}
