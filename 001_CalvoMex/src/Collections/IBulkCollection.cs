/*
 * Contract for adding or removing many items in one call.
 */
using System.Collections.Generic;

namespace CalvoMex.Collections
{
    public interface IBulkCollection<T>
    {
        void AddRange(IEnumerable<T> items);

        void RemoveRange(IEnumerable<T> items);
    }
}
