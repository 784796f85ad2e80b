/*
 * Accepts one TCP client and turns its byte stream into clock commands. Received bytes go into a
 * 4000-byte ring, and AddCharacter matches them one at a time against leading bytes to choose a
 * command object, whose IsValid decides when the command is complete. A completed command is
 * resolved against FileData. If it uses SMS, it is sent to each addressed location's IMSI on a
 * joined worker thread, and the replies are gathered in static lists shared by every parser.
 * SendThread polls until an SMS command has been handled or 15 seconds pass without a send. The
 * server command classes parse requests into theBuffer and build checksummed replies from
 * FileData.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.IO;
using LibraryConstants;
using LibraryNumerex;

namespace FENLALIO
{
    public class ParserNumerexGateway
    {

        /// <summary>
        /// Static, so every parser instance and thread adds to the same two lists. They grow until
        /// EraseSMSCommands or EraseCPRCommands empties them.
        /// </summary>
        public static System.Collections.Generic.List<NumerexSMSBody> RxSMSCommands = new System.Collections.Generic.List<NumerexSMSBody>();
        public static System.Collections.Generic.List<CommandSYLAVIO> RxCPRCommands = new System.Collections.Generic.List<CommandSYLAVIO>();
     

        /// <summary>
        /// Holds the bytes of the command currently being matched; RxIn counts them and is reset to
        /// 0 whenever a match fails or completes.
        /// </summary>
        protected byte[] RxBuff = new byte[2000];
        protected int RxIn;
        /// <summary>
        /// The state is 0 while waiting for a first byte, 300 after a '$', and 1200 while a chosen
        /// command collects its bytes.
        /// </summary>
        protected int RxState;
        protected System.Net.Sockets.Socket tcpClient;
        protected bool AllDone;
        /// <summary>
        /// thePossibleClockCommand is only a candidate. theClockCommand is set once IsValid returns
        /// VALID, and while it is non-null ControlLoop stops reading the socket.
        /// </summary>
        protected CommandSYLAVIO thePossibleClockCommand;
        protected CommandSYLAVIO theClockCommand;
        /// <summary>
        /// Restarted at thread start and before each send; ControlLoop ends the connection 15
        /// seconds after it.
        /// </summary>
        protected System.DateTime Started;
        /// <summary>
        /// Write and read positions in the theIncomingBytes ring. They wrap at 4000, and the ring
        /// is empty when they are equal.
        /// </summary>
        protected int RxNextIn;
        protected int RxNextRead;
        protected byte[] theIncomingBytes = new byte[4000];
        protected FileData theData;
        /// <summary>
        /// When true, completed commands and SMS replies are not added to the shared lists.
        /// </summary>
        protected bool KeepQuiet;

        public ParserNumerexGateway(ref System.Net.Sockets.TcpListener listenHere, ref FileData td, Boolean quiet)
        {
            // AcceptSocket blocks until a client connects, so constructing a parser waits for a
            // connection.
            tcpClient = listenHere.AcceptSocket();
            theData = td;
            ResetParser();
            theClockCommand = null;
            RxNextIn = 0;
            RxNextRead = 0;
            ResetParser();
            Started = DateTime.Now;
            AllDone = false;
            KeepQuiet = quiet;
        }
    
        /// <summary>
        /// Meant to run on its own thread. It polls every 10 ms, and the finally block closes the
        /// client socket even when Receive or a command send throws.
        /// </summary>
        public void SendThread()
        {
            AllDone = false;
            // Resetting here makes the 15 second limit count from when the thread starts, not from
            // construction.
            Started = DateTime.Now;

            try
            {
                while (!AllDone)
                {
                    ControlLoop();
                    System.Threading.Thread.Sleep(10);
                }
            }
            finally
            {
                tcpClient.Close();
            }
        }

        protected void ResetParser()
        {
            RxIn = 0;
            RxState = 0;
        }

        protected virtual void AddCharacter(byte c)
        {
            // A command longer than RxBuff is dropped, and the current byte starts a fresh match
            // at index 0.
            if (RxIn >= RxBuff.Length)
            {
                ResetParser();
            }
            RxBuff[RxIn++] = c;
            switch (RxState)
            {
                // A 'C' starts a read command directly; a '$' needs a second byte to choose the
                // command; any other byte is discarded.
                case 0:
                    switch (c)
                    {
                        case (byte)'C':
                            thePossibleClockCommand = new CommandCP22_Read();
                            RxState = 1200;
                            break;
                        case (byte)'$':
                            RxState = 300;
                            break;
                        default:
                            ResetParser();
                            break;
                    }
                    break;

                // After '$': 'M', 'S' and 'T' choose manual, write and time commands. 'P' is a
                // ping that is answered at once with a text reply and creates no command.
                case 300:
                    switch (c)
                    {
                        case (byte)'M':
                            thePossibleClockCommand = new CommandCP22_Manual();
                            RxState = 1200;
                            break;
                        case (byte)'P':
                            string MsgSent = "Numerex M2M gateway connected.";
                            tcpClient.Send(System.Text.Encoding.ASCII.GetBytes(MsgSent));
                            ResetParser();
                            break;
                        case (byte)'S':
                            thePossibleClockCommand = new CommandCP22_Write();
                            RxState = 1200;
                            break;
                        case (byte)'T':
                            thePossibleClockCommand = new CommandCP22_Time();
                            RxState = 1200;
                            break;
                        default:
                            ResetParser();
                            break;
                    }
                    break;
                case 1200:
                    // Each new byte triggers IsValid on the whole buffer, including the leading
                    // 'C' or '$'. UNDECIDED leaves the state unchanged, so the next byte is
                    // appended and checked again.
                    switch (thePossibleClockCommand.IsValid(RxBuff, RxIn))
                    {
                        case CommandServer.VALID:
                            // Handing the command over through theClockCommand makes
                            // FindClientCommands act on it before the next byte is parsed.
                            theClockCommand = thePossibleClockCommand;
                            AddCPRCommand(theClockCommand);
                            ResetParser();
                            break;
                        case CommandServer.INVALID:
                            ResetParser();
                            break;
                        default:
                            break;
                    }
                    break;

            }
        }

        /// <summary>
        /// One poll of the socket. It reads up to 1000 waiting bytes into the ring, then drains the
        /// ring one byte at a time, acting on each command as soon as it completes.
        /// </summary>
        protected virtual void FindClientCommands()
        {
            int b, i;
            byte[] NewBytes = new Byte[1000];

            // Available is checked first so Receive never blocks. With nothing waiting, only bytes
            // left in the ring are parsed.
            if (tcpClient.Available > 0)
            {
                b = tcpClient.Receive(NewBytes, 1000, SocketFlags.None);
                for (i = 0; i < b; i++)
                {
                    theIncomingBytes[RxNextIn++] = NewBytes[i];
                    // Wraps the index; for example, 3999 becomes 4000 and then 0.
                    RxNextIn = RxNextIn % 4000;
                }
            }

            while (RxNextIn != RxNextRead)
            {
                AddCharacter(theIncomingBytes[RxNextRead++]);
                RxNextRead = RxNextRead % 4000;
                // A null group lookup means the command addresses a whole master group. A null
                // location lookup within a found group means it addresses the whole group.
                if (theClockCommand != null)
                {
                    MasterGroup mg = theData.FindMasterGroup(theClockCommand.MasterGroupNumber);
                    Group gp = theData.FindGroup(theClockCommand.MasterGroupNumber, theClockCommand.GroupNumber);
                    Location lc = theData.FindLocation(theClockCommand.MasterGroupNumber, theClockCommand.GroupNumber, theClockCommand.LocationNumber);
                    theClockCommand.theMasterGroup = mg;
                    theClockCommand.theLocation = lc;
                    theClockCommand.theGroup = gp;
                    theClockCommand.theClientSocket = tcpClient;

                    if (theClockCommand.HasSMSCommo())
                    {
                        System.Collections.Generic.List<string> allIDS = new System.Collections.Generic.List<string>();

                        // For example, master group 1 with a group number that is not found
                        // collects the IMSI of every location in both of its groups. Locations
                        // without an IMSI are skipped.
                        if (gp == null) // MasterGroup recon.
                        {
                            // A master group that does not exist has no clocks to send to.
                            if (mg != null)
                            foreach (Group gg in mg.theGroups)
                            {
                                foreach (Location ll in gg.theLocations)
                                {
                                    if (ll.IMSI != null)
                                    {
                                        allIDS.Add(ll.IMSI);
                                    }
                                }
                            }
                        }
                        else if (lc == null)
                        {
                            foreach (Location ll in gp.theLocations)
                            {
                                if (ll.IMSI != null)
                                {
                                    allIDS.Add(ll.IMSI);
                                }
                            }
                        }
                        else
                        {
                            // A found location is addressed alone.
                            allIDS.Add(lc.IMSI);
                        }

                        // The same command object is reused, with only its IMSI changed for each
                        // send. Each thread is joined at once, so sends run one after another, and
                        // Started is reset each time so a long list does not hit the 15 second
                        // limit.
                        foreach (string nimsi in allIDS)
                        {
                            theClockCommand.IMSI = nimsi;
                            System.Threading.Thread t = new System.Threading.Thread(theClockCommand.SendNumerex);
                            Started = DateTime.Now;
                            t.Start();
                            t.Join();
                            // theSMSRx is read only after Join, when the send has finished.
                            // Entries without a message are not recorded.
                            foreach (NumerexSMSBody ns in theClockCommand.theSMSRx)
                            {
                                if (ns.theMessage != null)
                                {
                                    AddSMSCommand(ns);
                                }
                            }
                        }
                        // Ends the connection after this poll: SendThread exits its loop and
                        // closes the socket. Bytes already in the ring are still parsed first.
                        AllDone = true;
                    }

                    // Commands without SMS only receive their lookups and socket here. Clearing
                    // theClockCommand lets ControlLoop read the socket again.
                    theClockCommand = null;
                }
            }
        }

        /// <summary>
        /// One step of SendThread. It reads only when no command is pending, and it always checks
        /// the timeout.
        /// </summary>
        protected void ControlLoop()
        {
            TimeSpan t;
            if (theClockCommand == null)
            {
                FindClientCommands();
            }

            t = DateTime.Now.Subtract(Started);
            // For example, a client that connects and never sends a completed SMS command is cut
            // off 15 seconds after the thread started.
            if (t.TotalSeconds > 15.0)
            {
                AllDone = true; // Timeout !
            }
        }
        protected void AddSMSCommand(NumerexSMSBody st)
        {
            if (KeepQuiet)
            {
                return;
            }
            RxSMSCommands.Add(st);
        }
        protected void AddCPRCommand(CommandSYLAVIO st)
        {
            if (KeepQuiet)
            {
                return;
            }
            RxCPRCommands.Add(st);
        }

        public static void EraseCPRCommands()
        {
            // Empties the shared list, which affects every parser instance.
            RxCPRCommands.RemoveRange(0, RxCPRCommands.Count);
        }

        public static void EraseSMSCommands()
        {
            RxSMSCommands.RemoveRange(0, RxSMSCommands.Count);
        }
    }

    /// <summary>
    /// Sends a data file from fd.BasePath to the client in pieces. The constructor reads the whole
    /// file, and each GetClientResponse call copies the next lines until AllDone is true.
    /// </summary>
    public class CommandServerGetFile : CommandServer
    {

        int StateRead;
        int linesread;
        int lineidx;
        string who;
        string[] filelines = new string[5000];

        public CommandServerGetFile(ref FileData fd, string whichfile)
        {
            this.StateRead = 0;
            this.linesread = 0;
            this.lineidx = 0;
            this.who = whichfile;
            // The file name is combined with BasePath as given.
            string path = Path.Combine(fd.BasePath, who);

            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    int idx = 0;
                    // The lines are wrapped in opening and closing tags named after the file, each
                    // ending in CRLF. For example, a three-line file gives five entries and
                    // linesread is 5.
                    filelines[idx++] = "<" + who + ">\r\n";
                    while (true)
                    {
                        string line = reader.ReadLine();
                        if (line == null)
                            break;
                        line = line + "\r\n";
                        filelines[idx++] = line;
                    }
                    filelines[idx++] = "</" + who + ">\r\n";
                    this.linesread = idx;
                }
            }
            catch (Exception)
            {
                // If the read fails, AllDone is true immediately.
                this.StateRead = 100;
            }
        }

        public override int IsValid(byte[] tc, int len)
        {
            // Any request bytes are accepted, so the command completes on its first check.
            return VALID;
        }

        public override Boolean AllDone()
        {
            return (this.StateRead == 100);
        }

        /// <summary>
        /// Copies up to ten lines per call and returns the byte count, so the caller repeats until
        /// AllDone. For example, 25 entries go out as 10, 10 and 5. Each UTF-16 character is cast
        /// to byte, keeping only its low 8 bits.
        /// </summary>
        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int i, j;
            int c = 0;
            for (i = 0; i < 10; i++)
            {
                if (this.filelines[this.lineidx] != null)
                {
                    for (j = 0; j < this.filelines[this.lineidx].Length; j++)
                    {
                        s[c++] = (byte)this.filelines[this.lineidx][j];
                    }
                    this.lineidx += 1;
                    // Reaching linesread marks the transfer finished after the closing tag.
                    if (this.lineidx == this.linesread)
                    {
                        this.StateRead = 100;
                        break;
                    }
                }
                else
                {
                    this.StateRead = 100;
                    break;
                }
            }
            return c;
        }
        public override Boolean HasClientCommo()
        {
            return true;
        }
        public override string GetDisplayString()
        {
            return ("Server Get " + this.who + " Datafile.");
        }
    }

    /// <summary>
    /// Behaves like the base parser, except each SMS is sent through SendSylavio with the agency
    /// name and password given at construction.
    /// </summary>
    public class ParserRTCM2MGateway : ParserNumerexGateway
    {

        string _agencyName;
        string _passWord;

        public ParserRTCM2MGateway(ref System.Net.Sockets.TcpListener listenHere, ref FileData td, Boolean quiet, string nm, string pw)
            : base(ref listenHere, ref td, quiet)
        {
            this._agencyName = nm;
            this._passWord = pw;
        }


        /// <summary>
        /// Repeats the base FindClientCommands step for step. It differs only where the credentials
        /// are copied onto the command before each send.
        /// </summary>
        protected override void FindClientCommands()
        {
            int b, i;
            byte[] NewBytes = new Byte[1000];

            if (tcpClient.Available > 0)
            {
                b = tcpClient.Receive(NewBytes, 1000, SocketFlags.None);
                for (i = 0; i < b; i++)
                {
                    theIncomingBytes[RxNextIn++] = NewBytes[i];
                    RxNextIn = RxNextIn % 4000;
                }
            }

            while (RxNextIn != RxNextRead)
            {
                AddCharacter(theIncomingBytes[RxNextRead++]);
                RxNextRead = RxNextRead % 4000;
                if (theClockCommand != null)
                {
                    MasterGroup mg = theData.FindMasterGroup(theClockCommand.MasterGroupNumber);
                    Group gp = theData.FindGroup(theClockCommand.MasterGroupNumber, theClockCommand.GroupNumber);
                    Location lc = theData.FindLocation(theClockCommand.MasterGroupNumber, theClockCommand.GroupNumber, theClockCommand.LocationNumber);
                    theClockCommand.theMasterGroup = mg;
                    theClockCommand.theLocation = lc;
                    theClockCommand.theGroup = gp;
                    theClockCommand.theClientSocket = tcpClient;

                    if (theClockCommand.HasSMSCommo())
                    {
                        System.Collections.Generic.List<string> allIDS = new System.Collections.Generic.List<string>();

                        if (gp == null) // MasterGroup recon.
                        {
                            // A master group that does not exist has no clocks to send to.
                            if (mg != null)
                            foreach (Group gg in mg.theGroups)
                            {
                                foreach (Location ll in gg.theLocations)
                                {
                                    if (ll.IMSI != null)
                                    {
                                        allIDS.Add(ll.IMSI);
                                    }
                                }
                            }
                        }
                        else if (lc == null)
                        {
                            foreach (Location ll in gp.theLocations)
                            {
                                if (ll.IMSI != null)
                                {
                                    allIDS.Add(ll.IMSI);
                                }
                            }
                        }
                        else
                        {
                            allIDS.Add(lc.IMSI);
                        }

                        foreach (string nimsi in allIDS)
                        {
                            theClockCommand.IMSI = nimsi;
                            // Credentials are set on each pass together with the IMSI, because the
                            // command object is reused for every send.
                            theClockCommand.agencyName = this._agencyName;
                            theClockCommand.passWord = this._passWord;
                            System.Threading.Thread t = new System.Threading.Thread(theClockCommand.SendSylavio);
                            Started = DateTime.Now;
                            t.Start();
                            t.Join();
                            foreach (NumerexSMSBody ns in theClockCommand.theSMSRx)
                            {
                                if (ns.theMessage != null)
                                {
                                    AddSMSCommand(ns);
                                }
                            }
                        }
                        AllDone = true;
                    }

                    theClockCommand = null;
                }
            }
        }

    }

    public class CommandServerSetMasterGroupData : CommandServer                           //SET Master GroupData
    {
        public CommandServerSetMasterGroupData()
        {
        }

        public override int IsValid(byte[] tc, int len)
        {

            // The request must be exactly 147 bytes with 'h' as its third byte. Shorter input
            // waits for more bytes, and longer input is rejected. A valid request is copied into
            // theBuffer for GetClientResponse.
            if (len == 147)
            {
                if (tc[2] == (byte)'h')
                {
                    int i;
                    for (i = 0; i < len; i++)
                    {
                        theBuffer[i] = tc[i];
                    }
                    theBufferIDX = len;
                    return VALID;
                }
                else
                {
                    return INVALID;
                }
            }
            else if (len > 147)
            {
                return INVALID;
            }
            else
            {
                return UNDECIDED;
            }
        }

        /// <summary>
        /// Applies the request to FileData and returns the length of the checksummed 'A','H' reply
        /// that BuildCP22_CRC writes into s. The data holds ten 13-byte bitmaps, one per master
        /// group from 1 to 10, spaced 14 bytes apart.
        /// </summary>
        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int i, mi;
            int idx, idx2, ln;
            byte[] h = new Byte[200];

            ln = 3;

            fd.StartSave();

            for (mi = 1; mi <= 10; mi++)
            {
                // The bitmap offset is (mi - 1) * 14 + 4; for example, master group 2 reads bytes
                // 18 to 30.
                ln = ((mi - 1) * 14) + 3;
                ln += 1;
                idx2 = 0;
                for (idx = 0; idx < 13; idx++)
                {
                    idx2 += theBuffer[ln + idx];
                }
                // Bytes are never negative, so the sum is 0 only when all 13 bitmap bytes are 0;
                // such a master group is deleted.
                if (idx2 > 0)
                {
                    MasterGroup theGroup = fd.FindCreateSaveMasterGroup(mi);
                    for (idx = 0; idx < 13; idx++)
                    {
                        Byte mask = 1;
                        for (i = 0; i < 8; i++)
                        {
                            // Bit i of bitmap byte idx stands for group idx * 8 + i, covering
                            // groups 0 to 103. For example, a first byte of 5 keeps groups 0 and 2
                            // and deletes groups 1 and 3 to 7.
                            int gg = idx * 8 + i;
                            if ((theBuffer[ln + idx] & mask) != 0)
                            {
                                theGroup.FindCreateGroup(gg);
                            }
                            else
                            {
                                theGroup.DeleteGroup(gg);
                            }
                            mask *= 2;
                        }
                    }
                }
                else
                {
                    fd.DeleteSaveMasterGroup(mi);
                }
            }


            ln = 0;
            h[ln++] = SYLAVIOConstants.ConvertAscii('A');
            h[ln++] = SYLAVIOConstants.ConvertAscii('H');

            i = SYLAVIOConstants.BuildCP22_CRC(h, ln, s);

            return i;
        }
        public override Boolean HasClientCommo()
        {
            return true;
        }
        public override string GetDisplayString()
        {
            return ("Server Set Master Group Data. ");
        }
    }

    public class CommandServerSaveDayplanNames : CommandServer                           //SET Dayplan Names
    {
        public CommandServerSaveDayplanNames()
        {

        }

        /// <summary>
        /// At least seven bytes are needed before the length is known. Bytes 5 and 6 give the total
        /// request length, high byte first; for example, 0x00 then 0x40 means 64.
        /// </summary>
        public override int IsValid(byte[] tc, int len)
        {
            if (len < 7)
            {
                return UNDECIDED;
            }
            else
            {
                int LenToUse = ((tc[5] * 256) + tc[6]);
                // A stated length that theBuffer cannot hold is rejected at once rather than
                // waited for.
                if (LenToUse > theBuffer.Length)
                {
                    return INVALID;
                }
                // Complete only at exactly the stated length, with 'i' as the third byte. The
                // master group and group numbers come from bytes 3 and 4.
                if (len == LenToUse)
                {
                    if (tc[2] == (byte)'i')
                    {
                        _mg = tc[3];
                        _gp = tc[4];
                        int i;
                        for (i = 0; i < len; i++)
                        {
                            theBuffer[i] = tc[i];
                        }
                        theBufferIDX = len;
                        return VALID;
                    }
                    else
                    {
                        return INVALID;
                    }
                }
                else if (len > LenToUse)
                {
                    return INVALID;
                }
                else
                {
                    return UNDECIDED;
                }
            }
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int b;
            int ln = 0;
            byte[] h = new Byte[200];

            // Creates the master group and the group if they are missing. The whole buffered
            // request, header included, is passed to SetDayplanNames.
            theGroup = fd.FindCreateSaveMasterGroup(_mg).FindCreateGroup(_gp);
            theGroup.SetDayplanNames(theBuffer, theBufferIDX);

            ln = 0;
            h[ln++] = SYLAVIOConstants.ConvertAscii('A');
            h[ln++] = SYLAVIOConstants.ConvertAscii('I');

            // Returns the length of the checksummed 'A','I' acknowledgement written into s.
            b = SYLAVIOConstants.BuildCP22_CRC(h, ln, s);

            return b;
        }

        public override Boolean HasClientCommo()
        {
            return true;
        }
        public override string GetDisplayString()
        {
            return ("Server Set Dayplan Names. ");
        }
    }

    public class CommandServerGetDayplanNames : CommandServer
    {
        public CommandServerGetDayplanNames()
        {

        }

        public override int IsValid(byte[] tc, int len)
        {
            // The request is exactly eight bytes, with 'j' as its third byte and the master group
            // and group in bytes 3 and 4.
            if (len == 8)
            {
                if (tc[2] == (byte)'j')
                {
                    _mg = tc[3];
                    _gp = tc[4];
                    return VALID;
                }
                else
                {
                    return INVALID;
                }
            }
            else if (len > 8)
            {
                return INVALID;
            }
            else
            {
                return UNDECIDED;
            }
        }

        /// <summary>
        /// Returns 0, meaning no reply bytes, when theGroup is null after Identify(fd).
        /// </summary>
        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int i, d;
            int ln, l2;
            byte[] h = new Byte[1000];

            Identify(fd);

            if (theGroup != null)
            {
                ln = 0;
                h[ln++] = SYLAVIOConstants.ConvertAscii('A');
                h[ln++] = SYLAVIOConstants.ConvertAscii('I');
                h[ln++] = SYLAVIOConstants.HEXtoBCD(_mg);
                h[ln++] = SYLAVIOConstants.HEXtoBCD(_gp);
                // l2 marks two length bytes that are filled in once the body size is known.
                l2 = ln;
                h[ln++] = 0;
                h[ln++] = 0;

                // For each day plan from 2 to 9, writes the plan number, then the name length,
                // then the name's characters. A missing plan gets length 0; for example, plan 2
                // named "Early school" adds 2, 12 and 12 character bytes.
                for (d = 2; d <= 9; d++)
                {
                    h[ln++] = (byte)d;
                    DayPlan dp = theGroup.FindDayPlan(d);
                    if (dp != null)
                    {
                        h[ln++] = (byte)dp.DayPlanName.Length;
                        for (i = 0; i < dp.DayPlanName.Length; i++)
                        {
                            h[ln++] = (byte)dp.DayPlanName[i];
                        }
                    }
                    else
                        h[ln++] = 0;
                }
                h[ln++] = 0;
                // The length written is ln + 4, split high then low; for example, 300 becomes 1
                // and 44 before HEXtoBYTE.
                h[l2] = SYLAVIOConstants.HEXtoBYTE((ln + 4) / 256);
                h[l2 + 1] = SYLAVIOConstants.HEXtoBYTE((ln + 4) % 256);

                int rc = SYLAVIOConstants.BuildCP22_CRC(h, ln, s);
                return rc;
            }
            else
            {
                return 0;
            }
        }

        public override Boolean HasClientCommo()
        {
            return true;
        }
        public override string GetDisplayString()
        {
            return ("Server Get Dayplan Names. " + this._mg + " " + this._gp);
        }
    }

}
