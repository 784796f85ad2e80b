/*
 * Holds one group's timing setup, meaning its day plans with their steps, annual plans,
 * per-weekday default plans and an override plan, together with its list of locations. It also
 * converts that setup to and from CP22 clock messages. BuildCP22 encodes the group through a CP22
 * write command, and DrawMainTree and GetAP22Clock parse that encoding back through a
 * ClockSYLAVIO. DecodeClientCommand and SetDayplanNames work the other way, filling plans, names
 * and the location set from received bytes. Lookups by number scan the lists for the first match,
 * and the FindCreate variants append a new entry when none matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using FENLALIO;
using LibraryConstants;

namespace FENLALIO
{
    public class Group : SYLAVIOData
    {
        private string _name;
        /// <summary>
        /// These public lists are duplicated entry by entry by the copy constructor, but both
        /// SetData overloads add the source's own objects, so after SetData the two holders share
        /// them.
        /// </summary>
        public List<DayPlan> theDayPlans = new List<DayPlan>();
        public List<Location> theLocations = new List<Location>();
        public AnnualPlanHandler theAP = new AnnualPlanHandler();
        public DefaultPlan theDefaultPlan = new DefaultPlan();
        public OverridePlan theOverride = new OverridePlan();

        /// <summary>
        /// Node references from the most recent DrawMainTree call, compared one by one in
        /// IsYourNode; every constructor except the copy constructor clears them through NodeNull.
        /// </summary>
        private TreeNode NodeMain = null;
        private TreeNode NodeClock = null;
        private TreeNode NodeLocation = null;
        private TreeNode NodeAP22Dayplans = null;
        private TreeNode NodeAP22Defaults = null;
        private TreeNode NodeAP22Annuals = null;

        /// <summary>
        /// Rebuilt by each DrawMainTree call; IsYourNode also asks it about nodes inside the clock
        /// subtree.
        /// </summary>
        private ClockSYLAVIO theDrawClock = null;

        public Group()
        {
            _name = "Not Defined";
            NodeNull(); 
        }

        public Group(int mg, int gp)
            : base(mg, gp)
        {
            _name = "Not Defined";
            NodeNull();
        }

        public Group(string st, int mg, int gp)
            : base(mg, gp)
        {
            _name = st;
            NodeNull();
        }

        /// <summary>
        /// Copies day plans, annual plans, the weekday default plans, the override plan and locations
        /// one by one; the tree nodes are not copied.
        /// </summary>
        public Group(Group theGP)
            : base(theGP.MasterGroupNumber, theGP.GroupNumber)
        {
            _name = theGP._name;
            theAP = new AnnualPlanHandler(theGP.theAP);
            // Copies the seven weekday entries, indices 0 through 6, through the same accessors
            // the rest of the class uses.
            for (int dow = 0; dow < 7; dow++)
            {
                theDefaultPlan.SetDefaultPlan(dow, theGP.theDefaultPlan.GetDefaultPlan(dow));
            }
            theOverride.Enabled = theGP.theOverride.Enabled;
            theOverride.DayPlanNumber = theGP.theOverride.DayPlanNumber;
            foreach (Step st in theGP.theOverride.theSteps)
            {
                theOverride.theSteps.Add(new Step(st));
            }
            foreach (DayPlan dp in theGP.theDayPlans)
            {
                theDayPlans.Add(new DayPlan(dp));
            }
            foreach (Location lc in theGP.theLocations)
            {
                theLocations.Add(new Location(lc));
            }
        }

        /// <summary>
        /// Builds the tree by encoding this group into a CP22 message and having a ClockSYLAVIO parse
        /// it back, so the tree shows what the clock would receive rather than the raw lists.
        /// </summary>
        public TreeNode DrawMainTree(bool AddLocations)
        {
            byte[] theClockData = new byte[SYLAVIOConstants.AP22_LENGTH];

            NodeMain = new TreeNode(GetTreeName());
            NodeClock = NodeMain.Nodes.Add("Computer Programming");

            // A new clock is made on every draw, so nodes drawn by an earlier call are no longer
            // recognised through theDrawClock.
            theDrawClock = new ClockSYLAVIO(MasterGroupNumber, GroupNumber, 0);
            int len = BuildCP22(theClockData,0);
            theDrawClock.ListenCommand(theClockData, len);
            foreach (DayPlan DP in theDayPlans)
            {
                theDrawClock.SetDayplanName(DP.DayPlanNumber, DP.DayPlanName);
            }

            theDrawClock.DrawMainTree(NodeClock);
            if (AddLocations)
            {
                NodeLocation = NodeMain.Nodes.Add("Locations");
                foreach (Location lc in theLocations)
                {
                    NodeLocation.Nodes.Add(lc.DrawMainTree());
                }
            }

            return NodeMain;
        }

        private string GetTreeName()
        {
            string rtns;

            rtns = GroupName;

            return rtns;
        }

        /// <summary>
        /// Any node whose full path is the group name, or starts with it and a path separator,
        /// counts as ours.
        /// </summary>
        public bool IsYourNode(TreeNode v)
        {
            if (v == null)
            {
                return false;
            }
            // The separator suffix keeps a group named "North" from claiming a node whose path
            // starts with "North2".
            if ((v.FullPath == GetTreeName()) || v.FullPath.StartsWith(GetTreeName() + v.TreeView.PathSeparator))
            {
                return true;
            }
            if (v == NodeMain)
            {
                return true;
            }
            if (v == NodeClock)
            {
                return true;
            }
            if (v == NodeLocation)
            {
                return true;
            }
            if (v == NodeAP22Dayplans)
            {
                return true;
            }
            if (v == NodeAP22Defaults)
            {
                return true;
            }
            if (v == NodeAP22Annuals)
            {
                return true;
            }
            if (theDrawClock != null)
            {
                if (theDrawClock.IsYourNode(v))
                {
                    return true;
                }
            }

            return false;
        }

        private void NodeNull()
        {
            NodeMain = null;
            NodeClock = null;
            NodeLocation = null;
            NodeAP22Dayplans = null;
            NodeAP22Defaults = null;
            NodeAP22Annuals = null;
        }

        /// <summary>
        /// Produces a standalone clock parsed from the encoded group; unlike DrawMainTree, it does
        /// not set day plan names on the clock afterwards.
        /// </summary>
        public ClockSYLAVIO GetAP22Clock()
        {
            ClockSYLAVIO rtrn;

            byte[] theClockData = new byte[SYLAVIOConstants.AP22_LENGTH];

            int len = BuildCP22(theClockData, 0);
            rtrn = new ClockSYLAVIO();
            rtrn.ListenCommand(theClockData, len);

            return rtrn;
        }

        public string GetListString()
        {
            string rtns;

            // For a group named North with number 5 this yields "North. Group Number = 5."
            // followed by a line break.
            rtns = GroupName + ". Group Number = " + GroupNumber + ".\r\n";

            return rtns;
        }

        public static string GetCPRAddress(int gp)
        {
            // Pads to at least two digits: 5 becomes "05", while 123 stays "123".
            return gp.ToString("D2");
        }

        public string GroupName
        {
            get { return _name; }
            // Only this setter marks the data dirty; the constructors and DeleteData assign _name
            // directly and leave IsDirty untouched.
            set { IsDirty = true; _name = value; }
        }

        /// <summary>
        /// Each FindCreateLocation overload returns an existing location with that number unchanged
        /// and ignores its other arguments; otherwise it appends a new location and looks the
        /// number up again.
        /// </summary>
        public Location FindCreateLocation(int loc,string ln,string ip,string lt,string ct,string at,string add)
        {
        
            Location rtns = FindLocation(loc);
            if (rtns == null)
            {
                theLocations.Add(new Location(MasterGroupNumber,GroupNumber,loc, ln, ip, lt, ct, at, add));
                rtns = FindLocation(loc);
            }

            return rtns;
        }

        public Location FindCreateLocation(string locationtype, string name, int loc, string ip)
        {
            Location rtns = FindLocation(loc);
            if (rtns == null)
            {
                theLocations.Add(new Location(MasterGroupNumber, GroupNumber, locationtype, name, loc, ip));
                rtns = FindLocation(loc);
            }

            return rtns;       
        }

        public Location FindCreateLocation(int loc)
        {
            Location rtns = FindLocation(loc);
            if (rtns == null)
            {
                theLocations.Add(new Location(MasterGroupNumber,GroupNumber,loc));
                rtns = FindLocation(loc);
            }

            return rtns;
        }

        public Location FindLocation(int ln)
        {
            Location rtns = null;

            foreach (Location LC in theLocations)
            {
                if (LC.LocationNumber == ln)
                {
                    rtns = LC; break;
                }
            }

            return rtns;
        }

        public Location FindLocation(TreeNode tn)
        {
            Location rtns = null;

            foreach (Location LC in theLocations)
            {
                if (LC.IsYourNode(tn))
                {
                    rtns = LC; break;
                }
            }

            return (rtns);

        }

        public void SortAnnualPlan()
        {
            theAP.SortAnnualPlans();
        }

        public void SetDayPlanName(int dpn, string nm)
        {
            // Creates the day plan first when the number is missing, so naming an unknown plan
            // adds it to theDayPlans.
            DayPlan DP = FindCreateDayPlan(dpn);
            DP.DayPlanName = nm;
        }

        public DayPlan FindDayPlan(int dpn)
        {
            DayPlan rtns = null;

            foreach (DayPlan DP in theDayPlans)
            {
                if (DP.DayPlanNumber == dpn)
                {
                    rtns = DP;
                    break;
                }
            }

            return rtns;
        }

        public DayPlan FindCreateDayPlan(int dpn)
        {
            // Appends a plan built from the number alone when none exists; the second lookup
            // returns the first plan with that number.
            DayPlan rtns = FindDayPlan(dpn);
            if (rtns == null)
            {
                theDayPlans.Add(new DayPlan(MasterGroupNumber, GroupNumber, dpn));
                rtns = FindDayPlan(dpn);
            }
            return rtns;
        }

        public DayPlan FindCreateDayPlan(int dpn, string name)
        {
            DayPlan rtns = FindCreateDayPlan(dpn);
            rtns.DayPlanName = name;

            return rtns;
        }

        public Step FindCreateStep(int dpn, int min, int onoff)
        {
            DayPlan dp = FindCreateDayPlan(dpn);
            Step rtns = dp.FindCreateStep(min, onoff);
            return rtns;
        }

        public void SetDefaultPlan(int dow, byte dpn)
        {
            theDefaultPlan.SetDefaultPlan(dow, dpn);
        }

        /// <summary>
        /// Gives the same result as FindDayPlan: the first plan with the number, or null.
        /// </summary>
        public DayPlan GetDayPlan(int dpn)
        {
            DayPlan rtns = null;

            foreach (DayPlan DP in theDayPlans)
            {
                if (DP.DayPlanNumber == dpn)
                {
                    rtns = DP; break;
                }
            }
            return rtns;
        }

        public string GetDayPlanName(int dpn)
        {
            foreach (DayPlan DP in theDayPlans)
            {
                if (DP.DayPlanNumber == dpn)
                {
                    return DP.DayPlanName;
                }
            }
            // Names are generated only for numbers with no stored plan: 0 gives "Holiday" and 4
            // gives "Dayplan 4", while a stored plan 0 keeps its own name.
            if (dpn == 0)
            {
                return "Holiday";
            }
            return "Dayplan " + dpn;
        }


        public CommandSYLAVIO GetCompleteSetup(Location loc)
        {
            return new CommandCP22_Write(this, loc);
        }

        private void DeleteLocation(int locn)
        {
            // Removes only the first location with the number; the break ends the enumeration
            // straight after Remove, before the changed list is iterated again.
            foreach (Location lc in theLocations)
            {
                if (lc.LocationNumber == locn)
                {
                    theLocations.Remove(lc);
                    break;
                }
            }
        }

        public void DeleteDataTiming()
        {
            // Clears the day, annual and default plans but keeps the locations, the name and the
            // override plan.
            theDayPlans.RemoveRange(0, theDayPlans.Count);
            theAP.theAnnualPlans.RemoveRange(0, theAP.theAnnualPlans.Count);
            theDefaultPlan = new DefaultPlan();
        }

        public void DeleteData()
        {
           
            DeleteDataTiming();
            _name = "Not Defined";
            theLocations.RemoveRange(0, theLocations.Count);
        }

        public void SetData(Group from)
        {
            // DeleteData empties theLocations before the reconciliation below runs, so to_used
            // stays all false. Every location number in the source is then added back as a new
            // Location built from the number alone, and the delete branch finds nothing.
            DeleteData();
            foreach (DayPlan dp in from.theDayPlans)
            {
                theDayPlans.Add(dp);
            }
            foreach (AnnualPlanCPX thisap in from.theAP.theAnnualPlans)
            {
                theAP.theAnnualPlans.Add(thisap);
            }
            theDefaultPlan = from.theDefaultPlan;
            GroupName = from.GroupName;

            // Location numbers index these arrays directly, so they must lie in 0..103, the range of
            // the location bitmap; index 0 is never compared and location 0 is never added or
            // removed here.
            bool[] from_used = new bool[104];
            bool[] to_used = new bool[104];

            int i;

            for (i = 1; i <= 103; i++)
            {
                from_used[i] = false;
                to_used[i] = false;
            }
            foreach (Location lc in from.theLocations)
            {
                from_used[lc.LocationNumber] = true;
            }
            foreach (Location lc in theLocations)
            {
                to_used[lc.LocationNumber] = true;
            }
            for (i = 1; i <= 103; i++)
            {
                if (to_used[i] && (!from_used[i]))
                {
                    DeleteLocation(i);
                }
                if ((!to_used[i]) && from_used[i])
                {
                    theLocations.Add(new Location(MasterGroupNumber, GroupNumber, i));
                }
            }
        }

        public void SetData(ClockSYLAVIO from)
        {
            // Takes over only the timing data from a parsed clock; DeleteData has already emptied
            // the locations and reset the name, and this overload does not refill either.
            DeleteData();

            foreach (DayPlan dp in from.theDayPlans)
            {
                theDayPlans.Add(dp);
            }
            foreach (AnnualPlanCPX thisap in from.theAP.theAnnualPlans)
            {
                theAP.theAnnualPlans.Add(thisap);
            }
            theDefaultPlan = from.theDefaultPlan;
        }

        public void SetDayplanNames(byte[] tc, int len)
        {
            DayPlan dp;
            int td;
            int nm;
            int i;
            int j;
            char[] plantst = new char[256];

            // Names are read as records starting at byte 7: a day plan number, a name length, then
            // that many name bytes. Bytes 01 03 'A' 'B' 'C' name plan 1 "ABC". A zero length skips
            // the record. Reading stops after the record whose number is 0x09, when fewer than two
            // bytes remain, or when a name would run past len. Names for plans not in theDayPlans
            // are dropped.
            td = 2;
            i = 7;
            while (td != 0x09)
            {
                if (i + 2 > len)
                {
                    break;
                }
                td = tc[i++];
                nm = tc[i++];
                if (nm > 0)
                {
                    if (i + nm > len)
                    {
                        break;
                    }
                    for (j = 0; j < nm; j++)
                    {
                        plantst[j] = (char)tc[i++];
                    }
                    plantst[j] = '\0';
                    string rtn = new string(plantst, 0, j);
                    dp = FindDayPlan(td);
                    if (dp != null)
                    {
                        dp.DayPlanName = rtn;
                    }
                }
            }
        }

        private void EnableOverride()
        {
            theOverride.Enabled = true;
        }

        public void DecodeClientCommand(byte[] tc, int len)
        {
            int k, j;
            int i;
            int dln;
            int cmdln;
            char[] lnst = new char[256];

            if (len < 8)
            {
                return;
            }

            // The command length is big-endian in bytes 6 and 7, so 0x01 0x2C gives 300. It must
            // fit in len, be at least 10, and have 0x2A three bytes before its end, or nothing is
            // changed.
            cmdln = tc[6];
            cmdln *= 256;
            cmdln += tc[7];
            if (len < cmdln)
            {
                return;
            }
            if (cmdln < 10)
            {
                return;
            }
            if (tc[cmdln - 3] != 0x2A)
            {
                return;
            }

            // Timing data is cleared only after the header checks pass; any later early return
            // leaves it cleared and only partly refilled.
            DeleteDataTiming();
           
            // The day plan count sits at byte 19. Each plan is a BCD number, a step count, then
            // three bytes per step: BCD hour, BCD minute and an action byte.
            i = 18 + 1;
            if (i >= len)
            {
                return;
            }
            cmdln = tc[i++];
            for (k = 0; k < cmdln; k++)
            {
                if (i + 2 > len)
                {
                    return;
                }
                int dpn = SYLAVIOConstants.BCDtoHEX(tc[i++]);
                // Because the plans were just cleared, each number is created fresh here; a number
                // that appears twice appends its steps to the same plan.
                DayPlan thedp = FindCreateDayPlan(dpn);

                dln = tc[i++];
                if (i + dln * 3 > len)
                {
                    return;
                }
                for (j = 0; j < dln; j++)
                {
                    int hour = SYLAVIOConstants.BCDHOURtoHEX(tc[i++]);
                    int min = SYLAVIOConstants.BCDtoHEX(tc[i++]);
                    int act = tc[i++];
                    // Action bit 0 is relay 1 and bit 1 relay 2, passed as masked values, so the
                    // first is 0 or 1 and the second 0 or 2.
                    Step tstep = new Step(MasterGroupNumber,GroupNumber,dpn, hour, min, act & 0x01, act & 0x02);
                    thedp.theSteps.Add(tstep);
                }
            }
            if (i >= len)
            {
                return;
            }
            dln = tc[i++];
            // The bound covers the annual entries and also the seven weekday default bytes read
            // after them.
            if (i + dln * 7 + 7 > len)
            {
                return;
            }

            for (k = 0; k < dln; k++)
            {
                int startYear, endYear;
                AnnualPlanCPX thisap = new AnnualPlanCPX();

                // Each annual entry is 7 bytes: BCD month, day and two-digit year for the start,
                // then for the end, then the day plan number; years are taken as 2000 plus the BCD
                // value.
                int startMonth = SYLAVIOConstants.BCDtoHEX(tc[i++]);
                int endMonth;
                int startDay = SYLAVIOConstants.BCDtoHEX(tc[i++]);
                startYear = SYLAVIOConstants.BCDtoHEX(tc[i++]) + 2000;
                endMonth = SYLAVIOConstants.BCDtoHEX(tc[i++]);
                int endDay = SYLAVIOConstants.BCDtoHEX(tc[i++]);
                endYear = SYLAVIOConstants.BCDtoHEX(tc[i++]) + 2000;
                byte dpn = tc[i++];

                theAP.FindCreateAnnualPlan(MasterGroupNumber, GroupNumber, dpn, startYear, startMonth, startDay, endYear, endMonth, endDay);
            }
            for (k = 0; k < 7; k++)
            {
                // One plan byte per weekday index 0 through 6, stored without BCD conversion.
                SetDefaultPlan(k, tc[i++]);
            }

            if (i >= len)
            {
                return;
            }
            dln = tc[i++];
            // Covers the name bytes, the single byte skipped after the name, and the 13-byte
            // location bitmap.
            if (i + dln + 1 + 13 > len)
            {
                return;
            }
            for (k = 0; k < dln; k++)
            {
                lnst[k] = (char)tc[i++];
            }
            lnst[k] = '\0';
            GroupName = new string(lnst, 0, k);

            i++;

            // Thirteen bytes hold 104 location bits, lowest bit first: bit j of byte k is location
            // k*8+j, so a byte 2 of 0x05 sets locations 16 and 18. Unlike SetData, location 0
            // takes part here.
            for (k = 0; k < 13; k++)
            {
                int ln;
                byte checkbit = 0x01;
                Location lc;

                for (j = 0; j < 8; j++)
                {
                    ln = k * 8 + j;

                    lc = FindLocation(ln);
                    if ((tc[i] & checkbit) != 0)
                    {
                       
                        if (lc == null)
                        {
                            lc = new Location(MasterGroupNumber, GroupNumber, (k * 8) + j);
                            theLocations.Add(lc);
                        }
                    }
                    else
                    {
                        if (lc != null)
                        {
                            DeleteLocation(ln);
                        }
                    }
                    checkbit *= 2;
                }
                i++;

            }




        }

        public string GetFileString()
        {
            string rtn;

            // For master group 1, name North and group 5 this gives "Group,1,North,5"; a comma
            // inside the name is written as it is.
            rtn = "Group" + "," + MasterGroupNumber + "," + GroupName + "," + GroupNumber;

            return rtn;
        }

        public void SetupOverrideNumber()
        {
            // Picks the highest number from 9 down to 2 that no day plan uses: with plans 1 and 9
            // the override gets 8. If 2 through 9 are all used, the override number is left
            // unchanged.
            for (byte i = 9; i > 1; i--)
            {
                bool tu = false;

                foreach (DayPlan dp in theDayPlans)
                {
                    if (dp.DayPlanNumber == i)
                        tu = true;
                }
                if (!tu)
                {
                    theOverride.DayPlanNumber = i;
                    break;
                }
            }
        }

        public int BuildCP22(byte[] theClockData,int idx)
        {
            // Encoding goes through the write command's own GetCommand, and the length it returns
            // is passed back to callers such as DrawMainTree.
            CommandCP22_Write theOp = new CommandCP22_Write(this);

            return theOp.GetCommand(theClockData);
        }





        public byte GetCalendarPlan(DateTime td)
        {
            // Starts from the weekday default for the date and lets the annual plans replace it
            // when one applies.
            byte rtns = GetDefaultPlan(td);

            return theAP.GetCalendarPlan(td, rtns);
        }

        public bool InsideVacationPlan(DateTime td)
        {

            return theAP.InsideVacationPlan(td);
        }

        public byte GetDefaultPlan(DateTime td)
        {
            byte rtn;
            rtn = theDefaultPlan.GetDefaultPlan(td);

            return rtn;
        }

        public byte GetDefaultPlan(int dow)
        {
            byte rtn;

            rtn = theDefaultPlan.GetDefaultPlan(dow);

            return rtn;
        }




        /// <summary>
        /// Turns the next NUMDAYS days into runs of consecutive days whose plan differs from the
        /// weekday default. A run opens on such a day, stays open while the plan keeps the same
        /// number (even on days where that number is the default), and closes on the day before the
        /// plan changes. For example, with default 1 every day, days 3 to 5 on plan 4 and day 6 on
        /// plan 1 give one entry from day 3 to day 5 with plan 4, added when day 6 is scanned.
        /// </summary>
        public void FillAP22Annuals(List<AnnualPlanCPX> tps)
        {
            int i;

            DateTime tm;
            AnnualPlanCPX theAC;
            byte dpn;

            DateTime nt;

            tm = DateTime.Now;
            // Each day is sampled at 12:00, starting from today.
            tm = new DateTime(tm.Year,DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);

            theAC = null;

            // The caller's list is emptied first, so afterwards it holds only this scan's entries.
            tps.RemoveRange(0, tps.Count);

            for (i = 0; i < SYLAVIOConstants.NUMDAYS; i++)
            {
                dpn = GetCalendarPlan(tm);

                // Plan numbers the clock cannot hold are treated as plan 0 before they are
                // compared.
                if (dpn >= SYLAVIOConstants.AP22_DAYPLANMAX)
                {
                    dpn = 0;
                }
                if (theAC != null)
                {
                    if (theAC.DayPlanNumber != dpn)
                    {
                        nt = tm;
                        nt = nt.AddDays(-1);
                        theAC.SetEndTime(nt);
                        tps.Add(theAC);
                        theAC = null;
                        if (dpn != GetDefaultPlan(tm))
                        {
                            theAC = new AnnualPlanCPX(tm, dpn);
                        }
                    }
                }
                else
                {
                    if (dpn != GetDefaultPlan(tm))
                    {
                        theAC = new AnnualPlanCPX(tm, dpn);
                    }
                }
                tm = tm.AddDays(1);

                // The limit is checked only after a run has been closed, so stopping here can
                // leave a newly opened run that the final block then declines to add.
                if (tps.Count >= SYLAVIOConstants.AP22_ANNUALPLANMAX)
                {
                    break;
                }
             }
            // Closes a run still open at the end of the window on the last day scanned, unless the
            // clock's annual entry limit is already reached.
            if ((theAC != null) && (tps.Count < SYLAVIOConstants.AP22_ANNUALPLANMAX))
            {
                tm = tm.AddDays(-1);
                theAC.SetEndTime(tm);
                tps.Add(theAC);
                theAC = null;
            }


        }



    }
}
