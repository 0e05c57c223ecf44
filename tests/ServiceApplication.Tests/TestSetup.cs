using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// WinForms under Mono wants one thread at a time: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
// xunit's own order changes from build to build; the tests share one process (the database, the
// logger's host window), so they run in one order on every machine: by name.
[assembly: TestCollectionOrderer("ServiceApplication.Tests.ByName", "ServiceApplication.Tests")]
[assembly: TestCaseOrderer("ServiceApplication.Tests.ByName", "ServiceApplication.Tests")]

namespace ServiceApplication.Tests
{
    public sealed class ByName : ITestCollectionOrderer, ITestCaseOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        {
            return collections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
        }

        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> cases) where TTestCase : ITestCase
        {
            return cases.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
        }
    }
}
