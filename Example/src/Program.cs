using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using FENLALIO;
using LibraryConstants;
using LibraryRTCM2M;

namespace Example
{
    /// <summary>
    /// Does a host's part for the library: loads a FileData from a folder and serves CP22 clients on
    /// 127.0.0.1, one ParserCP22 per connection, run on its SendThread; given two more ports, it
    /// serves the Numerex and RTCM2M SMS gateways the same way, the RTCM2M one with the agency name
    /// and password that LoginAgency stored. Or it opens one of the library's dialogs.
    /// </summary>
    static class Program
    {
        const string Usage = "Example <data folder> <CP22 port> [<Numerex gateway port> <RTCM2M gateway port>]\n"
            + "       Example --login-agency | --login-sql";

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "--login-agency")
            {
                new LoginAgency().ShowDialog();
                return 0;
            }
            if (args.Length == 1 && args[0] == "--login-sql")
            {
                new LoginSQL().ShowDialog();
                return 0;
            }
            if (args.Length != 2 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: " + Usage);
                return 1;
            }
            FileData fd = new FileData(args[0]);
            fd.ReadData();
            TcpListener cp22 = Listen(args[1]);
            if (args.Length == 4)
            {
                TcpListener numerex = Listen(args[2]);
                TcpListener rtcm2m = Listen(args[3]);
                string agency, password;
                LoginAgency.ReadPasswords(out agency, out password);
                new Thread(() =>
                {
                    while (true) new Thread(new ParserNumerexGateway(ref numerex, ref fd, true).SendThread).Start();
                }).Start();
                new Thread(() =>
                {
                    while (true) new Thread(new ParserRTCM2MGateway(ref rtcm2m, ref fd, true, agency, password).SendThread).Start();
                }).Start();
            }
            Console.WriteLine("ready");
            while (true)
            {
                ParserCP22 parser = new ParserCP22(ref cp22, ref fd, true);
                new Thread(parser.SendThread).Start();
            }
        }

        static TcpListener Listen(string port)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, int.Parse(port));
            l.Start();
            return l;
        }
    }
}
