/*
 * Provides static helpers for the byte formats used by this library, plus fixed offsets into two
 * memory layouts. The helpers convert between binary and packed BCD and map hours to 12-hour BCD
 * with a PM flag in the top bit. They also code small numbers as single characters from 0-9, A-Z
 * and a-z, build and check a framed XOR checksum, and filter text to a fixed character set.
 */
using System;

namespace LibraryConstants
{
    public static class SYLAVIOConstants
    {
        public static byte HEXtoBYTE(int val)
        {
            // Keeps the low byte. For a negative input, % gives a negative remainder, e.g. -1 %
            // 256 = -1, which the cast turns into 255.
            val = val % 256;
            return (byte)val;
        }

        /// <summary>
        /// Packs 0 to 99 as two BCD digits, with the tens in the high nibble: 47 gives 0x40 + 7 =
        /// 0x47. From 100 upward the tens digit exceeds 9, e.g. 123 gives 192 + 3 = 0xC3.
        /// </summary>
        public static byte HEXtoBCD(byte val)
        {
            byte tens;
            byte ones;
            ones = (byte)(val % 10);
            tens = (byte)(16 * (val / 10));
            ones = (byte)(ones + tens);
            return (ones);
        }

        /// <summary>
        /// Tests only the low eight bits: both nibbles must be 0 to 9, so 0x59 passes and 0x5A
        /// fails.
        /// </summary>
        public static bool IsBCD(int val)
        {
            int ones = val & 0x0f;
            if (ones > 9) return false;
            int tens = val & 0xf0;
            tens /= 16;
            if (tens > 9) return false;
            return true;
        }

        public static byte HEXtoBCD(int val)
        {
            return HEXtoBCD((byte)val);
        }

        public static int BCDtoHEX(int val)
        {
            int rv;
            // Reverses HEXtoBCD: 0x47 (71) gives 10*4 + 7 = 47. Nibbles above 9 are not rejected,
            // so 0x5A gives 60.
            rv = 10 * (val / 16) + (val % 16);
            return (rv);
        }

        /// <summary>
        /// Letters A to X give hours 0 to 23 with relay 1, and a to x give the same hours with
        /// relay 0. Any other character leaves hour and ry unchanged. The result is always 0.
        /// </summary>
        public static byte DecodeHourRelay(char sig, ref byte hour, ref byte ry)
        {
            if ((sig >= 'A') && (sig <= 'X')) { hour = (byte)(sig - 'A'); ry = 1; }
            if ((sig >= 'a') && (sig <= 'x')) { hour = (byte)(sig - 'a'); ry = 0; }
            return 0;
        }

        public static byte HOURtoBCD(int val)
        {
            int wh = 0;
            bool PM = false;

            // 0 becomes 12 AM, 1 to 11 are kept, 12 becomes 12 PM, and 13 to 23 drop 12 and set
            // PM. A value outside 0 to 23 leaves wh at 0 with no PM flag, giving 0x00; for
            // example, 15 gives 0x03 | 0x80 = 0x83.
            switch (val)
            {
                case 0: wh = 12; PM = false; break;
                case 1: wh = val; PM = false; break;
                case 2: wh = val; PM = false; break;
                case 3: wh = val; PM = false; break;
                case 4: wh = val; PM = false; break;
                case 5: wh = val; PM = false; break;
                case 6: wh = val; PM = false; break;
                case 7: wh = val; PM = false; break;
                case 8: wh = val; PM = false; break;
                case 9: wh = val; PM = false; break;
                case 10: wh = val; PM = false; break;
                case 11: wh = val; PM = false; break;
                case 12: wh = 12; PM = true; break;
                case 13: wh = val - 12; PM = true; break;
                case 14: wh = val - 12; PM = true; break;
                case 15: wh = val - 12; PM = true; break;
                case 16: wh = val - 12; PM = true; break;
                case 17: wh = val - 12; PM = true; break;
                case 18: wh = val - 12; PM = true; break;
                case 19: wh = val - 12; PM = true; break;
                case 20: wh = val - 12; PM = true; break;
                case 21: wh = val - 12; PM = true; break;
                case 22: wh = val - 12; PM = true; break;
                case 23: wh = val - 12; PM = true; break;
            }

            byte nh = HEXtoBCD((byte)wh);
            if (PM)
            {
                nh |= 0x80;
            }
            return nh;
        }

        // from 25 hours input, return hours or -1
        public static int BCDHOURtoHEX(int ph)
        {
            // HOURtoBCD never produces 0 for hours 0 to 23, so 0 here marks an unset hour.
            if (ph == 0) return -1;

            int rv;
            int pm;
            if ((ph & 0x80) > 0) pm = 1; else pm = 0;

            rv = BCDtoHEX(ph & 0x7f);
            // Wraps 12 to 0 before adding the PM offset, which inverts HOURtoBCD: 0x12 gives 0,
            // 0x92 gives 0 + 12 = 12, and 0x83 gives 15.
            rv %= 12;
            rv += (12 * pm);
            return rv;
        }

        /// <summary>
        /// A lowercase letter gives its alphabet index, so 'c' gives 2. An uppercase letter gives
        /// the same index with bit 7 set, so 'C' gives 0x82. Any other byte gives 0, the same as
        /// 'a'.
        /// </summary>
        public static byte GetCPRHour(byte a)
        {

            byte tens;

            tens = 0;

            if (a >= ConvertAscii('a') && a <= ConvertAscii('z'))
            {
                tens = ConvertAscii((byte)(a - 'a'));
            }
            if (a >= ConvertAscii('A') && a <= ConvertAscii('Z'))
            {
                tens = ConvertAscii((byte)(a - 'A'));
                tens = ConvertAscii((byte)(tens | 0x80));
            }
            return tens;
        }


        public static int AP22_VALIDCLOCK = 967;
        public static int AP22_LENGTH = 968;

        public static int AP22_DAYPLANMAX = 10;
        public static int AP22_ANNUALPLANMAX = 36;
        public static int AP22_STEPMAX = 16;
        public static int AP22_DAYPLANSTART = 9;
        public static int AP22_STEPLEN = 4;
        public static int AP22_DAYPLANLEN = (AP22_STEPMAX * AP22_STEPLEN);
        /// <summary>
        /// Each day plan is 16 steps of 4 bytes, or 64 bytes. Ten plans starting at offset 9 end at
        /// 9 + 640 = 649, the offset where AP22_ANNUALSTART begins.
        /// </summary>
        public static int AP22_DAYPLANEND = (AP22_DAYPLANSTART + (AP22_DAYPLANLEN * AP22_DAYPLANMAX));

        public static int AP22_MGPOS = 4;
        public static int AP22_GPPOS = 5;
        public static int AP22_LOCPOS = 6;

        public static int AP22_DOWNTIMESTART = 12;
        /// <summary>
        /// The down-time fields sit 4 bytes apart, starting at 12: YEAR is at 12, MONTH at 16, and
        /// so on up to VERL at 48.
        /// </summary>
        public static int AP22_DOWNTIMEYEAR = AP22_DOWNTIMESTART;
        public static int AP22_DOWNTIMEMONTH = AP22_DOWNTIMEYEAR + 4;
        public static int AP22_DOWNTIMEDAY = AP22_DOWNTIMEMONTH + 4;
        public static int AP22_DOWNTIMEHOUR = AP22_DOWNTIMEDAY + 4;
        public static int AP22_DOWNTIMEMINUTE = AP22_DOWNTIMEHOUR + 4;
        public static int AP22_DOWNTIMESECOND = AP22_DOWNTIMEMINUTE + 4;
        public static int AP22_DOWNTIMECODE = AP22_DOWNTIMESECOND + 4;
        public static int AP22_DOWNTIMEVERH = AP22_DOWNTIMECODE + 4;
        public static int AP22_DOWNTIMEVERM = AP22_DOWNTIMEVERH + 4;
        public static int AP22_DOWNTIMEVERL = AP22_DOWNTIMEVERM + 4;

        public static int NUMDAYS = 446;

        public static int AP22_ANNUALSTART = 649;
        public static int AP22_ANNUALLEN = 8;
        /// <summary>
        /// 36 annual entries of 8 bytes, starting at 649, end at 649 + 288 = 937, just before the
        /// daylight-saving fields at 938.
        /// </summary>
        public static int AP22_ANNUALLAST = ((AP22_ANNUALLEN * AP22_ANNUALPLANMAX) + AP22_ANNUALSTART);

        public static int AP22_DSTSTARTMONTH = 938;
        public static int AP22_DSTSTARTSUNDAY = 939;
        public static int AP22_DSTENDMONTH = 940;
        public static int AP22_DSTENDSUNDAY = 941;

        public static int AP22_SUNDAYPLAN = 947;
        public static int AP22_MONDAYPLAN = 948;
        public static int AP22_TUESDAYPLAN = 949;
        public static int AP22_WEDNESDAYPLAN = 950;
        public static int AP22_THURSDAYPLAN = 951;
        public static int AP22_FRIDAYPLAN = 952;
        public static int AP22_SATURDAYPLAN = 953;

        public static int AP22_RELAYBYTE = 955;
        public static int AP22_TIMESECONDS = 956;
        public static int AP22_TIMEMINUTES = 957;
        public static int AP22_TIMEHOURS = 958;
        public static int AP22_TIMEDOW = 959;
        public static int AP22_TIMEDAY = 960;
        public static int AP22_TIMEMONTH = 961;
        public static int AP22_TIMEYEAR = 962;





        // CPR version 2.2 addresses...
        public static int CPR_55 = 3;
        public static int CPR_AA = 4;
        public static int CPR_DOW = 5;
        public static int CPR_HOUR = 6;
        public static int CPR_MINUTE = 7;
        public static int CPR_STATUSBYTE = 9;
        public static int CPR_DEFAULTSTART = 10;
        /// <summary>
        /// The default, alternate and override areas follow one another at 10, 265 and 520, and
        /// CPR_MAX is 776.
        /// </summary>
        public static int CPR_ALTERNATESTART = (CPR_DEFAULTSTART + 255);
        public static int CPR_OVERRIDESTART = (CPR_ALTERNATESTART + 255);
        public static int CPR_MAX = (CPR_OVERRIDESTART + 256);


        /// <summary>
        /// The year is the page-number value plus 10, so '5' gives 15 and 'A' gives 20; '*' gives
        /// 0.
        /// </summary>
        public static int DecodeYear(char c)
        {
            if (c == '*') return 0;
            int rv = DecodePageNumber(c);
            rv += 10;

            return rv;
        }

        public static int DecodeMonth(char c)
        {
            if (c == '*') return 0;
            int rv = DecodePageNumber(c);
            if (rv < 13)
                return rv;
            return 0;

        }
        /// <summary>
        /// Maps '0'-'9' to 0-9, 'A'-'Z' to 10-35 and 'a'-'z' to 36-61, returned as a char holding
        /// that number. Any other character returns the character '0', whose value is 48, not 0.
        /// </summary>
        public static char DecodePageNumber(char c)
        {
            if (c >= '0' && c <= '9')
                return (char)(c - '0');

            if (c >= 'A' && c <= 'Z')
                return (char)(10 + (c - 'A'));

            if (c >= 'a' && c <= 'z')
                return (char)(36 + (c - 'a'));

            return '0';
        }

        /// <summary>
        /// Works over the whole alphabet, unlike DecodeHourRelay, so 'Y' gives 24. Any other
        /// character returns 0 and leaves rly unchanged.
        /// </summary>
        public static int DecodeHour(char c, ref int rly)
        {
            if (c >= 'A' && c <= 'Z')
            {
                rly = 1;
                return c - 'A';
            }

            if (c >= 'a' && c <= 'z')
            {
                rly = 0;
                return c - 'a';
            }
            return 0;
        }

        public static byte CodePageNumber(int a) { return CodePageNumber((byte)a); }
        /// <summary>
        /// Inverts DecodePageNumber; 62 and above give 0. The int overload keeps only the low byte,
        /// so 300 is coded as 44, which is 'i'.
        /// </summary>
        public static byte CodePageNumber(byte a)
        {
            byte rv = 0;
            if (a >= 0 && a <= 9) rv = ConvertAscii(a + '0');
            if (a >= 10 && a <= 35) rv = ConvertAscii(a + 'A' - 10);
            if (a >= 36 && a <= 61) rv = ConvertAscii(a + 'a' - 36);
            return rv;
        }

        public static byte GetCPRMinute(byte a)
        {
            byte tens;

            tens = 0;

            if (a >= ConvertAscii('0') && a <= ConvertAscii('9'))
            {
                tens = ConvertAscii((byte)(a - '0'));
            }

            if (a >= ConvertAscii('A') && a <= ConvertAscii('Z'))
            {
                tens = ConvertAscii((byte)(a - 'A' + 10));

            }

            if (a >= ConvertAscii('a') && a <= ConvertAscii('z'))
            {
                tens = ConvertAscii((byte)(a - 'a' + 36));
            }

            return tens;
        }

        public static char CodeHex(char c)
        {
            char x = '0';
            if (c >= 0 && c < 10)
            {
                x = (char)('0' + c);
            }
            if (c >= 10 && c < 16)
            {
                x = (char)('A' + c - 10);
            }
            return x;
        }

        public static byte ConvertAscii(char c)
        {
            return ((byte)c);
        }
        public static byte ConvertAscii(int c)
        {
            return ((byte)c);
        }

        /// <summary>
        /// Expects the frame '$', payload, '*', then two hex digits, with idx at '$' and len the
        /// end position in pIn, so '*' must sit at len - 3. The XOR of the payload must match the
        /// two uppercase digits; a zero byte in a digit slot is also accepted.
        /// </summary>
        public static bool CheckCP22_CRC(byte[] pIn, int idx, int len)
        {
            // $XOR*YY

            idx++;
            int i;
            byte ln = pIn[idx++];

            for (i = idx; i < (len - 3); i++)
            {
                ln = (byte)(ln ^ pIn[i]);
            }

            byte tens = (byte)(ln / 16);
            byte ones = (byte)(ln % 16);
            if (tens > 9) { tens = (byte)(('A') + tens - 10); }
            else { tens += (byte)'0'; }
            if (ones > 9) { ones = (byte)(('A') + ones - 10); }
            else { ones += (byte)'0'; }

            if (pIn[i++] != '*') return false;
            if (pIn[i] != tens && pIn[i] != 0) return false;
            if (pIn[i + 1] != ones && pIn[i + 1] != 0) return false;
            return true;
        }

        /// <summary>
        /// Writes '$', the len payload bytes, '*' and the XOR as two hex digits, and returns len +
        /// 4, which is the size pOut must have. For example, "AB" (0x41 ^ 0x42 = 0x03) gives
        /// "$AB*03", which CheckCP22_CRC accepts with idx 0 and len 6.
        /// </summary>
        public static int BuildCP22_CRC(byte[] pIn, int len, byte[] pOut)
        {
            int idx = 0;
            int i;
            byte ln;
            byte tens, ones;

            ln = pIn[0];

            pOut[idx++] = (byte)'$';
            pOut[idx++] = ln;
            for (i = 1; i < len; i++)
            {
                ln = (byte)(ln ^ pIn[i]);
                pOut[idx++] = pIn[i];
            }

            pOut[idx++] = (byte)'*';

            tens = (byte)(ln / 16);
            ones = (byte)(ln % 16);
            if (tens > 9) { tens = (byte)(('A') + tens - 10); }
            else { tens += (byte)'0'; }
            if (ones > 9) { ones = (byte)(('A') + ones - 10); }
            else { ones += (byte)'0'; }

            pOut[idx++] = tens;
            pOut[idx++] = ones;

            return (idx);
        }




        /// <summary>
        /// Char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII ones. Among
        /// punctuation, ',', '/', quotes and '[' are rejected.
        /// </summary>
        public static bool scrubCharOK(char c)
        {
            if (Char.IsLetterOrDigit(c)) return true;	// abc or 123
            if (c >= ' ' && c <= '!') return true;		// sp, !
            if (c >= '(' && c <= '+') return true;		// (, ), *, +
            if (c >= '-' && c <= '.') return true;		// dash, dot
            if (c >= ':' && c <= '@') return true;		// colon, ;, <, =, >, ?, @
            if (c == ']') return true;
            if (c == '\b') return true;
            return false;
        }

        /// <summary>
        /// Drops every character that scrubCharOK rejects and keeps the rest in order, so "a,b/c"
        /// becomes "abc". A null input throws.
        /// </summary>
        public static string scrubName(string inp)
        {
            string rv = "";
            foreach (char c in inp)
            {
                if (scrubCharOK(c)) rv += c;
            }
            return rv;
        }


    }

}
