using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VallaNia.TennisTicker.Terminal;
using Xunit;

namespace VallaNia.TennisTicker.Tests
{
    /// <summary>
    /// XPApp.store is one per process and InitApp runs once: every test that touches it shares
    /// this fixture and runs in this collection, one at a time. The fixture starts the server
    /// stand-in on a free port and sets the app up as the Terminal does, with its main loop on a
    /// thread of its own and its screens printing to Output.
    /// </summary>
    public class AppFixture
    {
        private readonly StringWriter output = new StringWriter();

        public AppFixture()
        {
            Server = new LiveScoreServer.LiveScoreServer(Path.Combine(AppContext.BaseDirectory, "data.xml"));
            Port = FreePort();
            Server.Start(Port);
            Output = TextWriter.Synchronized(output);
            Screens = new Screens(Output);
            Loop = new MainLoop();
            Program.Setup(Server.BaseUrl, Screens, Loop);
            new Thread(Loop.Run) { IsBackground = true }.Start();
        }

        public LiveScoreServer.LiveScoreServer Server { get; private set; }
        public int Port { get; private set; }
        public TextWriter Output { get; private set; }
        public Screens Screens { get; private set; }
        public MainLoop Loop { get; private set; }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs the function on the main loop, as the platform would, and waits for its result.
        /// </summary>
        public T OnLoop<T>(Func<T> function)
        {
            var result = new TaskCompletionSource<T>();
            Loop.Post(_ =>
            {
                try { result.SetResult(function()); }
                catch (Exception e) { result.SetException(e); }
            }, null);
            return result.Task.GetAwaiter().GetResult();
        }

        public void Type(params string[] commands)
        {
            foreach (string command in commands)
                OnLoop(() => Screens.Command(command));
        }

        public void WaitFor(Func<bool> condition, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!OnLoop(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Waits until the shown screen is a TViewModel whose list is loaded, and other than old.
        /// </summary>
        public TList Shown<TViewModel, TList>(Func<TViewModel, TList> list, TList old = null, int seconds = 10)
            where TViewModel : class where TList : class
        {
            WaitFor(() => Screens.Current is TViewModel && list((TViewModel)(object)Screens.Current) != null
                && list((TViewModel)(object)Screens.Current) != old, seconds);
            return OnLoop(() => list((TViewModel)(object)Screens.Current));
        }

        public string Printed()
        {
            lock (Output)
                return output.ToString();
        }
    }

    [CollectionDefinition("XPApp")]
    public class XPAppCollection : ICollectionFixture<AppFixture>
    {
    }
}
