using System.Collections.Generic;

namespace FENLALIO
{
    /// <summary>
    /// OverridePlan class to hold the steps of a daily "override" plan in both SYLAVIO32 and SYLAVIO22
    /// </summary>
    public class OverridePlan
    {
        private bool _enabled;
        private byte _dpn;

        public List<Step> theSteps = new List<Step>();

        /// <summary>
        /// Class Constructor. Initialize values (isEnabled = false and DayPlanNumber = 0)
        /// </summary>
        public OverridePlan() {
            // A new plan stays off until Enabled is set, and day plan 0 applies it together with
            // the annual plan's own day plan.
            _enabled = false;
            _dpn = 0;
        }

        /// <summary>
        /// Adds a step to the OverridePlan, or updates the relay settings of the step at the same minute.
        /// </summary>
        /// <param name="min">Number of minutes</param>
        /// <param name="onoff">Relay settings (0 = OFF, 1 = Relay 1 ON, 2 = Relay 2 ON, 3 = BOTH ON)</param>
        /// <returns>The step added</returns>
        public Step FindCreateStep(int min, int onoff) {

            foreach (Step step in theSteps) {
                // Steps are keyed by total minutes; a second call for the same minute updates that
                // step instead of adding another.
                if (step.GetTotalMinutes() == min) {
                    // Relay2 gets the masked bit, so it holds 2 rather than 1 when on; for onoff
                    // 3, Relay1 is 1 and Relay2 is 2.
                    step.Relay1 = (onoff & 1);
                    step.Relay2 = (onoff & 2);
                    return step;
                }
            }

            Step newstep = new Step(min, onoff);

            // Steps are kept in insertion order, not sorted by time.
            theSteps.Add(newstep);

            return newstep;
        }

        /// <summary>
        /// Getter/Setter for the isEnabled value of the Override plan. Set to TRUE to have this plan be used to control the outputs
        /// </summary>
        public bool Enabled {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Getter/Setter for the Day Plan Number to Apply this plan to. Set to 0 to have this plan be applied in addition to the Day Plan Number
        /// specified in the Annual Plan. Setting this to any other value will cause this plan to be applied ONLY on that day plan #. 
        /// </summary>
        public byte DayPlanNumber {
            get { return _dpn; }
            set { _dpn = value; }
        }
    }
}
