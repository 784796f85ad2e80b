/*
 * Represents one switching time in a day plan: an hour and minute, two relay values, and the plan
 * number it belongs to. An hour of -1 marks an unset step, which IsValid rejects. It converts to
 * and from the 3-byte AP22 record, the 4-byte FillData record, a 2-byte SMS form, a 3-byte CPR
 * record with a day-of-week mask, and text.
 */
namespace FENLALIO
{
    using System;

    using System.Windows.Forms;

    using System.IO;
    using LibraryConstants;

    public class Step : SYLAVIOData
    {
        private int _dpn;
        private int _hour;
        private int _minute;
        /// <summary>
        /// Set only by ConvertCPR and read only by GetCPRTreeString.
        /// </summary>
        private int MaskDOW;
        private int _relay1;
        private int _relay2;

        public Step()
        {
            _hour = _minute = -1;
            _relay1 = _relay2 = 0;
            _dpn = 0;
        }

        /// <summary>
        /// Copies the time, relays and plan number only; group numbers and MaskDOW stay 0.
        /// </summary>
        public Step( Step theST )
        {
            _hour = theST._hour;
            _minute = theST._minute;
            _relay1 = theST._relay1;
            _relay2 = theST._relay2;
            _dpn = theST._dpn;
        }

        public Step( int dpn )
        {
            _hour = _minute = -1;
            _relay1 = _relay2 = 0;
            _dpn = dpn;
        }

        public Step( int mg, int gp, int dpn, int hr, int min, int r1, int r2 )
            : base( mg, gp )
        {
            _dpn = dpn;
            _hour = hr;
            _minute = min;
            _relay1 = r1;
            _relay2 = r2;
        }

        /// <summary>
        /// Splits minutes and relay bits. For example, min 90 with onoff 3 gives 1:30, Relay1 1 and
        /// Relay2 2; other code tests relays with &gt; 0.
        /// </summary>
        public Step( int mg, int gp, int dpn, int min, int onoff )
            : base( mg, gp )
        {
            _dpn = dpn;
            _hour = (min / 60);
            _minute = min % 60;
            _relay1 = onoff & 1;
            _relay2 = onoff & 2;
        }

        public Step( int min, int onoff )
        {
            _dpn = 0;
            _hour = (min / 60);
            _minute = min % 60;
            _relay1 = onoff & 1;
            _relay2 = onoff & 2;
        }

        /// <summary>
        /// Bit 0 of the third byte sets Relay1 and bit 1 sets Relay2, each as 0 or 1.
        /// </summary>
        public void ConvertAP22( byte[] td, int offset )
        {
            _hour = SYLAVIOConstants.BCDHOURtoHEX( td[offset] );
            _minute = SYLAVIOConstants.BCDtoHEX( td[offset + 1] );

            byte bt = td[offset + 2];
            _relay1 = bt % 2;
            bt /= 2;
            _relay2 = bt % 2;
        }

        /// <summary>
        /// The case of the letter carries Relay1: hour 7 gives 'H' when on and 'h' when off.
        /// </summary>
        public void ConvertToSMS( byte[] td, int offset )
        {
            if( _relay1 > 0 ) td[offset] = (byte)( _hour + 65 );
            else td[offset] = (byte)( _hour + 97 );

            td[offset + 1] = SYLAVIOConstants.CodePageNumber( _minute );
        }

        /// <summary>
        /// Only Relay1 goes into the flag, and the time is written as minutes of the day (6:30
        /// becomes 390).
        /// </summary>
        public void WriteFileString( StreamWriter sr, int mg, int gp )
        {
            byte toNum = 0;
            if( _relay1 > 0 ) { toNum |= 1; }

            int tms = ( _hour * 60 ) + _minute;
            sr.WriteLine( "Step," + DayplanNumber + "," + gp + "," + tms + "," + mg + "," + toNum + "" );
        }

        public bool IsValid()
        {
            if( _hour >= 0 ) return true;
            else return false;
        }

        public string GetTreeString()
        {
            string st = " " + _hour + ":" + _minute.ToString( "D2" );
            st += " ";
            if( _relay1 > 0 ) st += "ON ";
            else st += "OFF";

            return st;
        }

        public int GetTotalMinutes()
        {
            return( ( _hour * 60 ) + _minute );
        }

        /// <summary>
        /// The date is fixed and only the time matters. An unset hour of -1 makes the DateTime
        /// constructor throw.
        /// </summary>
        public DateTime GetTime()
        {
            return new DateTime( 2000, 12, 25, _hour, _minute, 0 );
        }

        public DateTime StepTime
        {
            get { return GetTime(); }
        }

        public void FillData( byte[] td, int offset )
        {
            td[offset] = SYLAVIOConstants.HOURtoBCD( _hour );
            td[offset + 1] = SYLAVIOConstants.HEXtoBCD( _minute );
            byte bt = 0;
            if( _relay1 > 0 ) { bt = 1; }
            if( _relay2 > 0 ) { bt |= 2; }
            td[offset + 2] = bt;
            td[offset + 3] = 0;
        }

        public void FillDataCP22( byte[] td, int offset )
        {
            td[offset] = SYLAVIOConstants.HOURtoBCD( _hour );
            td[offset + 1] = SYLAVIOConstants.HEXtoBCD( _minute );
            byte bt = 0;
            if( _relay1 > 0 ) { bt = 1; }
            if( _relay2 > 0 ) { bt |= 2; }
            td[offset + 2] = bt;
        }

        /// <summary>
        /// Encodes the hour as a letter, as ConvertToSMS does, and the minute as one character: 0-9
        /// as '0'-'9', 10-35 as 'A'-'Z', 36-59 as 'a'-'x'. For example, 645 with the relay on gives
        /// 'K' and 'j'.
        /// </summary>
        static public void GetHourMinuteString( int min, bool relay, ref byte a, ref byte b )
        {
            int h = min / 60;
            int m = min % 60;
            if( relay ) a = SYLAVIOConstants.ConvertAscii( h + 65 );
            else a = SYLAVIOConstants.ConvertAscii( h + 97 );
            b = SYLAVIOConstants.ConvertAscii( '0' );
            if( m <= 9 && m >= 0 )
            {
                b = SYLAVIOConstants.ConvertAscii( m + 48 );
            }
            if( m <= 35 && m >= 10 )
            {
                b = SYLAVIOConstants.ConvertAscii( m - 10 + 65 );
            }
            if( m <= 59 && m >= 36 )
            {
                b = SYLAVIOConstants.ConvertAscii( m - 36 + 97 );
            }
        }

        /// <summary>
        /// Both relays on gives 3.
        /// </summary>
        public int theCommand
        {
            get
            {
                int cmd = 0;
                if( _relay1 > 0 ) { cmd = 1; }
                if( _relay2 > 0 ) { cmd |= 2; }
                return cmd;
            }
        }

        public int Relay1
        {
            get { return _relay1; }
            set { _relay1 = value; }
        }

        public int Relay2
        {
            get { return _relay2; }
            set { _relay2 = value; }
        }

        public int DayplanNumber
        {
            get { return _dpn; }
        }


        /// <summary>
        /// The high bit of the second byte gives Relay1 (0 or 128) and its low seven bits give the
        /// hour. The minute is taken raw, without BCD conversion.
        /// </summary>
        public void ConvertCPR( byte[] td, int offset )
        {
            MaskDOW = td[offset];
            _relay1 = td[offset + 1] & 0x80;
            _hour = td[offset + 1] & 0x7f;
            _minute = td[offset + 2];
        }

        /// <summary>
        /// Mask bits 64 down to 1 print as S M T W T F S, with X for a clear bit; mask 65 gives S X
        /// X X X X S.
        /// </summary>
        public string GetCPRTreeString()
        {
            string st = "Step " + _hour + ":" + _minute.ToString( "D2" );
            st += " ";
            if( _relay1 > 0 ) st += "ON ";
            else st += "OFF";

            if( ( MaskDOW & 64 ) > 0 ) st += " S";
            else st += " X";
            if( ( MaskDOW & 32 ) > 0 ) st += " M";
            else st += " X";
            if( ( MaskDOW & 16 ) > 0 ) st += " T";
            else st += " X";
            if( ( MaskDOW & 8 ) > 0 ) st += " W";
            else st += " X";
            if( ( MaskDOW & 4 ) > 0 ) st += " T";
            else st += " X";
            if( ( MaskDOW & 2 ) > 0 ) st += " F";
            else st += " X";
            if( ( MaskDOW & 1 ) > 0 ) st += " S";
            else st += " X";

            st += ".";

            return st;
        }
    }

}
