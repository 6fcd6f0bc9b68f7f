using Xunit;

// Several tests swap Console.Out and share the settings folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
