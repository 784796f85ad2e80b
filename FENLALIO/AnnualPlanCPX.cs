/*
 * Represents a day plan assigned to a date or date range, where day plan 0 marks a holiday or
 * vacation entry. Constructors build it from a 7-character record, a 7-byte BCD record, separate
 * date parts or DateTime values. FillSMSData and FillCP22Data write the two record layouts back. A
 * record date that cannot be built falls back to DateTime(0), which IsValid rejects, so IsInside
 * then matches no day. WriteFileString and DrawMainTree turn an entry into file lines and a tree
 * label, and AnnualPlanCPXComparer orders entries by start.
 */
namespace FENLALIO
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using System.Windows.Forms;
    using LibraryConstants;

    public class AnnualPlanCPX : SYLAVIOData
    {
        /// <summary>
        /// Both dates keep any time of day they were given. IsInside compares only the date parts,
        /// while WriteFileString and DrawMainTree use the full values.
        /// </summary>
        DateTime _startdate;
        DateTime _enddate;
        string DayPlanName;
        /// <summary>
        /// Several constructors store an input of 100 as 0, and DrawMainTree and WriteFileString
        /// treat 0 as a vacation.
        /// </summary>
        byte _dayplannumber;
        /// <summary>
        /// Set true only for day plan 0, either by the nine-argument constructor or by the
        /// DateTime-range constructor when start and end fall on different days. The copy
        /// constructor carries it over.
        /// </summary>
        private bool _iscprvacation;

        public AnnualPlanCPX()
        {
            ResetData();
            _iscprvacation = false;
        }

        /// <summary>
        /// Reads start year (offset from 2000), month and day, then the end date in the same order,
        /// then the plan number, each through DecodePageNumber. A start month of 0 means an empty
        /// record: the dates stay at their default (year 1) and DayPlanName stays null. A date that
        /// cannot be built resets the whole entry, including the number.
        /// </summary>
        public AnnualPlanCPX( char[] ap, int offset )
        {
            bool reset = false;
            int yr = SYLAVIOConstants.DecodePageNumber( ap[offset] ) + 2000;
            int month = SYLAVIOConstants.DecodePageNumber( ap[offset + 1] );
            int day = SYLAVIOConstants.DecodePageNumber( ap[offset + 2] );
            if( month > 0 )
            {
                try
                {
                    _startdate = new DateTime( yr, month, day );
                }
                catch( Exception ex )
                {
                    ex.ToString();
                    reset = true;
                }

                yr = SYLAVIOConstants.DecodePageNumber( ap[offset + 3] ) + 2000;
                month = SYLAVIOConstants.DecodePageNumber( ap[offset + 4] );
                day = SYLAVIOConstants.DecodePageNumber( ap[offset + 5] );

                try
                {
                    _enddate = new DateTime( yr, month, day );
                }
                catch( Exception ex )
                {
                    ex.ToString();
                    reset = true;
                }

                _dayplannumber = (byte)SYLAVIOConstants.DecodePageNumber( ap[offset + 6] );
                DayPlanName = "DayPlan " + _dayplannumber;
            }
            _iscprvacation = false;
            // This runs last, so a failed date also discards the plan number and name set above.
            if( reset ) ResetData();
        }

        /// <summary>
        /// Makes a one-day entry on dt's date with the time dropped. The name is built before the
        /// remap, so dpn 100 gives number 0 with the name "DayPlan 100".
        /// </summary>
        public AnnualPlanCPX( DateTime dt, byte dpn )
        {
            _startdate = dt.Date;
            _enddate = dt.Date;
            _dayplannumber = dpn;
            this.DayPlanName = "DayPlan " + dpn;
            if( _dayplannumber == 100 ) { _dayplannumber = 0; }
            _iscprvacation = false;
        }

        /// <summary>
        /// Reads month, day and two-digit year for the start and then the end, each through
        /// BCDtoHEX, then the plan number. This is the field order FillCP22Data writes. A start
        /// month of 0 or a bad date behaves as in the character constructor.
        /// </summary>
        public AnnualPlanCPX( byte[] ap, int offset )
        {
            bool reset = false;

            int month = SYLAVIOConstants.BCDtoHEX( ap[offset] );
            int day = SYLAVIOConstants.BCDtoHEX( ap[offset + 1] );
            int yr = SYLAVIOConstants.BCDtoHEX( ap[offset + 2] ) + 2000;
            if( month > 0 )
            {
                try
                {
                    _startdate = new DateTime( yr, month, day );
                }
                catch( Exception ex )
                {
                    ex.ToString();
                    reset = true;
                }

                month = SYLAVIOConstants.BCDtoHEX( ap[offset + 3] );
                day = SYLAVIOConstants.BCDtoHEX( ap[offset + 4] );
                yr = SYLAVIOConstants.BCDtoHEX( ap[offset + 5] ) + 2000;

                try
                {
                    _enddate = new DateTime( yr, month, day );
                }
                catch( Exception ex )
                {
                    ex.ToString();
                    reset = true;
                }

                _dayplannumber = (byte)SYLAVIOConstants.BCDtoHEX( ap[offset + 6] );
                DayPlanName = "DayPlan " + _dayplannumber;
            }

            if( reset ) ResetData();
            _iscprvacation = false;
        }

        /// <summary>
        /// A bad start date becomes DateTime(0), and a bad end date resets both dates. Day plan 0
        /// becomes a "Holiday" vacation entry whatever the dates, and 100 is not remapped here.
        /// </summary>
        public AnnualPlanCPX( int mg, int gp, byte dpn, int yr, int mon, int day, int yr2, int mon2, int day2 )
            : base( mg, gp )
        {
            try
            {
                _startdate = new DateTime( yr, mon, day );
            }
            catch( Exception ep )
            {
                ep.ToString();
                _startdate = new DateTime( 0 );
            }

            try
            {
                _enddate = new DateTime( yr2, mon2, day2 );
            }
            catch( Exception ep )
            {
                ep.ToString();
                _startdate = new DateTime( 0 );
                _enddate = new DateTime( 0 );
            }
            // A bad start date clears the end date too, so the entry is not expanded from year 1.
            if( _startdate == new DateTime( 0 ) ) _enddate = _startdate;

            _dayplannumber = dpn;
            if( _dayplannumber == 0 )
            {
                this.DayPlanName = "Holiday";
                _iscprvacation = true;
                return;
            }
            this.DayPlanName = "DayPlan " + _dayplannumber;
            _iscprvacation = false;
        }

        /// <summary>
        /// Single-day entry: the end equals the start, or both are DateTime(0) when the parts are
        /// invalid.
        /// </summary>
        public AnnualPlanCPX( int mg, int gp, byte dpn, int yr, int mon, int day )
            : base( mg, gp )
        {
            try
            {
                _startdate = new DateTime( yr, mon, day );
            }
            catch( Exception ep )
            {
                ep.ToString();
                _startdate = new DateTime( 0 );
            }
            _enddate = _startdate;
            _dayplannumber = dpn;
            if( _dayplannumber == 100 ) { _dayplannumber = 0; }
            this.DayPlanName = "DayPlan " + dpn;
            _iscprvacation = false;
        }

        /// <summary>
        /// Here the 0 test uses dpn rather than the remapped number. An input of 100 therefore gets
        /// number 0, the name "DayPlan 100" and no vacation flag.
        /// </summary>
        public AnnualPlanCPX( int mg, int gp, byte dpn, DateTime start, DateTime end )
            : base( mg, gp )
        {
            _startdate = start;
            _enddate = end;
            _dayplannumber = dpn;
            if( _dayplannumber == 100 ) { _dayplannumber = 0; }
            _iscprvacation = false;
            // Day plan 0 counts as a vacation only when the two dates fall on different days; a
            // single holiday date does not.
            if( dpn == 0 )
            {
                if( start.Date != end.Date ) _iscprvacation = true;
                this.DayPlanName = "Holiday";
            }
            else this.DayPlanName = "DayPlan " + dpn;
        }

        public AnnualPlanCPX( int dpn, DateTime start, DateTime end )
            : this( 0, 0, (byte)dpn, start, end )
        {
        }

        public AnnualPlanCPX( AnnualPlanCPX ap )
            : base( ap.MasterGroupNumber, ap.GroupNumber )
        {
            _startdate = ap._startdate;
            _enddate = ap._enddate;
            _dayplannumber = ap._dayplannumber;
            _iscprvacation = ap._iscprvacation;
            this.DayPlanName = ap.DayPlanName;
        }

        public bool IsCPRVacation { get { return _iscprvacation; } }


        public byte DayPlanNumber
        {
            get
            {
                return _dayplannumber;
            }
        }

        /// <summary>
        /// Matches on the start date and the plan number only; the end date and the time of day are
        /// ignored.
        /// </summary>
        public bool EqualTo( int yr, int mon, int day, byte dpn )
        {
            if( yr != _startdate.Year ) return false;
            if( mon != _startdate.Month ) return false;
            if( day != _startdate.Day ) return false;
            if( dpn != _dayplannumber ) return false;
            return true;
        }

        /// <summary>
        /// Compares both dates by calendar day, so entries that differ only in time of day are
        /// equal.
        /// </summary>
        public bool EqualTo( byte dpn, DateTime start, DateTime end )
        {
            if( start.Year != _startdate.Year ) return false;
            if( start.Month != _startdate.Month ) return false;
            if( start.Day != _startdate.Day ) return false;
            if( end.Year != _enddate.Year ) return false;
            if( end.Month != _enddate.Month ) return false;
            if( end.Day != _enddate.Day ) return false;
            if( dpn != _dayplannumber ) return false;
            return true;
        }

        /// <summary>
        /// Passes 0 as the plan number, so only holiday entries match. For example, a day plan 3
        /// entry with the same dates returns false.
        /// </summary>
        public bool EqualTo( int yr, int mon, int day, int yr2, int mon2, int day2 )
        {
            if( !EqualTo( yr, mon, day, 0 ) ) return false;
            if( yr2 != _enddate.Year ) return false;
            if( mon2 != _enddate.Month ) return false;
            if( day2 != _enddate.Day ) return false;
            return true;
        }

        public DateTime StartTime
        {
            get
            {
                return _startdate;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return _enddate;
            }
        }


        /// <summary>
        /// The range is inclusive by calendar day. For 3 to 5 May, any time on 5 May is inside and
        /// 6 May is not.
        /// </summary>
        public bool IsInside( DateTime td )
        {
            if( !IsValid() ) return false;

            DateTime start = _startdate.Date;
            DateTime end = _enddate.Date;
            DateTime tn = td.Date;
            if( tn < start ) return false;
            if( tn > end ) return false;
            return true;
        }

        /// <summary>
        /// Sets the state that IsValid rejects. It leaves _iscprvacation unchanged.
        /// </summary>
        void ResetData()
        {
            _startdate = new DateTime( 0 );
            _enddate = new DateTime( 0 );
            _dayplannumber = 0;
            this.DayPlanName = "Invalid";
        }

        /// <summary>
        /// If dt is before the start, IsInside matches no day and WriteFileString writes no DayPlan
        /// lines.
        /// </summary>
        public void SetEndTime( DateTime dt )
        {
            _enddate = dt;
        }

        /// <summary>
        /// Writes month, day and two-digit year for start and end through HEXtoBCD, then the plan
        /// number unconverted.
        /// </summary>
        public void FillCP22Data( byte[] td, int offset )
        {
            td[offset] = SYLAVIOConstants.HEXtoBCD( _startdate.Month );
            td[offset + 1] = SYLAVIOConstants.HEXtoBCD( _startdate.Day );
            td[offset + 2] = SYLAVIOConstants.HEXtoBCD( _startdate.Year - 2000 );
            td[offset + 3] = SYLAVIOConstants.HEXtoBCD( _enddate.Month );
            td[offset + 4] = SYLAVIOConstants.HEXtoBCD( _enddate.Day );
            td[offset + 5] = SYLAVIOConstants.HEXtoBCD( _enddate.Year - 2000 );
            td[offset + 6] = _dayplannumber;
        }

        /// <summary>
        /// Uses the field order the character constructor reads, with each value through
        /// CodePageNumber.
        /// </summary>
        public void FillSMSData( byte[] td, int offset )
        {
            td[offset] = SYLAVIOConstants.CodePageNumber( _startdate.Year - 2000 );
            td[offset + 1] = SYLAVIOConstants.CodePageNumber( _startdate.Month );
            td[offset + 2] = SYLAVIOConstants.CodePageNumber( _startdate.Day );
            td[offset + 3] = SYLAVIOConstants.CodePageNumber( _enddate.Year - 2000 );
            td[offset + 4] = SYLAVIOConstants.CodePageNumber( _enddate.Month );
            td[offset + 5] = SYLAVIOConstants.CodePageNumber( _enddate.Day );
            td[offset + 6] = SYLAVIOConstants.CodePageNumber( _dayplannumber );
        }

        public bool IsValid()
        {
            if( _startdate.Year < 2005 ) return false;
            return true;
        }

        public void WriteFileString( StreamWriter sr )
        {
            TimeSpan tspan1 = new TimeSpan( 1, 0, 0, 0 );
            DateTime saturday = DateTime.Now;

            while( saturday.DayOfWeek != DayOfWeek.Saturday ) { saturday -= tspan1; }
            tspan1 = new TimeSpan( 1, 0, 0 );
            while( saturday.Hour < 23 ) { saturday += tspan1; }
            tspan1 = new TimeSpan( 0, 1, 0 );
            while( saturday.Minute < 59 ) { saturday += tspan1; }

            // A non-zero plan writes one DayPlan line per day from start to end. Day plan 0 writes
            // a single VacationPlan line. In both formats GroupNumber comes before
            // MasterGroupNumber.
            if( _dayplannumber != 0 )
            {
                tspan1 = new TimeSpan( 1, 0, 0, 0 );
                DateTime dttemp = _startdate;

                // The loop steps in whole days from the start's time of day. With a start at 13:00
                // and an end at 00:00 on the last day, that day is left out.
                while( dttemp <= _enddate )
                {
                    sr.WriteLine( "DayPlan," + GroupNumber + "," + MasterGroupNumber + "," + _dayplannumber + "," + dttemp.Year + "," + dttemp.Month + "," + dttemp.Day );
                    dttemp += tspan1;
                }
            }
            else
            {
                sr.WriteLine( "VacationPlan," + GroupNumber + "," + MasterGroupNumber + "," + _startdate.Year + "," + _startdate.Month + "," + _startdate.Day + "," + _enddate.Year + "," + _enddate.Month + "," + _enddate.Day + "" );
            }
        }

        /// <summary>
        /// Equal start and end, compared as full DateTime values, give a single-date label. Ranges
        /// give a "Vacation Plan" label for plan 0 and an "Annual Plan" label otherwise. Dates use
        /// the current culture's short format.
        /// </summary>
        public TreeNode DrawMainTree()
        {
            TreeNode datePlan;
            string cmt;
            if( _startdate == _enddate )
            {
                cmt = "Annual Plan: " + this.DayPlanName + ". " + _startdate.ToShortDateString() + ".";
            }
            else
            {
                if( DayPlanNumber == 0 )
                {
                    cmt = "Vacation Plan: " + _startdate.ToShortDateString() + " to " + _enddate.ToShortDateString();
                }
                else
                {
                    cmt = "Annual Plan: " + this.DayPlanName + ".  " + _startdate.ToShortDateString() + " to " + _enddate.ToShortDateString();
                }
            }
            datePlan = new TreeNode( cmt );
            return datePlan;
        }

        public string ListString
        {
            get { return DrawMainTree().Text; }
        }
    }

    public class AnnualPlanCPXComparer : IComparer<AnnualPlanCPX>
    {

        #region IComparer<AnnualPlanCPX> Members
        /// <summary>
        /// Compares start date and time only, so equal starts give 0 whatever the end dates or plan
        /// numbers.
        /// </summary>
        public int Compare( AnnualPlanCPX x, AnnualPlanCPX y )
        {
            if( x.StartTime > y.StartTime ) return 1;
            else if( x.StartTime < y.StartTime ) return -1;
            return 0;
        }

        #endregion
    }
}
