/*
 * Builds, parses and sends a manual relay command for one master group, group and location
 * address. GetCommand writes a six-byte frame, and IsValid reads the same layout back into the
 * address fields and relay flags. Every constructor with an on/off argument sets both relay flags
 * to that value, so the relay byte is 0x03 for on and 0x00 for off. Both control loops are polled
 * repeatedly: each waits for CountDown, sends one CPR manual command by SMS through a Numerex or
 * RTCM2M handler, then returns false on a later call or once a timeout passes.
 */
using System;
using System.Windows.Forms;
using LibraryNumerex;
using LibraryRTCM2M;
using LibraryConstants;

namespace FENLALIO
{
    public class CommandCP22_Manual : CommandCP22
    {
        /// <summary>
        /// Bit 0 of the relay byte, and the only flag passed on to the SMS command and shown in the
        /// display string.
        /// </summary>
        bool Relay1;
        /// <summary>
        /// Bit 1 of the relay byte.
        /// </summary>
        bool Relay2;

        public CommandCP22_Manual(int mg, int gp, int loc, bool onoff)
            : base(mg,gp,loc)
        {
            Relay1 = onoff;
            Relay2 = onoff;
        }

        public CommandCP22_Manual(Group gp, Location loc, bool onoff)
            : base(gp,loc)
        {
            Relay1 = onoff;
            Relay2 = onoff;
        }

        public CommandCP22_Manual(Group gp, bool onoff)
            : base(gp)
        {
            Relay1 = onoff;
            Relay2 = onoff;
        }

        public CommandCP22_Manual(Location loc, bool onoff)
            : base(loc)
        {
            Relay1 = onoff;
            Relay2 = onoff;
        }

        public CommandCP22_Manual()
        {
            Relay1 = false;
            Relay2 = false;
        }

        public override int GetCommand(byte[] s)
        {
            int i;

            i = 0;

            s[i++] = SYLAVIOConstants.ConvertAscii('$');       /* This special Write command has a special command code "$M" */
            s[i++] = SYLAVIOConstants.ConvertAscii('M');

            // Each address number takes one byte in BCD form.
            s[i++] = SYLAVIOConstants.HEXtoBCD(_mg);   
            s[i++] = SYLAVIOConstants.HEXtoBCD(_gp);
            s[i++] = SYLAVIOConstants.HEXtoBCD(_loc);

            // Relay byte: bit 0 from Relay1, bit 1 from Relay2, so onoff true from a constructor
            // gives 0x03.
            if(Relay1)
                s[i] = 0x01;
            else
                s[i] = 0x00;

            if (Relay2)
                s[i] |= 0x02;

            i += 1;


            // The result is always 6: two code bytes, three address bytes and one relay byte.
            return i;
        }

        public override bool HasClockCommo()
        {
            return true;
        }

        public override bool HasSMSCommo()
        {
            return true;
        }

        /// <summary>
        /// Only exactly 6 bytes is treated as a full manual frame. Longer input returns INVALID and
        /// shorter returns UNDECIDED. Relay bits are decoded with the same bit mapping as GetCommand.
        /// </summary>
        public override int IsValid( byte[] tc, int len)
        {
            if (len == 6)
            {
				// Bytes 0 and 1 are not checked here, and decoding overwrites this object's own
				// address fields.
				_mg = SYLAVIOConstants.BCDtoHEX(tc[2]);
				_gp = SYLAVIOConstants.BCDtoHEX(tc[3]);
                _loc = SYLAVIOConstants.BCDtoHEX(tc[4]);

                Relay1 = ((tc[5] & 1) > 0);
                Relay2 = ((tc[5] & 2) > 0);
                return VALID;
            }
            else if (len > 6)
                return INVALID;
            else
                return UNDECIDED;    
        }

        public override string GetDisplayString()
        {
            string tr;
            // Only Relay1 decides whether ON or OFF is shown.
            if(Relay1)
                tr = "ON";
            else
                tr = "OFF";

            return("AP22 Manual Command " + tr + " MG = " + MasterGroupNumber.ToString() + "; GP = " 
                    + GroupNumber.ToString() + "; LOC = " + LocationNumber.ToString() + ".");    
        }

        #region SMSCommoMessageControl

        public override bool ControlLoopNumerex()
        {
            DateTime tn;
            bool stayin = true;
            TimeSpan ts;

            // State 0 waits for CountDown, state 1 sends once, and state 2 ends the loop.
            switch (CommandState)
            {
                case 0:
                    if (DateTime.Now > CountDown)
                        CommandState = 1;
                    break;
                case 1:
                    CommandCPR_Manual Cmd =
                        new CommandCPR_Manual(MasterGroupNumber, GroupNumber, LocationNumber, Relay1);
                    // The parameterless GetCommand gives the buffer size, then the overload fills
                    // a buffer of exactly that size.
                    int buflen = Cmd.GetCommand();
                    byte[] sms = new byte[buflen];
                    Cmd.GetCommand(sms);

                    NumerexHandler sendit_n = new NumerexHandler();
                    sendit_n.SendSMS(sms, buflen, IMSI);

                    CommandState++;
                    break;
                case 2:
                    stayin = false;
                    break;
            }

            tn = DateTime.Now;

            // While still waiting in state 0 this span is negative; once CountDown is more than 15
            // seconds past, the loop ends in any state.
            ts = tn - CountDown;
            if (ts.TotalSeconds > 15)
            {   //emergency exit
                stayin = false;
            }

            // A hard limit of 60 seconds from _startTime, whatever the state.
            ts = tn - _startTime;
            if (ts.TotalSeconds > 60)
            {   //emergency exit
                stayin = false;
            }
            // true asks the caller to call again; false ends the command.
            return stayin;
        }

        public override bool ControlLoopSylavioSMS()
        {
            DateTime tn;
            bool stayin = true;
            TimeSpan ts;
            int CPRerrorCode = 0;

            switch (CommandState)
            {
                case 0:
                    if (DateTime.Now > CountDown)
                        CommandState = 1;
                    break;
                case 1:
                    CommandCPR_Manual Cmd =
                        new CommandCPR_Manual(MasterGroupNumber, GroupNumber, LocationNumber, Relay1);
                    int buflen = Cmd.GetCommand();
                    byte[] sms = new byte[buflen];
                    Cmd.GetCommand(sms);

                
                    RTCM2MHandler sendit_n =
                        new RTCM2MHandler(_agencyName, _passWord);
                    // The handler reports a failed send through CPRerrorCode.
                    sendit_n.SendSMS(sms, buflen, IMSI, ref CPRerrorCode);

                    // Both branches end in state 2 (1 + 1, or set directly), so a failed send is
                    // not retried and the next call returns false.
                    if (CPRerrorCode == 0)
                    {
                        CommandState++;
                    }
                    else
                    {
                        CommandState = 2;
                    }
                        break;
                case 2:
                    stayin = false;
                    break;
            }

            tn = DateTime.Now;

            ts = tn - CountDown;
            if (ts.TotalSeconds > 15)
            {   //emergency exit
                stayin = false;
            }

            ts = tn - _startTime;
            if (ts.TotalSeconds > 60)
            {   //emergency exit
                stayin = false;
            }

            return stayin;

        }
        #endregion

    }
}
