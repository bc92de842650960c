/*
 * Runs the app as a console program. Main checks for the base URL, builds the main loop and
 * screens, calls Setup, then posts one start onto the loop: the XPApp screens, restoring saved
 * state, or the MvvmCross app start. A background thread posts each console line to the loop as a
 * command, so commands and the app's own work run one at a time on the loop thread. A command
 * returning false, or the end of input, stops the loop and Main returns 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.TennisTicker.Core;
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Terminal
{
    /// <summary>
    /// The start: plays the app's phone platform as a console program.
    ///   TennisTicker.Terminal BASEURL [--resume | --xp]
    /// BASEURL is the live-score service's base URL; --xp shows the XPApp screens.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: TennisTicker.Terminal BASEURL [--resume | --xp]");
                return 1;
            }
            var loop = new MainLoop();
            var screens = new Screens(Console.Out);
            // Setup runs before any start is posted, so the start's Mvx lookups find the
            // registered dispatchers and app start.
            Setup(args[0], screens, loop);
            Func<string, bool> command = screens.Command;

            // --xp is checked first, so it wins when both flags are given.
            if (args.Contains("--xp"))
            {
                var xpScreens = new XPScreens(Console.Out);
                command = xpScreens.Command;
                loop.Post(_ => xpScreens.Run(), null);
            }
            else if (args.Contains("--resume"))
            {
                // A missing save file exits with 1 before the loop ever runs.
                if (!File.Exists(TombStoner.FileName))
                {
                    Console.Error.WriteLine("nothing saved in " + TombStoner.FileName);
                    return 1;
                }
                loop.Post(_ => XPApp.LoadFromTemp(), null);
            }
            else
                loop.Post(_ => Mvx.Resolve<IMvxAppStart>().Start(), null);

            Console.WriteLine(args.Contains("--xp")
                ? "commands: NUMBER a row, r reload, m low memory, b back, q quit"
                : "commands: NUMBER a row, r reload, o link, p polling, b back, z suspend, q quit");
            var input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    // A per-iteration copy, since line is declared outside the loop and a lambda
                    // capturing it could see a later line.
                    string typed = line;
                    loop.Post(_ => { if (!command(typed)) loop.Stop(); }, null);
                }
                // Posted behind any queued commands, so they still run before the loop stops.
                loop.Post(_ => loop.Stop(), null);
            });
            // A background thread does not keep the process alive while ReadLine blocks after Main
            // returns.
            input.IsBackground = true;
            input.Start();
            loop.Run();
            return 0;
        }

        /// <summary>
        /// What the platform did at its start: XPApp with the platform's classes, the dispatchers
        /// that MvvmCross hands its requests to, and the app.
        /// </summary>
        public static void Setup(string baseUrl, Screens screens, MainLoop loop)
        {
            XPApp.InitApp(new ItemFactory(), new XPXMLLoader(), new TombStoner(screens), new BusyIndicator(screens.Out),
                new Localizer(), new LinkHandler(screens.Out), baseUrl);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(loop);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            new App().Initialize();
        }
    }
}
