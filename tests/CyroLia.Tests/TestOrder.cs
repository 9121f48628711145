using Xunit;

// The tests share the process-wide web proxy and Windows Forms state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
