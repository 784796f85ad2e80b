using LibraryConstants;

namespace FENLALIO
{
    public class CommandCPR_Manual : CommandCPR
    {
        bool Relay1;
        bool Relay2;

        /// <summary>
        /// Constructor for an Manual Radio ("M" Command) to command a group.
        /// </summary>
        /// <param name="mg">Master Group</param>
        /// <param name="gp">Group</param>
        /// <param name="loc">Location</param>
        /// <param name="onoff">true to turn on, false to turn off</param>
        public CommandCPR_Manual(int mg, int gp, int loc, bool onoff)
            : base(mg, gp, loc)
        {
            // Both relay flags get the same value, but only Relay1 is written into the command.
            Relay1 = onoff;
            Relay2 = onoff;

        } // Constructor

        /// <summary>
        /// Constructor for an Manual Radio ("M" Command) to command a group.
        /// </summary>
        /// <param name="gp">The Group to command</param>
        /// <param name="loc">The Location to receive the command</param>
        /// <param name="onoff">true for On, false for Off</param>
        public CommandCPR_Manual(Group gp, Location loc, bool onoff)
            : base(gp, loc)
        {
            Relay1 = onoff;
            Relay2 = onoff;
        } // Constructor


        /// <summary>
        /// Constructor for an Manual Radio ("M" Command) to command a group.
        /// </summary>
        /// <param name="gp">The Group to command</param>
        /// <param name="onoff">true for On, false for Off</param>
        public CommandCPR_Manual(Group gp, bool onoff)
            : base(gp)
        {
            Relay1 = onoff;
            Relay2 = onoff;
        } // Constructor


        /// <summary>
        /// Retreives the command to be sent to the Radio.
        /// </summary>
        /// <param name="s">The return string to hold the command</param>
        /// <returns>The length of the command</returns>
        public override int GetCommand(byte[] s)
        {
            int len = 0;        // command length
            // The command is the prefix with 'M', then '1' or '0' for the relay state, then '#'
            // and the closing sequence.
            len += this.GetPrefix(s, len, 'M');
            if (this.Relay1)
                s[len++] = SYLAVIOConstants.ConvertAscii('1');
            else
                s[len++] = SYLAVIOConstants.ConvertAscii('0');
            s[len++] = SYLAVIOConstants.ConvertAscii('#');
            len += this.GetEnd(s, len);
            return (len);
        }  // GetCommand
    } // Class CommandCPR_Manual
} // FenlaLio
