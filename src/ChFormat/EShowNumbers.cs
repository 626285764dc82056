/*
 * Declares four display choices with values zero through three.
 */
using System.Windows.Forms;

namespace ChFormat
{
    /// <summary>
    /// The value 3 equals 1 OR 2, so bit tests for Numbers or SatPositions2 also match
    /// SatPositionsAndNumbers.
    /// </summary>
    public enum EShowNumbers { None = 0, Numbers = 1, SatPositions2 = 2, SatPositionsAndNumbers = 3 };
}
