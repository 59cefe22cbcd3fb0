/*
 * Prompts for an input directory, a layer count and one depth per layer. It then hands them to
 * WriteOutputFile, which writes the soil map text file and then the CSV into that same directory.
 */
namespace SLEEPFileConversion
{
    using SLEEPFileConversion.Constants;
    using System;
    using System.Collections.Generic;
    using System.IO;


    class Program
    {
        static void Main(string[] args)
        {
            //Help + Requirements
            Console.WriteLine(string.Format("NOTE: Where X = the layer number from 1 to 10, files within your input directory need to be named {0}X.txt, {1}X.txt, {2}X.txt, {3}X.txt, {4}X.txt.", InputFile.OC, InputFile.Clay, InputFile.Silt, InputFile.Sand, InputFile.Rock));

            //Get file path
            string path = Directory.GetCurrentDirectory();

            Console.WriteLine("Use the current path as the input directory? (Y/N)");
            // Only "n" or "no" switches to a typed path, in any case once spaces are trimmed; any
            // other reply, an empty one included, keeps the current directory.
            var response = Console.ReadLine().Trim().ToLower();
            if (response.Equals("n") || response.Equals("no"))
            {
                //Get file path
                Console.WriteLine("Please enter the full path to the directory of your input files:");
                path = Console.ReadLine();
                // Re-prompts until the typed directory exists, so FilePath names an existing
                // folder.
                while (!Directory.Exists(path))
                {
                    Console.WriteLine("Error: please enter a valid file path.");
                    path = Console.ReadLine();
                }
            }
            else
            {
                Console.WriteLine(string.Format("Using input path: {0}", path));
            }

            //Get number of layers
            Console.WriteLine("Total number of layers? (Enter a number 1-10)");
            int numLayers;
            // The 1 to 10 range matches the ten fixed layer groups that WriteCsv writes on every
            // CSV row.
            while (!int.TryParse(Console.ReadLine(), out numLayers) || numLayers > 10 || numLayers < 1)
            {
                Console.WriteLine("Error: please enter a valid integer from 1 to 10.");
            }

            //Get number of depths
            List<int> depths = new List<int>();
            for (int i = 1; i <= numLayers; i++)      
            {
                Console.WriteLine(string.Format("Value of depth for layer {0}?", i));
                int val;
                // Any integer is accepted, zero or negative included, and is copied as-is into
                // that layer's Z column on every row.
                while (!int.TryParse(Console.ReadLine(), out val))
                {
                    Console.WriteLine("Error: please enter a valid integer.");

                }
                depths.Add(val);
            }
             

            // Depths holds exactly numLayers entries, which ReadFiles relies on when it indexes
            // Depths by layer.
            var writer = new WriteOutputFile()
            {
                Depths = depths,
                FilePath = path,
                NumLayers = numLayers
            };
            writer.WriteSoilMapTxt();
            writer.WriteCsv();

            Console.WriteLine(string.Format("Output files {0} and {1} written to {2}.", OutputFile.CSVFileName, OutputFile.TxtFileName, path));




        }
    }
}
