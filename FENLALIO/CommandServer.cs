/*
 * Server-side handlers for client frames whose third byte selects an operation. ParserCP22 picks a
 * subclass from that byte and passes the growing receive buffer to IsValid after each byte until
 * it returns VALID or INVALID. IsValid records the master group, group and location numbers, and
 * the set commands also keep a copy of the whole frame. GetClientResponse later reads or changes
 * FileData, builds the reply into the caller's buffer through BuildCP22_CRC and returns the byte
 * count to send. Replies start with 'A' and a letter, and several carry a two-byte length field
 * that is filled in after the payload is written.
 */
using System;
using LibraryConstants;

namespace FENLALIO
{
    public class CommandServer : CommandSYLAVIO
    {
        /// <summary>
        /// Turns the numbers captured by IsValid into objects from FileData. A lookup can leave its
        /// field null when nothing matches, so callers test the field they need.
        /// </summary>
        protected void Identify(FileData fd)
        {
            theMasterGroup = fd.FindMasterGroup(this._mg);
            theGroup = fd.FindGroup(this._mg, this._gp);
            theLocation = fd.FindLocation(this._mg, this._gp, this._loc);
        }

        /// <summary>
        /// Returns true by default. ControlLoop copies this into its own AllDone, which ends
        /// SendThread and closes the socket, so a default command gets one reply and then the
        /// session ends.
        /// </summary>
        public virtual bool AllDone()
        {
            return (true);
        }

        /// <summary>
        /// Returns 0 by default, and ControlLoop passes that to Send as a zero-byte count.
        /// Subclasses write the framed reply into s and return its length.
        /// </summary>
        public virtual int GetClientResponse(byte[] s, ref FileData f)
        {
            return (0);
        }
    }

    /// <summary>
    /// Answers a fixed six-byte request with the four stored CRCs and the server's current local
    /// time.
    /// </summary>
    public class CommandServerCommoCheck : CommandServer
    {
        public CommandServerCommoCheck() { }

        /// <summary>
        /// Called with the whole buffer after every byte. It returns UNDECIDED below six bytes and
        /// VALID at exactly six when the third byte, the letter the parser already matched, is
        /// 0x61. Any other outcome is INVALID.
        /// </summary>
        public override int IsValid(byte[] tc, int len)
        {
            if (len == 6)
                if (tc[2] == 0x61)
                    return VALID;
                else
                    return INVALID;
            else if (len > 6)
                return INVALID;
            else
                return UNDECIDED;
        }

        public override bool HasClientCommo()
        {
            return (true);
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int len,
                sub;
            int idx = 0;
            byte[] tb = new byte[200];
            ushort crc;
            // The time is read once so that all six date bytes come from the same instant.
            DateTime useDate = DateTime.Now;

            tb[idx++] = SYLAVIOConstants.ConvertAscii('A');
            tb[idx++] = SYLAVIOConstants.ConvertAscii('A');
            // sub marks the two placeholder bytes of the length field, which are filled once the
            // payload size is known.
            sub = idx;
            tb[idx++] = 0;
            tb[idx++] = 0;

            // Each 16-bit CRC is sent high byte first; for example, 0x1234 goes out as 0x12 then
            // 0x34.
            crc = fd.theDayplansCRC;
            tb[idx++] = (byte)(crc / 256);  // Day Plan CRC
            tb[idx++] = (byte)(crc % 256);  // Day Plan CRC
            crc = fd.theGroupsCRC;
            tb[idx++] = (byte)(crc / 256);  // Group CRC
            tb[idx++] = (byte)(crc % 256);  // Group CRC
            crc = fd.theLocationsCRC;
            tb[idx++] = (byte)(crc / 256);  // Location CRC
            tb[idx++] = (byte)(crc % 256);  // Location CRC
            crc = fd.theStepsCRC;
            tb[idx++] = (byte)(crc / 256);  // Steps CRC
            tb[idx++] = (byte)(crc % 256);  // Steps CRC

            // Only the last two digits of the year fit in the byte. Month, day, hour, minute and
            // second follow, one byte each.
            tb[idx++] = (byte)(useDate.Year % 100);
            tb[idx++] = (byte)useDate.Month;
            tb[idx++] = (byte)useDate.Day;
            tb[idx++] = (byte)useDate.Hour;
            tb[idx++] = (byte)useDate.Minute;
            tb[idx++] = (byte)useDate.Second;

            tb[idx++] = 0; // Future Use

            // The length value is the payload count plus 4. Here idx ends at 19 (2 letters, 2
            // length bytes, 8 CRC bytes, 6 time bytes, 1 spare), which gives 23, split into high
            // part 0 and low part 23 before HEXtoBYTE.
            tb[sub] = SYLAVIOConstants.HEXtoBYTE((idx + 4) / 256);
            tb[sub + 1] = SYLAVIOConstants.HEXtoBYTE((idx + 4) % 256);
            // BuildCP22_CRC takes the first idx bytes of tb and fills s. Its return value is the
            // count that ControlLoop sends.
            len = SYLAVIOConstants.BuildCP22_CRC(tb, idx, s);

            return (len);
        }

        public override string GetDisplayString()
        {
            return ("Server Commo Check.");
        }
    }

    /// <summary>
    /// Stores a group definition sent by the client. The frame carries its own total length in
    /// bytes 6 and 7, and the whole frame is kept so it can be decoded into the group.
    /// </summary>
    public class CommandServerSetGroupData : CommandServer
    {
        public CommandServerSetGroupData() { }

        /// <summary>
        /// Stays UNDECIDED until at least eight bytes have arrived and the count equals the
        /// big-endian length in bytes 6 and 7; for example, tc[6]=0x01 and tc[7]=0x0A means 266
        /// bytes. The command letter is checked only then, so a wrong letter is reported at full
        /// length and not earlier.
        /// </summary>
        public override int IsValid(byte[] tc, int len)
        {
            if (len >= 8)
                if (len == tc[6] * 256 + tc[7])
                {
                    if (tc[2] == 0x66)
                    {
                        // The master group is used as received, while group and location both go
                        // through BCDtoHEX.
                        _mg = tc[3];
                        _gp = SYLAVIOConstants.BCDtoHEX(tc[4]);
                        _loc = SYLAVIOConstants.BCDtoHEX(tc[5]);
                        //-- Save the data 
                        for (int i = 0; i < len; i++)
                            theBuffer[i] = tc[i];
                        // The frame is copied because ParserCP22 resets RxIn to zero after VALID,
                        // and later bytes overwrite RxBuff before GetClientResponse runs.
                        // theBufferIDX keeps the frame length for DecodeClientCommand.
                        theBufferIDX = len;
                        return VALID;
                    }
                    else
                        return INVALID;
                }
                else
                    return UNDECIDED;
            // Reached while fewer than eight bytes are in.
            return UNDECIDED;
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int len;
            int idx = 0;
            byte[] tb = new byte[200];

            // A missing master group or group is created here, so a set command for unknown
            // numbers adds them instead of failing. The stored frame is then decoded into that
            // group.
            theGroup = fd.FindCreateSaveMasterGroup(_mg).FindCreateGroup(_gp);
            theGroup.DecodeClientCommand(theBuffer, theBufferIDX);

            // The acknowledgement is 'A','F' followed by the three numbers, each cut to one byte,
            // and has no length field.
            tb[idx++] = SYLAVIOConstants.ConvertAscii('A');
            tb[idx++] = SYLAVIOConstants.ConvertAscii('F');
            tb[idx++] = (byte)_mg;
            tb[idx++] = (byte)_gp;
            tb[idx++] = (byte)_loc;
            len = SYLAVIOConstants.BuildCP22_CRC(tb, idx, s);
            return (len);
        }

        public override bool HasClientCommo()
        {
            return (true);
        }

        public override string GetDisplayString()
        {
            return ("Server Set Group Data. " + _mg + " " + _gp);
        }
    }

    /// <summary>
    /// Returns one group's data, encoded by CommandCP22_Write_WithName, for an eight-byte request
    /// that names a master group and a group.
    /// </summary>
    public class CommandServerGetGroupData : CommandServer
    {
        public CommandServerGetGroupData() { }

        /// <summary>
        /// Decides at exactly eight bytes. Bytes 3 and 4 become master group and group as raw
        /// values, and byte 5 is not read.
        /// </summary>
        public override int IsValid(byte[] tc, int len)
        {
            if (len == 8)
                if (tc[2] == 0x63)
                {
                    _mg = tc[3];
                    _gp = tc[4];
                    return VALID;
                }
                else
                    return INVALID;

            if (len > 8)
                return INVALID;

            return UNDECIDED;
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int len;
            // Identify fills theGroup. When no such group exists the method returns 0, so nothing
            // is sent.
            Identify(fd);
            if (theGroup != null)
            {
                // The reply frame for the group is built by a write command object, and its length
                // is passed back as the count to send.
                CommandCP22_Write cw = new CommandCP22_Write_WithName(theGroup);
                len = cw.GetCommand(s);
            }
            else
                len = 0;
            return (len);
        }

        public override bool HasClientCommo()
        {
            return (true);
        }

        public override string GetDisplayString()
        {
            return ("Server Get Group Data. " + _mg + " " + _gp);
        }
    }

    /// <summary>
    /// Reports which of groups 1 to 99 exist under one master group, in answer to a seven-byte
    /// request.
    /// </summary>
    public class CommandServerGetGroupExist : CommandServer
    {
        public CommandServerGetGroupExist() { }

        public override int IsValid(byte[] tc, int len)
        {
            if (len == 7)
                if (tc[2] == 0x62)
                {
                    // Byte 3 is the only parameter.
                    _mg = tc[3];
                    return VALID;
                }
                else
                    return INVALID;

            if (len > 7)
                return INVALID;

            return UNDECIDED;
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int i,
                len;
            int idx = 0;
            byte[] tb = new byte[200];
            Group gp;

            tb[idx++] = SYLAVIOConstants.ConvertAscii('A');
            tb[idx++] = SYLAVIOConstants.ConvertAscii('B');
            tb[idx++] = (byte)_mg;
            // Writes one flag byte per group number from 1 to 99, in order, set to 1 when
            // FindGroup finds the group. With the three leading bytes, idx reaches 102, inside the
            // 200-byte buffer. No length field is written.
            for (i = 1; i <= 99; i++)
            {
                gp = fd.FindGroup(_mg, i);
                if (gp != null)
                    tb[idx++] = 1;
                else
                    tb[idx++] = 0;
            }
            len = SYLAVIOConstants.BuildCP22_CRC(tb, idx, s);
            return (len);
        }

        public override bool HasClientCommo()
        {
            return (true);
        }

        public override string GetDisplayString()
        {
            return ("Server Get Group Exists. " + _mg);
        }
    }

    /// <summary>
    /// Stores a location sent by the client. It works like CommandServerSetGroupData but reads all
    /// three numbers as raw bytes and decodes the frame into a Location.
    /// </summary>
    public class CommandServerSetLocationData : CommandServer
    {
        public CommandServerSetLocationData() { }

        public override int IsValid(byte[] tc, int len)
        {
            // The frame is complete when its byte count equals tc[6]*256+tc[7]. Until then the
            // result is UNDECIDED, whatever the letter is.
            if ((len >= 8) && (len == tc[6] * 256 + tc[7]))
            {
                if (tc[2] == 0x67)
                {
                    _mg = tc[3];
                    _gp = tc[4];
                    _loc = tc[5];
                    for (int i = 0; i < len; i++)
                        theBuffer[i] = tc[i];
                    // theBufferIDX records the frame length that DecodeClientCommand later
                    // receives with the copied frame.
                    theBufferIDX = len;
                    return VALID;
                }
                else
                    return INVALID;
            }
            else
                return UNDECIDED;
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int len;
            int idx = 0;
            byte[] tb = new byte[200];

            // Master group, group and location are each created if they don't exist, before the
            // frame is decoded into the location.
            theGroup = fd.FindCreateSaveMasterGroup(_mg).FindCreateGroup(_gp);
            theLocation = theGroup.FindCreateLocation(_loc);
            theLocation.DecodeClientCommand(theBuffer, theBufferIDX);

            tb[idx++] = SYLAVIOConstants.ConvertAscii('A');
            tb[idx++] = SYLAVIOConstants.ConvertAscii('G');
            tb[idx++] = (byte)_mg;
            tb[idx++] = (byte)_gp;
            tb[idx++] = (byte)_loc;

            len = SYLAVIOConstants.BuildCP22_CRC(tb, idx, s);
            return (len);
        }

        public override bool HasClientCommo()
        {
            return (true);
        }

        public override string GetDisplayString()
        {
            return ("Server Set Location Data. " + _mg + " " + _gp + " " + _loc);
        }
    }

    /// <summary>
    /// Returns a location's clock type, disabled flag, name, type and IP address, in answer to a
    /// nine-byte request.
    /// </summary>
    public class CommandServerGetLocationData : CommandServer
    {
        public CommandServerGetLocationData() { }

        public override int IsValid(byte[] tc, int len)
        {
            // Completes at exactly nine bytes. Bytes 3 to 5 are the three numbers as raw values.
            if (len == 9)
                if (tc[2] == 0x64)
                {
                    _mg = tc[3];
                    _gp = tc[4];
                    _loc = tc[5];
                    return VALID;
                }
                else
                    return INVALID;
            if (len > 9)
                return INVALID;
            return UNDECIDED;
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int i,
                len;
            int idx = 0;
            int sub;
            // The reply has 10 fixed bytes plus three strings, each with a one-byte length prefix.
            // With 255 characters or fewer per string that totals at most 778 bytes, which fits in
            // 1000.
            byte[] tb = new byte[1000];

            tb[idx++] = SYLAVIOConstants.ConvertAscii('A');
            tb[idx++] = SYLAVIOConstants.ConvertAscii('D');
            tb[idx++] = (byte)_mg;
            tb[idx++] = (byte)_gp;
            tb[idx++] = (byte)_loc;

            //-- find location
            Identify(fd);
            // Identify runs after the header bytes are written. If the location is missing, those
            // bytes are discarded and 0 is returned, so nothing is sent.
            if (theLocation == null)
                return (0);

            sub = idx;
            tb[idx++] = 0;
            tb[idx++] = 0;
            // Clock type and the disabled flag take one byte each, right after the length
            // placeholder.
            tb[idx++] = (byte)theLocation.ClockType;
            //-- If is disabled
            if (theLocation.Disabled)
                tb[idx++] = 1;
            else
                tb[idx++] = 0;

            //-- send name
            tb[idx++] = (byte)theLocation.Name.Length;
            // Each string is sent as a one-byte length followed by one byte per character, keeping
            // only the low byte of each char.
            for (i = 0; i < theLocation.Name.Length; i++)
                tb[idx++] = (byte)theLocation.Name[i];

            tb[idx++] = (byte)theLocation.LocationType.Length;
            for (i = 0; i < theLocation.LocationType.Length; i++)
                tb[idx++] = (byte)theLocation.LocationType[i];

            tb[idx++] = (byte)theLocation.IPAddress.Length;
            for (i = 0; i < theLocation.IPAddress.Length; i++)
                tb[idx++] = (byte)theLocation.IPAddress[i];

            tb[idx++] = 0;  // Future Use

            // The length value is again idx plus 4. For example, a name "AB" with an empty type
            // and empty address leaves idx at 15, so the value is 19.
            tb[sub] = SYLAVIOConstants.HEXtoBYTE((idx + 4) / 256);
            tb[sub + 1] = SYLAVIOConstants.HEXtoBYTE((idx + 4) % 256);
            len = SYLAVIOConstants.BuildCP22_CRC(tb, idx, s);

            return (len);
        }

        public override bool HasClientCommo()
        {
            return (true);
        }

        public override string GetDisplayString()
        {
            return ("Server Get Location Data. " + _mg + " " + _gp + " " + _loc);
        }
    }

    /// <summary>
    /// On a 16-byte request, saves FileData, reloads it and then sends an acknowledgement.
    /// </summary>
    public class CommandServerSaveData : CommandServer
    {
        public CommandServerSaveData() { }
        public override int IsValid(byte[] tc,int len)
        {
            // Only the length and the letter are checked; bytes 3 to 15 are never read.
            if (len == 16)
                if (tc[2] == 0x65)
                    return VALID;
                else
                    return INVALID;
            if (len > 16)
                return INVALID;
            return UNDECIDED;
        }

        public override int GetClientResponse(byte[] s, ref FileData fd)
        {
            int len,
                sub;
            int idx = 0;
            byte[] tb = new byte[200];

            // Saving comes before ReadData, so the reload picks up what was just saved, and the
            // reply is built only after both calls return.
            fd.SaveSaveData();
            fd.ReadData();

            tb[idx++] = SYLAVIOConstants.ConvertAscii('A');
            tb[idx++] = SYLAVIOConstants.ConvertAscii('E');
            sub = idx;
            tb[idx++] = 0;
            tb[idx++] = 0;
            tb[idx++] = 0;
            // The reply is 'A','E', the length field and one zero byte. idx is 5, so the length
            // value is 9.
            tb[sub] = SYLAVIOConstants.HEXtoBYTE((idx + 4) / 256);
            tb[sub + 1] = SYLAVIOConstants.HEXtoBYTE((idx + 4) % 256);
            len = SYLAVIOConstants.BuildCP22_CRC(tb, idx, s);
            return (len);
        }

        public override bool HasClientCommo()
        {
            return (true);
        }

        public override string GetDisplayString()
        {
            return ("Server Save Data. ");
        }
    }
}
