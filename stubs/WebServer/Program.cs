// Start of the stand-in for GaldeDex's web service (see WebServer.cs): serves on 127.0.0.1 until the process is stopped.
using System;
using System.IO;
using System.Threading;

namespace GaldeDex.Stubs
{
    static class Program
    {
        /// <summary>Arguments: port [offered version [setup file]].</summary>
        static void Main(string[] args)
        {
            using (var server = new WebServer(int.Parse(args[0])))
            {
                if (args.Length > 1) server.Version = args[1];
                if (args.Length > 2) server.Setup = File.ReadAllBytes(args[2]);
                Console.WriteLine("Serving " + server.Url);
                // Runs without a console too (in the background): only stopping the process ends it.
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
