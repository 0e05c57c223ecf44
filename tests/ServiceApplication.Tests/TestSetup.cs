using Xunit;

// WinForms under Mono wants one thread at a time: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
