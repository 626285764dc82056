/*
 * A generic class with only a parameterless constructor and no data.
 */
using System.Collections.Generic;



namespace EPG.Data
{
    class SortedList<T>
    {
        public SortedList() { }
    }
}
