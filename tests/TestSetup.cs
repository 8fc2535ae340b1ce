using Xunit;

// The engine stand-in's objects, time and player loop are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
