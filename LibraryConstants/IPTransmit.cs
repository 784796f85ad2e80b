/*
 * Carries one message to be sent to an IP address, holding the payload as bytes with an arrival
 * time, a read flag and a transmit id. Five constructors fill the public fields. The payload comes
 * either from a string, encoded with the system default code page, or from a ready byte array.
 * Constructors without an agency argument store a fixed placeholder agency name.
 */
using System;
using System.Text;
using System.Net;

namespace LibraryConstants
{
    public class IPTransmit
    {
        public int transmitID;
        public string IPAddress;
        public string AgencyName;
        public DateTime timeIN;
        public bool readCommand;
        public byte[] binaryMessage;

        public IPTransmit(string ip, string agency, string mess, bool rd)
        {
            IPAddress = ip;
            AgencyName = agency;
            readCommand = rd;
            binaryMessage = Encoding.Default.GetBytes(mess);
            timeIN = DateTime.Now;
        }

        public IPTransmit(string ip, string mess, DateTime dt, int rd, int tid)
        {
            IPAddress = ip;
            binaryMessage = Encoding.Default.GetBytes(mess);

            // Any positive integer counts as a read command; zero and negative values do not.
            if (rd > 0)
                readCommand = true;
            else
                readCommand = false;

            timeIN = dt;
            AgencyName = "Who Cares";
            transmitID = tid;
        }

        public IPTransmit(string ip, byte[] blob, DateTime dt, int rd, int tid)
        {
            IPAddress = ip;
            binaryMessage = blob;

            if (rd > 0)
                readCommand = true;
            else
                readCommand = false;

            timeIN = dt;
            AgencyName = "Who Cares";
            transmitID = tid;
        }
        public IPTransmit(string ip, byte[] blob, bool rd, string agency)
        {
            IPAddress = ip;
            binaryMessage = blob;
            readCommand = rd;
            timeIN = DateTime.Now;
            AgencyName = agency;
            transmitID = 0;
        }

        /// <summary>
        /// Builds a record with no real destination: the address is a single space, the read flag
        /// is off and the transmit id is zero.
        /// </summary>
        public IPTransmit(byte[] blob, DateTime rt)
        {
            this.IPAddress = " ";
            this.binaryMessage = blob;
            readCommand = false;
            this.timeIN = rt;
            this.AgencyName = "Who Cares";
            transmitID = 0;
        }
    }
}
