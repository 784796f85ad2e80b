/*
 * Models a CPR time switch whose state lives in the inherited theClockData byte image, at the
 * SYLAVIOConstants CPR_ offsets. A status reply goes to SetData, which rebuilds the image from a
 * packed frame holding three step lists. An '@' command goes to ListenCommand, which writes the
 * default or alternate plan through DecodePlan or sets the day and time in place. Plans are kept
 * as three-byte steps from CPR_DEFAULTSTART and CPR_ALTERNATESTART, and every reader walks them up
 * to the first step whose first byte is 0, so the tree drawing and the comparisons depend on the
 * terminators that SetData and DecodePlan write.
 */
using System.Windows.Forms;
using LibraryConstants;

namespace FENLALIO
{
    /// <summary>
    /// The constructors pass the master group, group and location to the base, using 0 for any that
    /// are not given, and then call Reset.
    /// </summary>
    public class ClockCPR : ClockSYLAVIO {
        #region Constructors
        public ClockCPR(int mg, int gp, int loc) : base(mg, gp, loc) {
            Reset();
        }

        public ClockCPR(int mg, int gp) : base(mg, gp, 0) {
            Reset();
        }

        public ClockCPR() :  base (0, 0, 0) {
            Reset();
        }
        #endregion Constructors
        #region Comparison
        /// <summary>
        /// Compares the stored day and time with dt and sets the 2 bit of errmask on a mismatch; a
        /// match never clears a bit. The stored day counts from 1, so one is taken off before it is
        /// compared with DayOfWeek, where Sunday is 0. Times are compared in minutes of the day
        /// with a tolerance of two: a clock at 10:05 (605) against 10:07 (607) differs by 2 and
        /// passes, but against 10:08 it fails.
        /// </summary>
        public override bool CompareClockTime(System.DateTime dt, ref int errmask) {
            int dayclk, daytest;
            bool ret;
            int ct, mt;

            ret = true;
            dayclk = theClockData[SYLAVIOConstants.CPR_DOW];
            dayclk--;
            daytest = ((int)dt.DayOfWeek);
            if (dayclk != daytest) ret = false;
            ct = theClockData[SYLAVIOConstants.CPR_HOUR] * 60 + theClockData[SYLAVIOConstants.CPR_MINUTE];
            mt = dt.Hour * 60 + dt.Minute;
            ct %= (24 * 60);
            mt %= (24 * 60);

            if ((mt - ct) > 2) ret = false;
            if ((ct - mt) > 2) ret = false;
            if (!ret) errmask |= 2;

            return ret;
        }

        /// <summary>
        /// Returns false for null or for a clock of a different runtime type. Each pass reads one
        /// three-byte step, because the body advances i twice and the for loop once more. A list is
        /// compared up to and including the first step whose day byte is 0 in this clock. A
        /// mismatch in the default list ends only the first loop; the alternate list is still
        /// walked, but the result stays false.
        /// </summary>
        public bool CompareClockData(ClockSYLAVIO tc) {
            if (tc == null) return false;
            if (tc.GetType().FullName != this.GetType().FullName) return false;
            bool ret = true;
            int i;
            for (i = SYLAVIOConstants.CPR_DEFAULTSTART; i < SYLAVIOConstants.CPR_ALTERNATESTART; i++) {
                if (this.theClockData[i] != tc.GettheClockData(i)) {
                    ret = false;
                    break;
                }
                if (this.theClockData[i] == 0) break;
                i++;
                if (this.theClockData[i] != tc.GettheClockData(i)) {
                    ret = false;
                    break;
                }
                i++;
                if (this.theClockData[i] != tc.GettheClockData(i)) {
                    ret = false;
                    break;
                }
            }

            for (i = SYLAVIOConstants.CPR_ALTERNATESTART; i < SYLAVIOConstants.CPR_OVERRIDESTART; i++) {
                if (this.theClockData[i] != tc.GettheClockData(i)) {
                    ret = false;
                    break;
                }
                if (this.theClockData[i] == 0) break;
                i++;
                if (this.theClockData[i] != tc.GettheClockData(i)) {
                    ret = false;
                    break;
                }
                i++;
                if (this.theClockData[i] != tc.GettheClockData(i)) {
                    ret = false;
                    break;
                }
            }
            return ret;
        }
        #endregion Comparison
        #region MainTreeProcs
        /// <summary>
        /// The top node shows the read time, or the clock time itself when showreadat is false.
        /// Image 1 marks a good result and 2 a flagged one: any nonzero err flags the top node, the
        /// 2 bit flags the time and the 1 bit flags the programming. A read time before 2008 is
        /// shown as not read, and this includes the default DateTime held until SetReadTime runs.
        /// </summary>
        public override void DrawMainTree(System.Windows.Forms.TreeView tv, int err, bool showreadat) {
            
            if (showreadat == true) {
                System.DateTime dt = this.ReadTime;
                if (dt.Year < 2008) {
                    NodeMain = tv.Nodes.Add("Not read yet.");
                } else {
                    NodeMain = tv.Nodes.Add("Clock read at  " + ReadTime.ToString() + ".");
                }

                if (err == 0) NodeMain.StateImageIndex = 1;
                else NodeMain.StateImageIndex = 2;

                NodeTime = NodeMain.Nodes.Add(GetCLockTimeString());
            } else {
                NodeMain = tv.Nodes.Add(GetCLockTimeString());
                NodeTime = NodeMain;
            }

            if ((err & 2) == 0) {
                NodeTime.StateImageIndex = 1;
            } else {
                NodeTime.StateImageIndex = 2;
            }

            if (this._relaystatus) {
                NodeRelay = NodeMain.Nodes.Add("Relay = ON");
            } else {
                NodeRelay = NodeMain.Nodes.Add("Relay = OFF");
            }

            NodeClock = NodeMain.Nodes.Add("Time Switch Programming");
            if ((err & 1) == 0) {
                NodeClock.StateImageIndex = 1;
            } else {
                NodeClock.StateImageIndex = 2;
            }

            // No default, annual or day-plan nodes are created here, so none of their state images
            // are set.
            DrawMainTree(NodeClock);
        }

        /// <summary>
        /// Each loop moves three bytes at a time and stops at the first step whose day byte is 0.
        /// An empty plan, whose start byte is 0, gives a plan node with no children.
        /// </summary>
        public override void DrawMainTree(TreeNode tn) {
            Step s1 = new Step();
            string s;
            NodeCPRDefault = tn.Nodes.Add("Default Week Plan");
            for (int i = SYLAVIOConstants.CPR_DEFAULTSTART; theClockData[i] > 0; i += 3) {
                s1 = new Step();
                s1.ConvertCPR(theClockData, i);
                s = s1.GetCPRTreeString();
                NodeCPRDefault.Nodes.Add(s);
            }

            NodeCPRAlternate = tn.Nodes.Add("Alternate Week Plan");
            for (int i = SYLAVIOConstants.CPR_ALTERNATESTART; theClockData[i] > 0; i += 3) {
                s1 = new Step();
                s1.ConvertCPR(theClockData, i);
                s = s1.GetCPRTreeString();
                NodeCPRAlternate.Nodes.Add(s);
            }
        }
        #endregion MainTreeProcs
        #region ReceivedProcs
        /// <summary>
        /// SetCount and the read time are updated even when the frame is rejected later. If len is
        /// below CPR_MAX the frame is unpacked, if it equals CPR_MAX it is checked as a full image,
        /// and if it is longer the copy is kept and accepted.
        /// </summary>
        public override bool SetData(byte[] td, int len) {
            int i;
            i = 0;
            if (len < 0 || len > td.Length || len > theClockData.Length) return false;
            for (i = 0; i < len; i++) theClockData[i] = td[i];
            SetCount = len;
            SetReadTime();

            if (len < SYLAVIOConstants.CPR_MAX) {       // recevied a CPR
                // The raw copy is wiped so that every unused slot reads 0; a frame rejected below
                // leaves this zeroed image behind.
                for (i = 0; i < SYLAVIOConstants.CPR_MAX; i++) theClockData[i] = 0;
                if (len == 0) return false;
                if (td[0] != SYLAVIOConstants.ConvertAscii('S')) return false;
                // 0[2125] D02080831FF100713101FF18081331FF X 02 090 502 0 0 003 000 001 1800 1830 223 088 089 070 1200 1230 123 
                // 0 2125 0 1 0 0 5 0 2 0 0 2 0 1 0 0 1 8008313 0 0 2 0 9 03 00 0 0 1 1 1800 1830 2 2 3 0 88 0 89 0 70 0 1 2 0 0 1 2 3 
                int i1, i2, i3, i4;
                if (len < 10) return false;
                // The count sw1 sits at byte 9 with its steps from byte 10, and each later count
                // follows the previous list. With sw1 = 2 and sw2 = 1, sw2 is read at 16 and sw3
                // at 3*3+11 = 20; with sw3 = 0 the frame must hold at least 16 + 9 = 25 bytes. The
                // last three checks keep each list inside theClockData.
                int sw1 = td[9];
                if (3 * sw1 + 10 >= len) return false;
                int sw2 = td[3 * sw1 + 10];
                if (3 * (sw1 + sw2) + 11 >= len) return false;
                int sw3 = td[3 * (sw1 + sw2) + 11];
                i4 = 16 + 3 * (sw1 + sw2 + sw3);
                if (len < i4) return false;
                if (SYLAVIOConstants.CPR_DEFAULTSTART + 3 * sw1 > theClockData.Length) return false;
                if (SYLAVIOConstants.CPR_ALTERNATESTART + 3 * sw2 > theClockData.Length) return false;
                if (SYLAVIOConstants.CPR_OVERRIDESTART + 3 * sw3 > theClockData.Length) return false;

                // These markers and the trailing 'X' are what the CPR_MAX branch below requires in
                // a full image.
                theClockData[SYLAVIOConstants.CPR_55] = 0X55;
                theClockData[SYLAVIOConstants.CPR_AA] = 0XAA;
                theClockData[SYLAVIOConstants.CPR_DOW] = td[1];
                theClockData[SYLAVIOConstants.CPR_HOUR] = td[2];
                theClockData[SYLAVIOConstants.CPR_MINUTE] = td[3];
                theClockData[SYLAVIOConstants.CPR_STATUSBYTE] = td[5];
                // Zeroing each start byte means a list whose count is 0 still ends at its first
                // slot.
                theClockData[SYLAVIOConstants.CPR_DEFAULTSTART] = 0;
                theClockData[SYLAVIOConstants.CPR_ALTERNATESTART] = 0;
                theClockData[SYLAVIOConstants.CPR_OVERRIDESTART] = 0;
                theClockData[SYLAVIOConstants.CPR_MAX - 1] = SYLAVIOConstants.ConvertAscii('X');

                // i1 starts just past the sw1 count, and the extra increments before the later
                // copies skip the sw2 and sw3 count bytes.
                i1 = 10;
                i2 = SYLAVIOConstants.CPR_DEFAULTSTART;
                for (i = 0; i < sw1; i++) {
                    theClockData[i2++] = td[i1++];
                    theClockData[i2++] = td[i1++];
                    theClockData[i2++] = td[i1++];
                }
                i2 = SYLAVIOConstants.CPR_ALTERNATESTART;
                i1++;
                for (i = 0; i < sw2; i++) {
                    theClockData[i2++] = td[i1++];
                    theClockData[i2++] = td[i1++];
                    theClockData[i2++] = td[i1++];
                }
                i2 = SYLAVIOConstants.CPR_OVERRIDESTART;
                i1++;
                for (i = 0; i < sw3; i++) {
                    theClockData[i2++] = td[i1++];
                    theClockData[i2++] = td[i1++];
                    theClockData[i2++] = td[i1++];
                }
                i1++;
                return true;
            }

            // If 0x55, 0xAA and the trailing 'X' are all in place, the 0x55 byte is cleared and
            // the result is true; otherwise the copy stays as it is and the result is false.
            if (len == SYLAVIOConstants.CPR_MAX) {
                // received  a RL4 
                bool ret = true;
                if (len < SYLAVIOConstants.CPR_MAX) ret = false;
                if (theClockData[SYLAVIOConstants.CPR_55] != 0X55) ret = false;
                if (theClockData[SYLAVIOConstants.CPR_AA] != 0XAA) ret = false;
                if (theClockData[SYLAVIOConstants.CPR_MAX - 1] != SYLAVIOConstants.ConvertAscii('X')) ret = false;
                if (ret) theClockData[SYLAVIOConstants.CPR_55] = 0;
                return ret;
            }
            return true; // received @command
        }
        #endregion RecievedProcs

        /// <summary>
        /// Joins today's date with the stored hour and minute, with seconds set to 0. The stored
        /// hour must be below 24 and the minute below 60, or the DateTime constructor throws.
        /// </summary>
        protected override System.DateTime GetClockTime() {
            System.DateTime dt = System.DateTime.Now;
            dt = new System.DateTime(dt.Year, dt.Month, dt.Day, theClockData[SYLAVIOConstants.CPR_HOUR], theClockData[SYLAVIOConstants.CPR_MINUTE], 0);
            return dt;
        }

        protected override string GetCLockTimeString() {
            return "CPR2102 Time " + GetClockTime().ToShortTimeString();
        }

        /// <summary>
        /// The index 3 here is fixed rather than one of the CPR_ offsets.
        /// </summary>
        public override bool IsValid() {
            if (theClockData[3] == SYLAVIOConstants.ConvertAscii('U')) return true;
            return false;
        }

        #region CommandProcessing
        /// <summary>
        /// Writes one step for each three-byte group. dow starts three below WhereTo so that the
        /// first step lands on WhereTo. If a group's second and third bytes equal those of the
        /// previous group, held in lastdow and lasthour, its day bits are ORed into the previous
        /// step instead of opening a new one. The method returns the index where reading stopped.
        /// </summary>
        private int DecodePlan(byte[] td, int idx, int len, int WhereTo) {
            int dow = WhereTo - 3;
            byte lastdow = 0XFF, lasthour = 0xFF;
            byte days = 0xff;
            while (true) {
                if (idx >= len) break;
                // '#' writes a 0 day byte in the next free slot as the terminator.
                if (td[idx] == SYLAVIOConstants.ConvertAscii('#')) {
                    if (dow + 3 < theClockData.Length) theClockData[dow + 3] = 0;
                    break;
                }
                // Reading stops without a terminator when fewer than three bytes remain or when
                // the next step would not fit.
                if (idx + 2 >= len || dow + 5 >= theClockData.Length) break;

                days = UnKnapSack2(td[idx]);
                if (lastdow == td[idx + 1]) {
                    if (lasthour == td[idx + 2]) {
                        days |= theClockData[dow];
                        theClockData[dow] = days;
                    } else {
                        dow += 3;
                        theClockData[dow] = days;
                        theClockData[dow + 1] = SYLAVIOConstants.GetCPRHour(td[idx + 1]);
                        theClockData[dow + 2] = SYLAVIOConstants.GetCPRMinute(td[idx + 2]);
                    }
                } else {
                    dow += 3;
                    theClockData[dow] = days;
                    theClockData[dow + 1] = SYLAVIOConstants.GetCPRHour(td[idx + 1]);
                    theClockData[dow + 2] = SYLAVIOConstants.GetCPRMinute(td[idx + 2]);
                }
                lastdow = td[idx + 1];
                lasthour = td[idx + 2];
                idx += 3;
            }
            return idx;
        }

        /// <summary>
        /// Bytes before the first '@' are skipped, and the result is false if there is no '@'. When
        /// MasterGroupNumber is above 1, the next byte must be the character built from '0' plus
        /// MasterGroupNumber - 1. Unknown letters change nothing. The result is true in every case
        /// that reaches the switch, except for a 'T' command that is too short.
        /// </summary>
        public override bool ListenCommand(byte[] td, int len) {
            int idx = 0;
            if (len > td.Length) return false;
            while (true) {
                if (idx >= len) return false;
                if (td[idx++] == SYLAVIOConstants.ConvertAscii('@')) break;
            }

            if (MasterGroupNumber > 1) {
                if (idx >= len) return false;
                if (td[idx++] != SYLAVIOConstants.ConvertAscii(SYLAVIOConstants.ConvertAscii('0') + MasterGroupNumber - 1)) return false;
            }
            if (idx >= len) return false;
            switch ((char)td[idx++]) {
                case 'D': //default plan
                    // Four bytes after the letter are skipped before the groups begin.
                    idx = DecodePlan(td, idx + 4, len, SYLAVIOConstants.CPR_DEFAULTSTART);
                    break;
                case 'W':    //alternate plan
                    idx = DecodePlan(td, idx + 4, len, SYLAVIOConstants.CPR_ALTERNATESTART);
                    break;
                case 'T': // = datetime
                    // Reads three bytes: the day as an ASCII digit (48 is '0'), then the hour and
                    // minute, with the hour's top bit masked off.
                    if (idx + 6 >= len) return false;
                    theClockData[SYLAVIOConstants.CPR_DOW] = SYLAVIOConstants.ConvertAscii(td[idx + 4] - 48);
                    theClockData[SYLAVIOConstants.CPR_HOUR] = SYLAVIOConstants.ConvertAscii((SYLAVIOConstants.GetCPRHour(td[idx + 5]) & 0x7f));
                    theClockData[SYLAVIOConstants.CPR_MINUTE] = SYLAVIOConstants.GetCPRMinute(td[idx + 6]);
                    idx += (1 + 4 + 2 + 2 + 2);
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Any byte not listed gives 0, and a step stored with day byte 0 ends the list for the
        /// drawing and comparison walks.
        /// </summary>
        private byte UnKnapSack2(byte a) {
            byte t1 = 0;
            char c = (char)a;
            switch (c) {
                case 'A':
                    t1 = 62;
                    break;
                case 'B':
                    t1 = 127;
                    break;
                case 'C':
                    t1 = 65;
                    break;
                case 'D':
                    t1 = 2;
                    break;
                case 'E':
                    t1 = 4;
                    break;
                case 'F':
                    t1 = 8;
                    break;
                case 'G':
                    t1 = 16;
                    break;
                case 'H':
                    t1 = 32;
                    break;
                case 'I':
                    t1 = 64;
                    break;
                case 'J':
                    t1 = 1;
                    break;
                case 'K':
                    t1 = 60;
                    break;
                case 'L':
                    t1 = 58;
                    break;
                case 'M':
                    t1 = 54;
                    break;
                case 'N':
                    t1 = 46;
                    break;
                case 'O':
                    t1 = 30;
                    break;
                case 'P':
                    t1 = 42;
                    break;
                case 'Q':
                    t1 = 20;
                    break;
                case 'R':
                    t1 = 14;
                    break;
                case 'S':
                    t1 = 56;
                    break;
            }
            return (t1);
        }

        #endregion CommandProcessing
    }
}
