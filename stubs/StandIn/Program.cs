// Stand-in for the web: the video sites and the maker's service that the core reads from, none of
// which is reachable here. Not part of the product.
using System;
using System.Threading;

namespace StandIn
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: StandIn <port> <folder>");
                Environment.Exit(2);
            }

            var server = new StandInServer(args[1]);
            server.Start(int.Parse(args[0]));
            Console.WriteLine("Stand-in proxy on 127.0.0.1:{0}, serving {1}; certificate: {2}", server.Port, args[1], server.CertificateFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
