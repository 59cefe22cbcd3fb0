using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Data;

namespace SoilAttributePrediction
{
    /// <summary>
    /// Builds quoted CSV fields and reads CSV files. Every written field is enclosed in double
    /// quotes and, unless noComma is set, followed by a comma.
    /// </summary>
    public static class CsvHelper
    {
        public static string WriteColumn(string value)
        {
            return WriteColumn(value, false);
        }

        /// <summary>
        /// Write a value to a spreadsheet column.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="noComma">Specifies whether or not to 
        ///  add a comma to the output value.</param>
        /// <returns>String output.</returns>
        public static string WriteColumn(string value, bool noComma)
        {
            string outputComma = ",";
            if (noComma)
            {
                outputComma = "";
            }
            if (!string.IsNullOrEmpty(value))
            {
                // Embedded quotes are doubled so they don't end the field early, e.g. a"b becomes
                // "a""b",. The &nbsp; entity becomes a plain space.
                value = value.Replace("\"", "\"\"");
                value = value.Replace("&nbsp;", " ");
            }
            // Null or empty input still yields an empty quoted field.
            return string.Format("\"{0}\"{1}", value, outputComma);
        }

        /// <summary>
        /// Extension method to write a column generically
        /// </summary>
        public static string CsvColumn(this object value)
        {
            if (value == null)
            {
                return WriteColumn(string.Empty,false);
            }
            else
            {
                return WriteColumn(value.ToString(),false);

            }
        }

        /// <summary>
        /// Extension method to write a column generically
        /// </summary>
        public static string CsvColumn(this object value, bool noComma)
        {
            // As in the single-argument overload, a null value gives an empty cell.
            return WriteColumn(value == null ? string.Empty : value.ToString(), noComma);
        }

        /// <summary>
        /// Writes properties of objects in an IQueryable extension method
        /// </summary>
        public static string CsvColumns<T>(this IQueryable<T> q)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var e in q)
            {
                Type t = e.GetType();
                // Properties come from each element's runtime type, so elements of different
                // derived types can produce rows with different columns.
                PropertyInfo[] props = t.GetProperties(BindingFlags.Instance |
                                                    BindingFlags.Public);
                foreach (PropertyInfo prop in props)
                {
                    object rawValue = prop.GetValue(e, null);

                    sb.Append(CsvHelper.WriteColumn(rawValue == null ? "" :
                                                 rawValue.ToString()));
                }
                // Strips the comma left after the row's last field, before the line break.
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 1, 1);
                sb.Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes properties of objects in a passed obj using reflection
        /// </summary>
        public static string CsvRow<T>(this T obj, bool ignoreIDColumn)
        {
            StringBuilder sb = new StringBuilder();

            Type t = obj.GetType();
            PropertyInfo[] props = t.GetProperties(BindingFlags.Instance |
                                                BindingFlags.Public);
            foreach (PropertyInfo prop in props)
            {
                // Only a property named exactly "ID" is skipped; the comparison is case-sensitive.
                if (!ignoreIDColumn || !prop.Name.Equals("ID"))
                {
                    object rawValue = prop.GetValue(obj, null);

                    sb.Append(WriteColumn(rawValue == null ? "" :
                                                    rawValue.ToString()));
                }
            }
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// Returns a list of headings (field names).
        /// </summary>
        /// <param name="type">The type that will be used to pull headings from object.</param>
        /// <returns>String output of headings.</returns>
        public static string CsvHeadings(this Type type, bool ignoreIDColumn)
        {
            StringBuilder sb = new StringBuilder();

            PropertyInfo[] props = type.GetProperties(BindingFlags.Instance |
                                                BindingFlags.Public);
            foreach (PropertyInfo prop in props)
            {
                // Uses the same filter as CsvRow so headings line up with row fields.
                if (!ignoreIDColumn || !prop.Name.Equals("ID"))
                {
                    sb.Append(WriteColumn(prop.Name));
                }
            }

            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// Read a CSV file into list of string lists
        /// - assumes a proper csv file format
        /// </summary>
        public static List<List<string>> Read(string fileName)
        {
            try
            {
                // TextFieldParser honours quoted fields, so commas and doubled quotes inside
                // quotes stay part of the value.
                using (Microsoft.VisualBasic.FileIO.TextFieldParser csvReader = new Microsoft.VisualBasic.FileIO.TextFieldParser(fileName))
                {
                    // use the default comma-delimited reader
                    csvReader.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    csvReader.SetDelimiters(new string[] { "," });
                    // One inner list per line, with no header handling; rows can differ in length.
                    List<List<string>> AllRows = new List<List<string>>();
                    // loop through all the fields in the file, and save each value

                    while (!csvReader.EndOfData)
                        AllRows.Add(csvReader.ReadFields().ToList());
                    csvReader.Close();
                    return AllRows;
                }
            }
            catch (Microsoft.VisualBasic.FileIO.MalformedLineException)
            {
                // Only malformed lines are rewrapped; other failures, such as a missing file,
                // raise their own exception.
                throw new Exception("Your file is not properly formatted as a CSV file.");
            }
        }
    }
}
