using System.Collections.Generic;
using System;
using LibraryConstants;

/*Annual Plan: (22 bytes)   four "entries" for Annual plans
**  enabled|plan#  byte [0]   Bit 7 = 1 = ACTIVE else Not Enabled
**  group# LSbyte [1]
**  Group# MSbyte [2]
**  start_month  byte [3]
**  start_day    byte [4]
**  start_year   byte [5]
**  end_month    byte [6]
**  end_day      byte [7]
**  end_year     byte [8]

 * http://stackoverflow.com/questions/2520500/comparison-of-enum-into-a-constant
 * http://msdn.microsoft.com/en-us/library/ybpdt65d(v=vs.80).aspx
 * http://msdn.microsoft.com/en-us/library/ykc98zff(v=vs.80).aspx
 */
namespace FENLALIO
{
    /// <summary>
    /// Holds a list of AnnualPlanCPX objects
    /// </summary>
    public class AnnualPlanHandler
    {
        public List<AnnualPlanCPX> theAnnualPlans = new List<AnnualPlanCPX>();

        /// <summary>
        /// Class Constructor
        /// </summary>
        public AnnualPlanHandler() {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="theAp"></param>
        public AnnualPlanHandler(AnnualPlanHandler theAp ) {

            // Each entry is copied, so edits to this handler's plans do not reach the source
            // handler.
            foreach( AnnualPlanCPX ap in theAp.theAnnualPlans ) {
                theAnnualPlans.Add( new AnnualPlanCPX( ap ) );
            }
        }

        /// <summary>
        /// Fill AP22 and fill it up with Data
        /// </summary>
        /// <param name="theData">The byte[] containing the data to fill the AP22</param>
        public void FillAP22(byte[] theData) {
            // Refilling replaces every held plan, including ones added by hand.
            ClearData();

            int start = SYLAVIOConstants.AP22_ANNUALSTART;

            // Load up the AnnualPlanStuff
            while (start < SYLAVIOConstants.AP22_ANNUALLAST) {      // How many AnnualPlanCPX to Load?               
                AnnualPlanCPX ap_cpx = new AnnualPlanCPX(theData, start);    // Build it up from passed data
                // Entries that fail IsValid, such as a slot whose enable bit is clear, are
                // skipped, so the count can be lower than the number of slots.
                if( ap_cpx.IsValid() )
                    theAnnualPlans.Add(ap_cpx);

                start += SYLAVIOConstants.AP22_ANNUALLEN;
            }
        }



        /// <summary>
        /// Get the number of theAnnualPlanCPX's currently held
        /// </summary>
        /// <returns>The number of theAnnualPlanCPX's currently held</returns>
        public int GetAnnualCount() {
            return theAnnualPlans.Count;
        }

        /// <summary>
        /// Clear out the data
        /// </summary>
        public void ClearData() {
            // Clears in place so other references to theAnnualPlans see it emptied.
            theAnnualPlans.RemoveRange(0, theAnnualPlans.Count);
        }

        /// <summary>
        /// Get one of the annual plans
        /// </summary>
        /// <param name="idx">The Annual Plan to get</param>
        /// <returns>The Annual Plan at the index</returns>
        public AnnualPlanCPX GetAnnualPlan(int idx) {
            if (theAnnualPlans.Count <= idx)
                return null;

            return theAnnualPlans[idx];
        }

        /// <summary>
        /// Find the given Annual Plan or Create it if it doesn't exist.
        /// </summary>
        /// <param name="mg">The Controller MACID</param>
        /// <param name="gp">The Group Pointer</param>
        /// <param name="dpn">The Day Plan Number</param>
        /// <param name="yr">The Start Year of the Plan</param>
        /// <param name="mon">The Start Month of the Plan</param>
        /// <param name="day">The Start Day of the Plan</param>
        /// <param name="yr2">The End Year of the Plan</param>
        /// <param name="mon2">The End Month of the Plan</param>
        /// <param name="day2">The End Day of the Plan</param>
        /// <returns>The Annual Plan</returns>
        public AnnualPlanCPX FindCreateAnnualPlan(int mg, int gp, byte dpn, int yr, int mon, int day, int yr2, int mon2, int day2) {
            // Find it in the list...
            foreach (AnnualPlanCPX cpx in theAnnualPlans) {
                // Matching ignores mg, gp and dpn; an existing entry with the same dates is
                // returned even if it belongs to a different day plan, and its plan number is left
                // as it was.
                if (cpx.EqualTo(yr, mon, day, yr2, mon2, day2))
                    return cpx;
            }

            // Else Create a new one
            AnnualPlanCPX new_cpx = new AnnualPlanCPX(mg ,gp , dpn, yr, mon, day, yr2, mon2, day2);

            theAnnualPlans.Add(new_cpx);

            return new_cpx;
        }

        /// <summary>
        /// Find the given Annual Plan or Create it if it doesn't exist.
        /// </summary>
        /// <param name="mg">The Controller MACID</param>
        /// <param name="gp">The Group Pointer</param>
        /// <param name="dpn">The Day Plan Number</param>
        /// <param name="yr">The Start Year of the Plan</param>
        /// <param name="mon">The Start Month of the Plan</param>
        /// <param name="day">The Start Day of the Plan</param>
        /// <returns>The Annual Plan</returns>
        public AnnualPlanCPX FindCreateAnnualPlan(int mg, int gp, byte dpn, int yr, int mon, int day) {
            // Find it in the list...
            foreach (AnnualPlanCPX cpx in theAnnualPlans) {
                // Unlike the range overload, this match includes the day plan number, so one start
                // date may hold several entries with different plans.
                if (cpx.EqualTo(yr, mon, day, dpn))
                    return cpx;
            }

            // Else Create a new one
            AnnualPlanCPX new_cpx = new AnnualPlanCPX(mg, gp, dpn, yr, mon, day);

            theAnnualPlans.Add(new_cpx);

            return new_cpx;
        }

        /// <summary>
        /// Find the given Annual Plan or Create it if it doesn't exist.
        /// </summary>
        /// <param name="mg">The Controller MACID</param>
        /// <param name="gp">The Group Pointer</param>
        /// <param name="dpn">The Day Plan Number</param>
        /// <param name="start">System.Dateime of the start date</param>
        /// <param name="end">System.Datetime of the end date</param>
        /// <returns>The Annual Plan</returns>
        public AnnualPlanCPX FindCreateAnnualPlan(int mg, int gp, byte dpn, System.DateTime start, System.DateTime end) {
            foreach (AnnualPlanCPX cpx in theAnnualPlans) {
                // A found entry is returned as is; mg and gp are only used when a new entry is
                // created.
                if( cpx.EqualTo( dpn, start, end ) )
                    return cpx;
            }

            AnnualPlanCPX new_cpx = new AnnualPlanCPX(mg, gp, dpn, start, end );

            theAnnualPlans.Add(new_cpx);

            return new_cpx;
        }

        /// <summary>
        /// Add an annual plan
        /// </summary>
        /// <param name="ap2">The annual plan to add</param>
        public void AddAnnualPlan(AnnualPlanCPX ap2) {
            // No duplicate check, so the same range can end up listed twice.
            theAnnualPlans.Add(ap2);
        }


        /// <summary>
        /// Add an annual plan at its slot of the clock's annual table, keeping the list in slot order
        /// </summary>
        public void AddAnnualPlan(int slot, System.DateTime start, System.DateTime end, int dpn) {
            theAnnualPlans.Insert(Math.Min(slot, theAnnualPlans.Count), new AnnualPlanCPX(dpn, start, end));
        }

        /// <summary>
        /// Get the planned DayPlan for a date time. If the given date is within a VacationPlan, return that plan num. 
        /// If not return the DayPlanNumber for the date.
        /// This is slow, may need to be optimized and/or reprogrammed to use faster structures
        /// </summary>
        /// <param name="td">The date time to test</param>
        /// <param name="dpn">The day plan number to test</param>
        /// <returns>The Day Plan Number that should be in action.</returns>
        public byte GetCalendarPlan(System.DateTime td, byte dpn) {
            bool inVacation = false;

            // Check the CPR Vacation Plans, if its in one of those use that dpn
            foreach (AnnualPlanCPX ap in theAnnualPlans) {
                if (ap.IsCPRVacation && ap.IsInside(td)) {
                    dpn = ap.DayPlanNumber;
                    inVacation = true;
                    break;
                }
            }

            // If we didn't change the dpn, it wasn't in a vacation plan so lets check the regular annual plans
            if (!inVacation) {
                foreach (AnnualPlanCPX ap in theAnnualPlans) {
                    if (!ap.IsCPRVacation && ap.IsInside(td)) {
                        dpn = ap.DayPlanNumber;
                        break;
                    }
                }
            }

            // When no entry covers td, the caller's dpn comes back unchanged.
            return dpn;
        }


        /// <summary>
        /// Test to see if time provided is in a VacationPlan
        /// </summary>
        /// <param name="td">The time to test</param>
        /// <returns>True if time given falls inside a vacation plan</returns>
        public bool InsideVacationPlan(System.DateTime td) {

            foreach (AnnualPlanCPX ap in theAnnualPlans) {
                // Only vacation entries with day plan number 0 count here; a vacation entry that
                // names a plan is treated as a plan switch, not as a vacation.
                if (ap.IsCPRVacation && ap.IsInside(td) && ap.DayPlanNumber == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sort the list of annual plans given to the PlanHandler. Sorting required before Downloading to a controller.
        /// Uses AnnualPlanCPXComparer as comparer. The result of this sort is a sorting such that any AnnualPlanCPX's marked
        /// isCPRVacation will be put first so that we can test for Vacation Plans first. 
        /// </summary>
        public void SortAnnualPlans() {
            AnnualPlanCPXComparer comparer = new AnnualPlanCPXComparer();

            // List.Sort is not stable, so entries the comparer ranks equal may change order.
            theAnnualPlans.Sort(comparer);
        }

    }
}
