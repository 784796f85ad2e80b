/*
 * Parses a received network message into a clock reading for one location and stores it on that
 * location when the message's master group, group and location numbers match.
 */
using System;

namespace FENLALIO
{
    // Received IP message parser
    public class ParserIP
    {
        private Location theLocation;
        public CommandSYLAVIO theCommand;

        public ParserIP(ref Location loc)
        {
            theLocation = loc;
        }

        /// <summary>
        /// A fresh ClockSYLAVIO is built per message, so non-matching or unparsable blobs leave the
        /// location untouched and return false.
        /// </summary>
        public bool Add(byte[] blob, int ct)
        {
            ClockSYLAVIO cr = new ClockSYLAVIO();
            if (cr.ListenCommand(blob, ct) && (cr.MatchLocation(theLocation.MasterGroupNumber, theLocation.GroupNumber, theLocation.LocationNumber)))
            {
                cr.ReadTime = DateTime.Now;
                theLocation.SetReadData(cr);
                return true;
            }
            return false;
        }
    }
}
