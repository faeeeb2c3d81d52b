using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace ZENTEVEL.Utilities
{
    /// <summary>
    /// This class converts lists to data tables, e.g. for table-valued parameters
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// This method returns a data table with a column for each public property of T and a row for each item
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> items)
        {
            DataTable table = new DataTable(typeof(T).Name);
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties)
            {
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (T item in items)
            {
                DataRow row = table.NewRow();
                foreach (PropertyInfo property in properties)
                {
                    row[property.Name] = property.GetValue(item, null) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
