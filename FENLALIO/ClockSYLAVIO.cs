/*
 * Base model of a time switch, holding its identity, its parsed day plans, annual plans and
 * default week plan, its DST settings, its relay state and the time it was last read.
 * ListenCommand clears all of this and rebuilds it from a received frame, while subclasses
 * override SetData and ListenCommand to fill the raw theClockData image instead. DrawMainTree
 * renders the clock into a WinForms TreeView, choosing state image 1 or 2 from the bits of an
 * error mask. The Compare methods fill that mask by checking against a reference time or another
 * clock. The TreeView overload relies on the TreeNode overload to create the default, annual and
 * day-plan nodes before it sets their images.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LibraryConstants;

namespace FENLALIO
{
    public class ClockSYLAVIO {
        protected int _citycode;
        protected int MasterGroupNumber;
        protected int GroupNumber;
        protected int LocationNumber;
        protected int SetCount;

        /// <summary>
        /// ClearData empties all three, and AddDayPlan keeps at most one plan for each plan number.
        /// </summary>
        protected List<DayPlan> _thedayplans = new List<DayPlan>();
        protected AnnualPlanHandler _theap = new AnnualPlanHandler();
        protected DefaultPlan _thedefaultplan = new DefaultPlan();
        protected System.DateTime _clocktime;

        public string ClockType;
        /// <summary>
        /// These are the nodes from the last drawing; Reset nulls them and IsYourNode matches
        /// clicked nodes against them.
        /// </summary>
        protected TreeNode NodeMain, NodeTime, NodeAnnuals, NodeDefaults, NodeDayplans, NodeCPRDefault, NodeCPRAlternate, NodeClock, NodeRelay;

        /// <summary>
        /// theRxData keeps the raw frame given to ListenCommand, while theClockData is the image
        /// that subclasses parse into and that GettheClockData exposes.
        /// </summary>
        private byte[] theRxData = new byte[SYLAVIOConstants.AP22_LENGTH];
        protected byte[] theClockData = new byte[SYLAVIOConstants.AP22_LENGTH];
       
        /// <summary>
        /// SetupDayplanNames fills indexes 1 to 9; index 0 stays null.
        /// </summary>
        protected string[] DayPlanNames;
        protected int DSTStartMonth;
        protected int DSTStartSunday;
        protected int DSTEndMonth;
        protected int DSTEndSunday;

        protected bool _relaystatus;
        private System.DateTime _readtime;
        private double _dbCell;


        public ClockSYLAVIO() :  base() {
            _citycode = 0;
            MasterGroupNumber = 0;
            GroupNumber = 0;
            LocationNumber = 0;
            SetCount = 0;
            DayPlanNames = new string[10];
            SetupDayplanNames();
            _readtime = new System.DateTime();
            Reset();
        }

        public ClockSYLAVIO(int mg, int gp, int loc) {
            _citycode = 0;
            MasterGroupNumber = mg;
            GroupNumber = gp;
            LocationNumber = loc;
            SetCount = 0;
            DayPlanNames = new string[10];
            SetupDayplanNames();
            _readtime = new System.DateTime();
            Reset();
        }

        public ClockSYLAVIO(int cc, int mg, int gp, int loc) {
            _citycode = cc;
            MasterGroupNumber = mg;
            GroupNumber = gp;
            LocationNumber = loc;
            SetCount = 0;
            DayPlanNames = new string[10];
            SetupDayplanNames();
            _readtime = new System.DateTime();
            Reset();
        }

        /// <summary>
        /// Only plans 2 to 9 can be renamed; the name of plan 1 and of any number outside that
        /// range are left unchanged.
        /// </summary>
        public void SetDayplanName(int dpn, string name) {            
            if (dpn < 2) return;
            if (dpn > 9) return;
            DayPlanNames[dpn] = name;
        }
        
        public System.DateTime ClockTime {
            get {
                return _clocktime;
            }

            set {
                _clocktime = value;
            }
        }

        public bool AddDefaultPlan(DefaultPlan dp) {
            _thedefaultplan = dp;
            return true;
        }

        public bool AddAnnualPlan(AnnualPlanCPX tp) {
            _theap.AddAnnualPlan(tp);
            return true;
        }

        /// <summary>
        /// Deleting first means a re-added plan number replaces the old plan instead of adding a
        /// duplicate.
        /// </summary>
        public void AddDayPlan(DayPlan dp) {
            DeleteDayPlan(dp.DayPlanNumber);
            _thedayplans.Add(dp);
        }

        public virtual bool SetData(byte[] td, int len) {
            return true;
        }

        /// <summary>
        /// Clears the parsed plans and restores the DST defaults, but leaves theClockData
        /// untouched.
        /// </summary>
        public bool SetData() {
            ClearData();
            return true;
        }
        /// <summary>
        /// Forgetting the nodes stops IsYourNode from matching nodes left over from a previous
        /// drawing.
        /// </summary>
        protected void Reset() {
            ClearData();
            NodeCPRDefault = null;
            NodeCPRAlternate = null;
            NodeMain = null;
            NodeTime = null;
            NodeAnnuals = null;
            NodeDefaults = null;
            NodeDayplans = null;
            NodeClock = null;
            NodeRelay = null;
        }

        /// <summary>
        /// The DST fields go back to fixed defaults, which a frame parsed by ListenCommand then
        /// overwrites.
        /// </summary>
        protected virtual void ClearData() {
            _thedayplans.RemoveRange(0, _thedayplans.Count);
            _theap.ClearData();
            _thedefaultplan.ClearData();

            DSTStartMonth = 3;
            DSTStartSunday = 2;
            DSTEndMonth = 11;
            DSTEndSunday = 1;
        }

        protected virtual string GetCLockTimeString() {
            return "Clock Time " + GetClockTime().ToString() + ".";
        }

        public virtual bool IsValid() {
            return true;
        }

        // DayPlans
        public void DeleteDayPlan(int dpn) {
            // Only the first match is removed, which is enough because AddDayPlan keeps plan
            // numbers unique.
            for (int i = 0; i < _thedayplans.Count; i++) {
                if (_thedayplans[i].DayPlanNumber == dpn) {
                    _thedayplans.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// When dbCell is negative the relay node also shows its value. After the programming
        /// subtree is drawn, the 8, 16 and 32 bits of err set the images of the default, annual and
        /// day-plan nodes, which DrawMainTree(TreeNode) must have created.
        /// </summary>
        public virtual void DrawMainTree(System.Windows.Forms.TreeView tv, int err, bool showreadat) {
            if (showreadat == true) {
                System.DateTime dt = this.ReadTime;
                if (dt.Year < 2008) {
                    NodeMain = tv.Nodes.Add("Not read yet.");
                }
                else {
                    NodeMain = tv.Nodes.Add("Clock read at  " + ReadTime.ToString() + ".");
                }

                if (err == 0) NodeMain.StateImageIndex = 1;
                else NodeMain.StateImageIndex = 2;

                NodeTime = NodeMain.Nodes.Add(GetCLockTimeString());
            }
            else {
                NodeMain = tv.Nodes.Add(GetCLockTimeString());
                NodeTime = NodeMain;
            }

            if ((err & 2) == 0) {
                NodeTime.StateImageIndex = 1;
            }
            else {
                NodeTime.StateImageIndex = 2;
            }

            if (dbCell < 0) {
                if (_relaystatus)
                    NodeRelay = NodeMain.Nodes.Add("Relay = ON.  DB = " + dbCell.ToString());
                else
                    NodeRelay = NodeMain.Nodes.Add("Relay = OFF.  DB = " + dbCell.ToString());
            }
            else {
                if (_relaystatus)
                    NodeRelay = NodeMain.Nodes.Add("Relay = ON");
                else
                    NodeRelay = NodeMain.Nodes.Add("Relay = OFF");
            }
            NodeClock = NodeMain.Nodes.Add("Time Switch Programming");
            if ((err & 1) == 0) {
                NodeClock.StateImageIndex = 1;
            }
            else {
                NodeClock.StateImageIndex = 2;
            }

            DrawMainTree(NodeClock);

            if ((err & 8) == 0) NodeDefaults.StateImageIndex = 1;
            else NodeDefaults.StateImageIndex = 2;

            if ((err & 16) == 0)NodeAnnuals.StateImageIndex = 1;
            else NodeAnnuals.StateImageIndex = 2;

            if ((err & 32) == 0)NodeDayplans.StateImageIndex = 1;
            else NodeDayplans.StateImageIndex = 2;
        }

        /// <summary>
        /// Until there is a read time from 2008 or later, only a "not read" node is added. The
        /// identity lines are added at the root of tv, beside NodeMain and not under it.
        /// </summary>
        public virtual void DrawCityCodeTree(System.Windows.Forms.TreeView tv) {         
            System.DateTime dt = ReadTime;
            if (dt.Year < 2008) {
                NodeMain = tv.Nodes.Add("Not read yet.");
                return;
            }

            NodeMain = tv.Nodes.Add("Clock read at  " + ReadTime.ToString() + ".");
            tv.Nodes.Add("City Code = " + CityCode);
            tv.Nodes.Add("Master Group = " + MasterGroupNumber); 
            tv.Nodes.Add("Group = " + GroupNumber);
            tv.Nodes.Add("Location = " + LocationNumber);
            tv.Nodes.Add("Clock Type = " + ClockType);            
        }

        protected virtual System.DateTime GetClockTime() {
            return _clocktime;
        }

        public void SetReadTime() {
            _readtime = System.DateTime.Now;
        }

        /// <summary>
        /// NodeClock and NodeRelay are not checked, although after a full drawing NodeMain itself
        /// refers to the programming node.
        /// </summary>
        public bool IsYourNode(TreeNode v) {
            if (v == null) return false;
            if (v == NodeCPRDefault) return true;
            if (v == NodeCPRAlternate) return true;
            if (v == NodeMain) return true;
            if (v == NodeTime) return true;
            if (v == NodeAnnuals) return true;
            if (v == NodeDefaults) return true;
            if (v == NodeDayplans) return true;
            return false;
        }

        #region Properties
        private void SetupDayplanNames() {
            DayPlanNames[1] = "Default Plan";
            for (int i = 2; i <= 9; i++) {
                DayPlanNames[i] = "Dayplan " + i;
            }
        }

        /// <summary>
        /// A step whose plan number this clock lacks is never found.
        /// </summary>
        protected bool HasStep(Step st) {
            foreach (DayPlan d in _thedayplans) {
                if (d.DayPlanNumber == st.DayplanNumber) {
                    if (d.HasStep(st)) return true;
                }
            }
            return false;
        }

        public System.DateTime ReadTime {
            get {
                return _readtime;
            }

            set {
                _readtime = value;
            }
        }

        public bool MatchLocation(int mg, int gp, int loc) {
            return (mg == MasterGroupNumber) && (gp == GroupNumber) && (loc == LocationNumber);
        }

        public List<DayPlan> theDayPlans {
            get {
                return _thedayplans;
            }
        }
        public AnnualPlanHandler theAP {
            get {
                return _theap;
            }
        }

        public DefaultPlan theDefaultPlan {
            get {
                return _thedefaultplan;
            }
        }

        public byte GettheClockData(int idx) {
            return theClockData[idx];
        }

        /// <summary>
        /// Copies the whole AP22_LENGTH image into me, which must be at least that long; the return
        /// value is always 0.
        /// </summary>
        public byte GettheClockData(byte[] me, int idx) {
            for (int i = 0; i < SYLAVIOConstants.AP22_LENGTH; i++) me[i] = theClockData[i];
            return 0;
        }

        public int CityCode {
            get {
                return _citycode;
            }
        }

        public double dbCell {
            get {
                return _dbCell;
            }

            set {
                _dbCell = value;
            }
        }
        #endregion Properties
        #region CommandProcessing
        /// <summary>
        /// Clearing comes first, so a frame rejected part way leaves only the items parsed before
        /// the failing check. The frame must contain a '*', be at least 19 bytes long and have 0x53
        /// at byte 1.
        /// </summary>
        public virtual bool ListenCommand(byte[] td, int len) {
            // Command received as array of bytes pass on to the processor
            int i;
            int j, k;

            ClearData();
            SetReadTime();

            if (len < 0 || len > td.Length || len > theRxData.Length) return false;
            for (i = 0; i < len; i++) theRxData[i] = td[i];
            SetCount = len;
            
            j = 0;
            k = 0;
            for (i = 0; i < len; i++) {
                if ((td[i] == SYLAVIOConstants.ConvertAscii('$')) && (j != 0)) j = i;
                if (td[i] == SYLAVIOConstants.ConvertAscii('*')) {
                    k = i + 2 + 1;
                    break;
                }
            }

            if (k == 0) return false;
            if (len < 19) return false;
            int idx = 1;
            if (td[idx++] != 0X53) return false;
            // Bytes 2 to 4 are BCD identity fields, and bytes 5 and 6 are a big-endian length.
            // Seconds, minutes and hour follow at bytes 7 to 9, byte 10 is skipped, and the day,
            // month and two-digit year are at bytes 11 to 13.
            MasterGroupNumber = SYLAVIOConstants.BCDtoHEX(td[idx++]);
            GroupNumber = SYLAVIOConstants.BCDtoHEX(td[idx++]);
            LocationNumber = SYLAVIOConstants.BCDtoHEX(td[idx++]);

            // S010002*FA$D_00_02_06_00_00_00_00_00_00_00_01.MA.00.....*50
            int town, sec, min, hour, d, m, y;
            j = td[idx++] * 0X100; j += td[idx++];    // len
            sec = SYLAVIOConstants.BCDtoHEX(td[idx++]); min = SYLAVIOConstants.BCDtoHEX(td[idx++]); hour = SYLAVIOConstants.BCDHOURtoHEX(td[idx++]);
            idx++;
            d = SYLAVIOConstants.BCDtoHEX(td[idx++]); m = SYLAVIOConstants.BCDtoHEX(td[idx++]); y = SYLAVIOConstants.BCDtoHEX(td[idx++]);

            // A date that DateTime rejects leaves the default DateTime instead of failing the
            // parse.
            try {
                _clocktime = new System.DateTime(2000 + y, m, d, hour, min, sec);
            } catch (System.Exception) {
                _clocktime = new System.DateTime();
                
            }
            // The DST fields are at bytes 14 to 17 and the day-plan count is at byte 18. Each plan
            // then follows as a BCD plan number, a row count and three bytes per step.
            DSTStartMonth = SYLAVIOConstants.BCDtoHEX(td[idx++]);
            DSTStartSunday = SYLAVIOConstants.BCDtoHEX(td[idx++]);
            DSTEndMonth = SYLAVIOConstants.BCDtoHEX(td[idx++]);
            DSTEndSunday = SYLAVIOConstants.BCDtoHEX(td[idx++]);
            int dpn = td[idx++];
             
            for (i = 0; i < dpn; i++) {
                // DayPlan
                if (idx + 2 > len) return false;
                int currdayplan = SYLAVIOConstants.BCDtoHEX(td[idx++]);
                DayPlan t = new DayPlan(MasterGroupNumber, GroupNumber, currdayplan);
                int rows = td[idx++];
                if (idx + 3 * rows > len) return false;
                for (j = 0; j < rows; j++) {
                    Step st = new Step(currdayplan);
                    st.ConvertAP22(td, idx);
                    t.AddStep(st);
                    idx += 3;
                }
                AddDayPlan(t);
            }

            // Next come an annual-plan count with seven bytes per plan, then seven default-plan
            // bytes and a relay byte. With no plans of either kind the frame needs at least 28
            // bytes, because the relay byte is at index 27.
            if (idx + 1 > len) return false;
            int ap = td[idx++];
            if (idx + 7 * ap > len) return false;
            for (i = 0; i < ap; i++) {
                AnnualPlanCPX tp = new AnnualPlanCPX(td, idx);
                _theap.AddAnnualPlan(tp);
                idx += 7;
            }

            // The eight bytes checked here are the seven default-plan bytes and the relay byte.
            if (idx + 8 > len) return false;
            for (i = 0; i < 7; i++) {
                _thedefaultplan.SetDefaultPlan(i, td[idx++]);
            }

            // relay @
            int lastbyte = td[idx++];
            // The relay counts as on when either of the two low bits is set.
            lastbyte &= 3;
            if (lastbyte == 0) RelayStatus = false;
            else RelayStatus = true;
            return true;
        }

        public void SetDST(char[] td, int idx) {
            DSTStartMonth = SYLAVIOConstants.DecodePageNumber(td[idx++]);
            DSTStartSunday = SYLAVIOConstants.DecodePageNumber(td[idx++]);
            DSTEndMonth = SYLAVIOConstants.DecodePageNumber(td[idx++]);
            DSTEndSunday = SYLAVIOConstants.DecodePageNumber(td[idx++]);
        }

        #endregion CommandProcessing

        #region Comparison
        /// <summary>
        /// Works in seconds of the day with a tolerance of 150 seconds. A clock at 23:59:30 gives
        /// 86370 and a reference of 00:00:40 gives 40. The clock is more than 12 hours ahead, so it
        /// becomes -30, leaving a gap of 70, which passes.
        /// </summary>
        public virtual bool CompareClockTime(System.DateTime dt, ref int errmask) {
            bool ret;
            int ct, mt;

            ret = true;
            ct = 60 * (GetClockTime().Hour * 60 + GetClockTime().Minute) + GetClockTime().Second;
            mt = 60 * (dt.Hour * 60 + dt.Minute) + dt.Second;
            ct %= (24 * 60 * 60);
            mt %= (24 * 60 * 60);
            // Times on either side of midnight are compared across it.
            if ((mt - ct) > 12 * 60 * 60) mt -= 24 * 60 * 60;
            if ((ct - mt) > 12 * 60 * 60) ct -= 24 * 60 * 60;

            if ((mt - ct) > 150) ret = false;
            if ((ct - mt) > 150) ret = false;
            if (!ret) errmask |= 2;

            return ret;
        }

        /// <summary>
        /// The moment the clock was read serves as the reference time.
        /// </summary>
        public bool CompareClockTime(ref int errmask) {
            return CompareClockTime(ReadTime, ref errmask);
        }

        /// <summary>
        /// Differences set these bits: 8 for the default week plan, 64 for DST, 16 for calendar
        /// plans and 32 for day-plan steps, plus 1 if any bit was added. The result is true only
        /// when errmask is unchanged, so a difference whose bit was already set on entry is not
        /// reported.
        /// </summary>
        public bool CompareClockData(ClockSYLAVIO tc, ref int errmask) {
            int i;

            int sem = errmask;
            for (i = 0; i < 7; i++) {
                if (this._thedefaultplan.GetDefaultPlan(i) != tc._thedefaultplan.GetDefaultPlan(i)) errmask |= 8;
            }
            if (DSTStartMonth != tc.DSTStartMonth) errmask |= 64;
            if (DSTStartSunday != tc.DSTStartSunday) errmask |= 64;
            if (DSTEndMonth != tc.DSTEndMonth) errmask |= 64;
            if (DSTEndSunday != tc.DSTEndSunday) errmask |= 64;
            
            System.DateTime dt = System.DateTime.Now;
            
            // Each clock resolves each date through its own default and annual plans; the first
            // day that differs sets the 16 bit and ends the loop.
            for (i = 0; i < SYLAVIOConstants.NUMDAYS; i++) {
                byte t1 = this._thedefaultplan.GetDefaultPlan(dt);
                byte t2 = tc._thedefaultplan.GetDefaultPlan(dt);

                if (this._theap.GetCalendarPlan(dt, t1) != tc._theap.GetCalendarPlan(dt, t2)) {
                    errmask |= 16;
                    break;
                }
                dt = dt.AddDays(1);
            }
            // Only this clock's steps are looked up in tc, so steps that exist only in tc do not
            // set the 32 bit.
            foreach (DayPlan d1 in this._thedayplans) {
                foreach (Step st in d1.theSteps) {
                    if (!tc.HasStep(st)) errmask |= 32;
                }
            }
            if (errmask == sem) return true;
            errmask |= 1;
            return false;
        }

        #endregion Comparison
        #region Properties2

        public bool RelayStatus {
            get {
                return _relaystatus;
            }

            set {
                _relaystatus = value;
            }
        }

        /// <summary>
        /// NodeMain takes tn here. The annual plans are sorted in place, and plans whose start year
        /// is 2029 are left out of the tree.
        /// </summary>
        public virtual void DrawMainTree(System.Windows.Forms.TreeNode tn) {
            NodeMain = tn;
            TreeNode tn1;
            NodeDefaults = this._thedefaultplan.DrawMainTree(NodeMain);
            NodeDayplans = NodeMain.Nodes.Add("Day Plan(s)");
            foreach (DayPlan d1 in this._thedayplans) {
                tn1 = d1.DrawMainTree();
                NodeDayplans.Nodes.Add(tn1);
            }
            NodeAnnuals = NodeMain.Nodes.Add("Annual Plan (s)");
            this._theap.SortAnnualPlans();
            foreach (AnnualPlanCPX a in this._theap.theAnnualPlans) {
                if (a.StartTime.Year != 2029) {
                    tn1 = a.DrawMainTree();
                    NodeAnnuals.Nodes.Add(tn1);
                }
            }
        }

        #endregion Properties2
    }
}
