/*
 * Holds one day plan number for each weekday and looks it up by weekday or by date. A table can be
 * filled from BCD bytes at fixed positions in a device image, from seven text-coded characters, or
 * from ClearData's weekday and weekend defaults. SetDefaultPlan changes one entry and
 * GetDefaultPlan reads one. WriteFileString writes only the entries that differ from the defaults,
 * and DrawMainTree shows all seven under one tree node.
 */
namespace FENLALIO
{
    using System;
    using System.Collections.Generic;

    using System.IO;

    using System.Windows.Forms;
    using LibraryConstants;

    /// <summary>
    /// Day plan number for each weekday, indexed 0 = Sunday to 6 = Saturday, matching DayOfWeek.
    /// </summary>
    public class DefaultPlan
    {
        /// <summary>
        /// Every constructor fills all seven entries, so lookups never read a slot that was left
        /// unset.
        /// </summary>
        byte[] theDefaults = new byte[7];

        public DefaultPlan()
        {
            ClearData();
        }

        /// <summary>
        /// Takes no offset, because each weekday is read from its own fixed AP22 position, so
        /// apdata must be a whole device image. Each byte is decoded from BCD, so 0x12 becomes plan
        /// 12.
        /// </summary>
        public DefaultPlan( byte[] apdata )
        {
            theDefaults[0] = (byte)SYLAVIOConstants.BCDtoHEX( apdata[SYLAVIOConstants.AP22_SUNDAYPLAN] );
            theDefaults[1] = (byte)SYLAVIOConstants.BCDtoHEX( apdata[SYLAVIOConstants.AP22_MONDAYPLAN] );
            theDefaults[2] = (byte)SYLAVIOConstants.BCDtoHEX( apdata[SYLAVIOConstants.AP22_TUESDAYPLAN] );
            theDefaults[3] = (byte)SYLAVIOConstants.BCDtoHEX( apdata[SYLAVIOConstants.AP22_WEDNESDAYPLAN] );
            theDefaults[4] = (byte)SYLAVIOConstants.BCDtoHEX( apdata[SYLAVIOConstants.AP22_THURSDAYPLAN] );
            theDefaults[5] = (byte)SYLAVIOConstants.BCDtoHEX( apdata[SYLAVIOConstants.AP22_FRIDAYPLAN] );
            theDefaults[6] = (byte)SYLAVIOConstants.BCDtoHEX( apdata[SYLAVIOConstants.AP22_SATURDAYPLAN] );
        }

        /// <summary>
        /// Reads seven consecutive characters from idx, Sunday first. idx is passed by value, so
        /// the caller's index does not advance past them.
        /// </summary>
        public DefaultPlan( char[] apdata, int idx )
        {
            theDefaults[0] = (byte)SYLAVIOConstants.DecodePageNumber( apdata[idx++] );
            theDefaults[1] = (byte)SYLAVIOConstants.DecodePageNumber( apdata[idx++] );
            theDefaults[2] = (byte)SYLAVIOConstants.DecodePageNumber( apdata[idx++] );
            theDefaults[3] = (byte)SYLAVIOConstants.DecodePageNumber( apdata[idx++] );
            theDefaults[4] = (byte)SYLAVIOConstants.DecodePageNumber( apdata[idx++] );
            theDefaults[5] = (byte)SYLAVIOConstants.DecodePageNumber( apdata[idx++] );
            theDefaults[6] = (byte)SYLAVIOConstants.DecodePageNumber( apdata[idx++] );
        }

        /// <summary>
        /// The new "Default Plans" node is appended to tn, and that new node is returned rather
        /// than tn itself.
        /// </summary>
        public TreeNode DrawMainTree( TreeNode tn )
        {
            TreeNode[] tnDefPlans = new TreeNode[7];

            tnDefPlans[0] = new TreeNode( "Sunday " + theDefaults[0] );
            tnDefPlans[1] = new TreeNode( "Monday " + theDefaults[1] );
            tnDefPlans[2] = new TreeNode( "Tuesday " + theDefaults[2] );
            tnDefPlans[3] = new TreeNode( "Wednesday " + theDefaults[3] );
            tnDefPlans[4] = new TreeNode( "Thursday " + theDefaults[4] );
            tnDefPlans[5] = new TreeNode( "Friday " + theDefaults[5] );
            tnDefPlans[6] = new TreeNode( "Saturday " + theDefaults[6] );

            TreeNode tnRet = tn.Nodes.Add( "Default Plans" );
            tnRet.Nodes.AddRange( tnDefPlans );
            return tnRet;
        }

        /// <summary>
        /// Only weekdays that differ from ClearData's defaults (0 at weekends, 1 on weekdays) are
        /// written. The day number is written 1-based.
        /// </summary>
        public void WriteFileString( StreamWriter sr, int mg, int gp )
        {
            for( int i = 0; i < 7; i++ )
            {
                // Sunday and Saturday are checked against 0 and the other days against 1, the same
                // values ClearData sets.
                bool isValid = false;
                if( i == 0 )
                {
                    if( theDefaults[i] != 0 ) isValid = true;
                }
                else if( i == 6 )
                {
                    if( theDefaults[i] != 0 ) isValid = true;
                }
                else
                {
                    if( theDefaults[i] != 1 ) isValid = true;
                }

                if( isValid )
                {
                    int d = i + 1;
                    // Group comes before master group in this line. For example, a Saturday set to
                    // plan 2 writes "DayPlanDefault,7,gp,mg,2".
                    sr.WriteLine( "DayPlanDefault," + d + "," + gp + "," + mg + "," + theDefaults[i] + "" );
                }
            }
        }

        public void ClearData()
        {
            theDefaults[0] = 0;
            theDefaults[1] = 1;
            theDefaults[2] = 1;
            theDefaults[3] = 1;
            theDefaults[4] = 1;
            theDefaults[5] = 1;
            theDefaults[6] = 0;
        }

        /// <summary>
        /// The weekday wraps into 0-6, so -1 becomes Saturday. Plan numbers above 10 are stored as
        /// 0.
        /// </summary>
        public void SetDefaultPlan( int dow, byte dpn )
        {
            // C# % keeps the sign of the dividend, so a negative remainder is shifted up by 7. For
            // example, -8 gives -1 and then 6, while 9 gives 2 (Tuesday).
            dow %= 7;
            if( dow < 0 ) dow += 7;
            switch( dpn )
            {
                case 0: break;
                case 1: break;
                case 2: break;
                case 3: break;
                case 4: break;
                case 5: break;
                case 6: break;
                case 7: break;
                case 8: break;
                case 9: break;
                case 10: break;
                // The early return skips the assignment below, so an out-of-range number
                // overwrites that day's entry instead of leaving it unchanged.
                default: theDefaults[dow] = 0; return;
            }
            theDefaults[dow] = dpn;
        }

        /// <summary>
        /// No wrapping here; dow must already be in 0-6.
        /// </summary>
        public byte GetDefaultPlan( int dow )
        {
            return theDefaults[dow];
        }

        public byte GetDefaultPlan( DateTime td )
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the cast lines up with the array
            // index with no wrapping.
            return GetDefaultPlan( (int)td.DayOfWeek );
        }
    }
}
