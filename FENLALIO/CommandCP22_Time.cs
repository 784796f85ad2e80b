/*
 * Builds and recognises the 12-byte CP22 set-time command. It holds '$','T', the BCD master group,
 * group and location, then hour, minute, second, weekday, month, day and two-digit year.
 */
using System;

using System.Windows.Forms;
using System.Net.Sockets;
using LibraryConstants;

// Time Commands

namespace FENLALIO
{
    public class CommandCP22_Time : CommandCP22
    {
        private DateTime SendThisTime;

        public CommandCP22_Time( DateTime when )
        {
            SendThisTime = when;
        }

        public CommandCP22_Time():base()
        {}

        // convert the member data to a command
        public override int GetCommand( Byte[] s )
        {
            int i = 0;
            DateTime dt;

            // Any time before 2010 is replaced by the current time at the moment the command is
            // built. This includes the default DateTime left by the parameterless constructor.
            if (SendThisTime.Year < 2010)
            {
                dt = System.DateTime.Now;
            }

            else
            {
                dt = SendThisTime;
            }

            s[i++] = ( Byte )'$';
            s[i++] = ( Byte )'T';

            s[i++] = SYLAVIOConstants.HEXtoBCD(_mg);
            s[i++] = SYLAVIOConstants.HEXtoBCD( _gp);
            s[i++] = SYLAVIOConstants.HEXtoBCD( _loc);

            s[i++] = SYLAVIOConstants.HOURtoBCD(dt.Hour);
            s[i++] = SYLAVIOConstants.HEXtoBCD( dt.Minute );
            s[i++] = SYLAVIOConstants.HEXtoBCD( dt.Second );
            // DayOfWeek counts from Sunday as 0, so the weekday sent runs from 1 for Sunday to 7
            // for Saturday.
            s[i++] = SYLAVIOConstants.HEXtoBCD( (Byte)( (int)dt.DayOfWeek + 1 ));
            s[i++] = SYLAVIOConstants.HEXtoBCD( dt.Month );
            s[i++] = SYLAVIOConstants.HEXtoBCD( dt.Day );
            // Only the last two digits of the year are sent, for example 2024 gives 24.
            s[i++] = SYLAVIOConstants.HEXtoBCD(dt.Year - 2000);

            return i;
        }

        public override bool HasClockCommo()
        {
            return true;
        }

        // convert the member data to a command
        public override int IsValid( Byte[] tc, int len )
        {
            // Only the length is checked, not the header bytes. The address is decoded from bytes
            // 2 to 4, where GetCommand puts it.
            if ( len == 12 )
            {
                _mg = SYLAVIOConstants.BCDtoHEX(tc[2]);
                 _gp = SYLAVIOConstants.BCDtoHEX(tc[3]);
                _loc = SYLAVIOConstants.BCDtoHEX(tc[4]);
                
                return VALID;
            }

            if ( len > 12 )
            {
                return INVALID;
            }

            return UNDECIDED;
        }

        public override string GetDisplayString()
        {
            return "CP22 Time Command.";
        }
   }
}
