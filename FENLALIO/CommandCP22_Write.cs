/*
 * Builds and checks CP22 write frames that set a group's controller clock and send its day plans,
 * annual plans, default plans and relay flag. It also drives a timed series of setup SMS messages
 * to the same target. GetCommand fills a scratch buffer through GetCommandHelper, patches the
 * length field the helper left open, and hands the body to BuildCP22_CRC for the final frame.
 * IsValid parses a received frame header and reports whether the frame is complete. The two
 * control loops are called repeatedly and share CommandState, CountDown and dpn, stepping through
 * three kinds of setup message separated by 12-second waits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LibraryConstants;
using LibraryRTCM2M;
using LibraryNumerex;

namespace FENLALIO
{
    public class CommandCP22_Write : CommandCP22
    {
        /// <summary>
        /// Passed by reference to each type-3 SMS command; the control loops reset it to 1 after
        /// the type-2 message and stop once it reaches 10.
        /// </summary>
        int dpn;
        /// <summary>
        /// Relay flag written as the final body byte; only the constructor taking a DateTime reads
        /// it from the location's clock reading, and the others leave it false.
        /// </summary>
        bool theRelay;
        /// <summary>
        /// Time encoded into the frame, fixed at construction, so a command built early sends that
        /// earlier time.
        /// </summary>
        DateTime ClockTime;

        public CommandCP22_Write(Group gp)
            : base(gp)
        {
            dpn = 1;
            ClockTime = DateTime.Now;
            theRelay = false;
        }

        public CommandCP22_Write(Group gp, Location loc)
            : base(gp, loc)
        {
            dpn = 1;
            IPAddress = loc.IPAddress;
            ClockTime = DateTime.Now;
            theRelay = false;
        }

        public CommandCP22_Write(Group gp, Location loc, DateTime dt)
            : base(gp, loc)
        {
            dpn = 1;
            IPAddress = loc.IPAddress;
            ClockTime = dt;

            theRelay = loc.GetReadClock().RelayStatus;
        }

        public CommandCP22_Write()
        {
            dpn = 1;
            ClockTime = DateTime.Now;
            theRelay = false;
        }

        public override int GetCommand(byte[] s)
        {
            int i, cs, li;
            byte[] tb = new byte[SYLAVIOConstants.AP22_LENGTH];

			// Without a group there are no plans to read, so no frame is built and 0 is returned.
			if (_group == null)
			{
				return 0;
			}

            i = 0;

            // li receives the index of the two length bytes that the helper left as zero.
            i = GetCommandHelper(i, tb, out li);

            // Length is stored high byte first as the body length plus four, which covers four
            // bytes beyond the body that this method does not write; a 60-byte body gives 0 then
            // 64.
            tb[li] = SYLAVIOConstants.HEXtoBYTE((i + 4) / 256);
            tb[li + 1] = SYLAVIOConstants.HEXtoBYTE((i + 4) % 256);

            // The result is whatever BuildCP22_CRC returns for the first i bytes of tb with the
            // output buffer s.
            cs = SYLAVIOConstants.BuildCP22_CRC(tb, i, s);
            return cs;
        }

        /// <summary>
        /// Writes the frame body into sm from index i and returns the index after the last byte
        /// written; lenindex tells the caller where the length field sits so it can be filled once
        /// the size is known.
        /// </summary>
        protected int GetCommandHelper(int i, byte[] sm, out int lenindex)
        {
            byte bv;
            int y;

            sm[i++] = SYLAVIOConstants.ConvertAscii('S');

            // Master, group and location numbers go out as one BCD byte each.
            sm[i++] = SYLAVIOConstants.HEXtoBCD(_mg);
            sm[i++] = SYLAVIOConstants.HEXtoBCD(_gp);
            sm[i++] = SYLAVIOConstants.HEXtoBCD(_loc);

            lenindex = i;
            sm[i++] = 0;        //place holder for length
            sm[i++] = 0;

            // Clock fields follow in second, minute, hour, weekday, day, month, year order; the
            // hour uses its own HOURtoBCD conversion.
            bv = SYLAVIOConstants.HEXtoBCD(ClockTime.Second);
            sm[i++] = bv;

            bv = SYLAVIOConstants.HEXtoBCD(ClockTime.Minute);
            sm[i++] = bv;

            bv = SYLAVIOConstants.HOURtoBCD(ClockTime.Hour);
            sm[i++] = bv;

            // DayOfWeek counts Sunday as 0, so adding 1 sends Sunday as 1 and Saturday as 7.
            bv = SYLAVIOConstants.HEXtoBCD(((int)ClockTime.DayOfWeek) + 1);
            sm[i++] = bv;

            bv = SYLAVIOConstants.HEXtoBCD(ClockTime.Day);
            sm[i++] = bv;

            bv = SYLAVIOConstants.HEXtoBCD(ClockTime.Month);
            sm[i++] = bv;

            // Subtracting 2000 leaves only the two-digit year for BCD conversion.
            bv = SYLAVIOConstants.HEXtoBCD(ClockTime.Year - 2000);
            sm[i++] = bv;

            bv = SYLAVIOConstants.HEXtoBCD(3);  //hardwired for all locations
            sm[i++] = bv;

            bv = SYLAVIOConstants.HEXtoBCD(2);   //hardwired for all locations
            sm[i++] = bv;

            bv = SYLAVIOConstants.HEXtoBCD(11); //hardwired for all locations
            sm[i++] = bv;

            bv = SYLAVIOConstants.HEXtoBCD(1);  //hardwired for all locations
            sm[i++] = bv;

            // The count byte is written as zero first and overwritten after the loop, because the
            // number of non-empty plans is known only once they have been written.
            int numdayplanpos = i;
            int numdayplans = 0;
            sm[i++] = SYLAVIOConstants.HEXtoBYTE(numdayplans);

            // The outer loop over plan numbers emits plans in ascending number order, whatever
            // their order in theDayPlans; plans with no steps, or with numbers outside 1 to
            // AP22_DAYPLANMAX, are left out and not counted.
            for (y = 1; y <= SYLAVIOConstants.AP22_DAYPLANMAX; y++)
            {
                foreach (DayPlan dp in _group.theDayPlans)
                {
                    if (y == dp.DayPlanNumber)
                    {
                        if (dp.theSteps.Count > 0) //i.e. not zero length
                        {
                            numdayplans++;
                            // FillDataCP22 returns the new write index, because a day plan's
                            // length depends on its steps.
                            i = dp.FillDataCP22(sm, i);
                        }
                    }
                }
            }
            sm[numdayplanpos] = SYLAVIOConstants.HEXtoBYTE(numdayplans);

            // Same placeholder-then-patch pattern, this time for the annual plan count.
            int numannualspos = i;
            int numannuals = 0;
            sm[i++] = SYLAVIOConstants.HEXtoBYTE(numannuals);

            List<AnnualPlanCPX> tap = new List<AnnualPlanCPX>();

            _group.FillAP22Annuals(tap);

            foreach (AnnualPlanCPX ap in tap)
            {
                // FillCP22Data returns no index, so the write position advances by a fixed 7 bytes
                // per annual entry.
                ap.FillCP22Data(sm, i);
                i += 7;
                numannuals++;
            }

            sm[numannualspos] = SYLAVIOConstants.HEXtoBYTE(numannuals);

            // Seven default-plan bytes, indexes 0 to 6, are taken from the group's default plan.
            sm[i++] = _group.theDefaultPlan.GetDefaultPlan(0);
            sm[i++] = _group.theDefaultPlan.GetDefaultPlan(1);
            sm[i++] = _group.theDefaultPlan.GetDefaultPlan(2);
            sm[i++] = _group.theDefaultPlan.GetDefaultPlan(3);
            sm[i++] = _group.theDefaultPlan.GetDefaultPlan(4);
            sm[i++] = _group.theDefaultPlan.GetDefaultPlan(5);
            sm[i++] = _group.theDefaultPlan.GetDefaultPlan(6);

            // The last body byte is 1 when the relay flag is set and 0 otherwise.
            if (theRelay)
                sm[i++] = 0x1;
            else
                sm[i++] = 0;

            return i;
        }

        /// <summary>
        /// Returns UNDECIDED when the frame is too short, shorter than its own length field or that
        /// field is too small to hold the end marker, INVALID when the end marker is missing, and
        /// VALID when the frame is complete.
        /// </summary>
        public override int IsValid(byte[] tc, int len)
        {
            // Seven bytes are needed to read the address at offsets 2 to 4 and the length at
            // offsets 5 and 6.
            if (len < 7)
                return UNDECIDED;

            // Parsing overwrites _mg, _gp and _loc even when the result turns out UNDECIDED or
            // INVALID.
            _mg = SYLAVIOConstants.BCDtoHEX(tc[2]);
            _gp = SYLAVIOConstants.BCDtoHEX(tc[3]);
            _loc = SYLAVIOConstants.BCDtoHEX(tc[4]);

            // The length is big-endian; bytes 0 and 40 give rl = 40.
            int rl = tc[5];
            rl *= 256;
            rl += tc[6];

            // An rl below 3 would put the end-marker index before the start of the array.
            if ((len < rl) || (rl < 3))
                return UNDECIDED;

            // The '*' is expected three bytes before the stated end; with rl = 40 it must be at
            // index 37.
            if (tc[rl - 3] != (byte)'*')
                return INVALID;       //found the correct start, but lost the end

            return VALID;
        }

        /// <summary>
        /// Both capability flags return true, so this command counts as carrying clock data and
        /// supports the SMS control loops.
        /// </summary>
        public override bool HasClockCommo()
        {
            return true;
        }


        public override string GetDisplayString()
        {
            return ("Command CP22 Write " + _mg.ToString() + " " + _gp.ToString() + " " + _loc.ToString() + ".");
        }

        public override bool HasSMSCommo()
        {
            return true;
        }

        #region SMSCommoMessageControl

        /// <summary>
        /// Advances the SMS setup series by at most one step per call and returns false when the
        /// caller should stop calling.
        /// </summary>
        public override bool ControlLoopNumerex()
        {
            Group gp;
            Location loc = IMSITarget(out gp);
            DateTime tn;
            bool stayin = true;
            TimeSpan ts;

            // States 0, 2 and 4 wait for CountDown to pass, and states 1, 3 and 5 each send one
            // message. The order is wait, type 1, 12 s wait, type 2, 12 s wait, then repeated type
            // 3 messages 12 s apart until dpn reaches 10.
            switch (CommandState)
            {
                case 0:
                case 2:
                case 4:
                    if (DateTime.Now > CountDown)
                        CommandState++;
                    break;
                case 1:
                    CommandSMS_SetupType1 Cmd =
                            new CommandSMS_SetupType1(gp, loc);
                    // The call without an argument reports the buffer size; the buffer is then
                    // allocated and filled by the second call.
                    int buflen = Cmd.GetCommand();
                    byte[] sms = new byte[buflen];
                    Cmd.GetCommand(sms);

                    NumerexHandler sendit_n = new NumerexHandler();
                    sendit_n.SendSMS(sms, buflen, IMSI);

                    CommandState++;
                    CountDown = DateTime.Now.AddSeconds(12);
                    break;
                case 3:
                    CommandSMS_SetupType2 Cmd2 = new CommandSMS_SetupType2(gp, loc);
                    int buflen2 = Cmd2.GetCommand();
                    byte[] sms2 = new byte[buflen2];
                    Cmd2.GetCommand(sms2);

                    NumerexHandler sendit_n2 = new NumerexHandler();
                    sendit_n2.SendSMS(sms2, buflen2, IMSI);

                    CommandState++;
                    CountDown = DateTime.Now.AddSeconds(12);
                    // dpn restarts at 1 so the type-3 series begins from the first value.
                    dpn = 1;
                    break;
                case 5:
                    // dpn is passed by reference, so the command can move it on; its value
                    // afterwards decides whether another message follows.
                    CommandSMS_SetupType3 Cmd3 = new CommandSMS_SetupType3(
                        gp, loc, ref dpn);
                    int buflen3 = Cmd3.GetCommand();
                    byte[] sms3 = new byte[buflen3];
                    Cmd3.GetCommand(sms3);

                    NumerexHandler sendit_n3 = new NumerexHandler();
                    sendit_n3.SendSMS(sms3, buflen3, IMSI);

                    // Below 10 the state returns to 4 for another 12 s wait; otherwise the series
                    // ends after this message.
                    if (dpn < 10)
                    {
                        CommandState = 4;
                        CountDown = DateTime.Now.AddSeconds(12);
                    }
                    else
                    {
                        stayin = false;
                    }
                    break;
            }

            tn = DateTime.Now;

            // Being more than 15 s past CountDown ends the loop, so a CountDown that is already
            // that old ends it on the first call.
            ts = tn - CountDown;
            if (ts.TotalSeconds > 15)
            {   //emergency exit
                stayin = false;
            }

            // Whatever state has been reached, the series is cut off 60 s after _startTime, which
            // can happen before dpn reaches 10.
            ts = tn - _startTime;
            if (ts.TotalSeconds > 60)
            {   //emergency exit
                stayin = false;
            }
            return stayin;
        }

        /// <summary>
        /// Follows the same series as ControlLoopNumerex but sends through RTCM2MHandler with the
        /// agency credentials; a nonzero error code from any send moves to state 99.
        /// </summary>
        public override bool ControlLoopSylavioSMS()
        {
            Group gp;
            Location loc = IMSITarget(out gp);
            DateTime tn;
            bool stayin = true;
            TimeSpan ts;
            // Starts at 0 on each call; SendSMS reports failure through it by reference.
            int CPRerrorCode = 0;

            switch (CommandState)
            {
                case 0:
                case 2:
                case 4:
                    if (DateTime.Now > CountDown)
                        CommandState++;
                    break;
                case 1:
                    CommandSMS_SetupType1 Cmd =
                            new CommandSMS_SetupType1(gp, loc);
                    int buflen = Cmd.GetCommand();
                    byte[] sms = new byte[buflen];
                    Cmd.GetCommand(sms);

                    RTCM2MHandler sendit_n =
                        new RTCM2MHandler(_agencyName, _passWord);
                    sendit_n.SendSMS(sms, buflen, IMSI,
                        ref CPRerrorCode);

                    if (CPRerrorCode == 0)
                    {
                        CommandState++;
                        CountDown = DateTime.Now.AddSeconds(12);
                    }
                    else
                    {
                        // State 99 ends the loop on the next call, not this one.
                        CommandState = 99;
                    }

                    break;
                case 3:
                    CommandSMS_SetupType2 Cmd2 = new CommandSMS_SetupType2(gp, loc);
                    int buflen2 = Cmd2.GetCommand();
                    byte[] sms2 = new byte[buflen2];
                    Cmd2.GetCommand(sms2);

                    RTCM2MHandler sendit_n2 =
                        new RTCM2MHandler(_agencyName, _passWord);
                    sendit_n2.SendSMS(sms2, buflen2, IMSI,
                        ref CPRerrorCode);

                    if (CPRerrorCode == 0)
                    {
                        CommandState++;
                        CountDown = DateTime.Now.AddSeconds(12);
                        dpn = 1;
                    }
                    else
                    {
                        CommandState = 99;
                    }

                    break;
                case 5:
                    CommandSMS_SetupType3 Cmd3 = new CommandSMS_SetupType3(
                        gp, loc, ref dpn);
                    int buflen3 = Cmd3.GetCommand();
                    byte[] sms3 = new byte[buflen3];
                    Cmd3.GetCommand(sms3);

                    RTCM2MHandler sendit_n3 =
                        new RTCM2MHandler(_agencyName, _passWord);
                    sendit_n3.SendSMS(sms3, buflen3, IMSI,
                        ref CPRerrorCode);

                    // After a failed type-3 send, dpn is not checked and the series goes to state
                    // 99.
                    if (CPRerrorCode == 0)
                    {
                        if (dpn < 10)
                        {
                            CommandState = 4;
                            CountDown = DateTime.Now.AddSeconds(12);
                        }
                        else
                        {
                            stayin = false;
                        }
                    }
                    else
                    {
                        CommandState = 99;
                    }

                    break;

                // Reached only after a failed send; returning false tells the caller to stop.
                case 99:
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
