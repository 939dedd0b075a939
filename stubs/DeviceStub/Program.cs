// Stand-in for the network data logger device, which cannot be had here. It starts one Logger
// and keeps it running: DeviceStub.exe <card folder> [address] [model] [alias] [mac] [channels]
using System;
using System.Threading;

namespace DeviceStub
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: DeviceStub.exe <card folder> [address] [model] [alias] [mac] [channels]");
                return 2;
            }
            Logger logger = new Logger(args[0], Arg(args, 1, "0.0.0.0"), Arg(args, 2, "AR-4CH"), Arg(args, 3, "Stand-in"),
                Arg(args, 4, "00:0D:E0:00:00:01"), int.Parse(Arg(args, 5, "4")));
            logger.Start();
            Console.WriteLine("listening on " + Arg(args, 1, "0.0.0.0") + ", card folder " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static string Arg(string[] args, int i, string fallback)
        {
            return args.Length > i ? args[i] : fallback;
        }
    }
}
