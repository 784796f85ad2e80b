/*
 * Holds one outgoing message and its addressing, then drives a polled state machine that opens a
 * TCP connection to the clock on port 2001, writes the message and waits out a reply window based
 * on its size. The addressing is a master group, group and location number, plus optional group,
 * location and master group objects. Every constructor leaves CommandState at 99 (idle).
 * KickSendCommand, SendSylavio and SendNumerex set state 0 and reset the timers, and their loops
 * call the matching control loop every 10 ms until it returns false. GetCommand copies SendMe into
 * a caller buffer, and the virtual members let a subclass supply its own message, reply checks and
 * loops. Abort closes an open connection and returns the state to 99.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Threading;

using LibraryNumerex;

namespace FENLALIO
{
    /// <summary>
    /// Base for clock and client commands. CommandState 99 means idle; SendThread drives
    /// ControlLoop until it returns false.
    /// </summary>
    public class CommandSYLAVIO
    {
        // The values every IsValid returns.
        public const int UNDECIDED = 0;
        public const int VALID = 1;
        public const int INVALID = 2;

        /// <summary>
        /// Number of valid bytes at the start of SendMe; 0 means there is nothing to send.
        /// </summary>
        protected int SendMeLength;
        /// <summary>
        /// Deadline of the current state; the default DateTime (the minimum value) makes the
        /// 15-second check in ControlLoop end the loop.
        /// </summary>
        protected DateTime CountDown;
        /// <summary>
        /// Start of the current send; the 60-second limit in ControlLoop counts from here.
        /// </summary>
        protected DateTime _startTime;
        /// <summary>
        /// 99 idle, 0 connect and send, 90 connecting, 1 waiting for the reply window, 2 and 3
        /// closing.
        /// </summary>
        protected int CommandState;
        protected TcpClient tcpClock;


        public List<NumerexSMSBody> theSMSRx = new List<NumerexSMSBody>();

        /// <summary>
        /// Fixed 2000-byte buffers; a message longer than this cannot be held.
        /// </summary>
        protected byte[] SendMe = new byte[2000];
        protected byte[] theBuffer = new byte[2000];
        protected int theBufferIDX;

        /// <summary>
        /// Addressing numbers, fixed by the constructor; MasterGroupNumber, GroupNumber and
        /// LocationNumber return these, not the numbers of objects assigned later.
        /// </summary>
        protected int _mg;
        protected int _gp;
        protected int _loc;

        /// <summary>
        /// Only the theMasterGroup setter fills this field. IMSITarget needs it set whenever
        /// neither a group nor a location is set.
        /// </summary>
        protected MasterGroup _mastergroup;
        protected Group _group;
        protected Location _location;

        /// <summary>
        /// The copy constructor passes this same Socket object on, so both commands refer to one
        /// socket.
        /// </summary>
        protected Socket _clientsocket;

        public string IPAddress;

        private string _imsi;

        protected string _passWord;
        protected string _agencyName;

        /// <summary>
        /// No IP address is set, so ControlLoop on this command never connects: state 0 resets
        /// CountDown and the loop ends on that pass.
        /// </summary>
        public CommandSYLAVIO(Group gp)
        {
            tcpClock = null;
            _mg = gp.MasterGroupNumber;
            _gp = gp.GroupNumber;
            _loc = 0;
            _mastergroup = null;
            _group = gp;
            _location = null;
            CommandState = 99;
            CountDown = new DateTime();
            SendMeLength = 0;
            IMSI = null;
            _startTime = DateTime.Now;
        }
        /// <summary>
        /// Numbers and IP address come from the location; the group object stays null.
        /// </summary>
        public CommandSYLAVIO(Location loc)
        {
            tcpClock = null;
            _mg = loc.MasterGroupNumber;
            _gp = loc.GroupNumber;
            _loc = loc.LocationNumber;
            _mastergroup = null;
            _group = null;
            _location = loc;
            CommandState = 99;
            CountDown = new DateTime();
            SendMeLength = 0;
            IMSI = null;
            _startTime = DateTime.Now;
            IPAddress = loc.IPAddress;
        }
        /// <summary>
        /// With no group, the command is addressed as master group 1, group 0, location 0.
        /// </summary>
        public CommandSYLAVIO(Group gp, Location loc)
        {
            tcpClock = null;
            if (gp == null)
            {
                _mg = 1;
                _gp = 0;
                _loc = 0;
            }
            else
            {
                _mg = gp.MasterGroupNumber;
                _gp = gp.GroupNumber;
                // A group without a location addresses location 0 of that group.
                if (loc == null)
                {
                    _loc = 0;
                }
                else
                {
                    _loc = loc.LocationNumber;
                }
            }
            _mastergroup = null;
            _group = gp;
            _location = loc;
            CommandState = 99;
            CountDown = new DateTime();
            SendMeLength = 0;
            IMSI = null;
            _startTime = DateTime.Now;
            IPAddress = (loc == null) ? null : loc.IPAddress;
        }
        /// <summary>
        /// Stores only the number; assign theMasterGroup before IMSITarget needs the group list.
        /// </summary>
        public CommandSYLAVIO(MasterGroup mg)
        {
            tcpClock = null;
            _mg = mg.MasterGroupNumber;
            _gp = 0;
            _loc = 0;
            _mastergroup = null;
            _group = null;
            _location = null;
            CommandState = 99;
            CountDown = new DateTime();
            SendMeLength = 0;
            IMSI = null;
            _startTime = DateTime.Now;
        }
        /// <summary>
        /// Copies only the message bytes and client socket; group, location, numbers and IP address
        /// are reset.
        /// </summary>
        public CommandSYLAVIO(CommandSYLAVIO tc)
        {
            tcpClock = null;
            _mg = 0;
            _gp = 0;
            _loc = 0;
            _mastergroup = null;
            _group = null;
            _location = null;
            CommandState = 99;
            CountDown = new DateTime();
            SendMeLength = tc.SendMeLength;
            // Both buffers are 2000 bytes, so any SendMeLength the source holds fits.
            for (int i = 0; i < SendMeLength; i++)
            {
                SendMe[i] = tc.SendMe[i];
            }
            IMSI = null;
            _startTime = DateTime.Now;
            _clientsocket = tc._clientsocket;
        }
        public CommandSYLAVIO()
        {
            tcpClock = null;
            _mg = 0;
            _gp = 0;
            _loc = 0;
            _mastergroup = null;
            _group = null;
            _location = null;
            CommandState = 99;
            CountDown = new DateTime();
            SendMeLength = 0;
            IMSI = null;
            _startTime = DateTime.Now;
        }
        public CommandSYLAVIO(int mg, int gp, int loc)
        {
            tcpClock = null;
            _mg = mg;
            _gp = gp;
            _loc = loc;
            _mastergroup = null;
            _group = null;
            _location = null;
            CommandState = 99;
            CountDown = new DateTime();
            SendMeLength = 0;
            IMSI = null;
            _startTime = DateTime.Now;
        }

        /// <summary>
        /// Requires len of at most 2000 and idx + len within td, otherwise the copy throws
        /// IndexOutOfRangeException.
        /// </summary>
        public CommandSYLAVIO(byte[] td, int idx, int len)
        {
            tcpClock = null;
            _mg = 0;
            _gp = 0;
            _loc = 0;
            _mastergroup = null;
            _group = null;
            _location = null;
            CommandState = 99;
            CountDown = new DateTime();
            for (int i = 0; i < len; i++)
            {
                SendMe[i] = td[idx + i];
            }
            SendMeLength = len;
            IMSI = null;
            _startTime = DateTime.Now;
        }

        /// <summary>
        /// In this class GetCommand(SendMe) copies SendMe onto itself and returns the current
        /// length; an override can rebuild SendMe here. Unlike SendSylavio, this sets CountDown to
        /// now with no grace period.
        /// </summary>
        public void KickSendCommand()
        {
            _startTime = DateTime.Now;
            SendMeLength = GetCommand(SendMe);
            CountDown = DateTime.Now;
            CommandState = 0;
        }
        /// <summary>
        /// Refreshes SendMeLength through the overload below and returns it.
        /// </summary>
        public virtual int GetCommand()
        {
            SendMeLength = GetCommand(SendMe);
            return (SendMeLength);
        }

        /// <summary>
        /// tc must hold at least SendMeLength bytes; nothing is copied when the length is 0.
        /// </summary>
        public virtual int GetCommand(byte[] tc)
        {
            for (int i = 0; i < SendMeLength; i++)
            {
                tc[i] = SendMe[i];
            }
            return (SendMeLength);
        }

        /// <summary>
        /// This class reports no clock, client or SMS exchange; each flag is virtual.
        /// </summary>
        public virtual bool HasClockCommo()
        {
            return (false);
        }

        public virtual bool HasClientCommo()
        {
            return (false);
        }

        public virtual bool HasSMSCommo()
        {
            return (false);
        }

        public virtual string GetDisplayString()
        {
            return ("CommandSYLAVIO Base.");
        }

        /// <summary>
        /// Gives the loop 3 seconds of grace before CommandState 0 is handled.
        /// </summary>
        public void SendSylavio()
        {
            // This class's ControlLoopSylavioSMS returns false, so without an override the loop
            // ends after one pass.
            _startTime = DateTime.Now;
            CountDown = DateTime.Now;
            CountDown = CountDown.AddSeconds(3);
            CommandState = 0;

            while (ControlLoopSylavioSMS())
            {
                Thread.Sleep(10);
            }
        }

        public void SendNumerex()
        {
            _startTime = DateTime.Now;
            CountDown = DateTime.Now;
            CountDown = CountDown.AddSeconds(3);
            CommandState = 0;

            while (ControlLoopNumerex())
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The location whose modem has IMSI, and its group, among the targets the gateway handed
        /// on: the location itself, or one of the locations of the group or of the master group.
        /// </summary>
        protected Location IMSITarget(out Group gp)
        {
            // If a location is set, it is returned without any IMSI check. Otherwise the search
            // returns the first location whose IMSI string equals IMSI, searching _group alone or,
            // when that is null, every group of _mastergroup. It returns null with gp left as
            // _group when no location matches.
            gp = _group;
            if (_location != null)
                return _location;
            foreach (Group g in (_group != null ? new List<Group> { _group } : _mastergroup.theGroups))
            {
                foreach (Location l in g.theLocations)
                {
                    if (l.IMSI == IMSI)
                    {
                        gp = g;
                        return l;
                    }
                }
            }
            return null;
        }

        public virtual bool ControlLoopNumerex()
        {

            return (false);
        }

        public virtual bool ControlLoopSylavioSMS()
        {

            return (false);
        }


        /// <summary>
        /// Blocks the calling thread, polling ControlLoop every 10 ms until it returns false.
        /// </summary>
        public void SendThread()
        {
            KickSendCommand();

            while (ControlLoop())
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// State 0 connects to port 2001 and sends; state 1 waits for the reply window; states 2
        /// and 3 close the connection. With no IP address CountDown is reset to its minimum, so the
        /// 15-second check ends the loop at once.
        /// </summary>
        public virtual bool ControlLoop()
        {
            DateTime CurrentTime;

            NetworkStream serverStream;
            TimeSpan ts;
            int k;

            switch (CommandState)
            {
                case 0:
                    // Restarting CountDown here means the 15-second check below measures from the
                    // moment the connect begins.
                    CountDown = DateTime.Now;
                    if (IPAddress != null)
                    {
                        tcpClock = new TcpClient();
                        theBufferIDX = 0;
                        // State 90 is set before Connect so a blocked or failed attempt is not run
                        // again on the next pass.
                        CommandState = 90;
                        try
                        {
                            tcpClock.Connect(IPAddress, 2001);
                        }
                        catch (SocketException)
                        {
                            // Going to state 2 makes the next pass close tcpClock, which exists
                            // because it was created above.
                            CommandState = 2;
                            return true;
                        }
                        if (tcpClock.Client.Connected)
                        {
                            CommandState = 1;
                            serverStream = tcpClock.GetStream();
                            try
                            {
                                serverStream.Write(SendMe, 0, SendMeLength);
                            }
                            catch (System.IO.IOException)
                            {
                                // A reset right after connect closes the connection in state 2.
                                CommandState = 2;
                                return true;
                            }
                            // Window example: a 100-byte message gives 100 / 250 + 1 = 1 second,
                            // and the largest buffer of 2000 bytes gives 9 seconds.
                            CountDown = DateTime.Now;
                            // Allows one second per 250 bytes plus one: a 600-byte message gets 3
                            // seconds.
                            k = SendMeLength / 250;
                            k++;
                            ts = new TimeSpan(0, 0, k);
                            CountDown += ts;
                        }
                        else
                        {
                            // With no connection, state 3 closes the client on the next pass.
                            CommandState = 3;
                        }
                    }
                    else
                    {
                        CountDown = new DateTime();
                    }
                    break;
                case 1:
                    // While the window is open, CountDown lies in the future, so the 15-second
                    // check below cannot fire.
                    if (DateTime.Now > CountDown)
                    {
                        CommandState = 2;
                    }
                    break;
                case 2:
                case 3:
                    // States 2 and 3 leave CommandState unchanged and reset CountDown, so the next
                    // pass ends the loop through the 15-second check.
                    tcpClock.Close();
                    CountDown = new DateTime();
                    break;
                case 99:
                    return (false);
                case 90:
                default:
                    break;
            }

            // After states 2 and 3, and after state 0 with no IP address, CountDown is the minimum
            // DateTime. The difference is then far above 15 seconds, so the loop ends on that same
            // pass.
            CurrentTime = DateTime.Now;
            ts = CurrentTime - CountDown;
            // More than 15 seconds past CountDown ends the command and clears the message length.
            if (ts.TotalSeconds > 15)
            {
                // Clearing the length means a later KickSendCommand in this class gets 0 from
                // GetCommand and writes an empty message, unless an override rebuilds SendMe.
                SendMeLength = 0;
                return false;
            }
            // Hard limit of 60 seconds from the start of this send, whatever the state. An open
            // connection is closed.
            ts = CurrentTime - _startTime;
            // This exit keeps SendMeLength as it is, unlike the 15-second exit.
            if (ts.TotalSeconds > 60)
            {
                if (tcpClock != null) tcpClock.Close();
                return (false);
            }

            return true;
        }

        /// <summary>
        /// This class cannot judge any reply and always answers UNDECIDED; an override returns
        /// VALID or INVALID.
        /// </summary>
        public virtual int IsValid(byte[] tc, int len)
        {
            return UNDECIDED;
        }

        public virtual int IsValid(char[] tc, int len)
        {
            return UNDECIDED;
        }

        /// <summary>
        /// Setting state 99 makes the next ControlLoop pass return false at once, even while
        /// another thread is polling it.
        /// </summary>
        public void Abort()
        {
            if (tcpClock != null)
            {
                if (tcpClock.Connected)
                {
                    tcpClock.Close();
                }
            }
            SendMeLength = 0;
            CommandState = 99;
        }

        public int MasterGroupNumber
        {
            get { return (_mg); }
        }

        public int GroupNumber
        {
            get { return (_gp); }
        }

        public int LocationNumber
        {
            get { return (_loc); }
        }

        public Location theLocation
        {
            get { return (_location); }
            set { _location = value; }
        }

        public Group theGroup
        {
            get { return (_group); }
            set { _group = value; }
        }

        public MasterGroup theMasterGroup
        {
            get { return (_mastergroup); }
            set { _mastergroup = value; }
        }

        public Socket theClientSocket
        {
            get { return (_clientsocket); }
            set { _clientsocket = value; }
        }

        public string IMSI
        {
            get
            {
                return (_imsi);
            }
            set
            {
                _imsi = value;
            }
        }

        /// <summary>
        /// Write-only; the value is kept for subclasses, and nothing in this class reads it.
        /// </summary>
        public string passWord
        {
            set
            {
                _passWord = value;
            }
        }

        public string agencyName
        {
            set
            {
                _agencyName = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return (_startTime);
            }
        }
    }
}
