using Xunit;

// Program's state (zg, sqlca, CorpID, ...) is static, as in the program: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
