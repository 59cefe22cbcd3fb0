namespace SLEEPFileConversion.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;



    /// <summary>
    /// Builds quoted CSV cells; every cell is wrapped in double quotes and, unless told otherwise,
    /// followed by a comma.
    /// </summary>
    public static class CsvHelper
    {


        /// <summary>
        /// Writes a single CSV valid column in the form:
        /// "<value>",
        /// </summary>
        /// <param name="value">The object to convert into a CSV cell.</param>
        /// <returns>The string representation of the CSV cell.</returns>
        public static string WriteColumn(string value)
        {
            return WriteColumn(value, false);
        }

        /// <summary>
        /// Writes a single CSV valid column in the form:
        /// "<value>",
        /// </summary>
        /// <param name="value">The object to convert into a CSV cell.</param>
        /// <param name="noComma">If true, a comma is not placed after the final double quote.</param>
        /// <returns>The string representation of the CSV cell.</returns>
        public static string WriteColumn(string value, bool noComma)
        {
            string comma = ",";
            if (noComma)
                comma = "";

            // Embedded quotes are doubled so the cell stays one field; null or empty input yields
            // an empty quoted cell.
            if (!string.IsNullOrEmpty(value))
                value = value.Replace("\"", "\"\"").Replace("&nbsp;", " ");

            return string.Format("\"{0}\"{1}", value, comma);

        }

        /// <summary>
        /// Extension method that turns an object into a string handling nulls,
        /// and calling WriteColumn.
        /// </summary>
        /// <param name="value">The object to convert into a CSV cell.</param>
        /// <returns>The string representation of the CSV cell.</returns>
        public static string CsvColumn(this object value)
        {
            if (value == null)
                return WriteColumn(string.Empty, false);

            return WriteColumn(value.ToString(), false);
        }

        /// <summary>
        /// Extension method that turns an object into a string
        /// and calls WriteColumn.
        /// </summary>
        /// <param name="value">The object to convert into a CSV cell.</param>
        /// <param name="noComma">If true, a comma is not placed after the final double quote.</param>         
        /// <returns>The string representation of the CSV cell.</returns>
        public static string CsvColumn(this object value, bool noComma)
        {
            return WriteColumn(value == null ? string.Empty : value.ToString(), noComma);
        }

        /// <summary>
        /// Turns an IQueryable to CSV by writing each public property of every item
        /// as a column, one line per item.
        /// </summary>
        /// <typeparam name="T">The Type that is in the IQueryable.</typeparam>
        /// <param name="q">The IQueryable.</param>
        /// <returns>A CSV string of the list.</returns>
        public static string CsvColumns<T>(this IQueryable<T> q)
        {
            StringBuilder sb = new StringBuilder();
            // Each item ends up as one line; the trailing comma of the last cell is dropped before
            // the newline.
            foreach (T obj in q)
            {
                Type type = obj.GetType();
                PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo pi in props)
                {
                    var o = pi.GetValue(obj, null);
                    sb.Append(WriteColumn((o == null) ? "" : o.ToString()));
                }
                // This checks the whole builder, not just the current line, so an item with no
                // properties after earlier lines would trim the previous newline's last character.
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 1, 1);
                sb.Append(Environment.NewLine);

            }
            return sb.ToString();
        }


        /// <summary>
        /// Extension method that converts an object into a CSV comma-separated row.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The object of type T.</param>
        /// <param name="ignoreIDColumn">Whether to exclude the property ID from generating a column value.</param>
        /// <returns>A string representation of the object.</returns>
        public static string CsvRow<T>(this T obj, bool ignoreIDColumn)
        {
            StringBuilder sb = new StringBuilder();

            // Uses the runtime type, so properties of a derived type are included even when T is a
            // base type.
            Type type = obj.GetType();
            PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo pi in props)
            {

                // Only a property named exactly "ID" (case-sensitive) is skipped, and only when
                // ignoreIDColumn is true.
                if (!ignoreIDColumn || !pi.Name.Equals("ID"))
                {
                    var o = pi.GetValue(obj, null);
                    sb.Append(WriteColumn((o == null) ? "" : o.ToString()));
                }
            }

            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();      
        }


        /// <summary>
        /// Extension method that returns a CSV comma-separated row of
        /// all the property names of the type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ignoreIDColumn">Whether to exclude the property ID.</param>
        /// <returns>A CSV comma-separated string of all the public instance property names.</returns>
        public static string CsvHeadings(this Type type, bool ignoreIDColumn)
        {
            StringBuilder sb = new StringBuilder();

            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo property in properties)
            {

                if (!ignoreIDColumn || !property.Name.Equals("ID"))
                {
                    sb.Append(WriteColumn(property.Name));

                }
            }

            // Removes the comma left after the final heading; an empty builder is left as it is.
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);
            return sb.ToString();

        }
       
    }
}
