/*
 * Builds input file names by joining a layer prefix, the layer number and ".txt", so GetClay(3)
 * gives "clay3.txt"; the same prefixes appear in the program's startup note.
 */
namespace SLEEPFileConversion.Constants
{
    public static class InputFile
    {
        public static string OC = "orco";
        public static string Clay = "clay";
        public static string Silt = "silt";
        public static string Rock = "stone";
        public static string Sand = "sand";
        /// <summary>
        /// One-based line where grid values begin; ReadFile starts at index 6 and so skips six
        /// header lines.
        /// </summary>
        public const int StartLineNumber = 7;

        private static string Get(string layerName, int layerNum)
        {
            return string.Format("{0}{1}.txt", layerName, layerNum);
        }

        public static string GetClay(int layerNum)
        {
            return Get(Clay, layerNum);
        }

        public static string GetOC(int layerNum)
        {
            return Get(OC, layerNum);
        }

        public static string GetSand(int layerNum)
        {
            return Get(Sand, layerNum);
        }

        public static string GetSilt(int layerNum)
        {
            return Get(Silt, layerNum);
        }

        public static string GetRock(int layerNum)
        {
            return Get(Rock, layerNum);
        }
    }
}
