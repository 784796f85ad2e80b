/*
 * Defines command types for a location's clock (annual calendar pages, day plans, page time and
 * weekday default plans) and a comparer that orders Group objects by name. The command types are
 * fed characters through IsValid. IsValid returns UNDECIDED until the expected length is reached,
 * then returns VALID or INVALID according to the '#' terminator position and PassCRC. DrawMainTree
 * decodes the payload into TreeView nodes. HandleLocation, where it is overridden, writes the same
 * decoded fields into the location's read clock. Payload fields start at buffer index 7 and are
 * decoded with SYLAVIOConstants helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LibraryConstants;


namespace FENLALIO
{
    public class GroupComparerByName : IComparer<Group>
    {
        /// <summary>
        /// Uses the culture-sensitive String.Compare overload, so ordering follows the current
        /// culture rather than raw character codes.
        /// </summary>
        public int Compare(Group x, Group y)
        {
            return String.Compare(x.GroupName, y.GroupName);
        }
    }

    public class CommandCPR_CP22_Annual : CommandCPR
    {
        /// <summary>
        /// Slot index of this page's first entry in the annual plan: page 'a' gives 0, 'b' gives
        /// 12, 'c' gives 24.
        /// </summary>
        private int AnnualOffset;
        private char PageType;

        public CommandCPR_CP22_Annual(int mg, char type)
            : base(mg, 0, 0)
        {
            AnnualOffset = 12 * (type - 'a');
            PageType = type;
        }

        /// <summary>
        /// The result of base.IsValid is discarded, and the checks below read theASCIIBuffer
        /// afterward.
        /// </summary>
        public override int IsValid(char[] tc, int ct)
        {
            base.IsValid(tc, ct);
            // Twelve 7-character entries start at index 7, so the last one ends at index 90 and
            // index 91 must be '#'. Any other character there rejects the command as soon as it
            // arrives.
            if ((ct >= 92) && (theASCIIBuffer[91] != '#')) return INVALID;
            // A complete annual page is exactly 96 characters: the '#' at 91 plus 4 more. Shorter
            // input stays UNDECIDED.
            if (ct == 96)
            {
                if (PassCRC(tc, ct)) return VALID;
                else return INVALID; // CRC fail
            }
            return UNDECIDED;
        }

        public override void DrawMainTree(TreeView tv, TreeNode tn)
        {
            TreeNode tp;
            int m, d, y;
            DateTime dt1, dt2;

            tp = tn.Nodes.Add(this.GetDisplayString());
            tp.Nodes.Add("Received at  " + RecieveTime.ToShortDateString() + " " + RecieveTime.ToShortTimeString());
            tp.Nodes.Add(GetASCIICommand());
            tp = tp.Nodes.Add("Calendar Events.");
            for (int i = 0; i < 12; i++)
            {
                // Each entry holds start month, day and year, then end month, day and year, then a
                // page number. A '*' in the first character marks an empty slot, which is skipped.
                if (theASCIIBuffer[(7 + (7 * i))] != '*')
                {
                    m = SYLAVIOConstants.DecodeMonth(theASCIIBuffer[(7 + (7 * i))]);
                    d = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[(8 + (7 * i))]);
                    y = SYLAVIOConstants.DecodeYear(theASCIIBuffer[(9 + (7 * i))]) + 2000;

                    AnnualPlanCPX ap;
                    int mm = SYLAVIOConstants.DecodeMonth(theASCIIBuffer[(10 + (7 * i))]);
                    int dd = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[(11 + (7 * i))]);
                    int yy = SYLAVIOConstants.DecodeYear(theASCIIBuffer[(12 + (7 * i))]) + 2000;
                    int pg = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[(13 + (7 * i))]);

                    // Noon is used only as a fixed time of day. Entry i = 2 reads its fields from
                    // indices 21 to 27.
                    dt1 = new DateTime(y, m, d, 12, 0, 0);
                    dt2 = new DateTime(yy, mm, dd, 12, 0, 0);
                    ap = new AnnualPlanCPX(pg, dt1, dt2);
                    tp.Nodes.Add(ap.ListString);
                 }
            }
        }

        public override String GetDisplayString()
        {
            return RecieveTime.ToShortTimeString() + " Command Annual Type " + PageType.ToString() + ": Master Group " + Convert.ToString(_mg) +
                " Group " + Convert.ToString(_gp) + " Location " + Convert.ToString(_loc) + ".";
        }


        public override void HandleLocation(ref Location tl)
        {
            DateTime dt1, dt2;
            // The first page clears the whole plan before filling slots 0 to 11. Later pages only
            // add at their offset, so page 'a' must be handled before the others or it would erase
            // them.
            if (AnnualOffset == 0)
                tl.GetReadClock().theAP.ClearData(); // delete and erase the current annual plan
            for (int i = 0; i < 12; i++)
            {
                if (theASCIIBuffer[7 + 7 * i] != '*')
                {
                    int m = SYLAVIOConstants.DecodeMonth(theASCIIBuffer[(7 + (7 * i))]);
                    int d = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[(8 + (7 * i))]);
                    int y = SYLAVIOConstants.DecodeYear(theASCIIBuffer[(9 + (7 * i))]) + 2000;
                    int mm = SYLAVIOConstants.DecodeMonth(theASCIIBuffer[(10 + (7 * i))]);
                    int dd = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[(11 + (7 * i))]);
                    int yy = SYLAVIOConstants.DecodeYear(theASCIIBuffer[(12 + (7 * i))]) + 2000;

                    int pg = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[(13 + (7 * i))]);

                    dt1 = new DateTime(y, m, d, 12, 0, 0);
                    dt2 = new DateTime(yy, mm, dd, 12, 0, 0);
                    tl.GetReadClock().theAP.AddAnnualPlan(AnnualOffset + i, dt1, dt2,pg);
                }
            }
        }
    }

    public class CommandCPR_CP22_Dayplan : CommandCPR
    {

        public CommandCPR_CP22_Dayplan(int mg)
            : base(mg, 0, 0)
        {
            // Placeholder length that stops IsValid from matching early. The real length is set
            // when '#' arrives.
            this.CommandLength = 130;  // starting point.
        }

        public override int IsValid(char[] tc, int ct)
        {
            base.IsValid(tc, ct);
            // When the newest character is '#', the command ends 4 characters later. For example,
            // '#' at index 20 gives ct = 21 and CommandLength = 25.
            if ((theASCIIBuffer[ct - 1] == '#'))
            {
                CommandLength = (ct + 4);
            }
            if (CommandLength == ct)
            {
                if (PassCRC(tc, ct)) return VALID;
                else return INVALID; // CRC fail
            }
            return UNDECIDED;
        }

        public override void DrawMainTree(TreeView tv, TreeNode tn)
        {
            TreeNode tp;
            TreeNode tp1;
            // Layout from index 7: a day plan number character, a step count character, then one
            // hour character and one minute character per step. This repeats until '#'.
            int i = 7, dop; // dayplan number

            tp = tn.Nodes.Add(this.GetDisplayString());
            tp.Nodes.Add("Received at " + RecieveTime.ToShortDateString() + " " + RecieveTime.ToShortTimeString());
            tp.Nodes.Add(GetASCIICommand());
            int end = Math.Min(CommandLength, theASCIIBuffer.Length);
            while (i < end)
            {
                if (theASCIIBuffer[i] == '#') break;
                int dn = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[i++]);
                tp1 = tp.Nodes.Add("Dayplan " + dn);
                if (i >= end) break;
                dop = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[i++]);
                if (dop > 0)
                {
                    for (int j = 0; j < dop; j++)
                    {
                        // Both characters of a step must lie before end. A truncated step stops
                        // that day plan's listing.
                        if (i + 1 >= end) break;
                        int relay = 0;
                        // DecodeHour also reports the relay state through the ref parameter.
                        int h1 = SYLAVIOConstants.DecodeHour(theASCIIBuffer[i++], ref relay);
                        int m1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[i++]);
                        // The date is arbitrary. Only the hour and minute are used for formatting.
                        DateTime dtx = new DateTime(2012, 12, 25, h1, m1, 0);
                        string t = "Step " + (j + 1) + ": " + dtx.ToShortTimeString();
                        if (relay > 0) t += " Relay ON.";
                        else t += " Relay OFF.";
                        tp1.Nodes.Add(t);
                    }
                }
                else tp1.Nodes.Add("No Steps.");
            }
        }

        public override String GetDisplayString()
        {
            return RecieveTime.ToShortTimeString() + " Command Dayplan:  Master Group " + Convert.ToString(_mg) +
                " Group " + Convert.ToString(_gp) + " Location " + Convert.ToString(_loc) + ".";
        }
          public override void HandleLocation(ref Location tl)
        {
            int dos, relay; // dayplan number
            // Shorter commands cannot hold a day plan and are ignored.
            if (CommandLength < 12 ) return; // no dayplan found.
            int i = 7;
            int end = Math.Min(CommandLength, theASCIIBuffer.Length);
            while (i < end)
            {
                if (theASCIIBuffer[i] == '#') break;
                int dn = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[i++]);
                DayPlan tdp = new DayPlan(dn);
                // A plan cut off part way returns before it is deleted or added. Plans already
                // processed earlier in the loop stay applied.
                if (i >= end) return;
                dos = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[i++]);
                for (int j = 0; j < dos; j++)
                {
                    if (i + 1 >= end) return;
                    relay = 0;
                    int h1 = SYLAVIOConstants.DecodeHour(theASCIIBuffer[i++],ref relay);
                    int m1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[i++]);
                    // A step time is stored as minutes since midnight, so 06:30 becomes 390.
                    Step st1 = new Step(h1 * 60 + m1, relay);
                    tdp.AddStep(st1);
                }
                // Each received plan replaces any existing plan with the same number. A plan with
                // zero steps is deleted and not re-added.
                tl.GetReadClock().DeleteDayPlan(dn);
                if (tdp.theSteps.Count > 0) tl.GetReadClock().AddDayPlan(tdp);
            }
        }
    }

    public class CommandCPR_CP22_Time : CommandCPR
    {
        private DateTime PageTime;

        public CommandCPR_CP22_Time(int mg)
            : base(mg, 0, 0)
        {
         }

        /// <summary>
        /// No HandleLocation override exists here, so a valid time command only records PageTime
        /// for display.
        /// </summary>
        public override int IsValid(char[] tc, int ct)
        {
            base.IsValid(tc, ct);
            // Only a 23-character command is complete. PageTime is set only after the CRC passes.
            if ((ct == 23))
            {
                if(!PassCRC(tc, ct)) return INVALID; // CRC fail
                int yy1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[7]);
                int mm1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[8]);
                int dd1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[9]);
                int h1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[10]);
                int m1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[11]);
                int s1 = SYLAVIOConstants.DecodePageNumber(theASCIIBuffer[12]);
                // The year is an offset from 2010, so a decoded 5 gives 2015.
                PageTime = new DateTime(yy1+2010, mm1, dd1, h1, m1, s1);
                return VALID;
            }
            return UNDECIDED;
        }

        public override void DrawMainTree(TreeView tv, TreeNode tn)
        {
            TreeNode tp;
            tp = tn.Nodes.Add(this.GetDisplayString());
            tp.Nodes.Add("Received at  " + RecieveTime.ToShortDateString() + " " + RecieveTime.ToShortTimeString());
            tp.Nodes.Add(GetASCIICommand());
            tp.Nodes.Add("Page Time is " + PageTime.ToShortDateString() + " " + PageTime.ToShortTimeString());
           }

        public override String GetDisplayString()
        {
            return RecieveTime.ToShortTimeString() + " Command Page Time:  Master Group " + Convert.ToString(_mg) +
                " Group " + Convert.ToString(_gp) + " Location " + Convert.ToString(_loc) + ".";
        }
    }

    public class CommandCPR_CP22_Default : CommandCPR
    {
 
        public CommandCPR_CP22_Default(int mg)
            : base(mg, 0, 0)
        {
            // Layout: 7 header characters, seven weekday plan characters at 7 to 13, '#' at 14,
            // then 4 more characters.
            this.CommandLength = 19;
        }

        public override int IsValid(char[] tc, int ct)
        {
            base.IsValid(tc, ct);
            // Once 15 characters have arrived, index 14 (CommandLength - 5) must be '#'.
            if ((ct >= (CommandLength - 4)) && (theASCIIBuffer[CommandLength - 5] != '#')) return INVALID;
            if (ct == CommandLength)
            {
                if (PassCRC(tc, ct)) return VALID;
                else return INVALID; // CRC fail
            }
            return UNDECIDED;
        }

        public override void DrawMainTree(TreeView tv, TreeNode tn)
        {
            TreeNode tp;

            tp = tn.Nodes.Add(this.GetDisplayString());
            tp.Nodes.Add("Received at  " + RecieveTime.ToShortDateString() + " " + RecieveTime.ToShortTimeString());
            tp.Nodes.Add(GetASCIICommand());
            // The raw characters are shown without decoding. Index 7 is Sunday and index 13 is
            // Saturday.
            tp.Nodes.Add("Sunday Dayplan " + theASCIIBuffer[7] + ".");
            tp.Nodes.Add("Monday Dayplan " + theASCIIBuffer[8] + ".");
            tp.Nodes.Add("Tuesday Dayplan " + theASCIIBuffer[9] + ".");
            tp.Nodes.Add("Wednesday Dayplan " + theASCIIBuffer[10] + ".");
            tp.Nodes.Add("Thursday Dayplan " + theASCIIBuffer[11] + ".");
            tp.Nodes.Add("Friday Dayplan " + theASCIIBuffer[12] + ".");
            tp.Nodes.Add("Saturday Dayplan " + theASCIIBuffer[13] + ".");
        }

        public override String GetDisplayString()
        {
            return RecieveTime.ToShortTimeString() + " Command Defaults:  Master Group " + Convert.ToString(_mg) +
    " Group " + Convert.ToString(_gp) + " Location " + Convert.ToString(_loc) + ".";
        }
        public override void HandleLocation(ref Location tl)
        {
            byte dp;
            for (int i = 0; i < 7; i++)
            {
                // Each weekday's plan number is its digit character minus '0', so '3' gives 3. The
                // day index i runs from 0 for Sunday to 6 for Saturday, matching the display
                // order.
                dp = (byte)(theASCIIBuffer[7 + i] - '0');
                tl.GetReadClock().theDefaultPlan.SetDefaultPlan(i, dp);
            }
        }
    }
}
