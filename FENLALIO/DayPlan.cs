/*
 * Holds a numbered day plan as a list of Step objects. Its name defaults to "Holiday" for 0 and
 * 100, "Normal" for 1, and "Plan n" otherwise. Steps come from an AP22 byte block, another plan or
 * an OverridePlan, or are added or updated through FindCreateStep. FillData and FillDataCP22 write
 * them out as bytes, and DrawMainTree shows them as a tree. The plan counts as valid only while it
 * has a step.
 */
namespace FENLALIO
{
    using System;
    using System.Collections.Generic;

    using System.Windows.Forms;

    using System.IO;
    using LibraryConstants;

    public class DayPlan : SYLAVIOData
    {
        string _dayplanname;
        int _dayplannumber;
        /// <summary>
        /// Steps stay in insertion order until Sort runs.
        /// </summary>
        public List<Step> theSteps = new List<Step>();

        public DayPlan( int mg, int gp, string name, int number )
            : base( mg, gp )
        {
            _dayplanname = name;
            _dayplannumber = number;
        }

        public DayPlan( int mg, int gp, int number )
            : base( mg, gp )
        {
            _dayplannumber = number;

            switch( _dayplannumber )
            {
                case 0: _dayplanname = "Holiday"; break;
                case 1: _dayplanname = "Normal"; break;
                case 100: _dayplanname = "Holiday"; break;
                default: _dayplanname = "Plan " + number; break;
            }
        }

        public DayPlan( int number )
        {
            _dayplannumber = number;

            switch( _dayplannumber )
            {
                case 0: _dayplanname = "Holiday"; break;
                case 1: _dayplanname = "Normal"; break;
                case 100: _dayplanname = "Holiday"; break;
                default: _dayplanname = "Plan " + number; break;
            }
        }

        /// <summary>
        /// Adds the override's own Step objects, so a change to a step shows in both plans. Group
        /// numbers stay 0.
        /// </summary>
        public DayPlan( OverridePlan op )
        {
            _dayplannumber = op.DayPlanNumber;

            switch( _dayplannumber )
            {
                case 0: _dayplanname = "Holiday"; break;
                case 1: _dayplanname = "Normal"; break;
                case 100: _dayplanname = "Holiday"; break;
                default: _dayplanname = "Plan " + _dayplannumber; break;
            }

            foreach( Step st in op.theSteps )
            {
                theSteps.Add( st );
            }
        }

        /// <summary>
        /// The plan number comes from the block's position: (offset - AP22_DAYPLANSTART) /
        /// AP22_DAYPLANLEN. Up to AP22_STEPMAX steps are read, stopping at the first step that
        /// fails IsValid.
        /// </summary>
        public DayPlan( int mg, int gp, byte[] ap, int offset )
            : base( mg, gp )
        {
            _dayplannumber = ( offset - SYLAVIOConstants.AP22_DAYPLANSTART ) / SYLAVIOConstants.AP22_DAYPLANLEN;
            _dayplanname = "Plan " + _dayplannumber;

            for( int i = offset; ( i - offset ) < ( SYLAVIOConstants.AP22_STEPLEN * SYLAVIOConstants.AP22_STEPMAX ); i += SYLAVIOConstants.AP22_STEPLEN )
            {
                Step st = new Step();
                st.ConvertAP22( ap, i );
                if( !st.IsValid() ) break;
                theSteps.Add( st );
            }
        }

        /// <summary>
        /// Each step is rebuilt through Step's copy constructor, so edits to the copy's steps leave
        /// the source unchanged.
        /// </summary>
        public DayPlan( DayPlan theDP )
        {
            this.MasterGroupNumber = theDP.MasterGroupNumber;
            this.GroupNumber = theDP.GroupNumber;
            this._dayplanname = theDP._dayplanname;
            this._dayplannumber = theDP._dayplannumber;
            foreach( Step st in theDP.theSteps )
            {
                theSteps.Add( new Step( st ) );
            }
        }

        public string DayPlanName
        {
            get { return _dayplanname; }
            set { _dayplanname = value; }
        }

        public int DayPlanNumber
        {
            get { return _dayplannumber; }
        }

        public void AddStep( Step st )
        {
            theSteps.Add( st );
        }

        public void MakeStepsDirty()
        {
            foreach( Step st in theSteps )
            {
                st.IsDirty = true;
            }
        }

        public TreeNode DrawMainTree()
        {
            TreeNode tnDayPlans = new TreeNode( _dayplanname );

            foreach( Step st in theSteps )
            {
                tnDayPlans.Nodes.Add( st.GetTreeString() );
            }

            return tnDayPlans;
        }

        /// <summary>
        /// Matches on minute of day and Relay1 only.
        /// </summary>
        public bool HasStep( Step st )
        {
            foreach( Step st2 in theSteps )
            {
                if( st.GetTotalMinutes() == st2.GetTotalMinutes() && st.Relay1 == st2.Relay1 ) return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites both relays on the first step at the same minute, or appends a new step
        /// without re-sorting. With onoff 3, Relay1 becomes 1 and Relay2 becomes 2.
        /// </summary>
        public Step FindCreateStep( int min, int onoff )
        {
            for( int i = 0; i < theSteps.Count; i++ )
            {
                Step st = theSteps[i];
                if( st.GetTotalMinutes() == min )
                {
                    st.Relay1 = onoff & 1;
                    st.Relay2 = onoff & 2;
                    return theSteps[i];
                }
            }
            Step theST = new Step( this.MasterGroupNumber, this.GroupNumber, DayPlanNumber, min, onoff );
            theSteps.Add( theST );
            return theST;
        }

        /// <summary>
        /// Only the hour and minute count; 07:45 becomes minute 465.
        /// </summary>
        public Step FindCreateStep( DateTime tt, int onoff )
        {
            int mins = ( tt.Hour * 60 ) + tt.Minute;
            return FindCreateStep( mins, onoff );
        }

        /// <summary>
        /// Writes four bytes per step, so td needs 4 × step count bytes from offset.
        /// </summary>
        public void FillData( byte[] td, int offset )
        {
            foreach( Step st in theSteps )
            {
                st.FillData( td, offset );
                offset += 4;
            }
        }

        /// <summary>
        /// The count slot is reserved first and filled in after the loop. With 2 steps at offset
        /// 10, the number goes at 10, count 2 at 11, steps at 12 and 15, and the return value is
        /// 18. An empty plan writes nothing.
        /// </summary>
        public int FillDataCP22( byte[] td, int offset )
        {
            if( theSteps.Count == 0 ) { return offset; }
            td[offset++] = SYLAVIOConstants.HEXtoBCD( DayPlanNumber );
            int cnt = 0;
            int offset2 = offset;
            td[offset++] = SYLAVIOConstants.HEXtoBYTE( cnt );
            foreach( Step st in theSteps )
            {
                cnt++;
                st.FillDataCP22( td, offset );
                offset += 3;
            }
            td[offset2] = SYLAVIOConstants.HEXtoBYTE( cnt );
            return offset;
        }

        /// <summary>
        /// Writes a line only for a custom name: never for plan 1, and for other plans only when
        /// the name differs from "Plan n".
        /// </summary>
        public void WriteFileString( StreamWriter sr )
        {
            string name = "Plan " + DayPlanNumber;
            if( DayPlanNumber != 1 && name != DayPlanName )
            {
                sr.WriteLine( "DayPlanName," + DayPlanNumber + "," + GroupNumber + "," + MasterGroupNumber + "," + DayPlanName + "" );
            }
        }

        public void Sort()
        {
            theSteps.Sort( new StepComparer() );
        }

        public void DeleteStep()
        {
            theSteps.RemoveRange( 0, theSteps.Count );
        }

        public bool IsValid()
        {
            return ( theSteps.Count > 0 );
        }
    }
}
