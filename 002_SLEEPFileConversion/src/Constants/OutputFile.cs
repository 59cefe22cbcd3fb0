/*
 * Names the two output files and the CSV headers; WriteCsv adds layer numbers 1 to 10 to each
 * header, as in "Z1", after the unquoted BeginningHeaders.
 */
namespace SLEEPFileConversion.Constants
{
    public static class OutputFile
    {
        public static string CSVFileName = "user_soil.csv";
        public static string TxtFileName ="soilmap.txt";
        public static string DepthHeader = "Z";
        public static string ClayHeader = "Clay";
        public static string OCHeader = "OC";
        public static string SandHeader = "Sand";
        public static string SiltHeader = "Silt";
        public static string RockHeader = "Rock";
        public static string BeginningHeaders = "Soil ID,SNAME,NLAYERS,HYDGRP,";
    }
}
