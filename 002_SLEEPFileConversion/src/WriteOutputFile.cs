/*
 * Turns a directory of per-layer grid files into a map file and a CSV. In the map each cell is
 * replaced by its running number, and each CSV row holds ten layer groups of a depth and five
 * percentages scaled to 100. FilePath, NumLayers and Depths must be set before either write method
 * runs. Cell k in the map is CSV row k and index k-1 in each value list, because both walk the
 * grid row by row.
 */
namespace SLEEPFileConversion
{
    using SLEEPFileConversion.Constants;
    using SLEEPFileConversion.Helpers;
    using SLEEPFileConversion.Models;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class WriteOutputFile
    {
        public string FilePath { get; set; }
        public int NumLayers { get; set; }
        public List<int> Depths { get; set; }

        /// <summary>
        /// Copies the header of the first layer-1 file found, then writes that file's grid with
        /// each cell replaced by its running number, so CSV rows can be matched back to map
        /// positions.
        /// </summary>
        public void WriteSoilMapTxt()
        {   
            //Setup output file
            string soilMapOutputName = Path.Combine(FilePath, OutputFile.TxtFileName);
            // The old map is removed first, so a failure below leaves no stale map behind.
            if (File.Exists(soilMapOutputName))
            {
                File.Delete(soilMapOutputName);
            }

            //First attempt to read the first layer, depending on which files have been created.
            var filenumCount = 1;
            // Tries the five layer-1 prefixes in the order orco, clay, silt, sand, stone; the
            // first file that exists supplies the grid size and header.
            var filename = Path.Combine(FilePath, InputFile.GetOC(filenumCount));
            if (!File.Exists(filename))
            {
                //Then a clay file may have been created.
                filename = Path.Combine(FilePath, InputFile.GetClay(filenumCount));
            }
            if (!File.Exists(filename))
            {
                //Maybe a silt file is the only one created.
                filename = Path.Combine(FilePath, InputFile.GetSilt(filenumCount));
            }
            if (!File.Exists(filename))
            {
                //Maybe a sand file is the only one created.
                filename = Path.Combine(FilePath, InputFile.GetSand(filenumCount));
            }
             if (!File.Exists(filename))
            {
                //Maybe a rock file is the only one created.
                filename = Path.Combine(FilePath, InputFile.GetRock(filenumCount));
            }
            if (!File.Exists(filename))
            {
                throw new Exception("Could not find correctly named input files.");
            }

            //Write depth files
            var inputTextFile = File.ReadAllLines(filename);
            // The file needs at least six lines. Its first two lines must each have a second
            // space-separated token, which is read as the column count and the row count: "ncols
            // 3" gives 3.
            var ncolsRow = inputTextFile[0];
            var nrowsRow = inputTextFile[1];

            //Get ncols and nrows value (2nd item)
            string ncols = ncolsRow.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1].Trim();
            string nrows = nrowsRow.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1].Trim();
            int numCols, numRows;

            if (!int.TryParse(ncols, out numCols))
            {
                throw new Exception(string.Format("Could not read ncols value in row 1 of input file {0}.", filename));
            }

            if (!int.TryParse(nrows, out numRows))
            {
                throw new Exception(string.Format("Could not read nrows value in row 2 of input file {0}.", filename));
            }

            //Write Header
            var sBuilder = new StringBuilder();
            // These six lines are copied unchanged, matching the six lines ReadFile skips before
            // the values start.
            for (int i = 0; i < 6; i++)
            {
                sBuilder.AppendLine(inputTextFile[i]);
            }
            
            //Write all the rows
            for (int i = 1; i <= numRows; i++)
            {
                for (int j = 0; j < numCols; j++)
                {
                    // Cells are numbered row by row starting at 1: with 3 columns, row 2 column
                    // 1 gives 1*3 + 0 + 1 = 4. This numbering matches the order in which the CSV
                    // rows get their Soil ID.
                    sBuilder.Append((i - 1) * numCols + j + 1);
                    // A space goes between numbers but not after the last one, so a grid of 2 rows
                    // and 3 columns gives "1 2 3" and "4 5 6".
                    if(j<numCols-1)
                    {
                        sBuilder.Append(" ");
                    }
                }
                sBuilder.AppendLine();
            }

            using (StreamWriter writeFile = new StreamWriter(soilMapOutputName, false))
            {
                writeFile.Write(sBuilder.ToString());
            }
        }

        /// <summary>
        /// Writes a header row, then one row per cell: a Soil ID, the layer count and ten groups of
        /// depth and five percentages. Groups past NumLayers are all zeros.
        /// </summary>
        public void WriteCsv()
        {
            string outPutFile = Path.Combine(FilePath, OutputFile.CSVFileName);

            if (File.Exists(outPutFile))
            {
                File.Delete(outPutFile);
            }
            var sb = new StringBuilder(OutputFile.BeginningHeaders);

            // Header groups are written for ten layers whatever NumLayers is, and only the last
            // column, "Rock10", has no trailing comma.
            for(var i=1; i<11; i++)
            {
                sb.Append(CsvHelper.CsvColumn(OutputFile.DepthHeader + i));
                sb.Append(CsvHelper.CsvColumn(OutputFile.OCHeader + i));
                sb.Append(CsvHelper.CsvColumn(OutputFile.ClayHeader + i));
                sb.Append(CsvHelper.CsvColumn(OutputFile.SiltHeader + i));
                sb.Append(CsvHelper.CsvColumn(OutputFile.SandHeader + i));
                sb.Append(CsvHelper.CsvColumn(OutputFile.RockHeader + i, i == 10));
            }
            sb.AppendLine();

            //Generate the rows - each row corresponds to a number of layers
            var layers = ReadFiles();
            // The row count is the longest value list across all layers; if no input file exists
            // it is 0 and only the header is written.
            var numRows = GetLongestListCount(layers);

            for (var row = 0; row < numRows; row++)
            {
                // The Soil ID is row + 1, the number WriteSoilMapTxt put in that cell; the two
                // empty cells fill the SNAME and HYDGRP headings.
                sb.Append(CsvHelper.CsvColumn(row+1));
                sb.Append(CsvHelper.CsvColumn(string.Empty));
                sb.Append(CsvHelper.CsvColumn(NumLayers));
                sb.Append(CsvHelper.CsvColumn(string.Empty));

                for(var layer = 0; layer < 10; layer++)
                {
                    var depth = 0;
                    double oc = 0;
                    double clay = 0;
                    double silt = 0;
                    double sand = 0;
                    double rock = 0;

                    if (layer < layers.Count())
                    {
                        depth = layers[layer].Depth;
                        // An empty list, from a missing file, gives 0. A list that has values but
                        // fewer than numRows throws once row passes its end, so each present file
                        // must hold a value for every cell.
                        oc = layers[layer].OC.Any() ? layers[layer].OC[row] : 0;
                        clay = layers[layer].Clay.Any() ? layers[layer].Clay[row] : 0;
                        silt = layers[layer].Silt.Any() ? layers[layer].Silt[row] : 0;
                        sand = layers[layer].Sand.Any() ? layers[layer].Sand[row] : 0;
                        rock = layers[layer].Rock.Any() ? layers[layer].Rock[row] : 0;

                        // Negative values count as 0 before the total is taken.
                        if (oc < 0)
                        {
                            oc = 0;
                        }
                        if (clay < 0)
                        {
                            clay = 0;
                        }
                        if (silt < 0)
                        {
                            silt = 0;
                        }
                        if (sand < 0)
                        {
                            sand = 0;
                        }
                        if (rock < 0)
                        {
                            rock = 0;
                        }

                        double totalPercent = oc + clay + silt + sand + rock;

                        //100% is supposed to be the total percent for each set of values, but 
                        // if it is > 0% we'll proportionalize the values here.
                        if (totalPercent > 0)
                        {
                            // Scales the five values so they sum to 100: oc 10, clay 30, silt 40
                            // and sand and rock 0 make a total of 80 and become 12.5, 37.5, 50, 0
                            // and 0. A zero total leaves all five at 0.
                            oc = (oc * 100) / totalPercent;
                            clay = (clay * 100) / totalPercent;
                            silt = (silt * 100) / totalPercent;
                            sand = (sand * 100) / totalPercent;
                            rock = (rock * 100) / totalPercent;
                        }
                    }

                    // Values are written with ToString under the current culture, and only the
                    // rock column of the last group (layer 9) leaves out the comma before the line
                    // ends.
                    sb.Append(CsvHelper.CsvColumn(depth));
                    sb.Append(CsvHelper.CsvColumn(oc));
                    sb.Append(CsvHelper.CsvColumn(clay));
                    sb.Append(CsvHelper.CsvColumn(silt));
                    sb.Append(CsvHelper.CsvColumn(sand));
                    sb.Append(CsvHelper.CsvColumn(rock, layer == 9));
                }

                sb.AppendLine();
            }

            using (StreamWriter writeFile = new StreamWriter(outPutFile, false))
            {
                writeFile.Write(sb.ToString());
            }

        }

        /// <summary>
        /// Max throws on an empty list, so at least one layer is needed; a NumLayers of 1 or more
        /// gives one.
        /// </summary>
        private int GetLongestListCount(List<Layer> layers)
        {
            var results = new List<int>();
            foreach (var layer in layers)
            {
                results.Add(layer.GetLongestListCount());
            }

            return results.Max();
        }

        /// <summary>
        /// Builds one Layer for each number from 1 to NumLayers, taking its depth from Depths at
        /// index number - 1.
        /// </summary>
        private List<Layer> ReadFiles()
        {
            var results = new List<Layer>();
            for(int fileNum=1; fileNum <= NumLayers; fileNum++)
            {
                results.Add(new Layer()
                {
                    Depth = Depths[fileNum-1],
                    OC = ReadFile(InputFile.GetOC(fileNum)),
                    Clay = ReadFile(InputFile.GetClay(fileNum)),
                    Silt = ReadFile(InputFile.GetSilt(fileNum)),
                    Sand = ReadFile(InputFile.GetSand(fileNum)),
                    Rock = ReadFile(InputFile.GetRock(fileNum))
                });
            }

            return results;
        }

        /// <summary>
        /// Returns the numbers in the named file in reading order, left to right and then line by
        /// line, or an empty list if the file is absent.
        /// </summary>
        private List<double> ReadFile(string fileName)
        {
            List<double> results = new List<double>();
            string fileToReadPath = Path.Combine(FilePath, fileName);
            if (File.Exists(fileToReadPath))
            {    
                var inputTextFile = File.ReadAllLines(fileToReadPath);
                // A StartLineNumber of 7 gives index 6, so six header lines are skipped; blank
                // lines after them are ignored.
                for (int i = InputFile.StartLineNumber-1; i < inputTextFile.Length; i++)
                {
                    if (!string.IsNullOrWhiteSpace(inputTextFile[i]))
                    {
                        var line = inputTextFile[i];
                        // Splits on spaces only; each token must parse as a double under the
                        // current culture, or the read fails with that token and the file path.
                        var items = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var item in items)
                        {
                            double value;
                            if (!double.TryParse(item, out value))
                            {
                                throw new Exception(string.Format("Problem reading value '{0}' as a number in {1}.", item, fileToReadPath));
                            }
                            else
                            {
                                results.Add(value);
                            }
                        }
                        
                    } 

                }
            }

            return results;
        }
    }
}
