/*
 * Holds a list of pixels, initialised empty so it is not null after construction.
 */
using BrimeNex.Enumerations;
using System.Collections.Generic;

namespace BrimeNex.Models.PrintOrderModels
{
    public class GantryTestData
    {
        public List<Pixel> Pixels { get; set; } = new List<Pixel>();
    }
}
