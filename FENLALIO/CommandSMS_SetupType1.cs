using System;
using System.Collections.Generic;
using System.Text;
using LibraryConstants;

namespace FENLALIO
{
    public class CommandSMS_SetupType1 : CommandCP22
    {
        /// <summary>
        /// List of Annual Plans for the group
        /// </summary>
        public List<AnnualPlanCPX> theAnnualPlans = new List<AnnualPlanCPX>();

        /// <summary>
        /// Constructor for a Command of SMS Setup Type 1
        /// </summary>
        /// <param name="gp">The Group on which to work</param>
        /// <param name="loc">The Location to use to fill out the SMS command</param>
        public CommandSMS_SetupType1(Group gp, Location loc)
            : base(gp, loc)
        {
            // The annual plans are sorted first so the first 18 go into type 1 and any further
            // ones go into type 2.
            theGroup.theAP.SortAnnualPlans();
            if (theGroup.theOverride.Enabled == true)
            {
                theGroup.SetupOverrideNumber();
                // An enabled override goes first as a plan starting now. It takes one of the 18
                // slots and pushes the last regular plan into type 2.
                AnnualPlanCPX tap = new AnnualPlanCPX(DateTime.Now, theGroup.theOverride.DayPlanNumber);
                theAnnualPlans.Add(tap);
            }
            foreach (AnnualPlanCPX ap in theGroup.theAP.theAnnualPlans)
                theAnnualPlans.Add(ap);

        } // constructor

        /// <summary>
        /// Returns whether or not the length of the string is valid for a SMS Setup Type 1 Command
        /// </summary>
        /// <param name="tc">The transmitted command to validate</param>
        /// <param name="len">Length of the string</param>
        /// <returns>INVALID if longer than a Type 1 command, UNDECIDED if shorter, VALID if valid</returns>
        public override int IsValid(byte[] tc, int len)
        {
            // 153 is the body length before '$' is added: 9 header characters, 126 for the plans,
            // 7 for the defaults, 6 for the clock and 5 more. The caller needs this to match what
            // is sent.
            if (len == 150 + 3)
                return VALID;
            if (len > 150 + 3)
                return INVALID;
            return UNDECIDED;
        }  // IsValid

        /// <summary>
        /// Create the SMS Command
        /// </summary>
        /// <param name="s">Byte array in which to put the command string</param>
        /// <returns>The length of the command</returns>
        public override int GetCommand(byte[] s)
        {
            int len, apCount;
            // Only the first 18 plans are written (9 + 126 + 7 + 6 = 148 characters), and empty
            // slots are padded with '0'.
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
            s2[len++] = SYLAVIOConstants.CodePageNumber(1);
            apCount = 0;
            foreach (AnnualPlanCPX ap in theAnnualPlans)
            {
                ap.FillSMSData(s2, len);
                len += 7;
                apCount++;
                if (apCount == 18)
                    break;
            }
            for (; apCount < 18; apCount++)
            {
                for (int i = 0; i < 7; i++)
                    s2[len++] = SYLAVIOConstants.ConvertAscii('0');
            }
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._group.theDefaultPlan.GetDefaultPlan(0));
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._group.theDefaultPlan.GetDefaultPlan(1));
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._group.theDefaultPlan.GetDefaultPlan(2));
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._group.theDefaultPlan.GetDefaultPlan(3));
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._group.theDefaultPlan.GetDefaultPlan(4));
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._group.theDefaultPlan.GetDefaultPlan(5));
            s2[len++] = SYLAVIOConstants.CodePageNumber(this._group.theDefaultPlan.GetDefaultPlan(6));
            DateTime dt = DateTime.Now;
            // The year is sent as an offset from 2000 and the parser adds 2000 back, so years
            // outside 2000-2099 do not survive the round trip.
            s2[len++] = SYLAVIOConstants.CodePageNumber(dt.Year - 2000);
            s2[len++] = SYLAVIOConstants.CodePageNumber(dt.Month);
            s2[len++] = SYLAVIOConstants.CodePageNumber(dt.Day);
            s2[len++] = SYLAVIOConstants.CodePageNumber(dt.Hour);
            s2[len++] = SYLAVIOConstants.CodePageNumber(dt.Minute);
            s2[len++] = SYLAVIOConstants.CodePageNumber(dt.Second);
            len = SYLAVIOConstants.BuildCP22_CRC(s2, len, s);
            
            string str = System.Text.Encoding.UTF8.GetString(s);
            System.Diagnostics.Debug.Print(str);

            return (len);
        } // GetCommand
    } // Class CommandSMS_SetupType1
} // FenlaLio
