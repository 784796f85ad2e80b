using System;
using System.Windows.Forms;
using LibraryConstants;

namespace FENLALIO
{
	public class CommandCPR : CommandSYLAVIO
	{
		// A received CPR page, its length so far, its expected length and when it came in.
		protected char[] theASCIIBuffer = new char[2000];
		protected int theASCIIBufferIDX;
		protected int CommandLength;
		protected DateTime RecieveTime;

		public CommandCPR(MasterGroup mg) : base(mg)
		{ }
		public CommandCPR(Group gp) : base(gp)
		{ }
		public CommandCPR(Location loc) : base(loc)
		{ }
		public CommandCPR(Group gp, Location loc) : base(gp, loc)
		{ }
		public CommandCPR(int mg, int gp, int loc) : base(mg, gp, loc)
		{ }
		public CommandCPR()
		{ }
		//! I always overide these in child classes are not all of them abstract and truly virtual
		public override int GetCommand(byte[] tc)
		{ return 0; }

		/// <summary>
		/// Keeps the page received so far and the time it came in; the page types decide when it is
		/// complete.
		/// </summary>
		public override int IsValid(char[] tc, int ct)
		{
			theASCIIBufferIDX = Math.Min(ct, theASCIIBuffer.Length);
			Array.Copy(tc, theASCIIBuffer, theASCIIBufferIDX);
			RecieveTime = DateTime.Now;
			return UNDECIDED;
		}

		/// <summary>
		/// A page ends with '#' and the four check characters that GetEnd computes over everything
		/// before them.
		/// </summary>
		public bool PassCRC(char[] tc, int ct)
		{
			if (ct < 5) return false;
			byte[] s = new byte[ct];
			for (int i = 0; i < ct - 4; i++)
				s[i] = (byte)tc[i];
			GetEnd(s, ct - 4);
			for (int i = ct - 4; i < ct; i++)
				if (s[i] != (byte)tc[i]) return false;
			return true;
		}

		public string GetASCIICommand()
		{
			return new string(theASCIIBuffer, 0, theASCIIBufferIDX);
		}

		public virtual void DrawMainTree(TreeView tv, TreeNode tn)
		{ }

		public virtual void HandleLocation(ref Location tl)
		{ }
		//**************************************************************************

		public int GetPrefix(byte[] s, int idx, char cl)
		{
			int st;
			char c = '@';
			st = idx;
			// Master groups 2 to 10 add one character after '@', computed as mg - 2 + 49, so group
			// 2 gives '1' and group 10 gives '9'. Any other group sends '@' alone.
			switch (_mg)
			{
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
					s[idx++] = SYLAVIOConstants.ConvertAscii(c);
					s[idx] = SYLAVIOConstants.ConvertAscii('1');
					s[idx++] = (byte)(_mg - 2 + 49);
					break;
				case 1:
				default:
					s[idx++] = SYLAVIOConstants.ConvertAscii(c);
					break;
			}
			s[idx++] = SYLAVIOConstants.ConvertAscii(cl);
			// Group 12 at location 5 gives 1205, so 6 or 7 characters are written in all.
			s[idx++] = SYLAVIOConstants.ConvertAscii(_gp / 10 + 48);
			s[idx++] = SYLAVIOConstants.ConvertAscii(_gp % 10 + 48);
			s[idx++] = SYLAVIOConstants.ConvertAscii(_loc / 10 + 48);
			s[idx++] = SYLAVIOConstants.ConvertAscii(_loc % 10 + 48);
			return idx - st;
		}

		/// <summary>
		/// The checksum covers s from index 0, so the message must start there. It always appends
		/// four characters.
		/// </summary>
		public int GetEnd(byte[] s, int idx)
		{
			int i, j, k, b, c, n;
			int a = 0xA001;

			n = 0xFFFF;
			for (i = 0; i < idx; i++)
			{
				n = n ^ s[i];
				j = 0;
				//calculate crc.
				do
				{
					n >>= 1;
					if ((((byte)n) & 0x01) == 0x01)
					{
						n = n ^ a;
					}
				} while ((j++) < 7);
			}
			for (i = 0; i < idx; i++)
				n = n + s[i];
			k = n % 0x10;
			n = n / 0x10;
			j = n % 0x10;
			n = n / 0x10;
			b = n % 0x10;
			n = n / 0x10;
			c = n % 0x10;

			// The low 16 bits go out as four nibbles, high first, each as nibble + 48. For
			// example, 0x1A2B sends 49, 58, 50, 59.
			s[idx++] = SYLAVIOConstants.ConvertAscii(c + 48);
			s[idx++] = SYLAVIOConstants.ConvertAscii(b + 48);
			s[idx++] = SYLAVIOConstants.ConvertAscii(j + 48);
			s[idx++] = SYLAVIOConstants.ConvertAscii(k + 48);
			return 4;
		}




		/// <summary>
		/// '5' decodes to 15 before BCD conversion, the two-digit year of 2015.
		/// </summary>
		public byte DecodeSMSYeartoBCD(byte c)
		{	// takes sms year to integer year
			byte bx;
			bx = DecodeSMStoHEX(c);
			bx = (byte)(bx + 10);
			bx = SYLAVIOConstants.HEXtoBCD(bx);
			return (bx);
		}
		/// <summary>
		/// Year 2020 sends 'A', and year 0 sends '*'.
		/// </summary>
		public byte DecodeYeartoSMS(int c)
		{
			if (c == 0) return ((byte)'*');
			c = (c - 2010);
			c = DecodeNumbertoSMS((byte)c);
			if (c == (byte)'*') return (byte)'*';
			return (byte)(c);
		}

		/// <summary>
		/// 'a' to 'w' give hours 0 to 22 with rly 0, and 'A' to 'W' give the same with rly 1. Other
		/// characters leave rly and the incoming hr. 'p' gives 3 with bit 0x80.
		/// </summary>
		public void DecodeSMSHourtoBCD(byte c, ref byte hr, ref byte rly)
		{
			if (c >= 97 && c < 120)
			{
				hr = (byte)(c - 97);
				rly = (byte)0;
			}
			if (c >= 65 && c < 88)
			{
				hr = (byte)(c - 65);
				rly = (byte)1;
			}
			// now convert HEX numbers to BCD,
			if (hr > 12)
			{
				hr = (byte)(hr - 12);
				hr = SYLAVIOConstants.HEXtoBCD(hr);
				hr = (byte)(0x80 | hr);
			}
			else hr = SYLAVIOConstants.HEXtoBCD(hr);
			return;
		}
		public byte DecodeSMStoBCD(byte c)
		{
			c = DecodeSMStoHEX(c);
			c = SYLAVIOConstants.HEXtoBCD(c);
			return c;
		}
		public byte DecodeMonthtoSMS(byte c)
		{	// change real month from 1-to 12/
			// to sms month 1-9="123456789"
			// new months from 10-12= "ABC"
			if (c == 0) return ((byte)'*');
			if (c > 12) return ((byte)'*');
			c = DecodeNumbertoSMS((byte)c);
			return c;
		}

		public byte DecodeSMStoHEX(byte c)
		{	// translates smsString to hex
			if (c >= '0' && c <= '9') return SYLAVIOConstants.ConvertAscii(c - 48);
			// lower case hex so 
			if (c >= 'a' && c <= 'z') return SYLAVIOConstants.ConvertAscii(36 + c - 97);
			// upper case hex  so .
			if (c >= 'A' && c <= 'Z') return SYLAVIOConstants.ConvertAscii(10 + c - 65);
			return (byte)0;
		}
		public byte DecodeNumbertoSMS(int c)
		{	// convert bytes to 
			return DecodeNumbertoSMS((byte)c);
		}
		public byte DecodeNumbertoSMS(byte c)
		{	// convert bytes to string, 
			// numerals from 0-9
			if (c >= 0 && c <= 9) return SYLAVIOConstants.ConvertAscii(c + 48);
			// upper case hex numbers, from 10 - 35
			if (c >= 10 && c <= 35) return SYLAVIOConstants.ConvertAscii(c - 10 + 65);
			// lower case hex numbers, from 36 - 61
			if (c >= 36 && c <= 61) return SYLAVIOConstants.ConvertAscii(c - 36 + 97);
			return (SYLAVIOConstants.ConvertAscii('*'));

		}
	}
}
