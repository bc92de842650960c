// Stand-in for the app maker's live-score web service: serves the data file on
// http://127.0.0.1:PORT/ until it is stopped.
//   dotnet run --project stubs/LiveScoreServer -- PORT [DATAFILE]
using System;
using System.IO;
using System.Threading;
using VallaNia.LiveScoreServer;

if (args.Length < 1 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("usage: LiveScoreServer PORT [DATAFILE]");
    return 1;
}
string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.xml");
var server = new LiveScoreServer(dataFile);
server.Start(port);
Console.WriteLine(server.BaseUrl);
Thread.Sleep(Timeout.Infinite);
return 0;
