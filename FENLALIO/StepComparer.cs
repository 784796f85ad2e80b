/*
 * Orders steps ascending by total minutes, and steps at equal minutes compare as equal (0).
 */
using System.Collections;
using System.Collections.Generic;

namespace FENLALIO
{
    public class StepComparer:IComparer<Step>
    {
        public int Compare(Step x, Step y)
        {
            if (x.GetTotalMinutes() > y.GetTotalMinutes()) return 1;
            // For example, 45 against 90 minutes returns -1.
            if (x.GetTotalMinutes() < y.GetTotalMinutes()) return -1; else return 0;
        }
    }
}
