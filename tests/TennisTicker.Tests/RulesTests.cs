/*
 * Tests XPApp's parameter stack and path parsing, a match's per-set display strings and the set
 * converter, and the cache's release of items on low memory. The parameter tests share XPApp's
 * static store, so they belong to the XPApp collection and each first clears the stack with
 * forceParameterListToMark(-1).
 */
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using VallaNia.TennisTicker.Core;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using Xunit;

namespace VallaNia.TennisTicker.Tests
{
    [Collection("XPApp")]
    public class ParameterStackTests
    {
        private static string[] Keys()
        {
            return XPApp.store.parameters.Select(p => p.Key).ToArray();
        }

        [Fact]
        public void PushingARepeatedKeyDropsItAndAllAfterIt()
        {
            XPApp.forceParameterListToMark(-1);
            foreach (var key in new[] { "country", "eventcat", "league" })
                XPApp.PushParameter(new XPNaviParameter(key));

            // Three entries, then eventcat a second time: the result holds one eventcat, not two.
            XPApp.PushParameter(new XPNaviParameter("eventcat"));

            Assert.Equal(new[] { "country", "eventcat" }, Keys());
        }

        [Fact]
        public void ForcingToAMarkKeepsTheEntriesUpToIt()
        {
            XPApp.forceParameterListToMark(-1);
            foreach (var key in new[] { "a", "b", "c" })
                XPApp.PushParameter(new XPNaviParameter(key));

            // A mark past the end changes nothing, and mark 0 keeps just the first entry, so the
            // mark is the index of the last entry kept.
            XPApp.forceParameterListToMark(5);
            Assert.Equal(new[] { "a", "b", "c" }, Keys());
            XPApp.forceParameterListToMark(0);
            Assert.Equal(new[] { "a" }, Keys());
        }

        [Fact]
        public void APathParsesIntoKeysAndValuesAndCompilesBack()
        {
            // Empty segments are skipped, a key without = gets an empty value, and for league=1=2
            // only the text between the first and second = becomes the value.
            var parameters = XPApp.store.ParseNavigationPath("/country//eventcat=7/league=1=2/");

            Assert.Equal(new[] { "country", "eventcat", "league" }, parameters.Select(p => p.Key));
            Assert.Equal(new[] { "", "7", "1" }, parameters.Select(p => p.Value));
            // Compiling writes only the keys, so the values 7 and 1 do not come back.
            Assert.Equal("/country/eventcat/league", XPNavItemPaths.CompileNavigationPathFromParameters(parameters));
            // An empty list compiles to the root "/".
            Assert.Equal("/", XPNavItemPaths.CompileNavigationPathFromParameters(parameters.Take(0).ToList()));
        }
    }

    public class MatchSetTests
    {
        private static string[] Set(Match match, int set, int player)
        {
            string setPoint, tbPoint;
            match.CalcSetDisplayString(set, player, out setPoint, out tbPoint);
            return new[] { setPoint, tbPoint };
        }

        [Fact]
        public void TheTiebreakShowsOnTheSideThatLostSixSeven()
        {
            // Set 1 ended 6-7 with tiebreak 5 and set 2 ended 7-6 with tiebreak 3; -1 marks the
            // third set as not played.
            var match = new Match { Set11 = 6, Set12 = 7, Set1TB = 5, Set21 = 7, Set22 = 6, Set2TB = 3, Set31 = -1, Set32 = -1, Set3TB = -1 };

            Assert.Equal(new[] { "6", "5" }, Set(match, 1, 1));
            Assert.Equal(new[] { "7", "" }, Set(match, 1, 2));
            Assert.Equal(new[] { "7", "" }, Set(match, 2, 1));
            Assert.Equal(new[] { "6", "3" }, Set(match, 2, 2));
        }

        [Fact]
        public void AMissingOrUnknownSetShowsNothing()
        {
            var match = new Match { Set31 = -1, Set32 = -1, Set3TB = -1 };

            Assert.Equal(new[] { "", "" }, Set(match, 3, 1));
            // Set 4 is beyond the three sets a match stores and gives the same empty pair.
            Assert.Equal(new[] { "", "" }, Set(match, 4, 1));
        }

        [Fact]
        public void TheSetConverterShowsGamesAndHidesAMissingSet()
        {
            var converter = new TennisSetValueConverter();

            Assert.Equal("6", converter.Convert(6, typeof(string), null, CultureInfo.InvariantCulture));
            // -1, the value of an unplayed set, converts to an empty string.
            Assert.Equal("", converter.Convert(-1, typeof(string), null, CultureInfo.InvariantCulture));
        }
    }

    public class CacheTests
    {
        [Fact]
        public void LowMemoryFreesMarkedAndEmptyItemsAndKeepsTheOthers()
        {
            var marked = new XPXDocumentDisposable { xDocument = new XDocument() };
            var kept = new XPXDocumentDisposable { xDocument = new XDocument() };
            var cache = new XPCache();
            // Three items: one marked for disposal, one with no document, and one to keep.
            cache.SetOrReplaceItem("marked", new XPCacheItem(marked) { IsMarkedForDispose = true });
            cache.SetOrReplaceItem("empty", new XPCacheItem(null));
            cache.SetOrReplaceItem("kept", new XPCacheItem(kept));

            cache.FreeItemsOnLowMemory();

            Assert.Equal(new[] { "kept" }, cache.Keys);
            // Freeing disposes the marked item's wrapper, whose xDocument is then null, while the
            // kept one still has its document.
            Assert.Null(marked.xDocument);
            Assert.NotNull(kept.xDocument);
        }
    }
}
