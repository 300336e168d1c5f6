// Stand-in for the GenericList Web API server (see StandInServer.cs): its start command.
using System;
using System.Threading;

namespace GenericListServer
{
    public class Program
    {
        /// <summary>
        /// Serves the stand-in on the prefix given (e.g. http://127.0.0.1:8085/genericlist/) until stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: GenericListServer http://127.0.0.1:8085/genericlist/");
                return 1;
            }

            new StandInServer(args[0]).Start();
            Console.WriteLine("GenericList stand-in server listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
