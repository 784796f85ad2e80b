/*
 * Turns SMS reply strings into updates on a location's read clock, using a character-by-character
 * state machine. AddString resets the parser and then feeds each character to AddCharacter, which
 * stores it in RxBuffer and moves RxState along. Header states check for '$' and 'X', skip two
 * characters, and then take a one-digit master group, a two-digit group, a two-digit location and
 * a type digit from 1 to 4. Types 1, 2 and 4 finish at a fixed length, and type 3 finishes two
 * characters after its first '*'. Each finished message goes through CheckSMSCRC, the location is
 * looked up in the FileData, and the parser is reset whether or not decoding happened.
 */
using System;
using LibraryConstants;

namespace FENLALIO
{
    public class ParserSMS
    {
        /// <summary>
        /// Used only through FindLocation to pick the location that each decoded message updates.
        /// </summary>
        private FileData theData;

        /// <summary>
        /// Holds one message at a time, 200 characters at most. A message that reaches this size is
        /// dropped and collection starts again at index 0.
        /// </summary>
        private char[] RxBuffer;
        /// <summary>
        /// 0 waits for '$', 10 to 18 walk the header, and 100, 200, 300 to 302 and 400 collect the
        /// bodies of types 1, 2, 3 and 4.
        /// </summary>
        private int RxState;
        /// <summary>
        /// Counts the characters stored so far and is also the next write index, so RxBuffer[RxIn -
        /// 1] is the latest character.
        /// </summary>
        private int RxIn;
        /// <summary>
        /// Set by header states 13 to 17. The decoders read the same digits again from the buffer
        /// through DecodePageNumber.
        /// </summary>
        private int mg;
        private int gp;
        private int loc;

        /// <summary>
        /// The ref parameter only passes the reference in; the parser keeps the same FileData
        /// object the caller holds.
        /// </summary>
        public ParserSMS(ref FileData td)
        {
            theData = td;
            RxBuffer = new char[200];
        }

        /// <summary>
        /// Because the parser is reset first, a partial message left over from an earlier call is
        /// discarded. The return value is always 0.
        /// </summary>
        public int AddString(string command)
        {
            this.ResetParser();

            foreach (char c in command)
                this.AddCharacter(c);

            return 0;
        }

        /// <summary>
        /// Setting RxIn to 0 means the next character overwrites the buffer from the start; the old
        /// contents are not cleared.
        /// </summary>
        private void ResetParser()
        {
            this.RxState = 0;
            this.RxIn = 0;
        }

        /// <summary>
        /// len is the number of stored characters. The message must start with '$' and have '*'
        /// three places from the end, followed by two checksum characters.
        /// </summary>
        private bool CheckSMSCRC(int len)
        {
            int i;
            char crc, c;

            // check header
            if (this.RxBuffer[0] != '$')
                return (false);

            // check mini-header
            if (this.RxBuffer[len - 3] != '*')
                return (false);

            // A checksum of "00" is accepted without calculating anything.
            if ((this.RxBuffer[len - 2] == '0') && (this.RxBuffer[len - 1] == '0'))
                return (true);

            // check CRC
            crc = this.RxBuffer[1];
            // XORs every character from index 1 up to the one before '*'. For "$X1*hh", 'X' ^ '1'
            // = 0x58 ^ 0x31 = 0x69.
            for (i = 2; i < (len - 3); i++)
                crc ^= this.RxBuffer[i];

            // The high nibble (6 in the example) goes through CodeHex and must match the first
            // checksum character.
            c = (char)(crc >> 4);
            c = (char)SYLAVIOConstants.CodeHex(c);
            if (this.RxBuffer[len - 2] != c)
                return (false);

            // crc % 16 keeps the low nibble (9 in the example), which must match the last
            // character.
            c = (char)(crc % 16);
            c = (char)SYLAVIOConstants.CodeHex(c);
            if (this.RxBuffer[len - 1] != c)
                return (false);

            return (true);
        }

        /// <summary>
        /// The locals are shared by every case. Only one case runs per character, and decoding
        /// happens once a message is complete.
        /// </summary>
        private void AddCharacter(char c)
        {
            int i,
                pg1,
                pg2,
                pg3;
            Location theLocation;
            int n;
            AnnualPlanCPX aPlanCPX;
            DefaultPlan dPlan;
            DateTime useDate;
            int year,
                mo,
                day,
                hr,
                min;
            int dayNumber,
                stepCount;

            // Add a character to the string.
            // Start in State 0
            // A message that does not fit in the buffer is dropped.
            if (this.RxIn >= this.RxBuffer.Length)
                this.ResetParser();
            // Storing before the switch means RxIn includes the '$' and header. After an overflow
            // reset, this character lands at index 0 and is kept only if it is '$'.
            this.RxBuffer[this.RxIn++] = c;

            switch (this.RxState)
            {
                // Any character other than '$' resets at once, so noise before a message is
                // skipped one character at a time.
                case 0:
                    {
                        switch (c)
                        {
                            case '$':
                                {
                                    //-- Are we waiting for a $? Yes
                                    this.RxState = 10;
                                    break;
                                }

                            default:
                                {
                                    //-- Are we waiting for a $? No
                                    this.ResetParser();
                                    break;
                                }
                        }
                        break;
                    }

                // The second character must be 'X'. Otherwise the '$' is discarded as well.
                case 10:
                    {
                        switch (c)
                        {
                            case 'X':
                                {
                                    //-- Are we waiting for an X? Yes, Got an X
                                    this.RxState = 11;
                                    break;
                                }

                            default:
                                {
                                    //-- Are we waiting for an X? Yes, Got something else
                                    this.ResetParser();
                                    break;
                                }
                        }
                        break;
                    }

                // States 11 and 12 accept any character, so the third and fourth characters are
                // not checked.
                case 11:
                    {
                        this.RxState += 1;
                        break;
                    }

                case 12:
                    {
                        this.RxState += 1;
                        break;
                    }

                // A single decimal digit. c - 0x30 turns '7' into 7.
                case 13:
                    {
                        if ((c >= '0') && (c <= '9'))
                        {
                            this.mg = c - 0x30;
                            this.RxState += 1;
                        }
                        else
                            this.ResetParser();
                        break;
                    }

                // The group is two digits, tens first. "07" gives 0 * 10 + 7 = 7.
                case 14:
                    {
                        if ((c >= '0') && (c <= '9'))
                        {
                            this.gp = 10 * (c - 0x30);
                            this.RxState += 1;
                        }
                        else
                            this.ResetParser();
                        break;
                    }

                case 15:
                    {
                        if ((c >= '0') && (c <= '9'))
                        {
                            this.gp += c - 0x30;
                            this.RxState = 16;
                        }
                        else
                            this.ResetParser();
                        break;
                    }

                // The location is read the same way, so "12" gives 10 + 2 = 12.
                case 16:
                    {
                        if ((c >= '0') && (c <= '9'))
                        {
                            this.loc = 10 * (c - 0x30);
                            this.RxState += 1;
                        }
                        else
                            this.ResetParser();
                        break;
                    }

                case 17:
                    {
                        if ((c >= '0') && (c <= '9'))
                        {
                            this.loc += c - 0x30;
                            this.RxState = 18;
                        }
                        else
                            this.ResetParser();
                        break;
                    }

                // The tenth character, at index 9, picks the body state. Any other character drops
                // the message.
                case 18:
                    {
                        switch (c)
                        {
                            case '1':
                                {
                                    this.RxState = 100;
                                    break;
                                }

                            case '2':
                                {
                                    this.RxState = 200;
                                    break;
                                }

                            case '3':
                                {
                                    this.RxState = 300;
                                    break;
                                }

                            case '4':
                                {
                                    this.RxState = 400;
                                    break;
                                }

                            default:
                                {
                                    this.ResetParser();
                                    break;
                                }
                        }
                        break;
                    }

                // Characters are collected until RxIn reaches 154. That is 10 header characters
                // and a 141-character body, with '*' at 151 and the checksum at 152 and 153.
                case 100:
                    {
                        //-- accum the message
                        if (this.RxIn == 154)
                        {
                            //-- If the message is full
                            //-- Check CRC
                            if (this.CheckSMSCRC(this.RxIn))
                            {
                                //-- Decode data
                                i = 4;
                                //-- Master Group
                                pg1 = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Group Number
                                pg2 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                // The group and location are read back from offsets 5 to 8 as tens
                                // and units, so the lookup does not depend on the digit checks in
                                // states 14 to 17.
                                pg2 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Location Number
                                pg3 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                pg3 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Now look up the location
                                theLocation = this.theData.FindLocation(pg1, pg2, pg3);
                                // If no location matches, the message is dropped and the parser is
                                // still reset below.
                                if (theLocation != null)
                                {
                                    //-- Read 18 Annual Plans
                                    for (n = 0; n < 18; n++)
                                    {
                                        //-- Decode next
                                        aPlanCPX = new AnnualPlanCPX(this.RxBuffer, (10 + (n * 7)));
                                        //-- If is valid
                                        if (aPlanCPX.IsValid())
                                            theLocation.GetReadClock().AddAnnualPlan(aPlanCPX);
                                    }
                                    //-- Read 1 Default Plan
                                    dPlan = new DefaultPlan(this.RxBuffer, 136);
                                    // The default plan follows the 18 seven-character annual-plan
                                    // slots, which start at offset 10 and end at 135, so it is
                                    // read from offset 136.
                                    theLocation.GetReadClock().AddDefaultPlan(dPlan);
                                    //-- decode date
                                    i = 143;
                                    // The year field holds an offset from 2000. The six clock
                                    // fields are at offsets 143 to 148, and n is reused for the
                                    // seconds.
                                    year = 2000 + SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    mo = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    day = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    hr = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    min = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    n = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    // Impossible values such as month 13 or day 0 make the
                                    // DateTime constructor throw. The catch then stores
                                    // DateTime.MinValue, and the read time is still set.
                                    try
                                    {
                                        useDate = new DateTime(year, mo, day, hr, min, n);
                                    }
                                    catch (Exception)
                                    {
                                        useDate = new DateTime();
                                    }
                                    theLocation.GetReadClock().ClockTime = useDate;
                                    // Called after ClockTime is stored, for every message that
                                    // passes the checksum, even one whose clock could not be
                                    // parsed.
                                    theLocation.GetReadClock().SetReadTime();
                                    //-- Decode Relay Status
                                    i++;
                                    // The i++ before this skips offset 149, so the relay flag is
                                    // read at offset 150. Only '1' counts as on.
                                    if (this.RxBuffer[i++] == '1')
                                        theLocation.GetReadClock().RelayStatus = true;
                                    else
                                        theLocation.GetReadClock().RelayStatus = false;
                                }
                            }
                            // The reset happens at the full length whether the checksum passed or
                            // not, so a bad type 1 message never stays in the buffer.
                            this.ResetParser();
                            break;
                        }
                        break;
                    }

                // A type 2 message is 143 characters: the same header and annual-plan slots, the
                // daylight-saving data from offset 136 to the '*' at 140, and then two checksum
                // characters.
                case 200:
                    {
                        //-- Read SMS DST
                        //-- accum the message
                        if (this.RxIn == 143)
                        {
                            //-- If the message is full
                            //-- Check CRC
                            if (this.CheckSMSCRC(this.RxIn))
                            {
                                //-- Decode data
                                i = 4;
                                //-- Master Group
                                pg1 = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Group Number
                                pg2 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                pg2 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Location Number
                                pg3 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                pg3 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Now look up the location
                                theLocation = this.theData.FindLocation(pg1, pg2, pg3);
                                if (theLocation != null)
                                {
                                    //-- Read 18 Annual Plans
                                    for (n = 0; n < 18; n++)
                                    {
                                        //-- Decode next
                                        aPlanCPX = new AnnualPlanCPX(this.RxBuffer, (10 + (n * 7)));
                                        //-- If is valid
                                        if (aPlanCPX.IsValid())
                                            theLocation.GetReadClock().AddAnnualPlan(aPlanCPX);
                                    }
                                    // SetDST takes the raw buffer and the start offset, and reads
                                    // the field itself.
                                    theLocation.GetReadClock().SetDST(this.RxBuffer, 136);
                                }
                            }
                            // The reset follows the same rule as type 1: it happens whether or not
                            // decoding took place.
                            this.ResetParser();
                            break;
                        }
                        break;
                    }

                // A type 3 body has no fixed length, so characters are collected until the first
                // '*'. The only limit is the 200-character overflow reset.
                case 300:
                    {
                        switch (c)
                        {
                            case '*':
                                {
                                    //  Data *a b c d e x n d d d d d A
                                    //-- Daily Plans Specifiers
                                    this.RxState = 301;
                                    break;
                                }

                            default:
                                {
                                    //-- accum the message
                                    break;
                                }
                        }
                        break;
                    }

                // This state receives the first checksum character.
                case 301:
                    {
                        //-- Day Plan Steps
                        this.RxState = 302;
                        break;
                    }

                // This state receives the second checksum character, so RxIn - 3 is the index of
                // the '*' and CheckSMSCRC can use RxIn directly.
                case 302:
                    {
                        //-- Data *a b c d e x n d d d d d A
                        if (this.CheckSMSCRC(this.RxIn))
                        {
                            //-- Decode data
                            i = 4;
                            //-- Master Group
                            pg1 = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                            //-- Group Number
                            pg2 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                            pg2 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                            //-- Location Number
                            pg3 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                            pg3 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                            //-- Now look up the location
                            theLocation = this.theData.FindLocation(pg1, pg2, pg3);
                            if (theLocation != null)
                            {
                                //-- Read Day Plans
                                i = 10; // skip the header
                                // The data ends at the '*' three characters before the CRC, so
                                // step counts that do not match the data stop there.
                                while ((this.RxBuffer[i] != '*') && (i < this.RxIn - 4))
                                {
                                    //-- Decode next
                                    dayNumber = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    // The step count comes from the message, and the step loop
                                    // below stops at RxIn - 4 if the count runs past the data.
                                    stepCount = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                    // The stored day plan is deleted first, so it is replaced by
                                    // the received one. An entry with zero steps just deletes it.
                                    theLocation.GetReadClock().DeleteDayPlan(dayNumber);
                                    // If there are steps, then we'll create a day plan.
                                    if (stepCount > 0)
                                    {
                                        // The plan takes the master group and group, not the
                                        // location number.
                                        DayPlan dp = new DayPlan(pg1, pg2, dayNumber);
                                        // i < RxIn - 4 keeps both characters of a step before the
                                        // '*'. For RxIn = 20, the '*' is at 17 and the last step
                                        // may start at 15.
                                        for (int o = 0; (o < stepCount) && (i < this.RxIn - 4); o++)
                                        {
                                            byte hours = 0,
                                                minutes = 0,
                                                relays = 0;
                                            // One character packs both the hour and the relay
                                            // bits, and DecodeHourRelay separates them.
                                            SYLAVIOConstants.DecodeHourRelay(this.RxBuffer[i++], ref hours, ref relays);
                                            minutes = (byte)SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                            // The time is stored in minutes from midnight, so hour
                                            // 6 and minute 30 give 390.
                                            dp.AddStep(new Step(pg1, pg2, dayNumber, (hours * 60) + minutes, relays));
                                        }
                                        theLocation.GetReadClock().AddDayPlan(dp);
                                    }
                                }
                            }
                        }
                        // Type 3 always resets here, after the second checksum character, whatever
                        // the checksum result.
                        this.ResetParser();
                        break;
                    }

                // A type 4 message is 63 characters long, and the '*' sits at 60. Until then the
                // characters are just collected.
                case 400:
                    {
                        if (this.RxIn == 63)
                        {
                            if (this.CheckSMSCRC(this.RxIn))
                            {
                                i = 4;
                                //-- Master Group
                                pg1 = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Group Number
                                pg2 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                pg2 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Location Number
                                pg3 = 10 * SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                pg3 += SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                //-- Now look up the location
                                theLocation = this.theData.FindLocation(pg1, pg2, pg3);
                                //-- decode date
                                i = 10;
                                // The clock fields start right after the header at offset 10, and
                                // the date is decoded before the location is checked for null.
                                year = 2000 + SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                mo = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                day = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                hr = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                min = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                n = SYLAVIOConstants.DecodePageNumber(this.RxBuffer[i++]);
                                try
                                {
                                    useDate = new DateTime(year, mo, day, hr, min, n);
                                }
                                catch (Exception)
                                {
                                    useDate = new DateTime();
                                }
                                // A message for an unknown location still passes through the date
                                // decoding, but nothing is stored for it.
                                if (theLocation != null)
                                {
                                    theLocation.GetReadClock().ClockTime = useDate;
                                    theLocation.GetReadClock().SetReadTime();
                                    // The relay flag sits at offset 17, one place after the
                                    // seconds at 15, so offset 16 is not read.
                                    if (this.RxBuffer[17] == '1')
                                        theLocation.GetReadClock().RelayStatus = true;
                                    else
                                        theLocation.GetReadClock().RelayStatus = false;
                                }
                                // decode the DB.  DB - 113
                                double db = 0;
                                if (theLocation != null)
                                {
                                    // The signal level is two plain ASCII digits at offsets 20 and
                                    // 21, not page-coded characters. If either is not a digit,
                                    // dbCell is set to 0.
                                    if ((RxBuffer[20] >= '0') && (RxBuffer[20] <= '9'))
                                        if ((RxBuffer[21] >= '0') && (RxBuffer[21] <= '9'))
                                        {
                                            db = 10 * (RxBuffer[20] - '0');
                                            db += (RxBuffer[21] - '0');
                                            // Each step of the two-digit value is worth 2 dB,
                                            // offset by -113, so "25" gives 2 * 25 - 113 = -63.
                                            theLocation.dbCell = (2 * db) - 113;
                                        }
                                        else
                                            theLocation.dbCell = 0;
                                    else
                                        theLocation.dbCell = 0;
                                }
                            }
                            // Reset at the full length, whatever the checksum result, just like
                            // types 1 and 2.
                            this.ResetParser();
                        }
                        break;
                    }
            }
        }
    }
}
