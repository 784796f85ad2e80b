/*
 * Base class holding the master group number, group number and dirty flag shared by AnnualPlanCPX,
 * DayPlan and Step. Without arguments both numbers start at 0. The flag starts false, and all
 * three have public setters.
 */
namespace FENLALIO
{
    using System.Windows.Forms;


    public class SYLAVIOData
    {
        private bool _isdirty;
        private int _mg;
        private int _gp;

        public SYLAVIOData()
        {
            _mg = 0;
            _gp = 0;
            _isdirty = false;
        }

        public SYLAVIOData( int mg, int gp )
        {
            _mg = mg;
            _gp = gp;
            _isdirty = false;
        }

        public int MasterGroupNumber
        {
            get { return _mg; }
            set { _mg = value; }
        }

        public int GroupNumber
        {
            get { return _gp; }
            set { _gp = value; }
        }

        public bool IsDirty
        {
            get { return _isdirty; }
            set { _isdirty = value; }
        }
    }
}
