using Xunit;

// The library's services are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
