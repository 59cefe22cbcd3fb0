/*
 * Holds one layer's depth and the values read from its five input files, one entry per grid cell
 * in reading order; an absent file leaves its list empty.
 */
namespace SLEEPFileConversion.Models
{
    using System.Collections.Generic;
    using System.Linq;

    public class Layer
    {
        public int Depth { get; set; }
        public List<double> OC { get; set; }
        public List<double> Clay { get; set; }
        public List<double> Silt { get; set; }
        public List<double> Sand { get; set; }
        public List<double> Rock { get; set; }

        /// <summary>
        /// Returns the largest of the five counts; every list must be non-null.
        /// </summary>
        public int GetLongestListCount()
        {
            var results = new List<int>();
            results.Add(OC.Count());
            results.Add(Clay.Count());
            results.Add(Silt.Count());
            results.Add(Sand.Count());
            results.Add(Rock.Count());

            return results.Max();
        }
    }
}
