/*
 * Keeps one clock location inside a master group and group. It holds the location's settings, the
 * last clock read from it and when, and a validation request limited to one attempt per 15
 * minutes. Commands store readings through SetReadData, and CompareReadClock and GetStatusString
 * judge that reading against the group's AP22 clock as flags: 0x01 data, 0x02 time, 0x04 not read.
 * Settings come from the constructors, from client setup bytes through DecodeClientCommand, or
 * from another Location through SetData. WriteFileString writes them out as text lines, and a
 * reading time before 2009 counts as never read.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FENLALIO
{
    // Location is a single SYLAVIO clock location
    public class Location : SYLAVIOData
    {
        private int _loc;
        private string _ip;
        private string _name;
        private bool _disabled;
        private TreeNode NodeMain;
        private ClockSYLAVIO theReadClock;
        /// <summary>
        /// Time of the last stored reading. It stays DateTime.MinValue until SetReadData runs, and
        /// any year before 2009 is treated as unread.
        /// </summary>
        private DateTime theReadTime;

        /// <summary>
        /// Set by ValidateMePlease and cleared by a passed ValidateTried or a change of day.
        /// ValidateNeeded reads it together with theLastValidate.
        /// </summary>
        private bool ValidateMe;

        // lookup variables below this line ------------------------

        public bool WriteMe;
        public bool ReadMe;

        private string _streetaddress;
        private string _assettag;
        private string _phonenumber;
        private int _clocktype;
        private double _dbCell;

        public string LocationType;

        /// <summary>
        /// Replaces the reading with tc and stamps it with the current time. This turns the status
        /// from UNREAD into a real comparison.
        /// </summary>
        public void SetReadData( ClockSYLAVIO tc )
        {
            theReadClock = tc;
            theReadTime = System.DateTime.Now;
        }

        public void SetReadData()
        {
            // Refreshes the stored clock's own data and restamps the read time.
            theReadClock.SetData();
            theReadTime = System.DateTime.Now;
        }

        private DateTime theLastValidate = DateTime.MinValue;

        /// <summary>
        /// Builds a location with the given settings and an empty reading. The clock type defaults
        /// to 3 (CP22), and the IMSI stays null, so WriteFileString writes no IMSI line.
        /// </summary>
        public Location( int mg, int gp, string type, string name, int loc, string ip ):base(mg, gp)
        {
            _name = name;
            _loc = loc;
            _ip = ip;
            _disabled = false;
            LocationType = type;
            _assettag = "Not Assigned";
            _streetaddress = "No Address";

            theReadClock = new ClockSYLAVIO( mg, gp, loc );
            theReadTime = System.DateTime.MinValue;
            
            WriteMe = false;
            ReadMe = false;

            _clocktype = 3;  // default

            _dbCell = 0;
        }

        /// <summary>
        /// Copies the settings and IMSI but not the reading. The read clock, read time and dbCell
        /// start fresh, and WriteMe and ReadMe are cleared.
        /// </summary>
        public Location( Location theLOC ):base( theLOC.MasterGroupNumber, theLOC.GroupNumber )
        {
            _name = theLOC._name;
            _loc = theLOC._loc;
            _ip = theLOC._ip;
            _disabled = theLOC._disabled;
            LocationType = theLOC.LocationType;
            _assettag = theLOC._assettag;
            _streetaddress = theLOC._streetaddress;

            // LocationNumber returns _loc, so _loc must be assigned above before this line builds
            // the clock.
            theReadClock = new ClockSYLAVIO( MasterGroupNumber, GroupNumber, LocationNumber );
            theReadTime = System.DateTime.MinValue;

            WriteMe = false;
            ReadMe = false;

            _clocktype = theLOC._clocktype;
            _phonenumber = theLOC._phonenumber;

            _dbCell = 0;
        }

        public Location( int mg, int gp, int loc, string ln, string ip, string lt, string ct, string at, string add ):base( mg, gp )
        {
            _loc = loc;
            _name = ln;
            _ip = ip;
            LocationType = lt;
            _assettag = at;
            _streetaddress = add;
            _disabled = false;

            theReadClock = new ClockSYLAVIO( mg, gp, loc );
            theReadTime = System.DateTime.MinValue;

            WriteMe = false;
            ReadMe = false;

            // ct is the clock type's name, as ClockTypeString gives it; an unknown name keeps
            // the default.
            _clocktype = Array.IndexOf( new string[] { "CPR2102", "AP22", "CPRWALK", "CP22" }, ct );
            if ( _clocktype < 0 ) _clocktype = 3;  // default

            _dbCell = 0;
        }

        public Location( int mg, int gp, int loc ):base (mg, gp)
        {
            _loc = loc;
            _name = "Not Named";
            _ip = "127.0.0.2";
            LocationType = "Not Typed";
            _assettag = "Unassigned";
            _streetaddress = "Unassigned";
            _disabled = false;

            theReadClock = new ClockSYLAVIO( mg, gp, loc );
            theReadTime = System.DateTime.MinValue;

            WriteMe = false;
            ReadMe = false;

            _clocktype = 3;  // default

            _dbCell = 0;
        }

        public Location()
        {
            _loc = 0;
            _name = "Not Named";
            _ip = "127.0.0.2";
            LocationType = "Not Typed";
            _assettag = "Unassigned";
            _streetaddress = "Unassigned";
            _disabled = false;

            theReadClock = new ClockSYLAVIO();
            theReadTime = System.DateTime.MinValue;

            WriteMe = false;
            ReadMe = false;

            _clocktype = 3;  // default

            _dbCell = 0;
        }

        public TreeNode DrawMainTree()
        {
            // A new node is made on every call and only the latest is remembered, so IsYourNode
            // matches only that one.
            NodeMain = new TreeNode( _name + ": Phone " + _phonenumber );
            return NodeMain;
        }

        public bool IsThisYou( int mg, int gp, int loc )
        {
            // Zero is a wildcard at each level, checked from master group down. For location
            // 2/3/7, (2,0,5) and (2,3,0) match, while (2,3,8) and (4,3,7) do not.
            if ( mg == 0 )
            {
                return true;
            }

            else
            {
                if ( mg == base.MasterGroupNumber)
                {
                    if ( gp == 0 )
                    {
                        return true;
                    }

                    else
                    {
                        if ( gp == base.GroupNumber )
                        {
                            if ( loc == 0 )
                            {
                                return true;
                            }
                            
                            else
                            {
                                if ( loc == LocationNumber )
                                {
                                    return true;
                                }

                                else
                                {
                                    return false;
                                }
                            }
                        }

                        else
                        {
                            return false;
                        }
                    }
                }

                else
                {
                    return false;
                }
            }
        }

        public bool IsYourNode( TreeNode v )
        {
            // A null node is rejected first, so a null NodeMain from before DrawMainTree never
            // matches.
            if ( v == null )
            {
                return false;
            }

            if ( v == NodeMain )
            {
                return true;
            }

            return false;
        }

        public string GetListString()
        {
            string r = this.Name + ". Group, Location number = " + base.GroupNumber + ", " + LocationNumber + ". IP = " + IPAddress + "\r\n";
            return r;
        }

        // decodes the part of the client setup for the location data
        public void DecodeClientCommand( Byte[] tc, int len )
        {
            int i, j, k;
            int tclen;
            char[] n = new char[1000];

            // len is clamped to the array and must reach eight bytes, so that the length word at
            // bytes 6 and 7 can be read.
            if (len > tc.Length)
                len = tc.Length;

            if (len < 8)
                return;
            
            // Bytes 6 and 7 form a big-endian total length, for example 0x00 and 0x14 give 20. The
            // data must hold that many bytes and at least 10.
            tclen = tc[6];
            tclen *= 256;
            tclen += tc[7];

            if (len < tclen)
                return;

            if ( tclen < 10)
                return;

            i = 8;

            if (i + 3 > len)
                return;

            // From byte 8 come the clock type and the disabled flag, where any non-zero byte
            // disables. Then follow three strings, each preceded by a one-byte length: name,
            // location type and IP address.
            _clocktype = tc[i++];

            _disabled = tc[i++] > 0;

            k = tc[i++];

            // Each string is applied only when all its bytes are present. Decoding stops at the
            // first missing or short field, and fields already decoded stay changed.
            if (i + k > len)
                return;

            for (j = 0; j < k; j++)
            {
                n[j] = (char)tc[i++];
            }

            n[j] = '\0';

            _name = new string(n, 0, j);

            if (i >= len)
                return;

            k = tc[i++];

            if (i + k > len)
                return;

            for (j = 0; j < k; j++)
            {
                n[j] = (char)tc[i++];
            }

            n[j] = '\0';

            LocationType = new string(n, 0, j);

            if (i >= len)
                return;

            k = tc[i++];

            if (i + k > len)
                return;

            for (j = 0; j < k; j++)
            {
                n[j] = (char)tc[i++];
            }

            n[j] = '\0';

            _ip = new string(n, 0, j);

        }

        public string GetStatusString( Group gp )
        {
            string r;

            if ( _disabled )
            {
                r = "DISABLED";
                r += "  " + _name + "\r\n";
            }

            else
            {
                // A location that was never read reports UNREAD rather than being compared.
                if (theReadTime.Year < 2009)
                {
                    r="UNREAD";
                    r += "  " + _name + "\r\n";
                }

                else
                {
                    int rc = CompareReadClock( gp );

                    if ( rc == 0 )
                    {
                        r = "Passed ";
                    }

                    else
                    {
                        r = "Failed ";
                    }

                    // Each flag bit adds a word, for example rc = 3 gives "Failed Data Time "
                    // followed by the reading time and name.
                    if ( (rc & 0x01) > 0 )
                    {
                        r+="Data ";
                    }

                    if ( (rc & 0x02) > 0 )
                    {
                        r+="Time ";
                    }

                    if ( (rc & 0x04) > 0 )
                    {
                        r+="Not Read ";
                    }

                    r += theReadClock.ReadTime + "  " + _name + "\r\n";
                }
            }

            return r;
        }

        public int GetStatus( Group gp )
        {
            return CompareReadClock( gp );
        }

        public ClockSYLAVIO GetReadClock()
        {
            return theReadClock;
        }

        public int CompareReadClock( Group gp )
        {
            int rc = 0;

            // With no clock every flag is set, and with no reading only 0x04.
            if ( theReadClock == null )
            {
                return 0x07;
            }

            if (theReadTime.Year < 2009)
                return 0x04;

            // Both comparisons add their flags into rc by reference, and 0 means data and time
            // agree.
            theReadClock.CompareClockData(gp.GetAP22Clock(), ref rc);

            theReadClock.CompareClockTime(ref rc);

            return rc;

        }

        public void ValidateMePlease()
        {
            // Disabled locations never get the request.
            if ( ! _disabled )
            {
                ValidateMe = true;

                theLastValidate = DateTime.Now;
                // Backdating by 15 minutes uses up the spacing that ValidateNeeded checks, so the
                // next check asks for a validation.
                theLastValidate -= TimeSpan.FromMinutes( 15.0 );
            }
        }

        public void ValidateTried( bool passed )
        {
            if ( passed )
            {
                ValidateMe = false;
            }

            // The attempt time is recorded whether or not the attempt passed, so a failed one is
            // retried only after another 15 minutes.
            theLastValidate = DateTime.Now;
        }

        public bool ValidateNeeded()
        {
            TimeSpan ts;

            if ( ValidateMe )
            {
                // A request does not carry over to another day. When the last attempt was on a
                // different day of the year, the request is dropped and false is returned.
                if ( theLastValidate.DayOfYear != DateTime.Now.DayOfYear )
                {
                    this.ValidateMe = false;
                    return false;
                }

                ts = DateTime.Now - theLastValidate;

                if ( ts.TotalMinutes > 15.0 )
                {
                    return true;
                }
            }

            return false;
        }

        public bool Disabled
        {
            get
            {
                return _disabled;
            }

            set
            {
                _disabled = value;
            }
        }

        public string IMSI
        {
            get
            {
                return _phonenumber;
            }

            set
            {
                _phonenumber = value;
            }
        }
        public int LocationNumber
        {
            get
            {
                return _loc;
            }
        }

        public string IPAddress
        {
            get
            {
                return _ip;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }
        
        public string StreetAddress
        {
            get
            {
                return _streetaddress;
            }

            set
            {
                _streetaddress = value;
            }
        }

        public void SetData(Location from)
        {
            // Copies only the settings DecodeClientCommand can change. The address, asset tag,
            // IMSI and reading stay as they are.
            _clocktype = from._clocktype;
            _disabled = from._disabled;
            _name = from._name;
            LocationType = from.LocationType;
            _ip = from._ip ;
        }

        public void WriteFileString( StreamWriter sr )
        {
            // The Location and Ignore lines write the group before the master group, while the
            // IMSI line writes the master group first. ClockType is written as its number.
            sr.WriteLine("Location," + base.GroupNumber + "," + base.MasterGroupNumber + "," + this.LocationType + "," + Name + "," + LocationNumber + "," + IPAddress + "," + ClockType);
            if (this.Disabled)
            {
                sr.WriteLine( "Ignore," + base.GroupNumber + "," + base.MasterGroupNumber + "," + LocationNumber );
            }
            // The IMSI line appears only when an IMSI is set.
            if (IMSI != null)
            {
                sr.WriteLine( "IMSI," + base.MasterGroupNumber + "," + base.GroupNumber + "," + LocationNumber + "," + IMSI );
            }
        }

        public string ClockTypeString()
        {
            // The numbers match the name table used by the constructor that takes a clock type
            // name, and any other value gives "Unknown".
            switch ( _clocktype )
            {
                case 0:
                    return "CPR2102";

                case 1:
                    return "AP22";

                case 2:
                    return "CPRWALK";

                case 3:
                    return "CP22";

                default:
                    return "Unknown";
            }
        }

        public int ClockType
        {
            get
            {
                return _clocktype;
            }
        }

        public string AssetTag
        {
            get
            {
                return _assettag;
            }

            set
            {
                _assettag = value;
            }
        }

        public double dbCell
        {
            get
            {
                return _dbCell;
            }

            set
            {
                _dbCell = value;
            }

        }

    }
}
