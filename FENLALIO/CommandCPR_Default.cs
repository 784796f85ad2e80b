/*
 * Turns a group's weekly plan into one byte command. The constructor sets today to the most recent
 * Sunday. GetCommand writes a prefix, then picks seven plan numbers: all 0 if that Sunday falls in
 * a vacation, otherwise GetDefaultPlan for weekday indexes 0 to 6. CalcDayPlans places each day's
 * steps on a 7 by 1440 minute grid, then at each minute builds one seven-bit mask for days with an
 * on-step and one for days with an off-step. Helper writes each nonzero mask, with the two time
 * codes for that minute, as three-byte letter groups. GetCommand then appends '#' and the end
 * sequence, and outside a vacation it also moves today forward, so later calls on the same
 * instance start from a later date.
 */
using System;
using LibraryConstants;


namespace FENLALIO
{
	/// <summary>
	/// Builds the weekly default switching command for one group: a prefix, then one group of
	/// encoded steps per minute of the day, then a '#' separator and the closing sequence.
	/// </summary>
	public class CommandCPR_Default : CommandCPR
	{

        /// <summary>
        /// Midnight of the most recent Sunday, set in the constructor. GetCommand reads it to test
        /// for a vacation and, outside a vacation, moves it forward one day per weekday.
        /// </summary>
        protected DateTime today;

		/// <summary>
		/// Only the date part of the local clock is kept, so every step after this works in whole
		/// days.
		/// </summary>
		public CommandCPR_Default(Group gp)
			:base(gp)
		{
			// find last sunday
			this.today = DateTime.Now.Date;
			// If today is already a Sunday the loop never runs and today itself is the start of
			// the week. Otherwise it steps back at most six days, so on a Wednesday it goes back
			// three days.
			while(today.DayOfWeek!=DayOfWeek.Sunday)
				today = today.AddDays(-1);
			
			
		}

		/// <summary>
		/// Encodes the seven plan numbers in plans (index 0 to 6, one per weekday) into s starting
		/// at idx. Returns the number of bytes written, always a multiple of three. Returns 0 and
		/// writes nothing when the group is null. The caller must size s for the worst case,
		/// because no bound is checked here.
		/// </summary>
		protected int CalcDayPlans(byte[] s,int idx,byte[] plans)
		{
			// i is declared here because both the per-day clear loop and the later minute walk use
			// it as the minute index, 0 to 1439.
			int i;

			// q holds the starting offset. idx is advanced in place as triples are written, so the
			// count returned at the end is idx minus q.
			int q=idx;
			// Without a group there are no day plans to look up, so nothing is written. GetCommand
			// makes the same check before it writes its prefix.
			if(this._group==null) return 0;

			// dp is reassigned for each weekday and is null when that day's plan number gives no
			// plan.
			DayPlan dp;
			// One cell per weekday per minute of the day, 7 x 1440. A cell holds 0 for no step, 1
			// for a switch-on step or 2 for a switch-off step. Each minute of a day therefore
			// holds at most one step.
			byte [ ,] v=new byte[7,1440];

			// j runs over the seven entries of plans, so plans must hold at least seven bytes.
			// GetCommand always passes an array of length 7.
			for(int j=0;j<7;j++)
			{
				// All 1440 minutes of day j are set to 0 before that day's steps are placed, so
				// every cell starts as no step.
				for(i=0;i<1440;i++)
					v[j,i]=0;

				// A plan number that gives no day plan leaves the whole day at 0, so that day adds
				// nothing to any mask.
				dp=_group.GetDayPlan(plans[j]);
				// Only a found plan adds cells. A plan whose theSteps is empty has the same effect
				// as a missing one: the day stays all 0.
				if(dp!=null)
				{
					// GetTotalMinutes must return 0 to 1439, or the array index throws. When two
					// steps fall on the same minute, the later one in theSteps overwrites the
					// earlier one.
					foreach(Step st in dp.theSteps)
					{
						// Any positive Relay1 counts as switch-on. Zero or negative counts as
						// switch-off.
						if(st.Relay1>0)
							v[j,st.GetTotalMinutes()]=1;
						else v[j,st.GetTotalMinutes()]=2;
					}
				}
			}

			// dayMask is the seven-bit day mask built below. j2 and j3 receive the two time codes
			// from GetHourMinuteString.
			byte dayMask,bit,temp,j2,j3;
			// Minutes are walked in rising order, so the output is sorted by time of day. Within
			// one minute, the switch-on group is written before the switch-off group.
			for(i=0;i<1440;i++)
			{
				// Day 0 (the first entry of plans) takes bit 64 and day 6 takes bit 1. On-steps at
				// the same minute on days 0 and 6 give 64|1 = 65.
				dayMask=0;bit=64;j2=0;j3=0;
				// j goes from day 0 to day 6 at the same minute i, while bit halves from 64, so
				// day j lands on bit 64 >> j. For example, day 2 lands on 16.
				for(int j=0;j<7;j++)
				{
					// Only cells holding 1 count in this pass. A cell holds a single value, so at
					// one minute a day can appear in the on-mask or the off-mask, but never in
					// both.
					if(v[j,i]==1)dayMask|=bit;
					// After the seventh halving bit becomes 0. It is reset before the next loop,
					// so that value is never used.
					bit/=2;
				}
				// A zero mask means no day switches on at this minute. It is skipped, so Helper is
				// never called with mask 0.
				if(dayMask!=0)
				{
					// true requests the switch-on form of the time codes. The switch-off pass
					// below uses false with the same minute.
					Step.GetHourMinuteString(i,true,ref j2,ref j3);
                    // Helper returns how many bytes it wrote, 3 per letter triple, so idx stays at
                    // the next free byte.
                    idx += Helper(s, idx, dayMask, j2, j3);
				}
				
				// Same mask build as above, but for switch-off cells (value 2). j2 and j3 are not
				// reset; GetHourMinuteString fills them again before they are used.
				dayMask=0;bit=64;
				// bit was reset to 64 on the line above, so this pass maps days to bits exactly as
				// the on-pass does.
				for(int j=0;j<7;j++)
				{
					// Cells holding 2 come from steps whose Relay1 is zero or below. For example,
					// off-steps at this minute on days 1 and 3 give 32|8 = 40.
					if(v[j,i]==2)dayMask|=bit;
					// Across the loop bit takes the values 64, 32, 16, 8, 4, 2, 1. A day mask is
					// therefore always in the range 0 to 127.
					bit/=2;
				}
				// With no off-step at this minute nothing is written. A minute with no steps on
				// any day adds no bytes at all.
				if(dayMask!=0)
				{
					// j2 and j3 are filled again here through ref, so the on-form codes left from
					// the on-pass at this minute are replaced before use.
					Step.GetHourMinuteString(i,false,ref j2,ref j3);
                    // For example, off-mask 40 maps in Helper to D then F. That writes 6 bytes and
                    // moves idx by 6.
                    idx += Helper(s, idx, dayMask, j2, j3);
				}
			}

			// Only the bytes written by this call are counted, not the starting offset. For
			// example, one on-step on every day at a single minute writes one triple, so 3 is
			// returned.
			return idx-q;
		}

		/// <summary>
		/// Fills s from offset 0 and returns the total length: prefix, encoded steps, one '#' byte
		/// and the end sequence. A null group returns 0 with nothing written.
		/// </summary>
		public override int GetCommand(byte[] s)
		{
			// A missing group gives an empty command. No prefix, separator or end sequence is
			// written, and s is left as it was.
			if(this._group==null) return 0;
			// idx is the running write offset into s. Because it starts at 0, it also becomes the
			// returned length.
			int idx=0;
			// Both branches below fill all seven entries before CalcDayPlans reads them.
			byte[] plans=new byte[7];

			// The value returned by GetPrefix is added to idx, so the encoded steps start right
			// after the prefix bytes.
			idx+=this.GetPrefix(s,idx,'D'); // CPR version D

			// The vacation test uses only the start-of-week date. If that Sunday is inside a
			// vacation, the whole week is sent as blank plans, even if the vacation ends mid-week.
			if(this._group.InsideVacationPlan(this.today))
			{
				// Plan number 0 is sent for every day. No steps are then encoded unless
				// GetDayPlan(0) gives a plan with steps.
				for(int i=0;i<7;i++)
					plans[i]=0;
			}
			else
			{
				// Plan numbers are taken by weekday index 0 to 6, in the same order CalcDayPlans
				// maps to bits 64 down to 1.
				for(int i=0;i<7;i++)
				{
					// The plan is chosen by the weekday index i, not by the date. today is moved
					// forward here but is not read inside this loop.
					plans[i]=_group.GetDefaultPlan(i);
					// This moves the field itself, so once the loop ends today is seven days past
					// the Sunday set in the constructor.
					today=today.AddDays(1);
				}

			}
			// The encoded steps follow the prefix directly, with no count or length byte in
			// between.
			idx+=CalcDayPlans(s,idx,plans);

			// add separator
			s[idx++]=SYLAVIOConstants.ConvertAscii('#');

			// The closing sequence comes after the separator. Its length is added so the return
			// value covers the whole command.
			idx+=GetEnd(s,idx);

			// idx started at 0, so it is both the end offset and the byte count of the command.
			return idx;
		}

		/// <summary>
		/// Writes one or more triples for a day mask (1 to 127): a day-combination letter, then a
		/// and b, each passed through ConvertAscii. Masks without a letter of their own are split
		/// into masks that have one, and the same a and b are repeated in each triple. Returns the
		/// number of bytes written: 3, 6, 9 or at most 12 per call.
		/// </summary>
		protected int Helper(byte[] s,int idx,byte mask,byte a,byte b)
		{
			// i keeps the start offset so the byte count can be returned. idx is a value
			// parameter, so moving it here does not change the caller's variable.
			int i=idx;
            // Masks with a letter of their own: 1 I, 2 H, 4 G, 8 F, 16 E, 32 D, 64 J, 14 S, 20 Q,
            // 30 K, 42 P, 46 L, 54 M, 56 R, 58 N, 60 O, 62 A, 65 C and 127 B. Each other case
            // writes letters whose masks add up to its own. Any value outside 1 to 127 matches no
            // case and writes nothing.
            switch (mask)
            {
                // Mask 1 is day 6 only (the last entry of plans). It is the lowest bit.
                case (1): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // Mask 2 is day 5 alone, the second-lowest bit. H is its single letter, one triple
                // of 3 bytes. Every case writes each letter followed by a and b.
                case (2): s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 3 = 2 + 1 (days 5 and 6) gives H then I. No single letter covers these two days,
                // so 6 bytes are written.
                case (3): s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // Mask 4 is day 4 alone. It is written as G, 3 bytes.
                case (4): s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 5 = 4 + 1 (days 4 and 6) gives G then I, 6 bytes.
                case (5): s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 6 = 4 + 2 (days 4 and 5) gives G then H, 6 bytes.
                case (6): s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 7 = 4 + 2 + 1 takes three triples. No single letter covers days 4 to 6 together.
                case (7): s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // Mask 8 is day 3 alone. It is written as F, 3 bytes.
                case (8): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 9 = 8 + 1 (days 3 and 6) gives F then I, 6 bytes.
                case (9): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 10 = 8 + 2 (days 3 and 5) gives F then H, 6 bytes.
                case (10): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 11 = 8 + 2 + 1 gives F, H and I, 9 bytes. S cannot be used because 11 lacks bit
                // 4.
                case (11): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 12 = 8 + 4 (days 3 and 4) gives F then G, 6 bytes.
                case (12): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 13 = 8 + 4 + 1 gives F, G and I, 9 bytes. S would also need bit 2, which 13
                // lacks.
                case (13): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 14 = 8 + 4 + 2 has its own letter, so one triple covers three days.
                case (14): s[idx++] = SYLAVIOConstants.ConvertAscii('S'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (15): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('S'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // Mask 16 is day 2 alone. It is written as E, 3 bytes.
                case (16): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 17 = 16 + 1 (days 2 and 6) gives E then I, 6 bytes.
                case (17): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 18 = 16 + 2 (days 2 and 5) gives E then H, 6 bytes.
                case (18): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 19 = 16 + 2 + 1 gives E, H and I, 9 bytes.
                case (19): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 20 = 16 + 4 (days 2 and 4) has its own letter, Q, so one triple replaces E plus
                // G.
                case (20): s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (21): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 22 = 2 + 20 gives H then Q, 6 bytes for days 2, 4 and 5.
                case (22): s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 23 = 2 + 1 + 20 gives H, I, then Q, 9 bytes.
                case (23): s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 24 = 16 + 8 (days 2 and 3) gives E then F, 6 bytes.
                case (24): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 25 = 16 + 8 + 1 gives E, F and I, 9 bytes.
                case (25): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 26 = 16 + 8 + 2 gives E, F and H, 9 bytes. K would also need bit 4.
                case (26): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 27 = 16 + 8 + 2 + 1 gives E, F, H and I: four triples, the 12-byte maximum.
                case (27): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 28 = 8 + 20 gives F then Q, covering days 2, 3 and 4 in 6 bytes.
                case (28): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (29): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 30 = 16 + 8 + 4 + 2 (days 2 to 5) has its own letter, K, one triple.
                case (30): s[idx++] = SYLAVIOConstants.ConvertAscii('K'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (31): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('K'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                
                // Mask 32 is day 1 alone. It is written as D, 3 bytes.
                case (32): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 33 = 32 + 1 (days 1 and 6) gives D then I, 6 bytes.
                case (33): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 34 = 32 + 2 (days 1 and 5) gives D then H, 6 bytes.
                case (34): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 35 = 32 + 2 + 1 gives D, H and I, 9 bytes.
                case (35): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 36 = 32 + 4 (days 1 and 4) gives D then G, 6 bytes.
                case (36): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 37 = 32 + 4 + 1 gives D, G and I, 9 bytes.
                case (37): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 38 = 32 + 4 + 2 gives D, G and H, 9 bytes.
                case (38): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 39 = 32 + 4 + 2 + 1 gives D, G, H and I, 12 bytes.
                case (39): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 40 = 32 + 8 (days 1 and 3) gives D then F, 6 bytes.
                case (40): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 41 = 32 + 8 + 1 gives D, F and I, 9 bytes.
                case (41): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 42 = 32 + 8 + 2 (days 1, 3 and 5) has its own letter, P, one triple.
                case (42): s[idx++] = SYLAVIOConstants.ConvertAscii('P'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (43): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('P'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 44 = 32 + 8 + 4 gives D, F and G, 9 bytes.
                case (44): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 45 = 32 + 8 + 4 + 1 gives D, F, G and I, 12 bytes.
                case (45): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;


                // 46 = 32 + 8 + 4 + 2 (days 1 and 3 to 5) has its own letter, L, one triple.
                case (46): s[idx++] = SYLAVIOConstants.ConvertAscii('L'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (47): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('L'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 48 = 32 + 16 (days 1 and 2) gives D then E, 6 bytes.
                case (48): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 49 = 32 + 16 + 1 gives D, E and I, 9 bytes.
                case (49): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 50 = 32 + 16 + 2 gives D, E and H, 9 bytes.
                case (50): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 51 = 32 + 16 + 2 + 1 gives D, E, H and I, 12 bytes.
                case (51): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 52 = 32 + 20 gives D then Q, covering days 1, 2 and 4 in 6 bytes.
                case (52): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (53): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 54 = 32 + 16 + 4 + 2 (days 1, 2, 4 and 5) has its own letter, M, one triple.
                case (54): s[idx++] = SYLAVIOConstants.ConvertAscii('M'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (55): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('M'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                
                // 56 = 32 + 16 + 8 (days 1 to 3) has its own letter, R, one triple.
                case (56): s[idx++] = SYLAVIOConstants.ConvertAscii('R'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (57): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('R'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 58 = 56 + 2 (days 1 to 3 and 5) has its own letter, N, one triple.
                case (58): s[idx++] = SYLAVIOConstants.ConvertAscii('N'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (59): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('N'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 60 = 56 + 4 (days 1 to 4) has its own letter, O, one triple.
                case (60): s[idx++] = SYLAVIOConstants.ConvertAscii('O'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                case (61): s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('O'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 62 = 32 + 16 + 8 + 4 + 2 (days 1 to 5) has its own letter, A, one triple.
                case (62): s[idx++] = SYLAVIOConstants.ConvertAscii('A'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 63 = 62 + 1 gives A then I, so days 1 to 6 take 6 bytes.
                case (63): s[idx++] = SYLAVIOConstants.ConvertAscii('A'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('I'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;


                // Mask 64 is day 0 alone, the highest bit. It is written as J, 3 bytes.
                case (64): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 65 = 64 + 1 has its own letter, C, for the first and last day together. Masks 65
                // to 125 that include bit 1 start from C.
                case (65): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 66 = 2 + 64: H, then J. Bit 64 alone is J, which C replaces when bit 1 is also
                // set.
                case (66): s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 67 = 65 + 2 gives C then H, covering days 0, 5 and 6 in 6 bytes.
                case (67): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 68 = 4 + 64 gives G then J. Bit 1 is clear, so C is not used.
                case (68): s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 69 = 65 + 4 gives C then G, 6 bytes.
                case (69): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 70 = 4 + 2 + 64 gives G, H and J, 9 bytes.
                case (70): s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 71 = 65 + 4 + 2 gives C, G and H, 9 bytes.
                case (71): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 72 = 8 + 64 (days 3 and 0) gives F then J, 6 bytes.
                case (72): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 73 = 65 + 8 gives C then F, 6 bytes.
                case (73): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 74 = 8 + 2 + 64 gives F, H and J, 9 bytes.
                case (74): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 75 = 65 + 8 + 2 gives C, F and H, 9 bytes.
                case (75): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 76 = 8 + 4 + 64 gives F, G and J, 9 bytes.
                case (76): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 77 = 65 + 8 + 4 gives C, F and G, 9 bytes.
                case (77): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;    
                
                // 78 = 64 + 14 gives J then S, covering days 0 and 3 to 5 in 6 bytes.
                case (78): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('S'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 79 = 65 + 14 gives C then S, covering days 0 and 3 to 6 in 6 bytes.
                case (79): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('S'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 80 = 16 + 64 (days 2 and 0) gives E then J, 6 bytes.
                case (80): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 81 = 65 + 16 gives C then E, 6 bytes.
                case (81): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 82 = 16 + 2 + 64 gives E, H and J, 9 bytes.
                case (82): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 83 = 65 + 16 + 2 gives C, E and H, 9 bytes.
                case (83): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 84 = 64 + 20 gives J then Q, covering days 0, 2 and 4.
                case (84): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 85 = 65 + 20 gives C then Q, covering days 0, 2, 4 and 6.
                case (85): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 86 = 2 + 64 + 20 gives H, J and Q, 9 bytes.
                case (86): s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 87 = 65 + 2 + 20 gives C, H and Q, 9 bytes.
                case (87): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 88 = 16 + 8 + 64 gives E, F and J, 9 bytes.
                case (88): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 89 = 65 + 16 + 8 gives C, E and F, 9 bytes.
                case (89): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 90 = 16 + 8 + 2 + 64 gives E, F, H and J, 12 bytes.
                case (90): s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 91 = 65 + 16 + 8 + 2 gives C, E, F and H, 12 bytes.
                case (91): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 92 = 8 + 64 + 20 gives F, J and Q, 9 bytes.
                case (92): s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 93 = 65 + 8 + 20 gives C, F and Q, 9 bytes.
                case (93): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 94 = 64 + 30 gives J then K, covering days 0 and 2 to 5.
                case (94): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('K'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 95 = 65 + 30 gives C then K, covering days 0 and 2 to 6.
                case (95): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('K'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 96 = 32 + 64 (days 1 and 0) gives D then J, 6 bytes.
                case (96): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 97 = 65 + 32 gives C then D, 6 bytes.
                case (97): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 98 = 32 + 2 + 64 gives D, H and J, 9 bytes.
                case (98): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 99 = 65 + 32 + 2 gives C, D and H, 9 bytes.
                case (99): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 100 = 32 + 4 + 64 gives D, G and J, 9 bytes.
                case (100): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 101 = 65 + 32 + 4 gives C, D and G, 9 bytes.
                case (101): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 102 = 32 + 4 + 2 + 64 gives D, G, H and J, 12 bytes.
                case (102): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 103 = 65 + 32 + 4 + 2 gives C, D, G and H, 12 bytes.
                case (103): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 104 = 32 + 8 + 64 gives D, F and J, 9 bytes.
                case (104): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 105 = 65 + 32 + 8 gives C, D and F, 9 bytes.
                case (105): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;   

                // 106 = 64 + 42 gives J then P, covering days 0, 1, 3 and 5.
                case (106): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('P'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 107 = 65 + 42 gives C then P, 6 bytes.
                case (107): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('P'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 108 = 32 + 8 + 4 + 64 gives D, F, G and J, 12 bytes.
                case (108): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 109 = 65 + 32 + 8 + 4 gives C, D, F and G, 12 bytes.
                case (109): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('F'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('G'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;

                // 110 = 64 + 46 gives J then L, 6 bytes.
                case (110): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('L'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 111 = 65 + 46 gives C then L, 6 bytes.
                case (111): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('L'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 112 = 32 + 16 + 64 gives D, E and J, 9 bytes.
                case (112): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 113 = 65 + 32 + 16 gives C, D and E, 9 bytes.
                case (113): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 114 = 32 + 16 + 2 + 64 gives D, E, H and J, 12 bytes.
                case (114): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 115 = 65 + 32 + 16 + 2 gives C, D, E and H, 12 bytes.
                case (115): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('E'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('H'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 116 = 32 + 64 + 20 gives D, J and Q, 9 bytes.
                case (116): s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 117 = 65 + 32 + 20 gives C, D and Q, 9 bytes.
                case (117): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('D'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('Q'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 118 = 64 + 54 gives J then M, 6 bytes.
                case (118): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('M'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 119 = 65 + 54 gives C then M, 6 bytes.
                case (119): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('M'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 120 = 64 + 56 gives J then R, covering days 0 to 3 in 6 bytes.
                case (120): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('R'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 121 = 65 + 56 gives C then R, 6 bytes.
                case (121): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('R'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 122 = 64 + 58 gives J then N, 6 bytes.
                case (122): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('N'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 123 = 65 + 58 gives C then N, 6 bytes.
                case (123): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('N'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 124 = 64 + 60 gives J then O, covering days 0 to 4 in 6 bytes.
                case (124): s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('O'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 125 = 65 + 60 gives C then O, 6 bytes.
                case (125): s[idx++] = SYLAVIOConstants.ConvertAscii('C'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('O'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // 126 = 62 + 64 gives A then J, days 0 to 5. Here A comes first, while the other J
                // cases from 78 up put J first.
                case (126): s[idx++] = SYLAVIOConstants.ConvertAscii('A'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); s[idx++] = SYLAVIOConstants.ConvertAscii('J'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
                // All seven days set gives the single letter B, one triple.
                case (127): s[idx++] = SYLAVIOConstants.ConvertAscii('B'); s[idx++] = SYLAVIOConstants.ConvertAscii(a); s[idx++] = SYLAVIOConstants.ConvertAscii(b); break;
            }
            // Callers add this to their running offset. The sum of masks covered by the written
            // letters always equals the mask passed in.
            return idx - i;// increments by triple the number of commands
        }
	}
}
