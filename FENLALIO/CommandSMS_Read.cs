/*
 * Builds a read request: the 'Z' prefix for this group and location, then g00# and four check
 * characters.
 */
using LibraryConstants;

namespace FENLALIO
{
	// X000G =system setup indicated by gg
	public class CommandSMS_Read : CommandCPR
	{
		public CommandSMS_Read(Group gp, Location loc) : base(gp, loc)
		{ }
		public override int GetCommand(byte[] s)
		{
			int idx = 0;

			idx += GetPrefix(s, idx, 'Z');
			s[idx++] = SYLAVIOConstants.ConvertAscii('g');
			s[idx++] = SYLAVIOConstants.ConvertAscii('0');
			s[idx++] = SYLAVIOConstants.ConvertAscii('0');
			s[idx++] = SYLAVIOConstants.ConvertAscii('#');

			// GetEnd covers every byte written before it.
			idx += GetEnd(s, idx);
			return idx;

		}

	}

}
