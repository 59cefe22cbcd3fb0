/*
 * Tests the grid-to-CSV conversion program by writing small grid files, one per soil property and
 * layer, into a temporary folder and running its Main through ProgramRunner. Every grid shares a
 * header of three columns by two rows, so each run handles six cells.
 */
using System;
using System.IO;
using System.Linq;
using SLEEPFileConversion;
using Xunit;

namespace Tests
{
    public class SLEEPFileConversionTests
    {
        const string Header = "ncols 3\nnrows 2\nxllcorner 0\nyllcorner 0\ncellsize 10\nNODATA_value -9999\n";

        static void WriteGrid(string folder, string name, string values)
        {
            File.WriteAllText(Path.Combine(folder, name), Header + values);
        }

        static string Run(string folder, string answers)
        {
            // Main is answered N first and then the folder; each test passes the remaining
            // answers.
            return ProgramRunner.Run(typeof(WriteOutputFile).Assembly, "N\n" + folder + "\n" + answers);
        }

        [Fact]
        public void ConvertsGridFilesOfTwoLayers()
        {
            string folder = ProgramRunner.NewFolder();
            WriteGrid(folder, "orco1.txt", "1 2 3\n4 5 6\n");
            WriteGrid(folder, "clay1.txt", "10 10 10\n10 10 10\n");
            WriteGrid(folder, "silt1.txt", "40 40 40\n40 40 40\n");
            WriteGrid(folder, "sand1.txt", "49 48 47\n46 45 44\n");
            WriteGrid(folder, "stone1.txt", "0 0 0\n0 0 -5\n");
            // Layer 2 has no stone file, and its values sum to 50.
            WriteGrid(folder, "orco2.txt", "0 0 0\n0 0 0\n");
            WriteGrid(folder, "clay2.txt", "10 10 10\n10 10 10\n");
            WriteGrid(folder, "silt2.txt", "10 10 10\n10 10 10\n");
            WriteGrid(folder, "sand2.txt", "30 30 30\n30 30 30\n");

            // The answers give two layers, and 10 and 30 come back as Z1 and Z2, with 2 as
            // NLAYERS.
            Run(folder, "2\n10\n30\n");

            Assert.Equal((Header + "1 2 3\n4 5 6\n").Replace("\n", Environment.NewLine),
                File.ReadAllText(Path.Combine(folder, "soilmap.txt")));
            var csv = File.ReadAllLines(Path.Combine(folder, "user_soil.csv"));
            Assert.Equal(7, csv.Length);
            Assert.StartsWith("Soil ID,SNAME,NLAYERS,HYDGRP,\"Z1\",\"OC1\",\"Clay1\",\"Silt1\",\"Sand1\",\"Rock1\",\"Z2\",", csv[0]);
            Assert.EndsWith("\"Sand10\",\"Rock10\"", csv[0]);
            string unusedLayers = string.Concat(Enumerable.Repeat(",\"0\",\"0\",\"0\",\"0\",\"0\",\"0\"", 8));
            // Layer 2's clay, silt and sand of 10, 10 and 30 come out as 20, 20 and 60, scaled to
            // sum 100, while layer 1 sums such as 10 + 40 + 48 = 98 stay as read. The stone value
            // -5 of cell 6 appears as a Rock1 of 0, and layers 3 to 10 are all zeros.
            Assert.Equal("\"2\",\"\",\"2\",\"\",\"10\",\"2\",\"10\",\"40\",\"48\",\"0\",\"30\",\"0\",\"20\",\"20\",\"60\",\"0\"" + unusedLayers, csv[2]);
            Assert.Equal("\"6\",\"\",\"2\",\"\",\"10\",\"6\",\"10\",\"40\",\"44\",\"0\",\"30\",\"0\",\"20\",\"20\",\"60\",\"0\"" + unusedLayers, csv[6]);
        }

        [Fact]
        public void StopsOnMissingFilesAndValuesThatAreNotNumbers()
        {
            string folder = ProgramRunner.NewFolder();
            // With the folder still empty the file check fails; adding only clay1 gets the run as
            // far as reading numbers, where the 'x' stops it.
            var ex = Assert.Throws<Exception>(() => Run(folder, "1\n10\n"));
            Assert.Equal("Could not find correctly named input files.", ex.Message);

            WriteGrid(folder, "clay1.txt", "10 x 10\n10 10 10\n");
            ex = Assert.Throws<Exception>(() => Run(folder, "1\n10\n"));
            Assert.StartsWith("Problem reading value 'x' as a number in", ex.Message);
        }
    }
}
