/*
 * Turns regression results into CSV text: an optional heading row of SoilAtR, RSq, Intercept and
 * every name in AllHeadings, then one line per OutputRow in that same column order. Every cell
 * goes through CsvHelper, so each value is quoted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SoilAttributePrediction
{
    public class OutputModel
    {
        public List<OutputRow> Rows { get; set; }
        public List<string> AllHeadings { get; set; }
        public bool IncludeHeadings { get; set; }
        public string FacetClassHeadingName { get; set; }

        /// <summary>
        /// Rows and AllHeadings must be set before calling. The last heading column is written
        /// without a comma so each line ends cleanly; with an empty AllHeadings the Intercept cell
        /// keeps its trailing comma.
        /// </summary>
        public string GetCSV()
        {
            StringBuilder sb = new StringBuilder();
            if (IncludeHeadings)
            {
                sb.Append(CsvHelper.CsvColumn("SoilAtR"));
                sb.Append(CsvHelper.CsvColumn("RSq"));
                sb.Append(CsvHelper.CsvColumn("Intercept"));
                

                int count = 0;
                foreach (var heading in AllHeadings)
                {
                    count++;
                    bool noComma = false;
                    if (count >= AllHeadings.Count)
                    {
                        noComma = true;
                    }
                    sb.Append(CsvHelper.CsvColumn(heading, noComma));
                }
                sb.AppendLine();
            }
            foreach(OutputRow row in Rows)
            {
                sb.Append(CsvHelper.CsvColumn(row.SoilAttribute));
                // CsvColumn quotes the format string itself, and AppendFormat then fills it in, so
                // 0.123456789 is written as "0.12346",.
                sb.AppendFormat(CsvHelper.CsvColumn("{0:0.00000}"),row.RSquare);
                sb.AppendFormat(CsvHelper.CsvColumn("{0:0.00000}"), row.Intercept);
                int count = 0;
                foreach (var heading in AllHeadings)
                {
                    count++;
                    bool noComma = false;
                    if (count >= AllHeadings.Count)
                    {
                        noComma = true;
                    }
                    // A coefficient for the heading comes first; failing that, the facet heading
                    // takes the row's class, and any other heading is written as 0.
                    if (row.Coefficients.ContainsKey(heading))
                    {
                        sb.AppendFormat(CsvHelper.CsvColumn("{0:0.00000}", noComma), row.Coefficients[heading]);
                    }
                    else if (heading.Equals(FacetClassHeadingName))
                    {
                        sb.Append(CsvHelper.CsvColumn(row.FacetClass, noComma));
                    }
                    else
                    {
                        sb.Append(CsvHelper.CsvColumn("0", noComma));
                    }
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }

    public class OutputRow
    {
        public string SoilAttribute { get; set; }
        public string FacetClass { get; set; }
        public double Intercept { get; set; }
        public double RSquare { get; set; }
        /// <summary>
        /// Keyed by heading name; GetCSV expects it to be non-null.
        /// </summary>
        public Dictionary<string, double> Coefficients { get; set; }
    }
}
