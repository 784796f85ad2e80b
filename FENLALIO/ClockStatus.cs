/*
 * Parses a status string into three timestamps: status time, last power-up and last download. Each
 * is six single characters decoded by SYLAVIOConstants.DecodePageNumber. SetStatusData is the only
 * path that fills them, and it also records when the caller read the status. Until it accepts a
 * string, the getters return a fixed initial date. A time that does not form a valid DateTime
 * becomes default(DateTime) instead of throwing.
 */
using System;
using System.Windows.Forms;
using LibraryConstants;
using System.Linq;

namespace FENLALIO
{
    public class ClockStatus
    {
        public ClockStatus()
        {
            _mg = 0;
            _gp = 0;
            _loc = 0;
        }
        public ClockStatus(int mg, int gp, int loc)
        {
            _mg = mg;
            _gp = gp;
            _loc = loc;
        }

        public String StatusData
        {
            get { return _statusdata; }
        }

        public void SetStatusData(String sd, DateTime dt)
        {
            // Null or short input leaves all fields unchanged, the read time and stored string
            // included; 34 is one past the last index read, 33.
            if (sd == null) return;
            if (sd.Count() < 34)  // noe we wont see anything with a missing status
                return;
            _statusReadTime = dt;
            Int32 y, m, d, h, ms, s;
            // Fields are year, month, day, hour, minute and second at consecutive indices 10 to
            // 15; the year is an offset from 2000, so a decoded 24 gives 2024.
            int x = 10;

            y = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]) + 2000;
            m = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            d = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            h = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            ms = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            s = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            try
            {
                // Out-of-range parts such as month 13 make the constructor throw, which falls to
                // the catch; default(DateTime) is year 1.
                _statusTime = new DateTime(y, m, d, h, ms, s);
            }
            catch (Exception)
            {  // fubar status date/time
                _statusTime = new DateTime();  // return an unknown date
            }
            _statusdata = sd;
            // Last power-up uses indices 22 to 27; characters 16 to 21 are not read.
            x = 22;
            y = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]) + 2000;
            m = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            d = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            h = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            ms = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            s = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            try
            {
                _lastpowerup = new DateTime(y, m, d, h, ms, s);
            }
            catch (Exception)
            {  // fubar status date/time
                _lastpowerup = new DateTime();  // return an unknown date
            }
            // Last download uses indices 28 to 33, the end that the length check guards.
            x = 28;
            y = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]) + 2000;
            m = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            d = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            h = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            ms = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            s = (int)SYLAVIOConstants.DecodePageNumber(sd[x++]);
            try
            {
                _lastdownload = new DateTime(y, m, d, h, ms, s);
            }
            catch (Exception)
            {  // fubar status date/time
                _lastdownload = new DateTime();  // return an unknown date
            }
        }

        public DateTime StatusTime
        {
            get { return _statusTime; }
			// Only this time can be set from outside; the others change only through
			// SetStatusData.
			set 
			{ 
				_statusTime = value; 
			}
        }
        public DateTime StatusReadTime
        {
            get { return _statusReadTime; }
        }

        public DateTime LastPowerup
        {
            get { return _lastpowerup; }
        }
        public DateTime LastDownload
        {
            get { return _lastdownload; }
        }

		private int _mg;
        private int _gp;
        private int _loc;

        private String _statusdata;
        private DateTime _statusTime = new DateTime(2005, 12, 25);
        private DateTime _statusReadTime = new DateTime(2005, 12, 25);
        private DateTime _lastpowerup = new DateTime(2005, 12, 25);
        private DateTime _lastdownload = new DateTime(2005, 12, 25);
    }
}
