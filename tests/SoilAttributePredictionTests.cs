/*
 * Tests the soil attribute prediction program end to end and in parts: the LinearRegression fit
 * and its statistics, the OutputModel CSV text, the ViewCorrelation window's grid, and CsvHelper
 * reading and writing. The end-to-end test drives Main through ProgramRunner with typed answers
 * and compares the prediction file line by line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SoilAttributePrediction;
using Xunit;

namespace Tests
{
    public class SoilAttributePredictionTests
    {
        [Fact]
        public void StartFitsEachAttributeAndFacetClassAndWritesThePrediction()
        {
            string folder = ProgramRunner.NewFolder();
            string input = Path.Combine(folder, "soil.csv");
            // A: pH = 1 + 2 Elev + 3 Slope, Clay = 10 + Elev + 2 Slope; B: pH = 4 + 0.5 Elev - Slope, Clay = 3 + Elev + 0.5 Slope.
            File.WriteAllText(input, "Site,Elev,Slope,Facet,pH,Clay\n" +
                "s1,1,2,A,9,15\ns2,2,1,A,8,14\ns3,3,3,A,16,19\ns4,4,2,A,15,18\n" +
                "s5,1,1,B,3.5,4.5\ns6,2,3,B,2,6.5\ns7,3,2,B,3.5,7\ns8,4,4,B,2,9\n");

            // The answers give two attributes with a space that GetColumns trims, an independent
            // list with an unknown heading that is rejected and asked again, the facet column, and
            // N to skip the correlation windows.
            string output = ProgramRunner.Run(typeof(LinearRegression).Assembly,
                input + "\npH, Clay\nElev,Bogus\nElev,Slope\nFacet\nN\n");

            Assert.Contains("Error: 'Bogus' is not a heading of the input file.", output);
            // The data fit the formulas above exactly, so each fit has an R squared of 1. Rows
            // come attribute by attribute with classes A then B, and Site, which is neither
            // independent nor facet, gets 0.
            Assert.Equal(new[]
            {
                "\"SoilAtR\",\"RSq\",\"Intercept\",\"Site\",\"Elev\",\"Slope\",\"Facet\"",
                "\"pH\",\"1.00000\",\"1.00000\",\"0\",\"2.00000\",\"3.00000\",\"A\"",
                "\"pH\",\"1.00000\",\"4.00000\",\"0\",\"0.50000\",\"-1.00000\",\"B\"",
                "\"Clay\",\"1.00000\",\"10.00000\",\"0\",\"1.00000\",\"2.00000\",\"A\"",
                "\"Clay\",\"1.00000\",\"3.00000\",\"0\",\"1.00000\",\"0.50000\",\"B\"",
            }, File.ReadAllLines(Path.Combine(folder, "soil_prediction.csv")));
        }

        [Fact]
        public void RegressGivesTheLeastSquaresFitAndRefusesBadData()
        {
            var regression = new LinearRegression();
            // Each row of X is one parameter over the five samples, ones for the intercept and
            // then x = 0 to 4; with y = 1, 3, 2, 5, 4 the fit is y = 1.4 + 0.8x.
            var X = new double[,] { { 1, 1, 1, 1, 1 }, { 0, 1, 2, 3, 4 } };
            regression.Regress(new double[] { 1, 3, 2, 5, 4 }, X, new double[] { 1, 1, 1, 1, 1 });

            Assert.Equal(1.4, regression.Coefficients[0], 10);
            Assert.Equal(0.8, regression.Coefficients[1], 10);
            // The residuals -0.4, 0.8, -1, 1.2 and -0.6 have squares summing to 3.6, so the
            // variance is 3.6 / 3 = 1.2; the slope error is sqrt(1.2 / 10) and the intercept error
            // is sqrt(1.2 × 0.6).
            Assert.Equal(Math.Sqrt(0.72), regression.CoefficientsStandardError[0], 10);
            Assert.Equal(Math.Sqrt(0.12), regression.CoefficientsStandardError[1], 10);
            // CorrelationCoefficient holds r squared, since r is 0.8 here; F is 0.64 / 0.36 times
            // the 3 residual degrees of freedom.
            Assert.Equal(0.64, regression.CorrelationCoefficient, 10);
            Assert.Equal(0.64 / 0.36 * 3, regression.FisherF, 10);

            // Two samples for two parameters count as too few, and a second row of zeros makes the
            // matrix singular.
            var ex = Assert.Throws<Exception>(() => regression.Regress(new double[] { 1, 2 }, new double[,] { { 1, 1 }, { 0, 1 } }, new double[] { 1, 1 }));
            Assert.Equal("There is not enough data to attempt regression.", ex.Message);
            ex = Assert.Throws<Exception>(() => regression.Regress(new double[] { 1, 2, 3 }, new double[,] { { 1, 1, 1 }, { 0, 0, 0 } }, new double[] { 1, 1, 1 }));
            Assert.StartsWith("Please check your data. We are unable to perform regression due to a singular matrix.", ex.Message);
        }

        [Fact]
        public void RunTestGivesTheRunsStatistic()
        {
            // The signs + - + - + + - + form 7 runs from 5 positive and 3 negative values; an
            // expected count of 2·5·3/8 + 1 = 4.75 and a standard deviation of sqrt(660/448) ≈
            // 1.214 give (7 - 4.75) / 1.214 ≈ 1.8537.
            Assert.Equal(1.8537, new LinearRegression().RunTest(new double[] { 1, -1, 2, -2, 1, 3, -1, 1 }), 4);
        }

        [Fact]
        public void GetCSVWritesHeadingsCoefficientsFacetClassAndZeros()
        {
            var model = new OutputModel()
            {
                Rows = new List<OutputRow>
                {
                    new OutputRow() { SoilAttribute = "pH", FacetClass = "A", Intercept = 2, RSquare = 0.8, Coefficients = new Dictionary<string, double> { { "Elev", 1.5 } } }
                },
                AllHeadings = new List<string> { "Site", "Elev", "Facet" },
                IncludeHeadings = true,
                FacetClassHeadingName = "Facet"
            };

            // Numbers are written with five decimals, the heading with no coefficient, Site, gets
            // 0, and the facet heading gets the row's class.
            Assert.Equal("\"SoilAtR\",\"RSq\",\"Intercept\",\"Site\",\"Elev\",\"Facet\"" + Environment.NewLine +
                "\"pH\",\"0.80000\",\"2.00000\",\"0\",\"1.50000\",\"A\"" + Environment.NewLine, model.GetCSV());
        }

        [Fact]
        public void ViewCorrelationShowsEachColumnsAbsoluteCorrelationAndTheExplanation()
        {
            var matrix = new double[,] { { 1, -0.9, 0.2 }, { -0.9, 1, 0 }, { 0.2, 0, 1 } };
            using (var view = new ViewCorrelation(matrix, new List<string> { "Elev", "Slope" }, "pH"))
            {
                var grid = (DataGridView)view.Controls["dataGridView"];
                Assert.Equal("pH", grid.Columns[1].HeaderText);
                // Each independent column is paired with the matrix entry that links it to pH, and
                // -0.9 is shown as its absolute value 0.9.
                Assert.Equal(new object[] { "Elev", 0.9, "Slope", 0.2 },
                    grid.Rows.Cast<DataGridViewRow>().SelectMany(r => new[] { r.Cells[0].Value, r.Cells[1].Value }));
                Assert.Contains("absolute correlation r", view.Controls["richTextBox1"].Text);
            }
        }

        class Sample
        {
            public int ID { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void CsvHelperReadsQuotedFieldsAndWritesPropertiesWithoutTheID()
        {
            string file = Path.Combine(ProgramRunner.NewFolder(), "in.csv");
            // The second field holds a comma inside quotes and the third a doubled quote, which
            // Read returns as a single quote.
            File.WriteAllText(file, "a,\"b, c\",\"say \"\"hi\"\"\"\n1,2,3\n");
            var rows = CsvHelper.Read(file);
            Assert.Equal(new[] { "a", "b, c", "say \"hi\"" }, rows[0]);
            Assert.Equal(new[] { "1", "2", "3" }, rows[1]);

            // A closing quote followed by more text in the same field is rejected.
            File.WriteAllText(file, "a,\"b\"c\n");
            Assert.Equal("Your file is not properly formatted as a CSV file.", Assert.Throws<Exception>(() => CsvHelper.Read(file)).Message);

            var sample = new Sample() { ID = 7, Name = "x\"y" };
            // Passing true leaves out the ID property, while CsvColumns writes the rows with ID
            // and no heading line.
            Assert.Equal("\"Name\"", typeof(Sample).CsvHeadings(true));
            Assert.Equal("\"ID\",\"Name\"", typeof(Sample).CsvHeadings(false));
            Assert.Equal("\"x\"\"y\"", sample.CsvRow(true));
            Assert.Equal("\"7\",\"x\"\"y\"", sample.CsvRow(false));
            Assert.Equal("\"7\",\"x\"\"y\"" + Environment.NewLine, new[] { sample }.AsQueryable().CsvColumns());
        }
    }
}
