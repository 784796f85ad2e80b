/*
 * Builds CPR time and read commands, each wrapped by the base class's GetPrefix and GetEnd and
 * closed with a '#' marker before the end.
 */
using System;

using System.Windows.Forms;
using System.Net.Sockets;
using LibraryConstants;

// Time Commands

namespace FENLALIO
{
    public class CommandCPR_Time : CommandCPR
    {
        private DateTime SendTime;

        public CommandCPR_Time( Group gp, DateTime sendme ):base(gp)
        {
            SendTime = sendme;
        }

        // convert the member data to a command
        public override int GetCommand( Byte[] s )
        {
            int i = 0;

            i += GetPrefix( s, i, 'T' );

            // The weekday is sent as DayOfWeek + 49, so Sunday gives 49 and Saturday 55. The hour
            // is sent as 65 + Hour, giving 65 to 88, and both pass through ConvertAscii.
            s[i++] = SYLAVIOConstants.ConvertAscii( (int)SendTime.DayOfWeek + 49 );
            s[i++] = SYLAVIOConstants.ConvertAscii( 65 + SendTime.Hour );
            s[i++] = SYLAVIOConstants.CodePageNumber( SendTime.Minute );

            s[i++] = SYLAVIOConstants.ConvertAscii( '#' );

            i += GetEnd( s, i );

            return i;
        }
    }

    // Read Command class
    public class CommandCPR_Read : CommandCPR
    {
        public CommandCPR_Read(Group gp):base(gp)
        {
        }

        // convert the member data to a command
        public override int GetCommand( Byte[] s )
        {
            // A read carries no data: just the prefix with 'R', the '#' marker and the end.
            int i = GetPrefix( s, 0, 'R' );

            s[i++] = SYLAVIOConstants.ConvertAscii( '#' );

            i += GetEnd( s, i );

            return i;
        }
    }
}
