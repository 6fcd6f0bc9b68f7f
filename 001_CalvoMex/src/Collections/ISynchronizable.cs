using System.Threading;

namespace CalvoMex.Collections
{
    /// <summary>
    /// A collection that raises its change notices on a SynchronizationContext.
    /// </summary>
    public interface ISynchronizable
    {
        SynchronizationContext SynchronizationContext { get; set; }

        bool UseSynchronizationContext { get; }
    }
}
