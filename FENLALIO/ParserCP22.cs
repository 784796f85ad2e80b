/*
 * Serves one accepted TCP connection. Bytes from the socket go into a circular queue and are then
 * fed one at a time through a state machine. The state machine recognises a frame's leading bytes
 * and passes the growing frame to a candidate command's IsValid. A completed server command is
 * answered from ControlLoop through GetClientResponse. A completed clock command is forwarded to
 * one location's address or to every address FileData lists, with each send on its own thread,
 * joined before the next. SendThread runs ControlLoop every 10 ms until a command or the 15-second
 * idle limit sets AllDone, then closes the socket.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;

namespace FENLALIO
{
    public class ParserCP22
    {
        /// <summary>
        /// Static, so every parser appends to the same list. Each entry is timestamped by
        /// AddCommandDescription.
        /// </summary>
        public static List<string> ClientRxCommands = new List<string>();

        /// <summary>
        /// Set by ControlLoop when the socket is gone, when a command finishes, after forwarding a
        /// clock command or on timeout. Once it is true, SendThread stops and closes the socket.
        /// </summary>
        private bool AllDone;

        /// <summary>
        /// Time of the last activity. It is reset at start, after each server reply and before each
        /// clock send, and ControlLoop ends the session 15 seconds after it.
        /// </summary>
        private DateTime Started;

        private bool KeepQuiet;

        /// <summary>
        /// The "possible" fields hold the command chosen from the leading bytes while its frame is
        /// still arriving. It moves to the matching confirmed field only when IsValid returns
        /// VALID.
        /// </summary>
        private CommandSYLAVIO thePossibleClockCommand;
        private CommandSYLAVIO theClockCommand;
        private CommandServer theServerCommand;
        private CommandServer thePossibleServerCommand;
        /// <summary>
        /// Number of bytes of the current frame held in RxBuff. It is also the len passed to
        /// IsValid.
        /// </summary>
        public int RxIn;

        /// <summary>
        /// State values: 0 waits for the first byte, 300 for the second, 400 for a server command
        /// letter and 1150 for a file letter. 1100 and 1200 pass the whole frame to a server or
        /// clock candidate.
        /// </summary>
        public int RxState;

        private Socket tcpClient;
        /// <summary>
        /// Write and read indices of the 4000-byte circular queue theIncomingBytes; equal indices
        /// mean the queue is empty.
        /// </summary>
        private int RxNextIn;
        private int RxNextRead;

        private FileData theData;

        /// <summary>
        /// RxBuff holds one frame at a time and is written again from index 0 after each reset.
        /// </summary>
        private byte[] RxBuff = new byte[2000];
        private byte[] theIncomingBytes = new byte[4000];

        /// <summary>
        /// AcceptSocket blocks until a client connects, so construction waits for a connection. The
        /// listener stays with the caller for further accepts.
        /// </summary>
        public ParserCP22(ref TcpListener listenHere, ref FileData td,bool quiet)
        {
            tcpClient = listenHere.AcceptSocket();

            theData = td;
            ResetParser();
            this.theServerCommand = null;
            this.theClockCommand = null;
            this.RxNextIn = 0;
            this.RxNextRead = 0;
            this.ResetParser();
            Started = DateTime.Now;
            AllDone = false;
            this.KeepQuiet = quiet;
        }

        /// <summary>
        /// The finally block closes the socket even when ControlLoop throws, for example a
        /// SocketException from Receive or Send.
        /// </summary>
        public void SendThread()
        {
            AllDone = false;
            Started = DateTime.Now;
            try
            {
                while (!AllDone)
                {
                    this.ControlLoop();
                    Thread.Sleep(10);
                }
            }
            finally
            {
                tcpClient.Close();
            }
        }

        /// <summary>
        /// Drops the partial frame. Old bytes stay in RxBuff but are overwritten from index 0.
        /// </summary>
        private void ResetParser()
        {
            this.RxIn = 0;
            this.RxState = 0;
        }

        private void AddCharacter(byte c)
        {
            // Add a character to the string.
            // Start in State 0
            // A message that does not fit in the buffer is dropped.
            if (RxIn >= RxBuff.Length)
                this.ResetParser();
            // After an overflow reset, the byte is stored at index 0 and judged as a first byte in
            // state 0.
            RxBuff[RxIn++] = c;

            switch (this.RxState)
            {
                // First byte: 0x43 starts a clock read frame, and 0x24 starts a frame whose second
                // byte chooses the family. Any other byte is discarded.
                case 0:
                    {
                        switch (c)
                        {
                            case 0x43:
                                {
                                    // C
                                    this.thePossibleClockCommand = new CommandCP22_Read();
                                    this.RxState = 1200;
                                    break;
                                }

                            case 0x24:
                                {
                                    this.RxState = 300;
                                    break;
                                }

                            default:
                                {
                                    this.ResetParser();
                                    break;
                                }
                        }
                        break;
                    }

                // Second byte: 0x41 leads to the server commands, while 0x4D, 0x53 and 0x54 each
                // choose a clock command. A byte that matches none of these resets the parser and
                // is not looked at again as a new first byte.
                case 300:
                    {
                        switch (c)
                        {
                            case 0x41:
                                {
                                    this.RxState = 400;
                                    break;
                                }

                            case 0x4D:
                                {
                                    this.thePossibleClockCommand = new CommandCP22_Manual();
                                    this.RxState = 1200;
                                    break;
                                }

                            case 0x53:
                                {
                                    this.thePossibleClockCommand = new CommandCP22_Write();
                                    this.RxState = 1200;
                                    break;
                                }

                            case 0x54:
                                {
                                    this.thePossibleClockCommand = new CommandCP22_Time();
                                    this.RxState = 1200;
                                    break;
                                }

                            default:
                                {
                                    this.ResetParser();
                                    break;
                                }
                        }
                        break;
                    }

                // The third byte chooses the server command. These letters match the tc[2] checks
                // in each IsValid, which sees the same byte again at index 2.
                case 400:
                    {
                        switch (c)
                        {
                            case 0x61:
                                {
                                    // a
                                    this.thePossibleServerCommand = new CommandServerCommoCheck();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x62:
                                {
                                    // b
                                    this.thePossibleServerCommand = new CommandServerGetGroupExist();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x63:
                                {
                                    // c
                                    this.thePossibleServerCommand = new CommandServerGetGroupData();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x64:
                                {
                                    // d
                                    this.thePossibleServerCommand = new CommandServerGetLocationData();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x65:
                                {
                                    // e
                                    this.thePossibleServerCommand = new CommandServerSaveData();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x66:
                                {
                                    // f
                                    this.thePossibleServerCommand = new CommandServerSetGroupData();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x67:
                                {
                                    // g
                                    this.thePossibleServerCommand = new CommandServerSetLocationData();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x68:
                                {
                                    // h
                                    this.thePossibleServerCommand = new CommandServerSetMasterGroupData();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x69:
                                {
                                    // i
                                    this.thePossibleServerCommand = new CommandServerSaveDayplanNames();
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x6A:
                                {
                                    // j
                                    this.thePossibleServerCommand = new CommandServerGetDayplanNames();
                                    this.RxState = 1100;
                                    break;
                                }

                            // k needs a fourth byte to choose which file is sent.
                            case 0x6B:
                                {
                                    // k
                                    this.RxState = 1150;
                                    break;
                                }

                            default:
                                {
                                    this.ResetParser();
                                    break;
                                }
                        }
                        break;
                    }

                // Every later byte calls IsValid with the whole frame so far. UNDECIDED keeps this
                // state and waits for more bytes. VALID stores the command for ControlLoop and
                // logs it, and INVALID drops the frame.
                case 1100:
                    {
                        switch (thePossibleServerCommand.IsValid(RxBuff, RxIn))
                        {
                            case CommandServer.VALID:
                                {
                                    theServerCommand = this.thePossibleServerCommand;
                                    this.AddCommandDescription(theServerCommand.GetDisplayString());
                                    this.ResetParser();
                                    break;
                                }

                            case CommandServer.INVALID:
                                {
                                    this.ResetParser();
                                    break;
                                }

                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }

                // The file commands share the FileData reference and differ only in the file name
                // they are given.
                case 1150:
                    {
                        switch (c)
                        {
                            case 0x61:
                                {
                                    // a
                                    this.thePossibleServerCommand = new CommandServerGetFile(ref this.theData, "dayplan.csv");
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x62:
                                {
                                    // b
                                    this.thePossibleServerCommand = new CommandServerGetFile(ref this.theData, "groups.csv");
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x63:
                                {
                                    // c
                                    this.thePossibleServerCommand = new CommandServerGetFile(ref this.theData, "locations.csv");
                                    this.RxState = 1100;
                                    break;
                                }

                            case 0x64:
                                {
                                    // d
                                    this.thePossibleServerCommand = new CommandServerGetFile(ref this.theData, "steps.csv");
                                    this.RxState = 1100;
                                    break;
                                }

                            default:
                                {
                                    this.ResetParser();
                                    break;
                                }
                        }
                        break;
                    }

                // Clock frames are judged the same way, but by the clock command's own IsValid. A
                // VALID clock command is then handled inside FindClientCommands, not in
                // ControlLoop.
                case 1200:
                    {
                        switch (thePossibleClockCommand.IsValid(RxBuff, RxIn))
                        {
                            case CommandServer.VALID:
                                {
                                    this.theClockCommand = this.thePossibleClockCommand;
                                    this.AddCommandDescription(this.theClockCommand.GetDisplayString());
                                    this.ResetParser();
                                    break;
                                }

                            case CommandServer.INVALID:
                                {
                                    this.ResetParser();
                                    break;
                                }

                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Moves waiting socket bytes into the queue, then parses until the queue is empty or a
        /// server command is recognised. In the second case the remaining bytes stay queued,
        /// because ControlLoop calls this again only after that command is cleared.
        /// </summary>
        private void FindClientCommands()
        {
            int i,
                bytesRead;
            byte[] buff = new byte[1000];
            MasterGroup mg;
            Group gp;
            Location lc;
            Group tg;
            MasterGroup tmg;
            Location tl;

            //-- Read ALL available bytes from the first socket.
            if (tcpClient.Available > 0)
            {
                // Reads at most 1000 bytes per call. The Available check means Receive is called
                // only when data is already waiting.
                bytesRead = tcpClient.Receive(buff, 1000, SocketFlags.None);
                for (i = 0; i < bytesRead; i++)
                {
                    theIncomingBytes[RxNextIn++] = buff[i];
                    // The index wraps at 4000, the size of theIncomingBytes.
                    RxNextIn %= 4000;
                }
            }

            //-- Read ALL bytes from the incoming queue.
            while (RxNextIn != RxNextRead)
            {
                AddCharacter(theIncomingBytes[RxNextRead++]);
                RxNextRead %= 4000;
                // A recognised server command gets its master group, group and location resolved
                // and the socket attached, and parsing stops here.
                if (theServerCommand != null)
                {
                    mg = theData.FindMasterGroup(theServerCommand.MasterGroupNumber);
                    gp = theData.FindGroup(theServerCommand.MasterGroupNumber, theServerCommand.GroupNumber);
                    lc = theData.FindLocation(
                        theServerCommand.MasterGroupNumber,
                        theServerCommand.GroupNumber,
                        theServerCommand.LocationNumber);
                    theServerCommand.theMasterGroup = mg;
                    theServerCommand.theLocation = lc;
                    theServerCommand.theGroup = gp;
                    theServerCommand.theClientSocket = tcpClient;
                    return;
                }
                else if (theClockCommand != null)
                {
                    tmg = theData.FindMasterGroup(theClockCommand.MasterGroupNumber);
                    tg = theData.FindGroup(theClockCommand.MasterGroupNumber, theClockCommand.GroupNumber);
                    tl = theData.FindLocation(
                        theClockCommand.MasterGroupNumber,
                        theClockCommand.GroupNumber,
                        theClockCommand.LocationNumber);
                    theClockCommand.theMasterGroup = tmg;
                    theClockCommand.theLocation = tl;
                    theClockCommand.theGroup = tg;
                    theClockCommand.theClientSocket = tcpClient;

                    // Only clock commands with clock communication are forwarded. Others are
                    // cleared without ending the session.
                    if (theClockCommand.HasClockCommo())
                    {
                        var addresses = new List<String>();

                        // Send to all locations, or to the one location found
                        if (tl == null) // Not found
                        {
                            // When the location is not found, the command goes to every address
                            // FileData fills into the list.
                            theData.FillIPList(ref addresses);
                        }
                        else
                        {
                            addresses.Add(tl.IPAddress);
                        }
                        foreach (string nextIPAddress in addresses)
                        {
                            theClockCommand.IPAddress = nextIPAddress;
                            theClockCommand.KickSendCommand();
                            // Start followed by Join runs each send to completion, one after
                            // another, so this loop blocks until every address is done.
                            Thread t = new Thread(theClockCommand.SendThread);
                            Started = DateTime.Now; 
                            t.Start();
                            t.Join();
                        }
                        // After forwarding, the session ends at the next loop check in SendThread.
                        AllDone = true;
                    }
                    // The command is cleared whether or not it was forwarded, and parsing
                    // continues with the next queued byte.
                    this.theClockCommand = null;
                }
            }
        }

        private void ControlLoop()
        {
            int len;
            byte[] s;
            TimeSpan ts;

            // Ends the session when there is no socket or it no longer reports a connection.
            if (tcpClient == null)
            {
                AllDone = true;
                return;
            }
            if (!tcpClient.Connected)
            {
                AllDone = true;
                return;
            }

            //-- Find new client commands
            if (this.theServerCommand == null)
                FindClientCommands();

            //-- Process a command
            if (this.theServerCommand != null)
            {
                // A new 1500-byte buffer receives each reply.
                s = new byte[1500];
                //-- if there is something to send
                if (this.theServerCommand.HasClientCommo())
                {
                    // A response length of 0, such as for a missing group or location, makes Send
                    // transmit nothing.
                    len = this.theServerCommand.GetClientResponse(s, ref theData);
                    tcpClient.Send(s, len, SocketFlags.None);
                    Thread.Sleep(29);
                    // Because the base AllDone returns true, this ends the session after one
                    // reply. Resetting Started makes the timeout count from this reply.
                    AllDone = this.theServerCommand.AllDone();
                    Started = DateTime.Now;
                }
                //-- Command is done - stop processing
                if (this.theServerCommand.AllDone())
                    this.theServerCommand = null;
            }

            // Check for any outstanding Commands (Standard use 15 seconds)
            ts = DateTime.Now - Started;
            // The session ends after 15 seconds without a reply or clock send; for example, a
            // client that connects and sends only part of a frame is dropped once 15 s have passed
            // since Started.
            if (ts.TotalSeconds > 15)
                AllDone = true;
        }

        // Add a command to the list
        public void AddCommandDescription(String st)
        {
            // If we want to stay quiet, add nothing
            if (KeepQuiet)
                return;
            // Build Command Description
            String myCommand = DateTime.Now.ToLongTimeString() + " : " + st;
            // Add to String Vector
            ClientRxCommands.Add(myCommand);
        }
    }
}
