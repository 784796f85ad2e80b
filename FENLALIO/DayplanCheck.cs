using System;

namespace FENLALIO
{
    public class DayplanCheck
    {
        //errors
        private int error;
        //order of steps
        private int steperror;

        //initialize the class
        public DayplanCheck() { }

        //check for errors in a given Dayplan
        public int Check(DayPlan dp,out string errorstring)
        {
            //start with a sorted dayplan
            dp.Sort();
            int i;
            int numsteps;
            int result = 0;

            //get number of steps
            numsteps = dp.theSteps.Count;
            errorstring = "Dayplan has no errors.";
            //no errors if less than 2 steps
            if (numsteps < 2)
            {
                return result;
            }

            steperror = 0;
            // Stops at the first faulty pair, so only one error bit is ever set and the message
            // names the earlier step of that pair.
            for (i = 0; i < (numsteps - 1); i++)
            {
                //check for two ON steps
                if (dp.theSteps[i].Relay1 == dp.theSteps[i + 1].Relay1)
                {
                    // Any positive Relay1 counts as on, so values 1 and 2 in a row are not treated
                    // as consecutive on-steps.
                    if (dp.theSteps[i].Relay1 > 0)
                    {
                        steperror = i;
                        result |= 0x01;
                        break;
                    }
                    //check for two OFF steps
                    if (dp.theSteps[i].Relay1 == 0)
                    {
                        steperror = i;
                        result |= 0x02;
                        break;
                    }
                    
                }
                //check for two steps at same time
                if (dp.theSteps[i].GetTotalMinutes()==dp.theSteps[i+1].GetTotalMinutes())
                {
                    steperror = i;
                    result |= 0x04;
                    break;
                }
            }

            error = result;
            // With no error, steperror is 0 and this formats the first step's time without using
            // it.
            string t = dp.theSteps[steperror].StepTime.ToShortTimeString();
            if ((error & 0x01) > 0) errorstring = "Consecutive ON steps at " + t + ".";
            if ((error & 0x02) > 0) errorstring = "Consecutive OFF steps at " + t + ".";
            if ((error & 0x04) > 0) errorstring = "Steps at same time at " + t + ".";
            return result;
        }
    }
}
