/*
 * Drives the XPApp screens through XPScreens on the fixture's loop, as typed commands, and checks
 * both the printed text and the state of the static XPApp.store. Step records how much has been
 * printed so far, runs an action on the loop and waits for the next screen header, and then
 * returns only the new text. Type, RunToTheFirstTie and every test are built on Step. The tests
 * share one AppFixture through the "XPApp" collection, so they share its server, its output and
 * the static store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VallaNia.TennisTicker.Core;
using VallaNia.TennisTicker.Core.NavItems;
using VallaNia.TennisTicker.Terminal;
using VallaNia.XPlatform;
using Xunit;

namespace VallaNia.TennisTicker.Tests
{
    /// <summary>
    /// The XPApp screens, driven as the Terminal's --xp mode drives them.
    /// </summary>
    [Collection("XPApp")]
    public class XPScreensTests
    {
        private readonly AppFixture app;
        private readonly XPScreens screens;

        public XPScreensTests(AppFixture app)
        {
            this.app = app;
            screens = new XPScreens(app.Output);
        }

        /// <summary>
        /// Runs the step on the loop and returns what it printed once the screen headed header is
        /// printed.
        /// </summary>
        private string Step(Action step, string header)
        {
            // The mark is taken before the step is scheduled. Only text printed after it is
            // searched and returned, so an earlier screen with the same header cannot end the
            // wait.
            int mark = app.Printed().Length;
            app.OnLoop(() => { step(); return true; });
            // A screen header is printed as "== " followed by the path and a newline. Matching the
            // newline keeps "/country/eventcat" from matching the longer
            // "/country/eventcat/league".
            app.WaitFor(() => app.Printed().IndexOf("== " + header + Environment.NewLine, mark) >= 0);
            return app.Printed().Substring(mark);
        }

        private string Type(string command, string header)
        {
            return Step(() => screens.Command(command), header);
        }

        private string[] Keys()
        {
            // The store is read on the loop, the same place where the screens change it.
            return app.OnLoop(() => XPApp.store.parameters.Select(p => p.Key).ToArray());
        }

        private string RunToTheFirstTie()
        {
            // The parameter list is forced to mark -1 before Run, so the walk starts at "/country"
            // whatever an earlier test left behind.
            XPApp.forceParameterListToMark(-1);
            Step(screens.Run, "/country");
            Type("1", "/country/eventcat: Germany");
            Type("1", "/country/eventcat/league: Club Leagues");
            return Type("1", "/country/eventcat/league/tie: First League Men");
        }

        [Fact]
        public void RunWalksTheRegisteredPathsAndBack()
        {
            Assert.Contains("  1. TCBW - RWL", RunToTheFirstTie());
            Assert.Equal(6, XPApp.store.serviceRepository.Count);
            string matches = Type("1", "/country/eventcat/league/tie/match: TCBW - RWL");
            Assert.Contains("[ledgreen ] L. Hartmann          6 7", matches);
            Assert.Contains("[ledoff   ] T. Mendes            4 6(4)", matches);

            // Each "b" drops the last parameter. After leaving the match screen, the keys end at
            // "tie".
            Type("b", "/country/eventcat/league/tie: First League Men");
            Assert.Equal(new[] { "country", "eventcat", "league", "tie" }, Keys());
            Type("b", "/country/eventcat/league: Club Leagues");
            // The output of going back and of choosing 2 is joined, so the tournament list can be
            // checked in one string.
            string tournaments = Type("b", "/country/eventcat: Germany") + Type("2", "/country/eventcat/tournament: Open Tournaments");
            Assert.Contains("  2. Riverside Ladies Cup", tournaments);

            XPNavItem first = app.OnLoop(() => XPApp.store.parameters[0].navItem);
            // Setting the navigation item to the first one cuts the parameters back to that item's
            // own key.
            app.OnLoop(() => { XPApp.SetNavigationItem(first); return true; });
            Assert.Equal(new[] { "country" }, Keys());
            Assert.Same(first, XPApp.store.currentNavItem);

            // back from the first item releases it as well, and an item built on no parameters
            // releases nothing
            app.OnLoop(() => { first.NavigateFromSelection(0, -1); return true; });
            Assert.Empty(Keys());
            // An item built on an empty parameter list must release without throwing.
            new CountryNavItem(new List<XPNaviParameter>()).ReleaseParameterAndRessources();
        }

        [Fact]
        public void AFailedReloadShowsTheCachedAnswerUntilLowMemoryFreesIt()
        {
            XPApp.forceParameterListToMark(-1);
            Step(screens.Run, "/country");
            Type("1", "/country/eventcat: Germany");
            // The server is stopped so the reload gets no answer. The finally block restarts it on
            // the same port so later tests in the collection can reach it.
            app.Server.Stop();
            try
            {
                string cached = Type("r", "/country/eventcat: Germany");
                Assert.Contains("(the service did not answer)", cached);
                Assert.Contains("  1. Club Leagues", cached);
                var service = XPApp.CurrentNavItem().controller.service;
                XPService.ResultCode? result = null;
                // The service is called directly to read the result code. After a timeout,
                // service.result still holds the earlier answer, which is why the screen keeps
                // showing it.
                app.OnLoop(() => { service.BeginAsyncServiceCall(XPApp.store.parameters, (s, code) => result = code); return true; });
                app.WaitFor(() => result != null);
                Assert.Equal(XPService.ResultCode.TimedOut, result);
                Assert.NotNull(service.result);

                // "m" frees that cached result. The next failed reload then shows the empty-list
                // message instead of the old leagues.
                app.OnLoop(() => screens.Command("m"));
                string freed = Type("r", "/country/eventcat: Germany");
                Assert.Contains("(currently no events in live score)", freed);
            }
            finally
            {
                app.Server.Start(app.Port);
            }
        }

        [Fact]
        public void TheMessageStringsComeById()
        {
            Assert.Equal("(one moment please)", XPApp.GetLocalzedStringForId((int)ItemFactory.MessageStringEnum.Loading));
            Assert.Equal("current score: 4 : 2", string.Format(XPApp.GetLocalzedStringForId((int)ItemFactory.MessageStringEnum.CurrentScore), 4, 2));
            // An id that has no string gives a placeholder naming that id.
            Assert.Equal("(No String For Id 99)", XPApp.GetLocalzedStringForId(99));

            RunToTheFirstTie();
            Type("b", "/country/eventcat/league: Club Leagues");
            Assert.Contains("(currently no ties in live score)", Type("2", "/country/eventcat/league/tie: Second League Men"));
        }

        [Fact]
        public void OnlyACompletedMatchWithAScorecardSignalsIt()
        {
            RunToTheFirstTie();
            Type("1", "/country/eventcat/league/tie/match: TCBW - RWL");
            Assert.IsType<MatchNavItem>(XPApp.CurrentNavItem());
            const string scorecard = "(open link: http://www.livedata.example/app/DemoFiles/Scards/ScoreCard7342.PDF)";
            int mark = app.Printed().Length;

            // With &&, "3" runs only if "1" returned true. Neither of these selections may print
            // the scorecard link.
            app.OnLoop(() => screens.Command("1") && screens.Command("3"));
            Assert.DoesNotContain(scorecard, app.Printed().Substring(mark));
            app.OnLoop(() => screens.Command("2"));
            Assert.Contains(scorecard, app.Printed().Substring(mark));
        }

        [Fact]
        public void TheConsistencyChecksThrowForAStubNeverFilledAndAViewNotRegistered()
        {
            var navItems = new XPNavItemRepository();
            // A stub registered by name alone fails the check until an item of that name is
            // registered.
            navItems.RegisterNavItemStub("CountryNavItem");
            Assert.Throws<Exception>(() => navItems.CheckConsistency());

            navItems.RegisterNavItem(new CountryNavItem());
            navItems.CheckConsistency();
            var views = new XPViewRepository();
            // The view check fails for every view that a registered nav item references but that
            // was never registered itself.
            var missing = Assert.Throws<Exception>(() => views.CheckConsistency(navItems));
            Assert.Contains("'XPCountryView' is referenced but not registered", missing.Message);
            views.RegisterView(new XPCountryView());
            views.CheckConsistency(navItems);
        }
    }
}
