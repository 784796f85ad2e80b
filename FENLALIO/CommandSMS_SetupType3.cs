using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using LibraryConstants;

namespace FENLALIO
{
    /// <summary>
    /// SMS command for setup type 3
    /// </summary>
    public class CommandSMS_SetupType3 : CommandCP22
    {
        bool _hasdp9;
        List<DayPlan> theDayPlans = new List<DayPlan>();
        int _dpnStart;
        int _dpnEnd;


        /// <summary>
        /// Constructor for a Command of SMS Type 3 ("R" Command) to configure DayPlans in the RC and RI radios
        /// Configures as many day plans as possible on one command.
        /// if there are more day plans, they will be configured using new commands
        /// </summary>
        /// <param name="gp">The Group on which to work</param>
        /// <param name="loc">The Location to use to fill out the SMS command</param>
        /// <param name="dpn">day Plan Number</param>
        public CommandSMS_SetupType3(Group gp, Location loc, ref int dpn)
            : base(gp, loc)
        {
            // The group's day plans are only referenced here, not copied, so this command reads
            // from the group's live list.
            foreach (DayPlan dp in theGroup.theDayPlans)
                theDayPlans.Add(dp);
            if (theGroup.theOverride.Enabled == true)
            {
                theGroup.SetupOverrideNumber();
                // An enabled override is added as an extra day plan that is built from the
                // override.
                DayPlan dp9 = new DayPlan(theGroup.theOverride);
                theDayPlans.Add(dp9);
            }
            // start generating from the requested day plan
            this._dpnStart = dpn;

            // GetCommand is run here only to find how far it gets. The result is passed back
            // through dpn, so the caller can build the next command from that plan number.
            byte[] s = new byte[161];     // MAX packet size
            GetCommand(s);
            dpn = _dpnEnd;
            // This is cleared because HasDayplan9 only reflects what IsValid last parsed.
            _hasdp9 = false;
        } // constructor

        /// <summary>
        /// With this constructor the command covers day plans 1 to 9, but it has no group or
        /// day-plan data.
        /// </summary>
        public CommandSMS_SetupType3()
        {
            _dpnStart = 1;
            _dpnEnd = 9;
            _hasdp9 = false;

        }

        /// <summary>
        /// Validates a transmitted command from a group
        /// </summary>
        /// <param name="tc">the transmitted command</param>
        /// <param name="len">length of the byte in the transmitted command</param>
        /// <returns>
        /// UNDECIDED if bad
        /// VALID if good
        /// </returns>
        public override int IsValid(byte[] tc, int len)
        {
            if (tc[0] != '$')
                return UNDECIDED;
            if (tc[1] != 'X')
                return UNDECIDED;
            if (tc[9] != '3')
                return UNDECIDED;
            _hasdp9 = false;
            int i = 10;
            // This walks the entries as plan number, step count and steps until a '*'. The bounds
            // checks return UNDECIDED instead of reading past len or the array.
            while (true)
            {
                if (i + 1 >= len || i + 1 >= tc.Length)
                    return UNDECIDED;
                char dpn = SYLAVIOConstants.DecodePageNumber((char)tc[i++]);
                char numSteps = SYLAVIOConstants.DecodePageNumber((char)tc[i++]);
                if (dpn == 9)
                    _hasdp9 = true;
                i += (2 * numSteps);
                if (i >= len || i >= tc.Length)
                    return UNDECIDED;
                if (tc[i] == '*')
                    break;
                if (i > len - 2)
                {
                    return UNDECIDED;
                }
            }

            return VALID;
        }  // IsValid

        public bool HasDayplan9
        {
            get
            {
                return _hasdp9;
            }
        }


        /// <summary>
        /// Create the SMS Command
        /// </summary>
        /// <param name="s">Byte array in which to put the command string</param>
        /// <returns>The length of the command</returns>
        public override int GetCommand(byte[] s)
        {
            int len;

            byte[] s2 = new byte[160];
            len = 0;
            s2[len++] = SYLAVIOConstants.ConvertAscii('X');
            s2[len++] = SYLAVIOConstants.CodePageNumber(0);
            s2[len++] = SYLAVIOConstants.CodePageNumber(0);
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._mg);
            s2[len++] = SYLAVIOConstants.CodePageNumber((byte)(this._gp / 10));
            s2[len++] = SYLAVIOConstants.CodePageNumber((byte)(this._gp % 10));
            s2[len++] = SYLAVIOConstants.CodePageNumber((byte)(this._loc / 10));
            s2[len++] = SYLAVIOConstants.CodePageNumber((byte)(this._loc % 10));
            s2[len++] = SYLAVIOConstants.CodePageNumber(3);
            // Plans are written in numbering order from _dpnStart. _dpnEnd ends as the first plan
            // that was not written, or 10 once all are done.
            _dpnEnd = _dpnStart;
            do
            {
                DayPlan theDP = null;
                foreach (DayPlan dp in theDayPlans)
                {
                    if (dp.DayPlanNumber == _dpnEnd)
                    {
                        theDP = dp;
                        break;
                    }
                }
                int numSteps;
                if (theDP != null)
                    numSteps = theDP.theSteps.Count;
                else
                    numSteps = 0;

                // if the length extends past the end of the command packet
                // break out of the loop and go to next day plan number
                int needs = 2 + numSteps * 2 + 2;
                // The missing plan is not skipped. The next command starts again from this plan
                // number.
                if ((len + needs) > 145)
                    break;
                s2[len++] = SYLAVIOConstants.CodePageNumber(_dpnEnd);
                s2[len++] = SYLAVIOConstants.CodePageNumber(numSteps);
                if (theDP != null)
                {
                    foreach (Step stp in theDP.theSteps)
                    {
                        stp.ConvertToSMS(s2, len);
                        len += 2;
                    }
                }
                _dpnEnd++;
            } while (_dpnEnd <= 9);
            len = SYLAVIOConstants.BuildCP22_CRC(s2, len, s);

            string str = System.Text.Encoding.UTF8.GetString(s2);
            System.Diagnostics.Debug.Print(str);

            return (len);
        } // GetCommand


    } // CommandSMS_SetupType3
} // FENLALIO
