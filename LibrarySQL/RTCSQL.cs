/*
 * Reads and writes master groups, groups and locations by forwarding calls to a remote
 * RTCSQLServer object, passing the agency name, password and connection string held in fields on
 * each call. Read methods turn the parallel arrays the service returns into MasterGroup, Group and
 * Location objects, and save, delete and find-create methods pass the identifying numbers of such
 * objects back. FindLocation and FindGroup instead query SQL Server directly with the same
 * connection string. The two Refresh methods rebuild a location's read or status data from
 * received SMS messages through ParserSMS2. A constructor sets the service URL before any call is
 * made.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FENLALIO;
using LibrarySQL.RTCSQLMethods;
using LibraryRTCM2M;
using LibraryConstants;

namespace LibrarySQL
{
    public class RTCSQL
    {
        /// <summary>
        /// Asks the service for the master group numbers, which it writes into an 11-slot array,
        /// and wraps each of the first nums entries in a MasterGroup. The loop relies on the
        /// returned count not exceeding that array's length.
        /// </summary>
        public List<MasterGroup> ReadMasterGroups()
        {
            List<MasterGroup> theMasterGroups;
            theMasterGroups = new List<MasterGroup>();
            int[] theMasterGroupNumbers = new int[11];
            int n1, nums;
            nums = rtcsqlServer.GetMasterGroup(AgencyName, Password, connectionString, ref theMasterGroupNumbers);
            for (n1 = 0; n1 < nums; n1++)
            {
                theMasterGroups.Add(new MasterGroup(theMasterGroupNumbers[n1]));
            }
            return theMasterGroups;
        }

        /// <summary>
        /// Builds one Group per index of the parallel arrays the service fills for master group
        /// mgn; entry n1 of every array belongs to the same group.
        /// </summary>
        public List<Group> ReadGroups(Int32 mgn)
        {
            Int32 n1,nums;
            List<Group> theGroups = new List<Group>();
            string[] gname,pc1,pc2,pc3,dpname;
            Int32[] gpnum;
            nums = rtcsqlServer.GetGroup(AgencyName, Password, connectionString, mgn, out gname, out gpnum, out pc1, out pc2, out pc3, out dpname);
            for (n1 = 0; n1 < nums; n1++)
            {
                Group theGroup = new Group(gname[n1], mgn, gpnum[n1]);
                theGroup.PC1 = pc1[n1];
                theGroup.PC2 = pc2[n1];
                theGroup.PC3 = pc3[n1];
                theGroup.DPNS = dpname[n1];
                // DecodeSQL runs only after PC1, PC2, PC3 and DPNS are assigned, so it works from
                // the values just read.
                theGroup.DecodeSQL();
                theGroups.Add(theGroup);
            }
            return theGroups;
        }

        public List<Location> ReadLocations(Int32 mgn, Int32 gpn)
        {
           List<Location> theLocations = new List<Location>();
            // Any failure, from the service call or from a short array, is thrown to the caller
            // rather than handing on the locations built so far.
            try
            {
                Int32 n1, locnums;
                string[] name, StreetAddress;
                Int32[] locnum;
                string[] type;
                Int32[] clocktype;
                string[] assettag, streetaddress, imsi, Latitudes, Longitudes;
                byte[][] readclock;
                DateTime[] readtime;
                string[] statusclock;
                DateTime[] statustime;
                // The service fills fourteen parallel arrays and returns the row count; each array
                // must hold at least locnums entries or the loop below throws.
                locnums = rtcsqlServer.GetLocation(AgencyName, Password, connectionString, mgn, gpn, out name, out StreetAddress, out locnum, out type, out clocktype, out assettag, out streetaddress, out imsi, out Latitudes, out Longitudes, out readclock, out readtime, out statusclock, out statustime);
                for (n1 = 0; n1 < locnums; n1++)
                {
                    // The constructor takes StreetAddress, while the property set two lines down
                    // comes from the separate streetaddress array, so the later value is the one
                    // kept.
                    Location theLocation = new Location(mgn, gpn, name[n1], StreetAddress[n1], locnum[n1], type[n1]);
                    theLocation.IMSI = imsi[n1];
                    theLocation.StreetAddress = streetaddress[n1];
                    theLocation.AssetTag = assettag[n1];
                    theLocation.Latitude = Latitudes[n1];
                    theLocation.Longitude = Longitudes[n1];
                    theLocation.SetReadData(readclock[n1], readtime[n1]);
                    theLocation.SetStatusData(statusclock[n1], statustime[n1]);
                    theLocations.Add(theLocation);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return theLocations;
        }

        /// <summary>
        /// Stamps the saved read data with the read clock's own ReadTime; the overload below sends
        /// a caller-supplied time instead.
        /// </summary>
        public void SaveReadData(Location loc)
        {
            rtcsqlServer.SaveReadData(AgencyName, Password, connectionString, loc.MasterGroupNumber, loc.GroupNumber, loc.LocationNumber, loc.GetReadClock().GetRxData(), loc.GetReadClock().ReadTime);
        }
        public void SaveReadData(Location loc,DateTime dt)
        {
            rtcsqlServer.SaveReadData(AgencyName, Password, connectionString, loc.MasterGroupNumber, loc.GroupNumber, loc.LocationNumber, loc.GetReadClock().GetRxData(), dt);
        }
        public void SaveStatusData(Location loc, DateTime dt)
        {
            rtcsqlServer.SaveStatusData(AgencyName, Password, connectionString, loc.MasterGroupNumber, loc.GroupNumber, loc.LocationNumber, loc.GetStatusClock().StatusData, dt);
        }

        /// <summary>
        /// Sends every stored property of the location together with its read and status clock
        /// data; LocationNumber is passed in two argument positions, and newnum is forwarded as
        /// given.
        /// </summary>
        public void SaveData(Location loc, int newnum)
        {
            rtcsqlServer.SaveLocationData(AgencyName, Password, connectionString, loc.MasterGroupNumber, loc.GroupNumber, loc.LocationNumber, loc.LocationType, loc.Name, loc.LocationNumber, loc.IPAddress, loc.ClockType, loc.AssetTag, loc.StreetAddress, loc.IMSI, loc.Latitude, loc.Longitude, loc.GetReadClock().GetRxData(), loc.GetReadClock().ReadTime, loc.GetStatusClock().StatusData, loc.GetStatusClock().StatusTime, newnum);
        }
        public void SaveData(Group gp, int newnum)
        {
            // BuildSQL is called before PC1, PC2, PC3 and DPNS are read for the save, so whatever
            // it sets on the group is what gets sent.
            gp.BuildSQL();
            rtcsqlServer.SaveGroupData(AgencyName, Password, connectionString, gp.MasterGroupNumber, gp.GroupNumber, gp.GroupName, gp.PC1, gp.PC2, gp.PC3, gp.DPNS, newnum);
        }
        public void FindCreateMasterGroup(Int32 mgn)
        {
            rtcsqlServer.FindCreateMasterGroup(AgencyName, Password, connectionString, mgn);
        }
        public void FindCreateGroup(Int32 mgn, Int32 gpn)
        {
            rtcsqlServer.FindCreateGroup(AgencyName, Password, connectionString, mgn, gpn);
        }
        public void FindCreateLocation(Int32 mgn, Int32 gpn,Int32 locn)
        {
            rtcsqlServer.FindCreateLocation(AgencyName, Password, connectionString, mgn, gpn, locn);
        }
        /// <summary>
        /// With no argument the call covers the whole agency; the overloads narrow it to one master
        /// group, group or location by their numbers.
        /// </summary>
        public void Delete()
        {
            rtcsqlServer.DeleteAgencyData(AgencyName, Password, connectionString);
        }
        public void Delete(MasterGroup mg)
        {
            rtcsqlServer.DeleteMasterGroup(AgencyName, Password, connectionString, mg.MasterGroupNumber);
        }
        public void Delete(Group gp)
        {
            rtcsqlServer.DeleteGroup(AgencyName, Password, connectionString, gp.MasterGroupNumber, gp.GroupNumber);
        }
        public void Delete(Location loc)
        {
            rtcsqlServer.DeleteLocation(AgencyName, Password, connectionString, loc.MasterGroupNumber, loc.GroupNumber, loc.LocationNumber);
        }
        /// <summary>
        /// Appends the service's IMSI values to the caller's list without clearing it first, so
        /// repeated calls add duplicates.
        /// </summary>
        public void FillIMSI(ref List<string> theIMSI)
        {
            Int32 nums,n1;
            string[] imsis;
            nums = rtcsqlServer.GetIMSI(AgencyName, Password, connectionString, out imsis);
            for (n1 = 0; n1 < nums; n1++)
            {
                theIMSI.Add(imsis[n1]);
            }
        }
        /// <summary>
        /// The array is passed by ref, so after the call s may hold whatever the service wrote
        /// back.
        /// </summary>
        public void SendBulk(ref string[] s)
        {
            rtcsqlServer.SendBulk(AgencyName, Password, connectionString, ref s);
        }

        /// <summary>
        /// Hands the service's arrays straight to the caller; unlike ReadGroups, no Group objects
        /// are built and nothing is decoded.
        /// </summary>
        public void ReadBulk(out Int32[] mgnum, out Int32[] gpnum,out string[] gname, out string[] t1, out string[] t2, out string[] t3, out string[] dpnames)
        {
            rtcsqlServer.ReadBulk(AgencyName, Password, connectionString, out mgnum,out gpnum,out gname, out t1, out t2, out t3, out dpnames);
        }

        public void ReadBulk2(out Int32[] mgnum, out Int32[] gpnum, out string[] gname)
        {
            rtcsqlServer.ReadBulk2(AgencyName, Password, connectionString, out mgnum, out gpnum, out gname);
        }

        public void ReadGroupData(Int32 mgn, Int32 gpn, out string t1, out string t2, out string t3, out string dpnames)
        {
            rtcsqlServer.ReadGroupData(AgencyName, Password, connectionString, mgn, gpn, out t1, out t2, out t3, out dpnames);
        }

        /// <summary>
        /// Works like ReadLocations but across all master groups and groups, taking each location's
        /// master group and group numbers from the mgnum and gpnum arrays.
        /// </summary>
        public List<Location> ReadLocationBulk()
        {
            List<Location> theLocations = new List<Location>();
            // Any exception is thrown to the caller, as in ReadLocations, rather than a partial or
            // empty list.
            try
            {
                Int32 n1, locnums;
                string[] name, StreetAddress;
                Int32[] mgnum;
                Int32[] gpnum;
                Int32[] locnum;
                string[] type;
                Int32[] clocktype;
                string[] assettag, streetaddress, imsi, Latitudes, Longitudes;
                byte[][] readclock;
                DateTime[] readtime;
                string[] statusclock;
                DateTime[] statustime;
                locnums = rtcsqlServer.ReadLocationBulk(AgencyName, Password, connectionString, out name, out StreetAddress, out mgnum,out gpnum, out locnum, out type, out clocktype, out assettag, out streetaddress, out imsi, out Latitudes, out Longitudes, out readclock, out readtime, out statusclock, out statustime);
                for (n1 = 0; n1 < locnums; n1++)
                {
                    Location theLocation = new Location(mgnum[n1], gpnum[n1], name[n1], StreetAddress[n1], locnum[n1], type[n1]);
                    theLocation.IMSI = imsi[n1];
                    theLocation.StreetAddress = streetaddress[n1];
                    theLocation.AssetTag = assettag[n1];
                    theLocation.Latitude = Latitudes[n1];
                    theLocation.Longitude = Longitudes[n1];
                    theLocation.SetReadData(readclock[n1], readtime[n1]);
                    theLocation.SetStatusData(statusclock[n1], statustime[n1]);
                    theLocations.Add(theLocation);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return theLocations;
        }

        /// <summary>
        /// The only constructor that sets AgencyName and Password; the other two leave them null,
        /// and null is then what every service call receives.
        /// </summary>
        public RTCSQL(string agency, string password, string conn)
        {
            AgencyName = agency;
            Password = password;
            connectionString = conn;
            rtcsqlServer = new RTCSQLServer();
            // Every constructor points the service object at the URL from GetURL, so service calls
            // made on any instance go to that address.
            GetURL urls = new GetURL();
            rtcsqlServer.Url = urls.rtcsqlserver;
        }
        public RTCSQL(string conn)
        {
            connectionString = conn;
            rtcsqlServer = new RTCSQLServer();
            GetURL urls = new GetURL();
            rtcsqlServer.Url = urls.rtcsqlserver;
        }
        public RTCSQL()
        {
            // Takes its connection string from SQLConnectionM2M rather than from the caller.
            SQLConnectionM2M conn = new SQLConnectionM2M();
            connectionString = conn.GetConnectionString();
            rtcsqlServer = new RTCSQLServer();
            GetURL urls = new GetURL();
            rtcsqlServer.Url = urls.rtcsqlserver;
        }

        /// <summary>
        /// Looks up one location by its LocationID directly in the database, joining MasterGroups,
        /// Groups and Locations to get the master group and group numbers. Returns null when no row
        /// matches.
        /// </summary>
        public Location FindLocation(string locid)
        {
            SqlConnection conn = new SqlConnection();
            Location loc = null;

            try
            {
                conn.ConnectionString = GetConnectionString();
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "SELECT MasterGroups.MasterGroupNumber, Groups.GroupNumber, Locations.LocationNumber, Locations.IMSI, Locations.LocationName, Locations.IPAddress, Locations.LocationType, Locations.ClockTypeInt, Locations.AssetTag, Locations.StreetAddress, Locations.Latitude, Locations.Longitude, readClock, readTime FROM (MasterGroups INNER JOIN Groups ON MasterGroups.MasterGroupID=Groups.MasterGroupID) INNER JOIN Locations ON Groups.GroupID=Locations.GroupID WHERE Locations.LocationID = @locid";
                // A null locid is sent as DBNull, so the equality test matches no row and null is
                // returned.
                cmd.Parameters.AddWithValue("@locid", (object)locid ?? DBNull.Value);
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    int mgn = dr.GetInt32(0);
                    int gn = dr.GetInt32(1);
                    int ln = dr.GetInt32(2);
                    // Columns 3 to 11 are read without a null check, so a NULL in any of them
                    // makes the read throw.
                    string imsi = dr.GetString(3);
                    string name = dr.GetString(4);
                    string ipaddress = dr.GetString(5);
                    string type = dr.GetString(6);
                    int clocktype = dr.GetInt32(7);
                    string assettag = dr.GetString(8);
                    string streetaddr = dr.GetString(9);
                    string latitude = dr.GetString(10);
                    string longitude = dr.GetString(11);
                    byte[] readclock = null;
                    if (!dr.IsDBNull(12))
                    {
                        // With a null buffer GetBytes returns the field's full length in bytes,
                        // which sizes the array filled by the second call.
                        int size = (int)dr.GetBytes(12, 0, readclock, 0, 968);
                        readclock = new byte[size];
                        dr.GetBytes(12, 0, readclock, 0, size);
                    }
                    // Used as the read time whenever readTime is NULL.
                    DateTime readtime = new DateTime(2005, 12, 25);
                    if (!dr.IsDBNull(13))
                    {
                        readtime = dr.GetDateTime(13);
                    }
                    loc = new Location(mgn, gn, ln, name, ipaddress, type, clocktype, assettag, streetaddr, imsi, latitude, longitude);
                    loc.SetReadData(readclock, readtime);
                }

                // The reader is closed only on the success path; the finally block closes the
                // connection either way.
                dr.Close();
            }
            catch (SqlException e)
            {
                throw;
            }

            finally
            {
                conn.Close();
            }

            return loc;
        }

        /// <summary>
        /// Looks up one group by GroupID directly in the database and rebuilds its PC and DPNS
        /// values from the CommandT1 to CommandT3 and DPNames columns.
        /// </summary>
        public Group FindGroup(string gpid)
        {
            Group grp;
            SqlConnection conn = new SqlConnection();
            grp=null;
            try
            {
                conn.ConnectionString = GetConnectionString();
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "SELECT MasterGroups.MasterGroupNumber, GroupNumber, GroupName, CommandT1, CommandT2, CommandT3, DPNames FROM MasterGroups INNER JOIN Groups ON MasterGroups.MasterGroupID=Groups.MasterGroupID WHERE Groups.GroupID = @gpid";
                cmd.Parameters.AddWithValue("@gpid", (object)gpid ?? DBNull.Value);
                SqlDataReader dr = cmd.ExecuteReader();
                // As in FindLocation, only the last matching row survives, and null means no
                // match; a failed query is thrown.
                while (dr.Read())
                {
                    // The four text columns may be NULL, so each starts as null and is set only
                    // when the column has a value.
                    string t1 = null, t2 = null, t3 = null, dpns = null;
                    Int32 mgn = dr.GetInt32(0);
                    Int32 gpn = dr.GetInt32(1);
                    string gpname = dr.GetString(2);
                    if (!dr.IsDBNull(3))
                    {
                        t1 = dr.GetString(3);
                    }
                    if (!dr.IsDBNull(4))
                    {
                        t2 = dr.GetString(4);
                    }
                    if (!dr.IsDBNull(5))
                    {
                        t3 = dr.GetString(5);
                    }
                    if (!dr.IsDBNull(6))
                    {
                        dpns = dr.GetString(6);
                    }
                    grp = new Group(gpname, mgn, gpn);
                    grp.PC1  = t1;
                    grp.PC2  = t2;
                    grp.PC3  = t3;
                    grp.DPNS = dpns;
                    grp.DecodeSQL();
                }
        
                dr.Close();               
            }
            catch (SqlException e)
            {
                throw;
            }

            finally
            {
                conn.Close();
            }

            return grp;
        }

        /// <summary>
        /// Delegates with a fixed default date as the afterThis value.
        /// </summary>
        public bool RefreshReadData(ref Location loc, string agency)
        {
            DateTime after = new DateTime(2005, 12, 25);
            return RefreshReadData(ref loc, agency, after);
        }
        /// <summary>
        /// Feeds the location's received SMS messages to a parser that works on a copy of loc,
        /// stopping once the C1, C2 and C3 parts are all found. Returns true only in that case.
        /// </summary>
        public bool RefreshReadData(ref Location loc,string agency, DateTime afterThis)
        {
            bool rtn = false;
            List<SMSReceive> smss = new List<SMSReceive>();
            RTCSMSDB sdb;
            sdb = new RTCSMSDB();
            // Fills smss with messages received for the location's IMSI; 50 is passed through as
            // given.
            sdb.GetSMSReceive(ref smss, loc.IMSI, 50);

            // Parsing writes into this copy, so loc itself is changed only by the two assignments
            // after the loop.
            Location theLocation = new Location(loc);
            ParserSMS2 ps = new ParserSMS2(ref theLocation);            
            // Starting value for the latest shifted timestamp; if no message is processed, it is
            // what becomes ReadTime.
            DateTime theMax = new DateTime(2005, 12, 11);
            foreach (SMSReceive sms in smss)
            {
                ps.Add(sms);
                // UTC minus local time, so subtracting it moves the stamp forward by the local
                // offset. For example, at UTC-5 the difference is +5h, so a 10:00 stamp becomes
                // 05:00. RefreshStatusData applies the same shift as a sum with the opposite
                // difference. The shifted stamp is what is compared with theMax.
                TimeSpan theDiff = (DateTime.Now.ToUniversalTime() - DateTime.Now);
                if (sms.timeStamp - theDiff > theMax)
                {
                    theMax = sms.timeStamp - theDiff;
                }
                if (ps.FoundC1 && ps.FoundC2 && ps.FoundC3)
                {
                    // FixLocation receives the latest shifted stamp among the messages processed
                    // so far.
                    ps.FixLocation(theMax);
                    rtn = true;
                    break;
                }
            }
            // Runs even when not all three parts were found, so loc's read clock takes whatever
            // receive data the copy holds at that point.
            loc.GetReadClock().ListenCommand(theLocation.GetReadClock().GetRxData(), theLocation.GetReadClock().GetRxData().Length);
            loc.GetReadClock().ReadTime = theMax;
            return rtn;
        }
        /// <summary>
        /// Scans the received messages until the parser reports C4, then stores that message's text
        /// as loc's status data and returns true; returns false if no message gives C4.
        /// </summary>
        public bool RefreshStatusData(ref Location loc)
        {
            List<SMSReceive> smss = new List<SMSReceive>();
            RTCSMSDB sdb;
            bool rtn=false;
            sdb = new RTCSMSDB();
            sdb.GetSMSReceive(ref smss, loc.IMSI, 50);

            Location theLocation = new Location(loc);
            ParserSMS2 ps = new ParserSMS2(ref theLocation);
            TimeSpan theDiff;
            DateTime dt;
            foreach (SMSReceive sms in smss)
            {
                ps.Add(sms);
                if (ps.FoundC4)
                {
                    if (!ps.FoundC1)
                    {
                        // Without C1 the status is stamped with the current local time rather than
                        // the message's own timestamp.
                        loc.SetStatusData(sms.theMessage, DateTime.Now);
                    }
                    else
                    {
                        // Local minus UTC, the negative of the difference used in RefreshReadData,
                        // so adding it gives the same shift as subtracting there.
                        theDiff = (DateTime.Now - DateTime.Now.ToUniversalTime());
                        dt = sms.timeStamp + theDiff;
                        loc.SetStatusData(sms.theMessage, dt);
                    }

                    rtn = true;
                    break;
                }
            }
            return rtn;
        }   
        public Int32 TestConnection(out Int32 error)
        {
            Int32 theresult = 0;
            // Any exception from the service call, including an unreachable URL, is reported as 1,
            // both returned and written to error. Otherwise error keeps the value the service gave.
            try
            {
                theresult = rtcsqlServer.TestConnection(AgencyName, Password, connectionString, out error);
            }
            catch (Exception)
            {
                theresult = 1;
                error = theresult;
            }
            return theresult;
        }
        /// <summary>
        /// Same result as the overload, with the error code discarded.
        /// </summary>
        public Int32 TestConnection()
        {
            Int32 error;
            return TestConnection(out error);
        }

        #region Fields

        /// <summary>
        /// Set by every constructor; read by the service calls and by GetConnectionString for the
        /// direct queries.
        /// </summary>
        private string connectionString;
        /// <summary>
        /// Null unless the three-argument constructor was used.
        /// </summary>
        private string AgencyName;
        private string Password;
        /// <summary>
        /// Created in every constructor, so it is never null once an instance exists.
        /// </summary>
        private RTCSQLServer rtcsqlServer;
        #endregion
        #region Initialization Routines
        /// <summary>
        /// Used by FindLocation and FindGroup.
        /// </summary>
        private string GetConnectionString()
        {
            return connectionString;
        }

        #region Display Routines
        /// <summary>
        /// Returns true for any arguments; none of them are read.
        /// </summary>
        public bool readLocationDone(Location loc, DateTime readTime, string agency, string locid)
        {
            return true;
        }
        #endregion
        #endregion
    }
}
