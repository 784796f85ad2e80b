/*
 * Decodes radio replies one character at a time and stores what they carry in the read clock of
 * one Location. AddString clears the parser and feeds each character to AddCharacter. AddCharacter
 * is a state machine: it checks the "$X" start, skips two page characters, and reads the master
 * group, group and location digits. It then branches on a type digit. Types 1, 2 and 4 are fixed
 * length, while type 3 runs up to a '*' plus two checksum characters. Each finished message must
 * pass CheckSMSCRC before anything is written, and the parser resets afterwards. RxBuffer, RxIn
 * and RxState carry the partial message between characters.
 */
using System;
using LibraryConstants;

namespace FENLALIO
{
    /// <summary>
    /// Parses received SMS messages.  Used when an external system utilizes the SMS capabilities of the Radio Network
    /// Contains response to Request Time Command to set internal clock
    /// </summary>
    public class ParserSMS2
    {
        /// <summary>
        /// Target of every decoded result; each message type writes through its GetReadClock().
        /// </summary>
        Location theLocation;
        /// <summary>
        /// Holds the message being collected, starting with '$' at index 0. With 200 slots, a
        /// message longer than that restarts collection from scratch.
        /// </summary>
        char[] RxBuffer;
        /// <summary>
        /// Current state of AddCharacter. 0 waits for '$', 10 through 18 walk the header, and 100,
        /// 200, 300 to 302, and 400 collect the bodies of message types 1, 2, 3 and 4.
        /// </summary>
        int RxState;
        /// <summary>
        /// Next write index into RxBuffer, which is also the count of characters stored so far. It
        /// is checked against each fixed message length.
        /// </summary>
        int RxIn;
        /// <summary>
        /// mg, gp and loc are built from the ASCII digits seen in states 13 to 17. The message
        /// handlers decode their own copies from the buffer instead.
        /// </summary>
        int mg;
        int gp;
        int loc;

        /// <summary>
        /// ParserSMS Constructor
        /// </summary>
        /// <param name="tl">Pointer to the Location on which to work</param>
        public ParserSMS2(ref Location tl)
        {
            // The ref parameter is only read here; the parser keeps this reference for all later
            // messages.
            theLocation = tl;
            RxBuffer = new char[200];
        }

        /// <summary>
        /// Calls add character of each character as parser sees them
        /// </summary>
        /// <param name="command">The group command being processed</param>
        /// <returns>Always returns 0</returns>
        public int AddString(string command)
        {
            // Each call starts from an empty buffer, so a message must arrive whole in one string.
            // Nothing from a previous call carries over.
            ResetParser();
            if (command == null)
                return 0;

            // Several complete messages in one string are each handled, because every handler
            // resets the parser when it finishes.
            foreach (char c in command)
                AddCharacter(c);
            return 0;
        }

        /// <summary>
        /// Resets the parser to initial conditions
        /// </summary>
        void ResetParser()
        {
            // Only the state and the write index are cleared. Old buffer contents stay in place
            // and are simply overwritten.
            RxState = 0;
            RxIn = 0;
        }

        /// <summary>
        /// Does the checksum calculcation to validate the received group 1 command
        /// </summary>
        /// <param name="len">The length of the command to verify</param>
        /// <returns>true if CRC valid, false if not</returns>
        bool CheckSMSCRC(int len)
        {
            // The whole frame must start with '$' and have '*' exactly three characters from the
            // end, leaving two checksum characters.
            if (RxBuffer[0] != '$')
                return false;
            if (RxBuffer[len - 3] != '*')
                return false;
            // Two '0' checksum characters make the frame pass without computing anything.
            if ((RxBuffer[len - 2] == '0') && (RxBuffer[len - 1] == '0'))
                return true;

            int i;
            // The checksum is an XOR of every character after '$' up to, but not including, the
            // '*'.
            char crc = RxBuffer[1];

            for (i = 2; i < (len - 3); i++)
                crc = (char)(crc ^ RxBuffer[i]);

            // The high and low nibbles are compared in order against the two trailing characters,
            // after CodeHex converts each one. For example, an XOR of 0x5A compares CodeHex(5)
            // with RxBuffer[len-2] and CodeHex(10) with RxBuffer[len-1].
            char c = (char)(crc >> 4);
            c = SYLAVIOConstants.CodeHex(c);
            if (RxBuffer[len - 2] != c)
                return false;
            c = (char)(crc % 16);
            c = SYLAVIOConstants.CodeHex(c);
            if (RxBuffer[len - 1] != c)
                return false;
            return true;
        }

        /// <summary>
        /// State machine for received radio commands
        /// 4 commands supported:  Setup Types 1, 2 and 3 and the Real Time Clock response
        /// </summary>
        /// <param name="c">The character just received</param>
        void AddCharacter(char c)
        {
            // When the buffer is full, the parser resets before storing. The incoming character
            // then lands at index 0 and must be a '$' to start a new message.
            if (RxIn >= RxBuffer.Length)
                ResetParser();
            // Each character is stored before the state is examined, so RxIn already counts it.
            // The fixed-length tests below therefore fire on the last character of a message.
            RxBuffer[RxIn++] = c;
            switch (RxState)
            {
                case 0:
                // Any unknown state is treated like the idle state. In this state, a character
                // other than '$' is dropped by the reset.
                default:
                    if (c == '$')
                    {							// Waiting for '$'
                        RxState = 10;
                    }
                    else
                    {
                        ResetParser();
                    }
                    break;
                case 10:
                    if (c == 'X')
                    {							// Waiting for initial 'X'
                        RxState = 11;
                    }
                    else
                    {
                        ResetParser();
                    }
                    break;
                // States 11 and 12 take the two characters at indexes 2 and 3 without checking
                // them.
                case 11:
                    // Pages assignments not relevant
                    RxState++;
                    break;
                case 12:
                    // Pages assignments not relevant
                    RxState++;
                    break;
                // States 13 to 17 need ASCII digits. Any other character abandons the message, and
                // that character is not rechecked as a possible '$'.
                case 13:						// Waiting for first digit of master group number
                    if (c >= '0' && c <= '9')
                    {
                        mg = c - '0';
                        RxState++;
                    }
                    else
                    {
                        ResetParser();
                    }
                    break;
                case 14:						// Waiting for first digit of group number
                    if (c >= '0' && c <= '9')
                    {
                        gp = ((c - '0') * 10);
                        RxState++;
                    }
                    else
                    {
                        ResetParser();
                    }
                    break;
                case 15:						// Waiting for second digit of group number
                    if (c >= '0' && c <= '9')
                    {
                        gp += (c - '0');
                        RxState++;
                    }
                    else
                    {
                        ResetParser();
                    }
                    break;
                case 16:						// Waiting for first digit of location number
                    if (c >= '0' && c <= '9')
                    {
                        loc = ((c - '0') * 10);
                        RxState++;
                    }
                    else
                    {
                        ResetParser();
                    }
                    break;
                case 17:						// Waiting for second digit of location number
                    if (c >= '0' && c <= '9')
                    {
                        loc += (c - '0');
                        RxState++;
                    }
                    else
                    {
                        ResetParser();
                    }
                    break;
                // After this state, indexes 0 to 9 hold the header, so every message body begins
                // at index 10.
                case 18:						// Waiting for command indicator and continue
                    switch (c)
                    {
                        case '1':		// This is a Type 1 command
                            RxState = 100;
                            break;
                        case '2':		// This is a Type 2 command
                            RxState = 200;
                            break;
                        case '3':		// This is a Type 3 command
                            RxState = 300;
                            break;
                        case '4':
                            RxState = 400;
                            break;
                        default:
                            ResetParser();
                            break;
                    }
                    break;
                case 100:						// Collecting a Type 1 command
                    // A type 1 message is 154 characters. That is 10 header characters, 18 annual
                    // plans of 7 characters each (indexes 10 to 135), a default plan (136 to 142),
                    // six clock fields (143 to 148), one skipped character, a relay character at
                    // 150, then '*' at 151 and the checksum.
                    if (RxIn == (150 + 4))
                    {
                        if (CheckSMSCRC(RxIn))
                        {
                            // Reading starts at index 4, the master group character. The group is
                            // read from 5 and 6, and the location from 7 and 8.
                            int i = 4;		// Skip '$',  rx, and last 2 digits of location number
                            int mgcheck = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]); 	// make sure master group is correct
                            int gpcheck = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                            gpcheck += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int forloc = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                            forloc += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);

                            for (int apI = 0; apI < 18; apI++)
                            {
                                AnnualPlanCPX ap = new AnnualPlanCPX(RxBuffer, (10 + apI * 7));
                                // Slots that fail IsValid are left out. This lets padded empty
                                // slots be skipped rather than stored.
                                if (ap.IsValid() == true)
                                    theLocation.GetReadClock().AddAnnualPlan(ap);
                            }

                            DefaultPlan dp = new DefaultPlan(RxBuffer, 10 + 18 * 7);
                            theLocation.GetReadClock().AddDefaultPlan(dp);
                            i = 10 + 19 * 7;
                            // The year is sent as an offset from 2000. For example, a decoded 24
                            // gives 2024.
                            int ckyear = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]) + 2000;
                            int ckmonth = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int ckday = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int ckhour = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int ckminute = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int cksec = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            DateTime dt;
                            try
                            {
                                dt = new DateTime(ckyear, ckmonth, ckday, ckhour, ckminute, cksec);
                            }
                            catch (Exception)
                            {
                                // If the fields cannot form a real date, the clock time falls back
                                // to default(DateTime) rather than aborting the message.
                                dt = new DateTime();
                            }
                            theLocation.GetReadClock().ClockTime = dt;
                            theLocation.GetReadClock().SetReadTime();
                            // This skips index 149, so the relay flag is read from index 150.
                            i++;
                            if (RxBuffer[i++] == '1')
                                theLocation.GetReadClock().RelayStatus = true;
                            else
                                theLocation.GetReadClock().RelayStatus = false;
                        }
                        // The parser resets whether or not the checksum passed, so a bad frame is
                        // simply dropped.
                        ResetParser();
                    }
                    break;
                case 200:						// Collecting a Type 2 command
                    // A type 2 message is 143 characters: 18 annual plans at indexes 10 to 135,
                    // four characters from index 136 passed to SetDST, then '*' at 140 and the
                    // checksum.
                    if (RxIn == (130 + 9 + 4))
                    {
                        if (CheckSMSCRC(RxIn))
                        {
                            int i = 4;		// Skip '$',  rx, and last 2 digits of location number
                            int mgcheck = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]); 	// make sure master group is correct
                            int gpcheck = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                            gpcheck += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int forloc = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                            forloc += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);

                            for (int apI = 0; apI < 18; apI++)
                            {
                                AnnualPlanCPX ap = new AnnualPlanCPX(RxBuffer, (10 + apI * 7));
                                if (ap.IsValid() == true)
                                    theLocation.GetReadClock().AddAnnualPlan(ap);
                            }
                            theLocation.GetReadClock().SetDST(RxBuffer, (10 + 18 * 7));
                        }
                        ResetParser();
                    }
                    break;
                // A type 3 body has no fixed length. The first '*' seen ends it, and then exactly
                // two more characters, the checksum, are collected.
                case 300:
                    if (c == '*')
                        RxState = 301;
                    break;
                case 301:
                    RxState = 302;
                    break;
                case 302:
                    // This runs on the second checksum character, so RxIn is the full frame
                    // length. The reset at the end happens whatever the outcome.
                    if (CheckSMSCRC(RxIn))
                    {
                        Int32 i = 4;
                        int mgcheck = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]); 	// make sure master group is correct
                        int gpcheck = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                        gpcheck += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                        int forloc = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                        forloc += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                        // Each entry is a day plan number, a step count, and two characters per
                        // step. Parsing walks entries until it reaches the '*' at RxIn - 3.
                        i = 10;
                        int end = RxIn - 3;     // position of the '*' before the checksum

                        while (i < end)
                        {
                            char a = RxBuffer[i];

                            if (a == '*')
                                break;
                            // If an entry header or its steps would run past the '*', parsing
                            // stops. Entries already applied stay in the read clock.
                            if (i + 2 > end)
                                break;
                            int dp = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int len = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            if (len < 0 || i + (2 * len) > end)
                                break;
                            
                            // Any day plan with this number is removed first. An entry with zero
                            // steps therefore only clears that plan.
                            theLocation.GetReadClock().DeleteDayPlan(dp);
                            if (len > 0)
                            {
                                DayPlan tdp = new DayPlan(mgcheck, gpcheck, dp);

                                for (int s = 0; s < len; s++)
                                {
                                    byte theHR = 0;
                                    byte theMin;
                                    byte theR1 = 0;
                                    // The first character of a step gives the hour and relay
                                    // together, and the second gives the minute. The time is
                                    // stored as minutes since midnight; for example, hour 6 and
                                    // minute 30 give 390.
                                    SYLAVIOConstants.DecodeHourRelay(RxBuffer[i++], ref theHR, ref theR1);
                                    theMin = (byte)SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                                    tdp.AddStep(new Step(mgcheck, gpcheck, dp, (theHR * 60) + theMin, theR1));
                                }
                                theLocation.GetReadClock().AddDayPlan(tdp);
                            }

                        }
                    }

                    ResetParser();
                    break;
                case 400:		// Setting the Real Time Clock
                    // A type 4 reply is 63 characters. The clock fields are at indexes 10 to 15
                    // and the relay flag at index 17.
                    if (RxIn == 7 + 56)
                    {
                        if (CheckSMSCRC(RxIn))
                        {
                            int i = 4;		// Skip '$',  tx, and last 2 digits of location number
                            int mgcheck = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]); 	// make sure master group is correct
                            int gpcheck = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                            gpcheck += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int forloc = (10 * SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]));
                            forloc += SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            i = 10;
                            int ckyear = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]) + 2000;
                            int ckmonth = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int ckday = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int ckhour = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int ckminute = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            int cksec = SYLAVIOConstants.DecodePageNumber(RxBuffer[i++]);
                            DateTime dt;
                            try
                            {
                                dt = new DateTime(ckyear, ckmonth, ckday, ckhour, ckminute, cksec);
                            }
                            catch (Exception)
                            {
                                dt = new DateTime();
                            }
                            theLocation.GetReadClock().ClockTime = dt;
                            theLocation.GetReadClock().SetReadTime();
                            // The relay is on only if this character is '1'; any other value turns
                            // RelayStatus off.
                            if (RxBuffer[17] == '1')
                                theLocation.GetReadClock().RelayStatus = true;
                            else
                                theLocation.GetReadClock().RelayStatus = false;

                        }
                        ResetParser();
                    }
                    break;
            }
        }
    } // ParserSMS2

} // FENLALIO
