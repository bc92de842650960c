using VallaNia.TennisTicker.Core;
using VallaNia.XPlatform;
using Xunit;

namespace VallaNia.TennisTicker.Tests
{
    /// <summary>
    /// XPApp.store is one per process and InitApp runs once: every test that touches it shares
    /// this fixture and runs in this collection, one at a time.
    /// </summary>
    public class AppFixture
    {
        public AppFixture()
        {
            XPApp.InitApp(new ItemFactory(), null, null, null, null, null, "http://127.0.0.1:9");
        }
    }

    [CollectionDefinition("XPApp")]
    public class XPAppCollection : ICollectionFixture<AppFixture>
    {
    }
}
