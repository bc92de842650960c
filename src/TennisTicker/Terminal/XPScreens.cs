/*
 * Drives the XPApp navigation for the terminal. Run registers one view per level, starts at the
 * country path and loads it. Command works on XPApp's current nav item, moving to a selected row
 * or back through NavigateFromSelection. Load runs the controller's asynchronous load under the
 * busy indicator, and Loaded prints when the load ends. Print heads the screen with the navigation
 * path compiled from the store's parameters and the master's title, then prints each controller
 * entry, or the level's empty message when there are none.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VallaNia.TennisTicker.Core;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.NavItems;
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Terminal
{
    /// <summary>
    /// The platform views of the XPApp screens (--xp): after each navigation they load the current
    /// nav item's controller and print its rows, and they run the typed commands.
    /// </summary>
    public class XPScreens
    {
        /// <summary>
        /// Every level that can be shown needs an entry here, since Print looks up the empty
        /// message by the nav item's ClassName.
        /// </summary>
        private static readonly Dictionary<string, ItemFactory.MessageStringEnum> emptyMessages = new Dictionary<string, ItemFactory.MessageStringEnum>
        {
            { "CountryNavItem", ItemFactory.MessageStringEnum.NoEvents },
            { "EventCategoryNavItem", ItemFactory.MessageStringEnum.NoEvents },
            { "LeagueNavItem", ItemFactory.MessageStringEnum.NoLeagues },
            { "TournamentNavItem", ItemFactory.MessageStringEnum.NoTournaments },
            { "TieNavItem", ItemFactory.MessageStringEnum.NoTies },
            { "MatchNavItem", ItemFactory.MessageStringEnum.NoMatches },
        };

        private readonly TextWriter output;

        public XPScreens(TextWriter output)
        {
            this.output = output;
        }

        public void Run()
        {
            XPApp.RegisterView(new XPCountryView());
            XPApp.RegisterView(new XPEventCategoryView());
            XPApp.RegisterView(new XPLeagueView());
            XPApp.RegisterView(new XPTournamentView());
            XPApp.RegisterView(new XPTieView());
            XPApp.RegisterView(new XPMatchView());
            XPApp.Run("/country", true);
            Load();
        }

        /// <summary>
        /// Runs one typed command; false when the program ends.
        /// </summary>
        public bool Command(string line)
        {
            XPNavItem item = XPApp.CurrentNavItem();
            line = line.Trim();
            switch (line)
            {
                case "q":
                    return false;
                case "b":
                    // On the first level, with no item before it, back ends the program.
                    if (item.PrevNavItem() == null)
                        return false;
                    // Back is a navigation with row -1; the screen is then printed from the
                    // controller's current entries, with no new load.
                    item.NavigateFromSelection(0, -1);
                    Print();
                    return true;
                case "r":
                    Load();
                    return true;
                case "m":
                    XPApp.FreeItemsOnLowMemory();
                    output.WriteLine("(low memory: cache freed)");
                    return true;
            }
            int row;
            // Numbers are 1-based against the controller's entry count, while
            // NavigateFromSelection gets the 0-based row, so "1" selects entry 0.
            if (!int.TryParse(line, out row) || row < 1 || row > item.controller.GetModelEntryCount())
            {
                output.WriteLine("(no such command here: '" + line + "')");
                return true;
            }
            item.NavigateFromSelection(0, row - 1);
            // Only a change of nav item starts a load; a selection that keeps the same item loads
            // and prints nothing.
            if (XPApp.CurrentNavItem() != item)
                Load();
            return true;
        }

        private void Load()
        {
            var matches = XPApp.CurrentNavItem() as MatchNavItem;
            // The match level gets its scorecard handler before loading; the handler opens the
            // model's scorecard URL through the store's link handler and ignores the match passed
            // in.
            if (matches != null)
                matches.signalScoreCard = m => XPApp.store.linkhandler.OpenUrl(((MatchList)matches.controller.GetModel()).GetScoreCardUrl());
            XPApp.StartBusy(null);
            // Loaded runs when the load finishes, with a flag that is false when no answer came.
            XPApp.AsyncLoadCurrentControllerData(Loaded);
        }

        private void Loaded(bool answered)
        {
            XPApp.DoneBusy();
            if (!answered)
                output.WriteLine("(the service did not answer)");
            Print();
        }

        private void Print()
        {
            XPNavItem item = XPApp.CurrentNavItem();
            IXPModel master = item.controller.GetModelMaster();
            output.WriteLine();
            output.WriteLine("== " + XPNavItemPaths.CompileNavigationPathFromParameters(XPApp.store.parameters)
                + (master == null ? "" : ": " + master.TitleValue));
            int count = item.controller.GetModelEntryCount();
            if (count == 0)
                output.WriteLine(XPApp.GetLocalzedStringForId((int)emptyMessages[item.ClassName()]));
            for (int i = 0; i < count; i++)
                Rows.Print(output, i + 1, item.controller.GetModelEntryAt(i), SetScores);
        }

        /// <summary>
        /// A player's games of each set, with the tiebreak in brackets.
        /// </summary>
        private static string SetScores(Match match, int player)
        {
            return string.Join(" ", Enumerable.Range(1, 3).Select(set =>
            {
                string games, tiebreak;
                match.CalcSetDisplayString(set, player, out games, out tiebreak);
                // A set lost 6-7 with a tiebreak of 5 prints as "6(5)"; empty sets are trimmed off
                // the end, so the sets "6(5)", "7" and "" give "6(5) 7".
                return tiebreak.Length > 0 ? games + "(" + tiebreak + ")" : games;
            })).Trim();
        }
    }
}
