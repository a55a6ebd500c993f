using Xunit;

// Every test shares the one simulated bench, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
