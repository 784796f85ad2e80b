/*
 * Builds an AP22 write frame for a group that also carries the group name and a bitmap of which
 * location numbers exist in that group, then passes the frame through BuildCP22_CRC into the
 * output buffer.
 */
using System.Windows.Forms;
using LibraryConstants;

namespace FENLALIO
{
    public class CommandCP22_Write_WithName : CommandCP22_Write
    {
        public CommandCP22_Write_WithName(Group gp)
            : base(gp)
        {
        }

        public override int GetCommand(byte[] s)
        {
            int i, cs, li;
            byte[] tb = new byte[SYLAVIOConstants.AP22_LENGTH];

			// With no group nothing is written and the length returned is 0.
			if (_group == null)
			{
				return 0;
			}

            i = 0;

            // The name fields start one position before the index GetCommandHelper returns; li
            // receives the position of the two-byte length field.
            i = GetCommandHelper(i, tb, out li) - 1;

            tb[i++] = (byte)theGroup.GroupName.Length;

            for(int x=0; x<theGroup.GroupName.Length; x++)
                tb[i++] = (byte)theGroup.GroupName[x];

            // Count of bitmap bytes that follow.
            tb[i++] = 13;

            byte[] lb = new byte[13];
            for (int x = 0; x < 13; x++)
                lb[x] = 0;

            for (int x = 1; x < 100; x++)
            {
                Location tl = theGroup.FindLocation(x);
                if (tl != null)
                {
                    // Location x sets bit x % 8 of byte x / 8; for example location 10 sets 0x04
                    // in byte 1 and location 99 sets 0x08 in byte 12.
                    switch (x % 8)
                    {
                        case 0:
                            lb[x/8] |= 0x1; 
                            break;
                        case 1:
                            lb[x/8] |= 0x2;
                            break;
                        case 2:
                            lb[x/8] |= 0x4;
                            break;
                        case 3:
                            lb[x/8] |= 0x8;
                            break;
                        case 4:
                            lb[x/8] |= 0x10;
                            break;
                        case 5:
                            lb[x/8] |= 0x20;
                            break;
                        case 6:
                            lb[x/8] |= 0x40;
                            break;
                        case 7:
                            lb[x/8] |= 0x80;
                            break;
                    }
                }
            }

            for (int x = 0; x < 13; x++)
                tb[i++] = lb[x];

            tb[i++] = 0;

            // The length field holds i + 4 split into high and low bytes; for example i = 60 gives
            // 0 and 64.
            tb[li] = SYLAVIOConstants.HEXtoBYTE((i + 4) / 256);
            tb[li + 1] = SYLAVIOConstants.HEXtoBYTE((i + 4) % 256);

            cs = SYLAVIOConstants.BuildCP22_CRC(tb, i, s);

            return cs;
        }
    }
}
