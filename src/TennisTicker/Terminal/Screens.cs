/*
 * Acts as MvvmCross's view dispatcher for the terminal: ShowViewModel loads the requested view
 * model, pushes it on a stack of shown screens and starts it, while Show pushes and prints without
 * starting. Everything is found by reflection. The first IList property gives the rows, the string
 * properties ViewTitle, HeaderText and HeaderImageUrl give the header, and commands are ICommand
 * properties looked up by name. Command maps typed letters to quit, suspend, back, reload, open
 * link and polling, and maps a row number to the navigate or scorecard command, with that row as
 * parameter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.TennisTicker.Core;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.ViewModels;
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Terminal
{
    /// <summary>
    /// The platform's views of the MvvmCross screens: shows each view model as text, prints it
    /// again when its list changes, and runs the typed commands on the shown one.
    /// </summary>
    public class Screens : IMvxViewDispatcher
    {
        /// <summary>
        /// The stack of screens; the last entry is the current one, and only its list changes get
        /// printed.
        /// </summary>
        private readonly List<MvxViewModel> shown = new List<MvxViewModel>();
        private readonly TennisSetValueConverter setGames = new TennisSetValueConverter();

        public Screens(TextWriter output)
        {
            Out = output;
        }

        public TextWriter Out { get; private set; }

        public MvxViewModel Current
        {
            get { return shown.Count == 0 ? null : shown[shown.Count - 1]; }
        }

        public void ShowViewModel(MvxViewModelRequest request)
        {
            MvxViewModel viewModel = MvxViewModelLoader.LoadViewModel(request);
            Show(viewModel);
            // Start runs after Show, so the view model is already current and its handler already
            // hooked when its load changes the list.
            viewModel.Start();
        }

        public void Show(MvxViewModel viewModel)
        {
            shown.Add(viewModel);
            PropertyInfo list = ListProperty(viewModel);
            // a phone's list view draws the rows on its next layout pass, once the code on the
            // main thread is done: the print is posted to the loop, which is the context here
            viewModel.PropertyChanged += (sender, e) =>
            {
                // Changes to other properties, or to a screen that is no longer on top, print
                // nothing.
                if (sender == Current && list != null && e.PropertyName == list.Name)
                    SynchronizationContext.Current.Post(_ => Print(viewModel), null);
            };
            Print(viewModel);
        }

        /// <summary>
        /// Runs one typed command; false when the program ends.
        /// </summary>
        public bool Command(string line)
        {
            MvxViewModel viewModel = Current;
            line = line.Trim();
            switch (line)
            {
                case "q":
                    return false;
                case "z":
                    XPApp.SaveToTemp();
                    return false;
                case "b":
                    // Back drops the current screen; with the last one gone the program ends,
                    // otherwise the screen below is printed again.
                    shown.Remove(viewModel);
                    // the platform turns polling off when the match view goes away
                    if (viewModel is IPooling)
                        ((IPooling)viewModel).EnablePooling = false;
                    if (Current == null)
                        return false;
                    Print(Current);
                    return true;
                case "r":
                    return Execute(viewModel, "LoadDataCommand", null, line);
                case "o":
                    return Execute(viewModel, "OpenLinkCommand", null, line);
                case "p":
                    var pooling = viewModel as IPooling;
                    if (pooling == null)
                        return Unknown(line);
                    pooling.EnablePooling = !pooling.EnablePooling;
                    Out.WriteLine(pooling.EnablePooling ? "(polling on)" : "(polling off)");
                    return true;
            }
            int row;
            IList rows = Rows(viewModel);
            // Row numbers are 1-based: on a list of 4 rows, "4" picks rows[3], while "5" and "0"
            // are reported as unknown.
            if (!int.TryParse(line, out row) || rows == null || row < 1 || row > rows.Count)
                return Unknown(line);
            // On the match screen a row opens its scorecard; on every other screen it navigates to
            // the next level.
            string command = viewModel is MatchViewModel ? "ScorecardCommand" : "NavigateForwardCommand";
            return Execute(viewModel, command, rows[row - 1], line);
        }

        private bool Execute(MvxViewModel viewModel, string command, object parameter, string line)
        {
            // A view model without a property of that name reports the line as unknown instead of
            // failing.
            PropertyInfo property = viewModel.GetType().GetProperty(command);
            if (property == null)
                return Unknown(line);
            ((ICommand)property.GetValue(viewModel)).Execute(parameter);
            return true;
        }

        private bool Unknown(string line)
        {
            Out.WriteLine("(no such command here: '" + line + "')");
            return true;
        }

        private static PropertyInfo ListProperty(MvxViewModel viewModel)
        {
            // The first property whose type implements IList, in the order reflection returns
            // them, is taken as the list; a view model with none prints only its header.
            return viewModel.GetType().GetProperties().FirstOrDefault(p => typeof(IList).IsAssignableFrom(p.PropertyType));
        }

        private static IList Rows(MvxViewModel viewModel)
        {
            PropertyInfo list = ListProperty(viewModel);
            return list == null ? null : (IList)list.GetValue(viewModel);
        }

        private static string Text(MvxViewModel viewModel, string name)
        {
            PropertyInfo property = viewModel.GetType().GetProperty(name);
            // A missing property gives null, which the header lines skip.
            return property == null ? null : (string)property.GetValue(viewModel);
        }

        private void Print(MvxViewModel viewModel)
        {
            Out.WriteLine();
            Out.WriteLine("== " + Text(viewModel, "ViewTitle"));
            string header = Text(viewModel, "HeaderText");
            if (!string.IsNullOrEmpty(header))
                Out.WriteLine(header);
            string image = Text(viewModel, "HeaderImageUrl");
            if (!string.IsNullOrEmpty(image))
                Out.WriteLine("[image " + image + "]");
            IList rows = Rows(viewModel);
            if (rows == null)
                return;
            for (int i = 0; i < rows.Count; i++)
                Terminal.Rows.Print(Out, i + 1, (IXPModel)rows[i], SetGames);
        }

        /// <summary>
        /// A player's games of each set, through the set converter as a binding would call it.
        /// </summary>
        private string SetGames(Match match, int player)
        {
            int[] games = player == 1
                ? new[] { match.Set11, match.Set21, match.Set31 }
                : new[] { match.Set12, match.Set22, match.Set32 };
            // Each of the three set values goes through the converter, and Trim drops the spaces
            // that empty sets leave at the end: games 6, 7 and -1 give "6 7 " and then "6 7".
            return string.Join(" ", games.Select(g => setGames.Convert(g, typeof(string), null, CultureInfo.CurrentCulture))).Trim();
        }
    }
}
