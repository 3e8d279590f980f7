using Xunit;

// The Unity stand-in holds one scene per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
