/*
 * Treats two Filter objects as equal when their Title strings match exactly, and hashes on Title
 * so that equal items share a hash.
 */
using System.Collections.Generic;
using ZendeRia.Models.Classes.MockData;

namespace ZendeRia.Utilities
{
    internal class DistinctListComparer : IEqualityComparer<Filter>
    {
        public bool Equals(Filter x, Filter y)
        {
            return x.Title == y.Title;
        }

        public int GetHashCode(Filter obj)
        {
            return obj.Title.GetHashCode();
        }
    }
}
