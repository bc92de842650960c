/*
 * Writes one numbered list row as text: the title, then any second and third text lines, then a
 * tie's score or a match's status line and one line per player. Each player line shows a light
 * from the live or completed image converter and the name padded to 20 characters. It then shows
 * the set text supplied by the caller and, for live matches only, the current game points.
 */
using System;
using System.Globalization;
using System.IO;
using VallaNia.TennisTicker.Core;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Terminal
{
    /// <summary>
    /// Prints list rows as the platform's list cells show them.
    /// </summary>
    public static class Rows
    {
        /// <summary>
        /// Both converters are shared by every call; the match type picks which one turns the
        /// winner into a light for each player.
        /// </summary>
        private static readonly TennisImageValueConverter liveLights = new LiveTennisImageValueConverter();
        private static readonly TennisImageValueConverter completedLights = new CompletedTennisImageValueConverter();

        /// <summary>
        /// sets gives a player's set scores of a match (1 or 2).
        /// </summary>
        public static void Print(TextWriter output, int number, IXPModel row, Func<Match, int, string> sets)
        {
            output.WriteLine("{0,3}. {1}", number, row.TitleValue);
            var twoLines = row as ITwoLineListItem;
            if (twoLines != null && !string.IsNullOrEmpty(twoLines.TextValue2))
                output.WriteLine("     " + twoLines.TextValue2);
            var threeLines = row as IThreeLineListItem;
            if (threeLines != null && !string.IsNullOrEmpty(threeLines.TextValue3))
                output.WriteLine("     " + threeLines.TextValue3);

            var tie = row as Tie;
            // A tie without an id, or with a negative point on either side, gets no score line.
            if (tie != null && !string.IsNullOrEmpty(tie.IdValue) && tie.pointHome >= 0 && tie.pointGuest >= 0)
                output.WriteLine("     " + string.Format(XPApp.GetLocalzedStringForId((int)ItemFactory.MessageStringEnum.CurrentScore), tie.pointHome, tie.pointGuest));

            var match = row as Match;
            // Only a match with a first player gets the status and player lines; any other match
            // prints just its title lines.
            if (match != null && match.Player1 != null)
            {
                output.WriteLine("     {0}, {1}, {2}", match.MatchStatus, match.Court, match.SchedTime);
                PrintPlayer(output, match, 1, match.Player1, match.GamePoint1, sets);
                PrintPlayer(output, match, 2, match.Player2, match.GamePoint2, sets);
            }
        }

        private static void PrintPlayer(TextWriter output, Match match, int player, string name, string gamePoint, Func<Match, int, string> sets)
        {
            var lights = match.matchType == MatchList.MatchType.Completed ? completedLights : liveLights;
            object light = lights.Convert(match.Winner, typeof(string), player, CultureInfo.CurrentCulture);
            string points = match.matchType == MatchList.MatchType.Live ? "  " + gamePoint : "";
            // The light is left-aligned in 9 characters inside the brackets and the name in 20, so
            // the set columns line up from row to row.
            output.WriteLine("     [{0,-9}] {1,-20} {2}{3}", light, name, sets(match, player), points);
        }
    }
}
