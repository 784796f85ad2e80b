using System;
using System.Collections.Generic;
using LibraryConstants;

namespace FENLALIO
{
    public class CommandSMS_SetupType2 : CommandCP22
    {
        /// <summary>
        /// List of Annual Plans for the group
        /// </summary>
        public List<AnnualPlanCPX> theAnnualPlans = new List<AnnualPlanCPX>();

        /// <summary>
        /// Constructor for a Command of SMS Setup Type 2
        /// </summary>
        /// <param name="gp">The Group on which to work</param>
        /// <param name="loc">The Location to use to fill out the SMS command</param>
        public CommandSMS_SetupType2(Group gp, Location loc)
            : base(gp, loc)
        {
            // The list is built the same way as in type 1, so the plan numbering here lines up
            // with the slots type 1 has already filled.
            theGroup.theAP.SortAnnualPlans();
            if (theGroup.theOverride.Enabled == true)
            {
                theGroup.SetupOverrideNumber();
                AnnualPlanCPX tap = new AnnualPlanCPX(DateTime.Now, theGroup.theOverride.DayPlanNumber);
                theAnnualPlans.Add(tap);
            }
            foreach (AnnualPlanCPX ap in theGroup.theAP.theAnnualPlans)
                theAnnualPlans.Add(ap);

        } // constructor

        /// <summary>
        /// Returns whether or not the length of the string is valid for a SMS Setup Type 2 Command
        /// </summary>
        /// <param name="tc">The transmitted command to validate</param>
        /// <param name="len">Length of the string</param>
        /// <returns>INVALID if longer than a Type 2 command, UNDECIDED if shorter, VALID if valid</returns>
        public override int IsValid(byte[] tc, int len)
        {
            if (len == 130 + 9 + 4)
                return VALID;
            if (len > 130 + 9 + 4)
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
            int len, apCount, bytesleft;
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
            s2[len++] = SYLAVIOConstants.CodePageNumber(2);
            apCount = 0;
            bytesleft = 0;
            // Plans 1-18 went into type 1, so only entries from index 18 on are written here, up
            // to 18 of them.
            foreach (AnnualPlanCPX ap in theAnnualPlans)
            {
                if ((apCount >= 18) && (bytesleft < 18))
                {
                    ap.FillSMSData(s2, len);
                    len += 7;
                    bytesleft++;
                }
                apCount++;
            }
            // Empty slots are padded with '0' up to 18, so the plan block is always 126
            // characters.
            for (; bytesleft < 18; bytesleft++)
            {
                for (int i = 0; i < 7; i++)
                    s2[len++] = SYLAVIOConstants.ConvertAscii('0');
                apCount++;
            }
            // These four fixed values fill the daylight-saving field that the parser hands to
            // SetDST.
            s2[len++] = SYLAVIOConstants.CodePageNumber(3);
            s2[len++] = SYLAVIOConstants.CodePageNumber(2);
            s2[len++] = SYLAVIOConstants.CodePageNumber(11);
            s2[len++] = SYLAVIOConstants.CodePageNumber(1);
            len = SYLAVIOConstants.BuildCP22_CRC(s2, len, s);
            return (len);
        } // GetCommand
    } // Class CommandSMS_SetupType2
} // FenlaLio
