using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;

/*
 * Numerex SMS gateway link. One TCP connection per call, ASCII lines ended by '\n':
 *   SEND <imsi> <text>      the gateway answers "OK" once the SMS is queued for that clock modem
 *   READ                    the gateway answers "SMS <sender> <text>" for each SMS waiting, then "END"
 * <text> is the SMS itself and runs to the end of the line. The gateway's host:port is the
 * "NumerexGateway" value under HKCU "SYLAVIO Info".
 */
namespace LibraryNumerex
{
    public class NumerexSMSBody
    {
        private string _message;
        private string _sender;

        public NumerexSMSBody(string message, string sender)
        {
            _message = message;
            _sender = sender;
        }

        public string theMessage
        {
            get { return _message; }
        }
    }

    public class NumerexHandler
    {
        private string _host;
        private int _port;

        /// <summary>
        /// The default stands until the registry holds a "host:port" of its own.
        /// </summary>
        public NumerexHandler()
        {
            string gateway = "numerex-gateway.example:7010";

            RegistryKey k = Registry.CurrentUser.CreateSubKey("SYLAVIO Info");
            Object obj = k.GetValue("NumerexGateway");
            if (obj != null)
            {
                gateway = (obj as string);
            }
            k.Close();

            int i = gateway.LastIndexOf(':');
            _host = gateway.Substring(0, i);
            _port = int.Parse(gateway.Substring(i + 1));
        }

        /// <summary>
        /// A gateway that cannot be reached or refuses the SMS loses it, as a carrier would.
        /// </summary>
        public void SendSMS(byte[] msg, int len, string imsi)
        {
            Talk("SEND " + imsi + " " + Encoding.ASCII.GetString(msg, 0, len));
        }

        /// <summary>
        /// Appends every SMS waiting at the gateway to into and returns how many there were; 0 also
        /// when the gateway cannot be reached.
        /// </summary>
        public int ReadSMS(List<NumerexSMSBody> into)
        {
            int count = 0;
            foreach (string line in Talk("READ"))
            {
                if (!line.StartsWith("SMS ")) continue;
                int sp = line.IndexOf(' ', 4);
                if (sp < 0) continue;
                into.Add(new NumerexSMSBody(line.Substring(sp + 1), line.Substring(4, sp - 4)));
                count++;
            }
            return count;
        }

        /// <summary>
        /// Sends one request and collects the reply lines up to "OK", "END" or an error line.
        /// </summary>
        private List<string> Talk(string request)
        {
            List<string> lines = new List<string>();
            try
            {
                using (TcpClient client = new TcpClient(_host, _port))
                {
                    NetworkStream ns = client.GetStream();
                    ns.ReadTimeout = 10000;
                    byte[] req = Encoding.ASCII.GetBytes(request + "\n");
                    ns.Write(req, 0, req.Length);
                    StreamReader rd = new StreamReader(ns, Encoding.ASCII);
                    string line;
                    while ((line = rd.ReadLine()) != null)
                    {
                        lines.Add(line);
                        if (line == "OK" || line == "END" || line.StartsWith("ERR")) break;
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (IOException)
            {
            }
            return lines;
        }
    }
}
