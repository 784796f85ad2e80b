/*
 * Two ping command types. Each writes a three-byte request into the caller's buffer. Each then
 * checks the reply bytes received so far, answering UNDECIDED until enough have arrived and then
 * INVALID or VALID, and copies the addressed master group, group and location numbers out of the
 * reply.
 */
using System;

using System.Windows.Forms;
using System.Net.Sockets;
using LibraryConstants;

// Time Commands

namespace FENLALIO
{
    public class CommandSYLAVIO_Ping : CommandSYLAVIO
    {
        /// <summary>
        /// Fills s from index 0 and always returns 3, so s must hold at least three bytes.
        /// </summary>
        public override int GetCommand( Byte[] s )
        {
            int i = 0;

            s[i++] = SYLAVIOConstants.ConvertAscii( '@' );
            s[i++] = SYLAVIOConstants.ConvertAscii( 'P' );

            s[i++] = SYLAVIOConstants.ConvertAscii( '#' );

            return i;
        }

        // convert the member data to a command
        public override int IsValid( Byte[] tc, int len )
        {
            // Until ten bytes have arrived nothing is read; the caller retries with the longer
            // buffer.
            if ( len < 10 )
                return UNDECIDED;

            _mg = tc[3];

            _gp = tc[4];

            _loc = tc[5];

            if ( tc[9] != '#' )
                return INVALID;

            return VALID;

        }

    }

    public class CommandSYLAVIO_PingSMS : CommandSYLAVIO
    {
        public override int GetCommand( Byte[] s )
        {
            int i = 0;

            s[i++] = SYLAVIOConstants.ConvertAscii( '$' );
            s[i++] = SYLAVIOConstants.ConvertAscii( 'P' );

            s[i++] = SYLAVIOConstants.ConvertAscii( '*' );

            return i;
        }

        // convert the member data to a command
        public override int IsValid( Byte[] tc, int len )
        {
            // This reply is twelve bytes long, and its last byte must be '#'.
            if ( len < 12 )
                return UNDECIDED;

            if ( tc[11] != '#' )
                return INVALID;

            GetClockType( tc );
            // CityCode is bytes 3 and 4 read high byte first; for example, 0x01 then 0x2C gives
            // 300. The master group number is one more than byte 5, so a byte of 0 gives 1.
            CityCode = tc[3];
            CityCode *= 256;
            CityCode += tc[4];
            _mg = tc[5] + 1;
            _gp = tc[6];
            _loc = tc[7];

            return VALID;
        }

        private void GetClockType( Byte[] tc )
        {
            // Only the first three reply bytes decide the type; any other start leaves "Unknown".
            ClockType = "Unknown";

            if ( (tc[0] == 'C') && (tc[1] == 'P') && (tc[2] == '3') )
                {
                    ClockType = "CP22 CPRWalk";
                }
        }

        public int CityCode;
        public string Version;
        public string ClockType;
    }
}
