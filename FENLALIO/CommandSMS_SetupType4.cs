/*
 * Builds a setup command as code page digits: X, 0, 0, master group, group, location, then 4.
 */
using LibraryConstants;

namespace FENLALIO
{
	// X000G =system setup indicated by gg
	public class CommandSMS_SetupType4 : CommandCP22
	{
		public CommandSMS_SetupType4(Group gp, Location loc) : base(gp, loc)
		{ }
		/// <summary>
		/// Always reports UNDECIDED for any reply.
		/// </summary>
		public override int IsValid(byte[] tc, int len)
		{ return UNDECIDED; }

		public override int GetCommand(byte[] s)
		{
			int idx;
			const int bsize = 160;
			byte[] st = new byte[bsize];

			idx = 0;
			st[idx++] = SYLAVIOConstants.ConvertAscii('X');
			st[idx++] = SYLAVIOConstants.CodePageNumber(0);
			st[idx++] = SYLAVIOConstants.CodePageNumber(0);
			st[idx++] = SYLAVIOConstants.CodePageNumber(_mg);
			// Two decimal digits each, so group 7 gives 0 then 7.
			st[idx++] = SYLAVIOConstants.CodePageNumber((byte)(_gp / 10));
			st[idx++] = SYLAVIOConstants.CodePageNumber((byte)(_gp % 10));
			st[idx++] = SYLAVIOConstants.CodePageNumber((byte)(_loc / 10));
			st[idx++] = SYLAVIOConstants.CodePageNumber((byte)(_loc % 10));
			st[idx++] = SYLAVIOConstants.CodePageNumber(4);
			// BuildCP22_CRC takes the nine body bytes and output buffer s; its result is returned.
			idx = SYLAVIOConstants.BuildCP22_CRC(st, idx, s);

			return idx;

		}

	}

}
