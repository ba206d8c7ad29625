// Stand-in for the account centre server, which can't be had here: a small HTTP server on 127.0.0.1
// that answers the client library's requests from data.json and its own state (see StandInServer.cs).
using System;
using System.IO;

namespace UCenterServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            var server = new StandInServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            server.Start(port);
            Console.WriteLine("UCenterServer stand-in listening on http://127.0.0.1:{0}/ (Ctrl+C stops it)", port);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
