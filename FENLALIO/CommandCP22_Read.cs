/*
 * Runs a read of one CP22 clock location over either a TCP link or an SMS service and hands the
 * answer on. IsValid and GetCommand parse and build the six-byte read request, whose last three
 * bytes are the BCD master group, group and location. ControlLoop, ControlLoopNumerex and
 * ControlLoopSylavioSMS are polled state machines that share CommandState and CountDown. Each call
 * does at most one step and returns false once the command is finished. A TCP reply is stored in
 * the Location and echoed to the client socket. SMS replies are parsed into theSMSRead and then
 * sent to the client socket as a CP22 write command.
 */
using System;

using System.Windows.Forms;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using LibraryNumerex;
using LibraryConstants;

namespace FENLALIO
{
    public class CommandCP22_Read : CommandCP22
    {
        /// <summary>
        /// Counts ControlLoop calls so that only every 41st call advances the state machine.
        /// </summary>
        private int slowdown;
        /// <summary>
        /// Location that SMS replies are parsed into. It is replaced with a fresh copy of the
        /// target each time a read SMS is sent, so data from an earlier read does not mix in.
        /// </summary>
        private Location theSMSRead = new Location();

        public CommandCP22_Read( Group gp ):base(gp)
        {}

        public CommandCP22_Read(Location loc) 
            : base( loc )
        {
        }

        /// <summary>
        /// Keeps the client socket so that the clock's reply can be forwarded to the requester.
        /// </summary>
        public CommandCP22_Read(Location loc, Socket cs) 
            : base( loc )
        {
            _clientsocket = cs;
        }

        public CommandCP22_Read() 
        {}

        public override bool HasClockCommo()
        {
            return true;
        }

        // convert the member data to a command
        public override int IsValid( Byte[] tc, int len )
        {
            // Fewer than three bytes cannot be judged yet, so the caller keeps collecting.
            if ( len < 3 )
                return UNDECIDED;

            // tc[0] is not checked. Bytes 1 and 2 must be the ASCII characters '7' and '9', as
            // GetCommand writes them.
            if ( tc[1] != '7' )
                return INVALID;

            if (tc[2] != '9')
                return INVALID;

            // A complete request is exactly six bytes, for example 'C','7','9' followed by three
            // BCD address bytes. Only then are _mg, _gp and _loc decoded.
            if (len == 6)
            {
                _mg = SYLAVIOConstants.BCDtoHEX(tc[3]);
                 _gp = SYLAVIOConstants.BCDtoHEX(tc[4]);
                _loc = SYLAVIOConstants.BCDtoHEX(tc[5]);

                return VALID;
            }

            if (len > 6)
            {
                return INVALID;
            }

            // Lengths 3 to 5 that passed the header check are still incomplete.
            return UNDECIDED;
        }

        // convert the member data to a command
        public override int GetCommand( Byte[] s )
        {
            // Writes the six-byte request that IsValid accepts. s must hold at least six bytes,
            // and the returned count is the number of bytes written.
            int i = 0;

            s[i++] = ( Byte )'C';
            s[i++] = ( Byte )'7';
            s[i++] = ( Byte )'9';

            s[i++] = SYLAVIOConstants.HEXtoBCD(_mg);
            s[i++] = SYLAVIOConstants.HEXtoBCD(_gp);
            s[i++] = SYLAVIOConstants.HEXtoBCD(_loc);
            
            return i;
        }

        public override bool ControlLoop()
        {
            // The counter is incremented before the test. Calls 1 to 40 return true at once, and
            // the 41st resets it and runs one step.
            slowdown++;

            if ( slowdown <= 1*40 )
            {
                return true;
            }

            slowdown = 0;

            switch ( CommandState )
            {
                // State 0 opens a new connection to the location's address on port 2001 and sends
                // SendMe. Success leads to state 1, a connect exception to 99, and anything else
                // to state 3.
                case 0:
                    tcpClock = new TcpClient();
                    CommandState = 90;

                    try
                    {
                        if (IPAddress != null)
                        {
                            tcpClock.Connect(IPAddress, 2001);
                        }

                        else
                        {
                            CommandState = 3;
                        }
                    }

                    catch ( SocketException e )
                    {
                        // A failed connect closes the client and returns false at once. State 99
                        // makes any later call return false as well.
                        tcpClock.Close();
                        CommandState = 99;
                        return false;
                    }

                    try
                    {
                        if (tcpClock.Client.Connected)
                        {
                            NetworkStream theStream = tcpClock.GetStream();
                            theStream.Write( SendMe, 0, SendMeLength );
                            // Once the request is written, SendMeLength is zeroed, the receive
                            // index is reset and CountDown is started, so state 1 can time its
                            // wait.
                            SendMeLength = 0;
                            CommandState = 1;

                            theBufferIDX = 0;

                            CountDown = System.DateTime.Now;
                        }
                        else
                        {
                            CommandState = 3;
                        }
                    }

                    catch (Exception e)
                    {
                        CommandState = 3;
                    }

                    break;

                // wait for a response from the server
                case 1:

                    // State 1 polls for the reply. CountDown was set when the request went out, so
                    // more than 9 seconds without a complete reply ends the command.
                    DateTime now = System.DateTime.Now;

                    TimeSpan ct = now - CountDown;

                    if ( ct.TotalSeconds > 9.0 )
                    {
                        // The check below ends the command at once, so the connection is closed
                        // here.
                        tcpClock.Close();
                        CommandState = 2;
                        break;
                    }

                    if ( tcpClock.Client.Connected )
                    {
                        NetworkStream theStream = tcpClock.GetStream();
                        int count;

                        // Reads only what is already available, so the poll never blocks. New
                        // bytes are appended after theBufferIDX, so a reply split over several
                        // polls is checked as a whole.
                        if ( theStream.DataAvailable )
                        {
                            count = theStream.Read( theBuffer, theBufferIDX, 968 );
                        }
                        else
                        {
                            count = 0;
                        }
                        
                        theBufferIDX += count;

                        if (count > 0)
                        {
                            ClockSYLAVIO readClock = new ClockSYLAVIO();

                            // The accumulated bytes are tested on each poll. When ListenCommand
                            // accepts them, they are echoed unchanged to the client socket and the
                            // decoded clock is stored in the Location with the current time.
                            if (readClock.ListenCommand(theBuffer, theBufferIDX))
                            {
                                if (_clientsocket != null && _clientsocket.Connected)
                                {
                                    _clientsocket.Send(theBuffer, theBufferIDX, SocketFlags.None);
                                }

                                if (_location != null)
                                    _location.SetReadData(readClock);

                                CommandState = 2;
                            }
                        }
                    }
                    else
                    {
                        // A dropped connection ends the wait without data.
                        CommandState = 2;
                    }

                    break;

                case 2:

                // States 2 and 3 close the connection and set CountDown to DateTime.MinValue. The
                // elapsed-time check below then sees far more than 9 seconds and returns false,
                // which ends the command.
                case 3:
                    CommandState = 0;
                    tcpClock.Close();
                    CountDown = System.DateTime.MinValue;
                    break;

                case 99:
                    return false;

                default:
                    break;
            }

            // Runs after every step. Besides the 9-second limit from CountDown, any command more
            // than 60 seconds past _startTime is ended.
            TimeSpan et = System.DateTime.Now - CountDown;

            if ( et.TotalSeconds > 9.0 )
            {
                return false;
            }

            if ((System.DateTime.Now - _startTime).TotalSeconds > 1.0 * 60 * 1)
            {
                return false;
            }

            return true;
        }

        public override string GetDisplayString()
        {
            string s;

            s = "Command CP22 Read " + _mg + " " + _gp + " " + _loc + ".";

            return s;
        }

        public override bool HasSMSCommo()
        {
            return true;
        }

        /// <summary>
        /// Polled SMS flow through NumerexHandler. State 0 reads pending messages into theSMSRx,
        /// state 1 sends the read request, state 2 collects replies and state 3 forwards the
        /// result; true means call again.
        /// </summary>
        public override bool ControlLoopNumerex()
        {
            Byte[] toSendCmd;
            int ReturnLen, r;
            CommandSMS_Read theCommand;
            NumerexHandler theNumerexSMS;

            switch (CommandState)
            {
                case 0:
                    // Each call returns at once until CountDown passes, so polling is paced
                    // without blocking.
                    if ( DateTime.Now < CountDown )
                    {
                        return true;
                    }

                    theNumerexSMS = new NumerexHandler();

                    r = theNumerexSMS.ReadSMS(theSMSRx);

                    // The flow goes on only when ReadSMS returns 0, after a one-second pause. Any
                    // other result polls again 100 ms later.
                    if ( r == 0 )
                    {
                        CountDown = DateTime.Now.AddSeconds( 1 );
                        CommandState = 1;
                    }

                    else
                    {
                        CountDown = DateTime.Now.AddMilliseconds( 100 );
                    }

                    break;

                case 1:
                    if ( DateTime.Now < CountDown )
                    {
                        return true;
                    }

                    Group gp;
                    // IMSITarget picks the group and location to read. GetCommand with no buffer
                    // gives the length, so the buffer is sized before the second call fills it.
                    Location target = IMSITarget(out gp);
                    theCommand = new CommandSMS_Read( gp, target );
                    ReturnLen = theCommand.GetCommand();
                    toSendCmd = new Byte[ReturnLen];
                    theCommand.GetCommand( toSendCmd );
                    theNumerexSMS = new NumerexHandler();
                    theNumerexSMS.SendSMS( toSendCmd, ReturnLen, IMSI );
                    CommandState = 2;
                    // Replies are awaited for 30 seconds, and theSMSRx is emptied so it holds only
                    // replies to this request.
                    CountDown = DateTime.Now.AddSeconds( 30 );
                    theSMSRead = new Location( target.MasterGroupNumber, target.GroupNumber, target.LocationNumber );
                    theSMSRx.RemoveRange( 0, theSMSRx.Count );
                    break;

                case 2:

                    if (DateTime.Now < CountDown)
                    {
                        // While the deadline holds, each message is fed to a parser bound to
                        // theSMSRead and added to theSMSRx. Each message also pushes the deadline
                        // 30 seconds further, so the wait ends 30 seconds after the last message.
                        List<NumerexSMSBody> theSMSList = new List<NumerexSMSBody>();
                        theNumerexSMS = new NumerexHandler();
                        r = theNumerexSMS.ReadSMS( theSMSList );
                        CommandSMS_SetupType3 theCmdSetup;
                        Byte[] theSMSMessage;
                        int i;

                        ParserSMS2 theParser = new ParserSMS2( ref theSMSRead );

                        foreach ( NumerexSMSBody s in theSMSList )
                        {
                            if ( s!=null)
                            {
                                theParser.AddString( s.theMessage );
                                CountDown = DateTime.Now.AddSeconds( 30 );
                                theSMSRx.Add( s );
                                theCmdSetup = new CommandSMS_SetupType3();
                                theSMSMessage = new Byte[170];
                                i = 0;

                                // The message text is copied byte by byte into a 170-byte buffer
                                // so CommandSMS_SetupType3 can check it. A valid setup with
                                // HasDayplan9 moves the flow to state 3 on the next call.
                                foreach ( char c in s.theMessage )
                                {
                                    theSMSMessage[i++] = (Byte)c;
                                }

                                if ( theCmdSetup.IsValid( theSMSMessage, i ) == VALID && theCmdSetup.HasDayplan9 )
                                {
                                    CommandState = 3;
                                }
                            }
                        } // foreach
                        
                        return true;
                    }
                    else
                    {
                        // When 30 seconds pass with no further message, the state is set to 3 and
                        // false is returned.
                        CommandState = 3;
                        return false;
                    }

                case 3:
                    // State 3 rebuilds a Group from the parsed location and loads it with the read
                    // clock. It sends a CP22 write command carrying that clock's time to the
                    // client socket, when one is set, and false ends the command.
                    Group readGroup = new Group( theSMSRead.MasterGroupNumber, theSMSRead.GroupNumber );
                    readGroup.SetData( theSMSRead.GetReadClock() );
                    CommandCP22_Write theCommandWrite = new CommandCP22_Write( readGroup, theSMSRead, theSMSRead.GetReadClock().ClockTime );
                    ReturnLen = theCommandWrite.GetCommand();
                    toSendCmd = new Byte[ReturnLen];
                    theCommandWrite.GetCommand( toSendCmd );
                    if ( _clientsocket != null )
                        _clientsocket.Send( toSendCmd );
                    return false;


                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as ControlLoopNumerex but through RTCM2MHandler. It returns true while waiting
        /// and sends every failure to state 99, which makes the next call return false.
        /// </summary>
        public override bool ControlLoopSylavioSMS()
        {
            Byte[] toSendCmd;
            int ReturnLen, irc, status;
            CommandSMS_Read theCommand;
            LibraryRTCM2M.RTCM2MHandler theSylavioSMS;
            string[] to = new string[10];
            string[] body = new string[10];

            status = 0;
            irc = 0;

            switch (CommandState)
            {
                case 0:
                    if ( DateTime.Now < CountDown )
                    {
                        break;
                    }

                    theSylavioSMS = new LibraryRTCM2M.RTCM2MHandler(_agencyName, _passWord);

                    // ReadSMS fills up to ten entries of to and body and reports status and irc by
                    // reference. A non-zero status ends the command, while irc decides whether to
                    // move on after one second or poll again after 100 ms.
                    theSylavioSMS.ReadSMS( ref to, ref body, ref status, ref irc );
                    
                    if ( status == 0 )
                    {
                        if ( irc == 0 )
                        {
                            CountDown = DateTime.Now.AddSeconds( 1 );
                            CommandState = 1;
                        }

                        else
                        {
                            CountDown = DateTime.Now.AddMilliseconds( 100 );
                        }
                    }
                    else
                    {
                        CommandState = 99;
                    }
                    break;

                case 1:
                    if ( DateTime.Now < CountDown )
                    {
                        break;
                    }

                    Group gp;
                    Location target = IMSITarget(out gp);
                    theCommand = new CommandSMS_Read( gp, target );
                    ReturnLen = theCommand.GetCommand();
                    toSendCmd = new Byte[ReturnLen];
                    theCommand.GetCommand( toSendCmd );
                    theSylavioSMS = new LibraryRTCM2M.RTCM2MHandler(_agencyName, _passWord);
                    status = 0;
                    theSylavioSMS.SendSMS( toSendCmd, ReturnLen, IMSI, ref status );

                    // A send failure, meaning a non-zero status, goes to state 99 instead of
                    // waiting for replies.
                    if ( status == 0 )
                    {
                        CommandState = 2;
                        CountDown = DateTime.Now.AddSeconds( 30 );
                        theSMSRead = new Location( target.MasterGroupNumber, target.GroupNumber, target.LocationNumber );
                        theSMSRx.RemoveRange( 0, theSMSRx.Count );
                    }

                    else
                    {
                        CommandState = 99;
                    }

                    break;

                case 2:

                    if (DateTime.Now < CountDown)
                    {
                        theSylavioSMS = new LibraryRTCM2M.RTCM2MHandler(_agencyName, _passWord);

                        theSylavioSMS.ReadSMS( ref to, ref body, ref status, ref irc );

                        if ( status == 0 )
                        {
                            CommandSMS_SetupType3 theCmdSetup;
                            Byte[] theSMSMessage;
                            int i;

                            ParserSMS2 theParser = new ParserSMS2( ref theSMSRead );

                            // The arrays hold at most ten messages, and the first null entry of to
                            // marks the end. Each entry of to is what gets parsed and checked, and
                            // body is kept with it in theSMSRx.
                            for ( int j=0; j<10; j++ )
                            {
                                string sto = to[j];
                                string sbo = body[j];

                                if (sto == null)
                                {
                                    break;
                                }

                                theParser.AddString( sto );
                                CountDown = DateTime.Now.AddSeconds( 30 );
                                theSMSRx.Add( new NumerexSMSBody( sto, sbo ) );
                                theCmdSetup = new CommandSMS_SetupType3();
                                theSMSMessage = new Byte[170];
                                i = 0;

                                foreach ( char c in sto )
                                {
                                    // At most 170 characters are copied, the size of the buffer,
                                    // so a longer text is cut and checked in its shortened form.
                                    if( i > 169 )
                                    {
                                        break;
                                    }

                                    theSMSMessage[i++] = (Byte)c;
                                }

                                if ( theCmdSetup.IsValid( theSMSMessage, i ) == VALID && theCmdSetup.HasDayplan9 )
                                {
                                    CommandState = 3;
                                }
                            } // foreach
                        }

                        else
                        {
                            // A failed read, or a 30-second deadline that has passed, ends the
                            // command through state 99.
                            CommandState = 99;
                        }
                    }
                    else
                    {
                        CommandState = 99;
                    }

                    break;

                case 3:
                    Group readGroup = new Group( theSMSRead.MasterGroupNumber, theSMSRead.GroupNumber );
                    readGroup.SetData( theSMSRead.GetReadClock() );
                    CommandCP22_Write theCommandWrite = new CommandCP22_Write( readGroup, theSMSRead, theSMSRead.GetReadClock().ClockTime );
                    ReturnLen = theCommandWrite.GetCommand();
                    toSendCmd = new Byte[ReturnLen];
                    theCommandWrite.GetCommand( toSendCmd );
                    if ( _clientsocket != null )
                        _clientsocket.Send( toSendCmd );
                    // After forwarding, state 99 makes the next call return false.
                    CommandState = 99;
                    break;

                case 99:
                default:
                    return false;
            }

            return true;
        }
    }
}
