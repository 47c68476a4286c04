// The engine stand-in is one static world: the tests that run it go one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
