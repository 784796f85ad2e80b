using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FENLALIO;

namespace Example
{
    /// <summary>
    /// Does a host's part for the library: loads a FileData from a folder and serves CP22 clients on
    /// 127.0.0.1, one ParserCP22 per connection, run on its SendThread.
    /// </summary>
    static class Program
    {
        const string Usage = "Example <data folder> <CP22 port>";

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: " + Usage);
                return 1;
            }
            FileData fd = new FileData(args[0]);
            fd.ReadData();
            TcpListener cp22 = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
            cp22.Start();
            Console.WriteLine("ready");
            while (true)
            {
                ParserCP22 parser = new ParserCP22(ref cp22, ref fd, true);
                new Thread(parser.SendThread).Start();
            }
        }
    }
}
