/*
 * Fits a linear regression of each chosen soil attribute on the chosen independent columns, once
 * per facet class, from a CSV file whose path is typed at the console. Main gets the columns
 * through GetColumns, turns cell text into numbers with GetValues, builds the design matrix for
 * LinearRegression and gathers one OutputRow per successful fit into an OutputModel that is
 * written beside the input. Afterwards it can show, for each attribute, a correlation matrix from
 * GetCorrelationMatrix built over all samples.
 */
namespace SoilAttributePrediction
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    class Program
    {
        /// <summary>
        /// Windows Forms dialogs, such as the ones opened with ShowDialog at the end, expect the
        /// calling thread to be in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //Get input file
            Console.WriteLine("Please enter the full path to your input CSV file:");
            string path = Console.ReadLine();
            while (!File.Exists(path))
            {
                Console.WriteLine("Error: please enter a valid file path.");
                path = Console.ReadLine();
            }

            //Row 0 holds the headings, the rows after it the samples
            var allRows = CsvHelper.Read(path);
            var headings = allRows[0];
            var samples = allRows.Skip(1).ToList();
            Console.WriteLine(string.Format("Headings: {0}", string.Join(", ", headings)));

            //Get columns
            var soilAttributes = GetColumns("Soil attribute column(s) to predict? (Enter headings separated by commas)", headings, false);
            var independentColumns = GetColumns("Independent column(s)? (Enter headings separated by commas)", headings, false);
            // Only the first heading given is used as the facet column, and an empty answer
            // becomes the empty string, which the next line turns into index -1.
            var facetColumn = GetColumns("Facet class column? (Leave empty for none)", headings, true).FirstOrDefault() ?? string.Empty;

            // Facet classes in the order they first appear; without a facet column all rows are one class.
            int facetIndex = facetColumn.Length == 0 ? -1 : headings.IndexOf(facetColumn);
            var facetClasses = facetIndex < 0
                ? new List<string> { string.Empty }
                : samples.Select(r => r[facetIndex]).Distinct().ToList();

            var rows = new List<OutputRow>();
            foreach (var soilAttribute in soilAttributes)
            {
                foreach (var facetClass in facetClasses)
                {
                    var classRows = samples.Where(r => facetIndex < 0 || r[facetIndex] == facetClass).ToList();
                    // A cell that is not a number in Y or X throws from GetValues outside the try
                    // below, so it stops the program instead of skipping the class.
                    var Y = GetValues(classRows, headings, soilAttribute);
                    // X is laid out as parameter by sample: row 0 is all ones for the intercept
                    // and row j + 1 holds independent column j, so two independent columns and
                    // four rows give a 3 by 4 matrix. Every weight in W is 1, which gives an
                    // ordinary unweighted fit.
                    var X = new double[independentColumns.Count + 1, classRows.Count];
                    var W = new double[classRows.Count];
                    for (int i = 0; i < classRows.Count; i++)
                    {
                        X[0, i] = 1;
                        W[i] = 1;
                    }
                    for (int j = 0; j < independentColumns.Count; j++)
                    {
                        var values = GetValues(classRows, headings, independentColumns[j]);
                        for (int i = 0; i < classRows.Count; i++)
                        {
                            X[j + 1, i] = values[i];
                        }
                    }

                    var regression = new LinearRegression();
                    // A failed fit, such as too few rows for the number of parameters or a
                    // singular matrix, is printed with its attribute and class and adds no output
                    // row; the loop goes on with the next class.
                    try
                    {
                        regression.Regress(Y, X, W);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(string.Format("{0} {1}: {2}", soilAttribute, facetClass, ex.Message));
                        continue;
                    }

                    var coefficients = new Dictionary<string, double>();
                    for (int j = 0; j < independentColumns.Count; j++)
                    {
                        coefficients[independentColumns[j]] = regression.Coefficients[j + 1];
                    }
                    rows.Add(new OutputRow()
                    {
                        SoilAttribute = soilAttribute,
                        FacetClass = facetClass,
                        Intercept = regression.Coefficients[0],
                        RSquare = regression.CorrelationCoefficient,
                        Coefficients = coefficients
                    });
                }
            }

            // The predicted attributes are left out of AllHeadings, so the remaining headings,
            // including the facet column and columns that were never regressed, become the
            // output's coefficient columns.
            var model = new OutputModel()
            {
                Rows = rows,
                AllHeadings = headings.Where(h => !soilAttributes.Contains(h)).ToList(),
                IncludeHeadings = true,
                FacetClassHeadingName = facetColumn
            };
            // For an input of soil.csv the result goes to soil_prediction.csv in the same folder,
            // replacing any file of that name.
            string outputPath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_prediction.csv");
            File.WriteAllText(outputPath, model.GetCSV());
            Console.WriteLine(string.Format("Output file written to {0}.", outputPath));

            Console.WriteLine("View correlation matrix? (Y/N)");
            var response = Console.ReadLine().Trim().ToLower();
            if (response.Equals("y") || response.Equals("yes"))
            {
                foreach (var soilAttribute in soilAttributes)
                {
                    // Index 0 is the soil attribute, then the independent columns in order.
                    var columns = new List<double[]> { GetValues(samples, headings, soilAttribute) };
                    columns.AddRange(independentColumns.Select(c => GetValues(samples, headings, c)));
                    // ShowDialog blocks until the window is closed, so the windows open one
                    // attribute at a time; the correlations use all samples, not one facet class.
                    new ViewCorrelation(GetCorrelationMatrix(columns), independentColumns, soilAttribute).ShowDialog();
                }
            }
        }

        /// <summary>
        /// Asks for headings separated by commas until each one names a column of the file.
        /// </summary>
        static List<string> GetColumns(string question, List<string> headings, bool allowNone)
        {
            Console.WriteLine(question);
            while (true)
            {
                // Empty pieces are dropped, so " pH, ,Clay " gives pH and Clay, and an answer of
                // only commas counts as none; after an error the question is not printed again and
                // the next line read is taken as the new answer.
                var columns = Console.ReadLine().Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToList();
                var unknown = columns.FirstOrDefault(c => !headings.Contains(c));
                if (unknown != null)
                {
                    Console.WriteLine(string.Format("Error: '{0}' is not a heading of the input file.", unknown));
                }
                else if (columns.Count == 0 && !allowNone)
                {
                    Console.WriteLine("Error: please enter at least one heading.");
                }
                else
                {
                    return columns;
                }
            }
        }

        /// <summary>
        /// The column must be a heading, which holds for names returned by GetColumns. TryParse
        /// without a culture uses the current culture's number format, and the first cell that
        /// fails throws with the cell text and column name.
        /// </summary>
        static double[] GetValues(List<List<string>> rows, List<string> headings, string column)
        {
            int index = headings.IndexOf(column);
            var results = new double[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                if (!double.TryParse(rows[i][index], out results[i]))
                {
                    throw new Exception(string.Format("Problem reading value '{0}' as a number in column {1}.", rows[i][index], column));
                }
            }
            return results;
        }

        /// <summary>
        /// Pearson correlation between every pair of columns.
        /// </summary>
        static double[,] GetCorrelationMatrix(List<double[]> columns)
        {
            // Each entry is the summed product of deviations divided by the root of the two summed
            // squares; for a = {1, 2, 3} and b = {2, 4, 6}, sumAB is 4, sumAA 2 and sumBB 8, so r
            // = 4 / sqrt(16) = 1. The columns must share one length, which holds because they come
            // from the same samples.
            var matrix = new double[columns.Count, columns.Count];
            for (int a = 0; a < columns.Count; a++)
            {
                for (int b = 0; b < columns.Count; b++)
                {
                    double meanA = columns[a].Average(), meanB = columns[b].Average();
                    double sumAB = 0, sumAA = 0, sumBB = 0;
                    for (int i = 0; i < columns[a].Length; i++)
                    {
                        sumAB += (columns[a][i] - meanA) * (columns[b][i] - meanB);
                        sumAA += (columns[a][i] - meanA) * (columns[a][i] - meanA);
                        sumBB += (columns[b][i] - meanB) * (columns[b][i] - meanB);
                    }
                    // A constant column has a sum of squares of 0, so its entries come out as NaN
                    // from 0 / 0 instead of throwing.
                    matrix[a, b] = sumAB / Math.Sqrt(sumAA * sumBB);
                }
            }
            return matrix;
        }
    }
}
