/*
 * Runs the MvvmCross screens end to end through the test fixture: each helper goes one level
 * further down from the country list by typing row 1, then reads that level's list from the shown
 * view model of the expected type. Assertions check the rows, the headers and the text printed by
 * Screens and Rows, so expected strings follow those print formats. The tests share XPApp's static
 * state with the rules tests through the XPApp collection. Tests that reach the match screen type
 * b at the end, which also turns that screen's polling off.
 */
using System.IO;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.ViewModels;
using VallaNia.TennisTicker.Terminal;
using VallaNia.XPlatform;
using Xunit;

namespace VallaNia.TennisTicker.Tests
{
    /// <summary>
    /// The MvvmCross screens, driven as the Terminal drives them, on the server stand-in's data.
    /// </summary>
    [Collection("XPApp")]
    public class ScreensTests
    {
        private readonly AppFixture app;

        public ScreensTests(AppFixture app)
        {
            this.app = app;
        }

        private CountryList Start()
        {
            // The app start goes through MvvmCross's registered IMvxAppStart, run on the fixture's
            // loop.
            app.OnLoop(() => { Mvx.Resolve<IMvxAppStart>().Start(); return true; });
            return app.Shown((CountryViewModel vm) => vm.Countries);
        }

        private EventCategoryList GermanEvents()
        {
            Start();
            // Row 1 of the countries is Germany, as StartShowsTheCountries checks.
            app.Type("1");
            return app.Shown((EventCategoryViewModel vm) => vm.Events);
        }

        private LeagueList ClubLeagues()
        {
            GermanEvents();
            app.Type("1");
            return app.Shown((LeagueViewModel vm) => vm.Leagues);
        }

        private TieList FirstLeagueTies()
        {
            ClubLeagues();
            app.Type("1");
            return app.Shown((TieViewModel vm) => vm.Ties);
        }

        private MatchList TieMatches()
        {
            FirstLeagueTies();
            app.Type("1");
            return app.Shown((MatchViewModel vm) => vm.Matches);
        }

        private int Count(string text)
        {
            string printed = app.Printed();
            // Counts copies of text: removing all of them shortens the output by its length per
            // copy, so two copies of a 10-character text make a difference of 20, giving 2.
            return (printed.Length - printed.Replace(text, "").Length) / text.Length;
        }

        [Fact]
        public void StartShowsTheCountries()
        {
            Assert.Equal(new[] { "Germany", "Austria", "Switzerland" }, Start().Select(c => c.TitleValue));
        }

        [Fact]
        public void ACountryShowsItsEventCategoriesAndOpensItsWebLink()
        {
            var events = GermanEvents();

            Assert.Equal(new[] { "Club Leagues", "Open Tournaments" }, events.Select(e => e.TitleValue));
            Assert.Equal("http://img.example/header/ger.jpg", ((EventCategoryViewModel)app.Screens.Current).HeaderImageUrl);
            app.Type("o");
            // o runs OpenLinkCommand, and the opened link is expected as a printed line.
            Assert.Contains("(open link: http://www.tennis-ger.example/)", app.Printed());
        }

        [Fact]
        public void ALeagueCategoryShowsItsLeaguesAndATournamentCategoryItsTournaments()
        {
            var leagues = ClubLeagues();
            // b goes back to the event categories, and 2 opens the second one, Open Tournaments.
            app.Type("b", "2");
            var tournaments = app.Shown((TournamentViewModel vm) => vm.Tournaments);

            Assert.Equal(new[] { "First League Men", "Second League Men" }, leagues.Select(l => l.TitleValue));
            Assert.Equal(new[] { "Harbour Open", "Riverside Ladies Cup" }, tournaments.Select(t => t.TitleValue));
            Assert.Equal("14 - 20 July", tournaments[0].TextValue2);
            Assert.Equal("Harbour Tennis Park", tournaments[0].TextValue3);
        }

        [Fact]
        public void ALeagueShowsItsOwnTiesWithTheirPoints()
        {
            var ties = FirstLeagueTies();

            Assert.Equal(new[] { "TCBW - RWL", "PTC - TCBW" }, ties.Select(t => t.TitleValue));
            // The tie row's score line uses the CurrentScore text with 4 for home and 2 for guest.
            Assert.Contains("current score: 4 : 2", app.Printed());
        }

        [Fact]
        public void ATieShowsItsMatchesSplitByStateAndRefreshesWhilePolling()
        {
            var matches = TieMatches();

            Assert.Equal(new[] { "1", "2", "3", "4" }, matches.Select(m => m.IdValue));
            // The same matches are also sorted by state into the Live, Completed and Planned
            // lists.
            Assert.Equal(new[] { "1" }, matches.Live.Select(m => m.IdValue));
            Assert.Equal(new[] { "2", "3" }, matches.Completed.Select(m => m.IdValue));
            Assert.Equal(new[] { "4" }, matches.Planned.Select(m => m.IdValue));
            Assert.Equal(10, matches.LiveScoreRefresh);
            // A player line: the light padded to 9 inside the brackets, the name padded to 20,
            // then the set games 7 and 6.
            Assert.Contains("[ledgreen ] J. Okafor            7 6", app.Printed());

            var refreshed = app.Shown((MatchViewModel vm) => vm.Matches, matches, 15);
            // p toggles polling, and the match screen starts with it on, so EnablePooling is false
            // afterwards.
            app.Type("p");
            Assert.False(((MatchViewModel)app.Screens.Current).EnablePooling);
            // r runs LoadDataCommand while polling is off.
            app.Type("r");
            app.Shown((MatchViewModel vm) => vm.Matches, refreshed);
            app.Type("b");
        }

        [Fact]
        public void ATournamentShowsItsMatches()
        {
            GermanEvents();
            app.Type("2");
            app.Shown((TournamentViewModel vm) => vm.Tournaments);
            app.Type("1");
            var matches = app.Shown((MatchViewModel vm) => vm.Matches);

            Assert.Equal(new[] { "31", "32", "33" }, matches.Select(m => m.IdValue));
            // A tournament's three text lines become the match screen's header, joined by
            // newlines.
            Assert.Equal("Harbour Open\n14 - 20 July\nHarbour Tennis Park", ((MatchViewModel)app.Screens.Current).HeaderText);
            app.Type("b");
        }

        [Fact]
        public void OnlyACompletedMatchWithAScorecardOpensIt()
        {
            TieMatches();
            const string scorecard = "(open link: http://www.livedata.example/app/DemoFiles/Scards/ScoreCard7342.PDF)";
            // Counted first, because the fixture's output is shared and may already hold this
            // link.
            int before = Count(scorecard);

            // Row 3 and row 1 leave the count unchanged, and only row 2 prints the scorecard link
            // once.
            app.Type("3");
            app.Type("1");
            Assert.Equal(before, Count(scorecard));
            app.Type("2");
            Assert.Equal(before + 1, Count(scorecard));
            app.Type("b");
        }

        [Fact]
        public void TheCountryScreenOpensTheInfoScreen()
        {
            Start();
            app.Type("o");

            // On the country screen o opens the info screen instead of a web link.
            Assert.IsType<InfoViewModel>(app.Screens.Current);
            // Nothing follows the title line: the info screen prints no header and no rows.
            Assert.EndsWith("== Info" + System.Environment.NewLine, app.Printed());
        }

        [Fact]
        public void AnEmptyAnswerShowsItsPlaceholderRowAndEachLoadTheBusyIndicator()
        {
            Start();
            int loads = Count("(one moment please)");
            // The third country gets an empty event list, shown as one placeholder row.
            app.Type("3");
            var events = app.Shown((EventCategoryViewModel vm) => vm.Events);

            Assert.Equal(new[] { "currently no events in live score" }, events.Select(e => e.TitleValue));
            // Exactly one more loading line for the one load.
            Assert.Equal(loads + 1, Count("(one moment please)"));
        }

        [Fact]
        public void AnEmptyMatchFeedShowsTheNoMatchesRow()
        {
            TieMatches();
            // Back to the ties, then the second tie, whose match feed is empty.
            app.Type("b", "2");
            var matches = app.Shown((MatchViewModel vm) => vm.Matches);

            Assert.Equal(MatchList.MatchType.NoneAvailable, matches.Single().matchType);
            Assert.Equal("currently no matches in live score", matches.Single().TitleValue);
            app.Type("b");
        }

        [Fact]
        public void AnUnreachableServiceShowsTheErrorRow()
        {
            var ties = FirstLeagueTies();
            // With the service stopped the reload fails; finally starts the server again so that
            // later tests can still reach it.
            app.Server.Stop();
            try
            {
                app.Type("r");
                app.Shown((TieViewModel vm) => vm.Ties, ties);
            }
            finally
            {
                app.Server.Start(app.Port);
            }

            // the screen is printed on the loop after the action that changed its list
            string printed = app.OnLoop(() => app.Printed());
            // The output ends with the header image and a single error row in place of the ties.
            Assert.EndsWith("[image http://img.example/league/1001.png]" + System.Environment.NewLine
                + "  1. An error occurred: the live score could not be loaded." + System.Environment.NewLine, printed);
        }

        [Fact]
        public void SuspendSavesTheShownScreenAndResumeBringsItBackWithItsRows()
        {
            var ties = FirstLeagueTies();
            // Removes any earlier tombstone, so the resume reads the file this test writes.
            File.Delete(TombStoner.FileName);

            // z saves and returns false, as when the program ends; LoadFromTemp then shows the
            // saved screen again.
            Assert.False(app.OnLoop(() => app.Screens.Command("z")));
            app.OnLoop(() => { XPApp.LoadFromTemp(); return true; });
            var resumed = app.Shown((TieViewModel vm) => vm.Ties, ties);

            Assert.Equal("TCBW - RWL", resumed[0].TitleValue);
            Assert.Equal("RWL", resumed[0].clubGuest.clubShortName);
            Assert.Equal(4, resumed[0].pointHome);
            // Only the last path part of the tie's service URL is compared, so the part before it
            // is left out.
            Assert.Equal("livescoreservice.aspx?tieId=5001", resumed[0].urlMatchService.Substring(resumed[0].urlMatchService.LastIndexOf('/') + 1));
            Assert.Equal("First League Men", ((TieViewModel)app.Screens.Current).HeaderText);

            // a match screen suspended before its first load comes back with its header
            Assert.False(app.OnLoop(() => app.Screens.Command("1") && app.Screens.Command("z")));
            app.OnLoop(() => { XPApp.LoadFromTemp(); return true; });
            Assert.Equal("TCBW - RWL", ((MatchViewModel)app.Screens.Current).HeaderText);
            app.Type("b", "b");
        }
    }
}
