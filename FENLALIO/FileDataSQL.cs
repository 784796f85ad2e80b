/*
 * Keeps an in-memory tree of master groups, groups and locations in step with SQL Server tables
 * for one agency, layered over the FileData base class. Reads rebuild the tree from the top down:
 * first the agency ID, then its master groups, then each master group's groups, then each group's
 * locations. Writes and deletes first map an in-memory object to its SQL row ID by looking up its
 * numbers under the agency, then change that row and call the base method, so numbers must be
 * looked up before they are changed. Each query opens and closes its own connection, built from
 * the cached connection string. Lookups report a missing row as 0; the private read helpers used
 * by ReadData rethrow SqlException, while most writers swallow it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using LibraryRTCM2M;
using System.Windows.Forms;

namespace FENLALIO
{
    /// <summary>
    /// Orders groups by a combined key of master group number times 100 plus group number. For
    /// master 2 group 5 the key is 205, which sorts after master 1 group 99 at 199. The order
    /// follows master group and then group only while group numbers stay within 0 to 99, since
    /// master 1 group 105 also gives 205 and compares equal to master 2 group 5.
    /// </summary>
    public class GroupComparerByNumber : IComparer<Group>
    {   // Compares by Master Group Number, then Group Number
        public int Compare(Group x, Group y)
        {
            int xv = x.MasterGroupNumber*100 + x.GroupNumber;
            int yv = y.MasterGroupNumber*100 + y.GroupNumber;
            if (xv > yv)
                return 1;
            if (xv == yv)
                return 0;
            return -1;
        }
    }
    public class FileDataSQL : FileData
    {
        /// <summary>
        /// Cached connection string that every query reads through GetConnectionString. It is set
        /// in the constructor and refreshed by ReadData after the settings are reloaded.
        /// </summary>
        private string connectionString;
        /// <summary>
        /// Source of the connection settings. ReadData calls LoadFile on it before taking its
        /// connection string, and IdentifyMe reports its DataSource.
        /// </summary>
        private SQLConnectionM2M fsql;

        /// <summary>
        /// Rebuilds the whole in-memory tree from SQL for this agency. Returns false when the agency
        /// lookup fails, and in that case the in-memory data is left untouched, or when a later
        /// query fails, which leaves the tree read so far. An agency that is not found gives an ID
        /// of 0. That is not below zero, so the old data is still cleared and the read simply finds
        /// nothing.
        /// </summary>
        public override bool ReadData()
        {
            // Settings are reloaded first, so a changed connection string applies to every query
            // in this read, including the agency lookup.
            fsql.LoadFile();
            connectionString = fsql.GetConnectionString();
            int mgid; // Agency ID
            int gpid; // SQL ID of Master Group
            // One list serves every group. ReadSQL clears it before filling it, so each group
            // receives only its own locations.
            List<Location> theLocs = new List<Location>();

            mgid = FindAgencyID();
            if (mgid < 0)
                return false;   // No SQL Read

            // delete old data and update with SQL Data

            this.Delete();

            try
            {
                // Master groups must be in the tree before any groups are read, because
                // ReadGroupsSQL finds each row's master group by number in the tree.
                this.ReadMasterGroupsSQL(mgid);
                foreach (MasterGroup mg in this.theMasterGroups)
                {
                    // The SQL MasterGroupID is passed on, not the master group number, because the
                    // groups query filters on that ID.
                    gpid = this.FindSQLID(mg);

                    this.ReadGroupsSQL(gpid);

                    foreach (Group gp in mg.theGroups)
                    {
                        // The group's SQL ID comes from the group object itself, as set by
                        // ReadGroupsSQL, so no extra lookup query is needed here.
                        this.ReadSQL(ref theLocs, gp.GroupID);    // Get all Locations in gp.GroupID
                        foreach (Location loc in theLocs)
                        {
                            gp.theLocations.Add(loc);       // Load all Locations into Group
                        }
                        // Runs only after all of the group's locations have been added.
                        gp.DecodeSQL();
                    }


                }
            }
            catch (SqlException)
            {
                return false;
            }

            return true;
        }
        private void ReadMasterGroupsSQL(int agid)
        {   // get master groups of agid, 
            // LOAD into list
            // Create or find in list
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                // Only the agency's own master groups are selected. Their SQL IDs are not kept
                // here and are looked up again later by number.
                SQLCmd.CommandText = "SELECT MasterGroupID, MasterGroupNumber FROM MasterGroups " +
                                     "WHERE AgencyID = " + agid + " " ;

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    int mgn = SQLData.GetInt32(1);
                    // The base version is called rather than this class's override, so reading
                    // never inserts MasterGroups rows. Repeated numbers map to one master group.
                    base.FindCreateMasterGroup(mgn);
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
                // Rethrown so that ReadData can stop and return false. The finally block still
                // closes the connection.
                throw;
            }
            finally
            {
                SQLConn.Close();
            }
        }
        private void ReadGroupsSQL(int mgid)
        {   // Open this.Connect between SYLAVIO5 and SQL
            // Get all groups in this.MasterGroupNumber
            // Create Groups in SYLAVIO5 Structure
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                // Joins to the master group so each row carries the master group number needed to
                // find its MasterGroup in the tree. Rows come ordered by master group and then
                // group number.
                SQLCmd.CommandText = "SELECT MasterGroups.MasterGroupNumber, " +
                                     "Groups.GroupName, Groups.GroupNumber, Groups.GroupID, " +
                                     "CommandT1, CommandT2, CommandT3, DPNames " +
                                     "FROM MasterGroups INNER JOIN Groups ON MasterGroups.MasterGroupID " +
                                     "= Groups.MasterGroupID WHERE MasterGroups.MasterGroupID = " + mgid + " " +
                                     "ORDER BY MasterGroups.MasterGroupNumber, Groups.GroupNumber ";

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    string p1 = null, p2 = null, p3 = null, nm = null;
                    int MasterGroupNumber = SQLData.GetInt32(0);
                    string GroupName = SQLData.GetString(1);
                    int GroupNumber = SQLData.GetInt32(2);
                    int GpID = SQLData.GetInt32(3);
                    // Columns 4 to 7 may be null and are then left as null on the group. Columns 0
                    // to 3 are read with typed getters and must hold values.
                    if (!SQLData.IsDBNull(4)) p1 = SQLData.GetString(4);
                    if (!SQLData.IsDBNull(5)) p2 = SQLData.GetString(5);
                    if (!SQLData.IsDBNull(6)) p3 = SQLData.GetString(6);
                    if (!SQLData.IsDBNull(7)) nm = SQLData.GetString(7);

                    MasterGroup mg = this.FindMasterGroup(MasterGroupNumber);        // Find Master Group
                    // The SQL GroupID goes to the group along with its number and name. The four
                    // text fields are then set on the found or created group, overwriting whatever
                    // it held.
                    Group gp = mg.FindCreateGroup(GroupNumber, GroupName, GpID); // FindCreate Group
                    gp.PC1 = p1;
                    gp.PC2 = p2;
                    gp.PC3 = p3;
                    gp.DPNS = nm;
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
                throw;
            }
            finally
            {
                SQLConn.Close();
            }
        }
        private void ReadSQL(ref List<Location> theLocs, int gpid)
        {   // get all locations of gpid
            // load into theLocs
            theLocs.Clear();    // if multiple usage
            Location newLoc;
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                // Joins up to the master group so each row carries the master group and group
                // numbers the Location constructor takes.
                SQLCmd.CommandText = "SELECT Locations.LocationNumber, Locations.LocationName, Locations.IPAddress, " +
                                     "Locations.LocationType, Locations.ClockTypeInt, Locations.AssetTag, Locations.StreetAddress, " +
                                     "Locations.IMSI, MasterGroups.MasterGroupNumber, Groups.GroupNumber, Locations.Latitude, Locations.Longitude, " +
                                     "readClock, readTime, statusData, statusTime " +
                                     "FROM (MasterGroups INNER JOIN Groups ON MasterGroups.MasterGroupID=Groups.MasterGroupID) " +
                                     "INNER JOIN Locations ON Groups.GroupID=Locations.GroupID " +
                                     "WHERE Locations.GroupID = " + gpid;

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    // Create new Location 
                    int num = SQLData.GetInt32(0);
                    // Columns 0 to 11 are read with typed getters and no null checks, so each must
                    // hold a value of that type. Columns 12 to 15 are optional and get defaults
                    // below.
                    string name = SQLData.GetString(1);
                    string ip   = SQLData.GetString(2);
                    string lt   = SQLData.GetString(3);
                    int ct      = SQLData.GetInt32(4);
                    string tag  = SQLData.GetString(5);
                    string add  = SQLData.GetString(6);
                    string iMSI = SQLData.GetString(7);
                    int mgn     = SQLData.GetInt32(8);
                    int gpn     = SQLData.GetInt32(9);
                    string lat  = SQLData.GetString(10);
                    string lon  = SQLData.GetString(11);

                    newLoc = new Location(mgn, gpn, num, name, ip, lt, ct, tag, add, iMSI, lat, lon);
                    // Stays null when the column is null and is passed on that way to SetReadData.
                    byte[] readClock = null;
                    int len;
                    if (!SQLData.IsDBNull(12))
                    {
                        // When the buffer is null, GetBytes returns the full length of the field.
                        // So len sizes the array, and the second call copies the whole value from
                        // offset 0.
                        len = (int)SQLData.GetBytes(12, 0, readClock, 0, 968);
                        readClock = new byte[len];
                        SQLData.GetBytes(12, 0, readClock, 0, len);
                    }
                    // A fixed early date is used when no read time is stored. statusTime gets the
                    // same default below.
                    DateTime readTime = new DateTime(2005, 12, 25);
                    if (!SQLData.IsDBNull(13)) readTime = SQLData.GetDateTime(13);
                    
                    // Empty when no status has been stored.
                    string status = "";
                    if (!SQLData.IsDBNull(14)) status = SQLData.GetString(14);
                    DateTime statusTime = new DateTime(2005, 12, 25);
                    if (!SQLData.IsDBNull(15)) statusTime = SQLData.GetDateTime(15);
                    newLoc.SetReadData(readClock, readTime);
                    newLoc.SetStatusData(status, statusTime);
                    theLocs.Add(newLoc);
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
                throw;
            }
            finally
            {
                SQLConn.Close();
            }
        }
        /// <summary>
        /// Caches the connection result and repeats the agency lookup at most once every 60
        /// seconds. An ID below 1 counts as no connection, which covers both no matching agency (0)
        /// and a SQL error (-1).
        /// </summary>
        public override bool HasDataConnection
        {
            get
            {
                TimeSpan BetweenTest = new TimeSpan(0, 0, 60);
                if ((DateTime.Now - this.LastConnectionTest) > BetweenTest)
                {
                    int i = this.FindAgencyID();
                    if (i < 1)
                    {
                        this.LastConnectionResult = false;
                    }
                    else
                    {
                        this.LastConnectionResult = true;
                    }
                    // The test time is stamped after the lookup, so the next 60 second wait starts
                    // when the lookup ends.
                    this.LastConnectionTest = DateTime.Now;
                }
                return this.LastConnectionResult;
            }
        }

        /// <summary>
        /// Goes through HasDataConnection, so reading this message can trigger a new agency lookup
        /// when the cached result is older than 60 seconds.
        /// </summary>
        public override string GetDataConnectionError
        {
            get
            {
                if (this.HasDataConnection)
                {
                    return "No connection Error.";
                }
                else
                {
                    return "Agency SQL Connection Error.";
                }
            }
        }

        public override void SaveData(Group theGroup, int newnum)
        {   // If SQL, Group == gp(ByRef in SQL read) 
            // If Data, Group != gp(ByVal in Data read or New Group) 
            int gpid = this.FindSQLID(theGroup);
            // 0 means no row matched the group's master group and group numbers under this agency.
            if (gpid == 0)
            {   // Put Group in SQL, the Locations come along
                // The row is created under newnum, and the group takes that number before the
                // lookup below, so the lookup finds the new row.
                this.FindCreateGroup(theGroup.MasterGroupNumber, newnum);
                theGroup.GroupNumber = newnum;
                gpid = this.FindSQLID(theGroup);    // Get the Group ID
                foreach (Location theLoc in theGroup.theLocations)
                {
                    // Each location goes through FindCreateLocation, which inserts a row when it
                    // is missing, and is then written in full by its ID.
                    this.FindCreateLocation(theLoc.MasterGroupNumber, theLoc.GroupNumber, theLoc.LocationNumber);
                    int lid = this.FindSQLID(theLoc);
                    this.UpdateSQL(theLoc, lid);
                }
            }
            else
            {
                // A group already in SQL keeps its row, and only its number changes in memory.
                // UpdateSQL then writes the new number into that row by ID. Example: group 4 saved
                // as 7 finds the row of group 4, then sets GroupNumber to 7 on it.
                if (theGroup.GroupNumber != newnum)
                {
                    theGroup.GroupNumber = newnum;  // New Group Number, including SQL Group
                }
            }
            this.UpdateSQL(theGroup, gpid);
            base.SaveData(theGroup, newnum);
        }

        public override void SaveData(Location loc, int newnum)
        {
            // Same pattern for a location: look it up by its current numbers, create it under
            // newnum if missing, renumber it, update the row by ID, then run the base save.
            int locid = this.FindSQLID(loc);
            if (locid == 0)
            {   // put Location and Group in SQL, FindCreate Does it, if SQLFindCreate
                // FindCreateLocation also finds or creates the group and its SQL row, so a
                // location can be saved into a group that is not yet in SQL.
                this.FindCreateLocation(loc.MasterGroupNumber, loc.GroupNumber, newnum);
                loc.LocationNumber = newnum;
                locid = this.FindSQLID(loc);    // Get the Location ID
            }
            else
            {
                loc.LocationNumber = newnum;    // new Location, including SQL Location
            }
            this.UpdateSQL(loc, locid);
            base.SaveData(loc, newnum);
        }

        /// <summary>
        /// Returns the AgencyID whose name matches AgencyName, 0 when none matches, and -1 on a
        /// SqlException. With several matching rows, the last one read wins. Every FindSQLID
        /// overload calls this, so each lookup costs one extra query.
        /// </summary>
        public int FindAgencyID()
        {   // Get AgencyID
            // Open Master Data Base, 
            // Get Agency ID for Current Agency
            int agid = 0;
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "SELECT AgencyID FROM Agency " +
                                     "WHERE AgencyName = @agencyname ";
                // The name goes in as a parameter, and a null name is sent as an empty string
                // through SQLText.
                SQLCmd.Parameters.AddWithValue("@agencyname", SQLText(this.AgencyName));

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    agid = SQLData.GetInt32(0); // should see the value
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
                agid = -1;  // Signal Error
            }
            finally
            {
                SQLConn.Close();
            }
            return agid;
        }
        /// <summary>
        /// Deletes this agency's SQL rows by walking the in-memory tree. Locations are deleted only
        /// for groups present in memory, groups for every master group present in memory, and
        /// master groups for the whole agency. Children go before the rows that hold them.
        /// </summary>
        private void DeleteSQL()
        {
            int agid = this.FindAgencyID();
            int gpid;
            foreach (MasterGroup mg in this.theMasterGroups)
            {
                // Looked up before its groups are deleted. The lookup needs only the MasterGroups
                // row.
                int mgpid = this.FindSQLID(mg);  // Master Group ID of this - quicker direct
                foreach (Group gp in mg.theGroups)
                {
                    gpid = this.FindSQLID(gp);  // Group ID of Group
                    this.DeleteLocationsSQL(gpid);
                }
                this.DeleteGroupsSQL(mgpid);
            }
            this.DeleteMasterGroupsSQL(agid);
        }
        /// <summary>
        /// Deletes every MasterGroups row under the agency ID. A SqlException is swallowed, so the
        /// caller gets no signal if it fails.
        /// </summary>
        private void DeleteMasterGroupsSQL(int agid)
        {
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "DELETE FROM MasterGroups " +
                                     "WHERE AgencyID = " + agid;

                SQLCmd.ExecuteNonQuery();

            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
        }

        /// <summary>
        /// Deletes each group through Delete(Group), which clears its locations and its row in SQL.
        /// Then it deletes the master group's row and finally removes the master group from the
        /// tree.
        /// </summary>
        public override void Delete(MasterGroup mg)
        {
            // Delete all Groups in Master Group
            while (true)
            {
                // Always takes index 0, so the loop ends only if each Delete(Group) call removes
                // that group from mg.theGroups through the base delete it ends with.
                if (mg.theGroups.Count == 0)
                    break;
                this.Delete(mg.theGroups[0]);
            }

            // Looked up after the groups are gone. The lookup uses only the master group number
            // and the agency, so it still finds the row.
            int mgpid = this.FindSQLID(mg);  // Master Group ID of this - quicker direct

            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "DELETE FROM MasterGroups " +
                                     "WHERE MasterGroupID = " + mgpid;

                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
            base.Delete(mg);
        }

        /// <summary>
        /// Returns 0 when no row matches or the query fails, so callers cannot tell a missing row
        /// from an error. With several matches, the last one read wins.
        /// </summary>
        public int FindSQLID(MasterGroup mg)
        {   // Get SQL ID of MasterGroup
            // Open Master Data Base, 
            // Get Master Group ID for Current Agency
            int mgpid = 0;
            int agid = this.FindAgencyID();
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "SELECT MasterGroupID FROM MasterGroups " +
                                     "WHERE MasterGroupNumber = " + mg.MasterGroupNumber +
                                     " AND AgencyID = " + agid;

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    mgpid = SQLData.GetInt32(0); // should see the value
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
            return mgpid;
        }
           

        public override MasterGroup FindCreateMasterGroup(int mgn)
        {   // FindCreate Master Group, in SQL too
            // The tree side comes first, so the returned object exists even when the SQL insert
            // fails. The insert runs only when the lookup returns 0.
            MasterGroup mg = base.FindCreateMasterGroup(mgn);
            int mgpid = this.FindSQLID(mg);
            int agid = this.FindAgencyID();
            if (mgpid == 0)
            {   // No MasterGroupID, create one
                SqlConnection SQLConn = new SqlConnection();
                try
                {
                    SQLConn.ConnectionString = this.GetConnectionString();
                    SQLConn.Open();

                    SqlCommand SQLCmd = new SqlCommand();
                    SQLCmd.Connection = SQLConn;
                    SQLCmd.CommandText = "INSERT INTO MasterGroups " +
                                         "(MasterGroupNumber, AgencyID) VALUES ( "
                                         + mg.MasterGroupNumber + " , " +
                                           agid + " ) ";

                    SQLCmd.ExecuteNonQuery();
                }
                catch (SqlException SQLEx)
                {
                }
                finally
                {
                    SQLConn.Close();
                }
            }
            return mg;
        }

        /// <summary>
        /// Deletes every Groups row under this master group ID, whether or not the group is in
        /// memory.
        /// </summary>
        private void DeleteGroupsSQL(int mgid)
        {
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "DELETE FROM Groups " +
                                     "WHERE MasterGroupID = " + mgid;

                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
        }

        /// <summary>
        /// Writes the name, the number and the four text fields into the row with this GroupID.
        /// BuildSQL is called on the group first, before PC1 to PC3 and DPNS are read. Unlike the
        /// other writers here, it rethrows SqlException.
        /// </summary>
        public void UpdateSQL(Group theGroup, int gpid)
        {
            theGroup.BuildSQL();
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                // The group number is concatenated inside quotes. The text fields go in as
                // parameters, with null sent as an empty string.
                SQLCmd.CommandText = "UPDATE Groups SET GroupName = @groupname" +
                                     ", GroupNumber = '" + theGroup.GroupNumber +
                                     "', CommandT1 = @commandt1" +
                                     ", CommandT2 = @commandt2" +
                                     ", CommandT3 = @commandt3" +
                                     ", DPNames = @dpnames" +
                                     " FROM Groups " +
                                     "WHERE GroupID = " + gpid;
                SQLCmd.Parameters.AddWithValue("@groupname", SQLText(theGroup.GroupName));
                SQLCmd.Parameters.AddWithValue("@commandt1", SQLText(theGroup.PC1));
                SQLCmd.Parameters.AddWithValue("@commandt2", SQLText(theGroup.PC2));
                SQLCmd.Parameters.AddWithValue("@commandt3", SQLText(theGroup.PC3));
                SQLCmd.Parameters.AddWithValue("@dpnames", SQLText(theGroup.DPNS));

                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
                throw;
            }
            finally
            {
                SQLConn.Close();
            }
        }


        /// <summary>
        /// Matches on master group number, group number and agency through the join. So it depends
        /// only on the numbers of the object passed in, which lets ConvertCSVtoSQL look up rows
        /// with groups taken from another FileData.
        /// </summary>
        public int FindSQLID(Group gp)
        {   // Get SQL ID of Group
            // Open Master Data Base, 
            // Get Group ID for Current Agency
            int agid = this.FindAgencyID();
            int gpid = 0;
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "SELECT Groups.GroupID " +
                                     "FROM MasterGroups INNER JOIN Groups ON MasterGroups.MasterGroupID = Groups.MasterGroupID " +
                                     "WHERE MasterGroups.MasterGroupNumber = " + gp.MasterGroupNumber + 
                                     " AND Groups.GroupNumber = " + gp.GroupNumber +
                                     "  AND MasterGroups.AgencyID = " + agid + " ";

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    gpid = SQLData.GetInt32(0); // should see the value
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
            return gpid;
        }

        public override void Delete(Group gp)
        {
            // Looked up while the group's numbers still match its row.
            int gpid = this.FindSQLID(gp);

            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                // Locations are removed before the group row, on the same open connection. An
                // error in either delete is swallowed, and the base delete still runs.
                SQLCmd.CommandText = "DELETE FROM Locations " +
                                     "WHERE GroupID = " + gpid;
                SQLCmd.ExecuteNonQuery();

                SQLCmd.CommandText = "DELETE FROM Groups " +
                                     "WHERE GroupID = " + gpid;
                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
            base.Delete(gp);
        }

        /// <summary>
        /// Both the master group and the group are found or created through the base class, so this
        /// path never inserts a MasterGroups row. If none exists, mgpid is 0 and procAddGroup
        /// receives that value.
        /// </summary>
        public override Group FindCreateGroup(int mgn, int gpn)
        {   // FindCreate Group, in SQL too, via procAddGroup
            int mgpid;
            int gpid;

            MasterGroup mg = base.FindCreateMasterGroup(mgn);
            Group gp = base.FindCreateGroup(mgn, gpn);     // Group has mgn set

            gpid = this.FindSQLID(gp);

            if (gpid == 0)
            {   // No GroupID, create one
                mgpid = this.FindSQLID(mg);

                SqlConnection SQLConn = new SqlConnection();
                try
                {
                    SQLConn.ConnectionString = this.GetConnectionString();
                    SQLConn.Open();

                    SqlCommand SQLCmd = new SqlCommand();
                    SQLCmd.Connection = SQLConn;
                    // The stored procedure receives the SQL master group ID, the group number and
                    // the group's name as held in memory.
                    SQLCmd.CommandText = "procAddGroup";
                    SQLCmd.Parameters.AddWithValue("@mgid", mgpid);
                    SQLCmd.Parameters.AddWithValue("@gpnum", gp.GroupNumber);
                    SQLCmd.Parameters.AddWithValue("@name", gp.GroupName);
                    SQLCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    SQLCmd.ExecuteNonQuery();
                }
                catch (SqlException SQLEx)
                {
                }
                finally
                {
                    SQLConn.Close();
                }
            }
            return gp;
        }

        /// <summary>
        /// Deletes every Locations row whose GroupID matches. Errors are swallowed.
        /// </summary>
        private void DeleteLocationsSQL(int gpid)
        {
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "DELETE FROM Locations " +
                                     "WHERE GroupID = " + gpid;

                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
        }

        /// <summary>
        /// Writes every descriptive field of the location into the row with this ID. The read clock
        /// and status columns are left alone; those are written by SaveReadData and SaveStatusData.
        /// Errors are swallowed.
        /// </summary>
        public void UpdateSQL(Location loc, int locid)
        {
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                // LocationNumber is concatenated bare and ClockType inside quotes. The text fields
                // are parameters, with null sent as an empty string.
                SQLCmd.CommandText = "UPDATE Locations SET LocationType = @locationtype" +
                                     ", LocationName = @locationname" +
                                     ", LocationNumber = " + loc.LocationNumber +
                                     ", IPAddress = @ipaddress" +
                                     ", ClockTypeInt = '" + loc.ClockType +
                                     "', AssetTag = @assettag" +
                                     ", StreetAddress = @streetaddress" +
                                     ", IMSI = @imsi" +
                                     ", Latitude = @latitude" +
                                     ", Longitude = @longitude" +
                                     " FROM Locations " +
                                     "WHERE LocationID =  " + locid + " ";
                SQLCmd.Parameters.AddWithValue("@locationtype", SQLText(loc.LocationType));
                SQLCmd.Parameters.AddWithValue("@locationname", SQLText(loc.Name));
                SQLCmd.Parameters.AddWithValue("@ipaddress", SQLText(loc.IPAddress));
                SQLCmd.Parameters.AddWithValue("@assettag", SQLText(loc.AssetTag));
                SQLCmd.Parameters.AddWithValue("@streetaddress", SQLText(loc.StreetAddress));
                SQLCmd.Parameters.AddWithValue("@imsi", SQLText(loc.IMSI));
                SQLCmd.Parameters.AddWithValue("@latitude", SQLText(loc.Latitude));
                SQLCmd.Parameters.AddWithValue("@longitude", SQLText(loc.Longitude));

                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
        }

        /// <summary>
        /// Keyed on the three numbers plus the agency. A location renumbered in memory is no longer
        /// found under its old number, so the save methods look it up before renumbering it.
        /// </summary>
        public int FindSQLID(Location loc)
        {   // Get SQL ID of Location
            // Open Master Data Base, 
            // Get Location ID for Current Agency
            int agid = this.FindAgencyID();
            int locid = 0;
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "SELECT Locations.LocationID " +
                                     "FROM (MasterGroups INNER JOIN Groups ON MasterGroups.MasterGroupID=Groups.MasterGroupID) INNER JOIN Locations ON Groups.GroupID=Locations.GroupID " +
                                     "WHERE Locations.LocationNumber = " + loc.LocationNumber + 
                                     " AND Groups.GroupNumber = " + loc.GroupNumber +
                                     " AND MasterGroups.MasterGroupNumber = " + loc.MasterGroupNumber +
                                     "  AND MasterGroups.AgencyID = " + agid;

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    locid = SQLData.GetInt32(0); // should see the value
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
            return locid;
        }

        public override void Delete(Location loc)
        {
            // The tree removal runs first. The SQL lookup that follows still works, because it
            // uses only the numbers held by loc.
            base.Delete(loc);

            int lid = this.FindSQLID(loc);

            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "DELETE FROM Locations " +
                                     "WHERE LocationID = " + lid;
                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
        }

        public override Location FindCreateLocation(int mgn, int gpn, int locn)
        {
            int gpid;
            int locid;

            // Goes through this class's FindCreateGroup, so a missing group row is created in SQL
            // before the location is inserted under its GroupID.
            Group gp = this.FindCreateGroup(mgn, gpn);
            Location theLoc = base.FindCreateLocation(mgn, gpn, locn);

            locid = this.FindSQLID(theLoc);
            if (locid == 0)
            {   // No LocationID, create one
                // Looked up here because FindCreateGroup returns the group object, not its ID.
                gpid = this.FindSQLID(gp);

                SqlConnection SQLConn = new SqlConnection();
                try
                {
                    SQLConn.ConnectionString = this.GetConnectionString();
                    SQLConn.Open();

                    SqlCommand SQLCmd = new SqlCommand();
                    SQLCmd.Connection = SQLConn;
                    SQLCmd.CommandText = "procAddLocation";
                    // The location's fields are passed as they stand, not through SQLText as
                    // UpdateSQL does.
                    SQLCmd.Parameters.AddWithValue("@groupid", gpid);
                    SQLCmd.Parameters.AddWithValue("@locationtype", theLoc.LocationType);
                    SQLCmd.Parameters.AddWithValue("@locationname", theLoc.Name);
                    SQLCmd.Parameters.AddWithValue("@locationnumber", theLoc.LocationNumber);
                    SQLCmd.Parameters.AddWithValue("@ipaddress", theLoc.IPAddress);
                    SQLCmd.Parameters.AddWithValue("@clocktypeint", theLoc.ClockType);
                    SQLCmd.Parameters.AddWithValue("@assettag", theLoc.AssetTag);
                    SQLCmd.Parameters.AddWithValue("@streetaddress", theLoc.StreetAddress);
                    SQLCmd.Parameters.AddWithValue("@imsi", theLoc.IMSI);
                    SQLCmd.Parameters.AddWithValue("@latitude", theLoc.Latitude);
                    SQLCmd.Parameters.AddWithValue("@longitude", theLoc.Longitude);
                    SQLCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    SQLCmd.ExecuteNonQuery();
                }
                catch (SqlException SQLEx)
                {
                }
                finally
                {
                    SQLConn.Close();
                }
            }
            return theLoc;
        }

        /// <summary>
        /// Stores the read clock's received bytes and the current local time. The time goes in as a
        /// parameter, so no culture's date format is involved.
        /// </summary>
        public override void SaveReadData(Location loc)
        {
            // The base save runs before the SQL write. The bytes stored are those the read clock
            // holds at that point.
            base.SaveReadData(loc);
            int docNumber = this.FindSQLID(loc);

            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();
                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "UPDATE a SET  a.readClock = @MS " +
                                     ",a.readTime = @readTime " +
                                     "FROM Locations a WHERE a.LocationID = " + docNumber;

                // Taken from the location's read clock.
                byte[] MS = loc.GetReadClock().GetRxData();
                // Sized to the array's length, so the Binary parameter holds the whole array.
                SQLCmd.Parameters.Add("MS", System.Data.SqlDbType.Binary, MS.Length).Value = MS;
                SQLCmd.Parameters.AddWithValue("@readTime", System.DateTime.Now);
                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }

        }

        /// <summary>
        /// Stores the status text and the current local time. As in SaveReadData, the time goes in
        /// as a parameter.
        /// </summary>
        public override void SaveStatusData(Location loc)
        {
            // The row is found by the location's current numbers, the same way as in SaveReadData.
            int locid = this.FindSQLID(loc);

            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();
                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "UPDATE a SET  a.statusData = @statusdata " +
                                     ", a.statusTime = @statusTime " +
                                     "FROM Locations a WHERE a.LocationID = " + locid;
                // The status text comes from the location's status clock and is sent as an empty
                // string when null.
                SQLCmd.Parameters.AddWithValue("@statusdata", SQLText(loc.GetStatusClock().StatusData));
                SQLCmd.Parameters.AddWithValue("@statusTime", System.DateTime.Now);

                SQLCmd.ExecuteNonQuery();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
        }

        /// <summary>
        /// Replaces the list's contents with the agency's IMSI values in ascending order, joining
        /// SIMCards to Agency by name. On a SqlException the list keeps whatever was read before
        /// the error.
        /// </summary>
        public override void FillIMSI(ref List<string> theIMSI)
        {
            theIMSI.Clear();
            SqlConnection SQLConn = new SqlConnection();
            try
            {
                SQLConn.ConnectionString = this.GetConnectionString();
                SQLConn.Open();

                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = SQLConn;
                SQLCmd.CommandText = "SELECT SIMCards.IMSI FROM SIMCards " +
                                     "INNER JOIN Agency " +
                                     "ON SIMCards.AgencyID = Agency.AgencyID " +
                                     "WHERE AgencyName = @agencyname " +
                                     "ORDER BY SIMCards.IMSI ";
                SQLCmd.Parameters.AddWithValue("@agencyname", SQLText(this.AgencyName));

                SqlDataReader SQLData = SQLCmd.ExecuteReader();
                while (SQLData.Read())
                {
                    string iMSI = SQLData.GetString(0);
                    theIMSI.Add(iMSI);
                }

                SQLData.Close();
            }
            catch (SqlException SQLEx)
            {
            }
            finally
            {
                SQLConn.Close();
            }
        }
        /// <summary>
        /// The connection string taken here comes from the settings as they are before LoadFile,
        /// and ReadData reloads them. The last connection test is set to an early fixed date, so
        /// the first HasDataConnection check always queries.
        /// </summary>
        public FileDataSQL(string an, string pw) : base(an, pw)
        {
            fsql = new SQLConnectionAgencySQL();
            connectionString = fsql.GetConnectionString();
            this.LastConnectionTest = new DateTime(2005, 12, 25);

            this.LastConnectionResult = false;

        }

        public override string IdentifyMe()
        {
            return "SQL located at " + fsql.DataSource + ".";
        }

        public string GetConnectionString()
        {
            return this.connectionString;
        }

        /// <summary>
        /// Used for parameter values so that none of them is null.
        /// </summary>
        private static string SQLText(object value)
        {   // Same text as string concatenation gives, null becomes empty
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Replaces the agency's SQL data with data read through a plain FileData. It loads SQL
        /// into the tree, deletes the SQL rows by that tree, and clears the tree. Then it recreates
        /// each master group, group and location in SQL and in this tree, and copies the fields
        /// over.
        /// </summary>
        public override void ConvertCSVtoSQL()
        {   // Clear SQLAgency Data
            // Create SQLAgency from SYLAVIO5 Data for the Agency
            this.ReadData();  // SQL DataLoaded
            this.DeleteSQL(); // SQL Data Deleted By Agency
            this.Delete();  // SYLAVIO Data Deleted Completely

            // Load SQLAgency data into SYLAVIO Data
            FileData tp = new FileData("c:\\sylavio\\cpr3", this.AgencyName, this.Password);
            // Fills tp's own tree, which is separate from this object's tree.
            tp.ReadData();

            int gpid;
            int locid;
            foreach (MasterGroup mg in tp.theMasterGroups)
            {
                MasterGroup nmg = this.FindCreateMasterGroup(mg.MasterGroupNumber);

                foreach (Group gp in mg.theGroups)
                {
                    Group ngp = this.FindCreateGroup(mg.MasterGroupNumber, gp.GroupNumber);

                    // The file group has the same numbers as the row just created, so the lookup
                    // finds that row. Its fields are written only after all of its locations.
                    gpid = this.FindSQLID(gp);
                    foreach (Location cl in gp.theLocations)
                    {
                        Location theLoc = this.FindCreateLocation(cl.MasterGroupNumber, cl.GroupNumber, cl.LocationNumber);
                        // Looked up with the file location's numbers, which match the row
                        // FindCreateLocation just ensured.
                        locid = this.FindSQLID(cl);
                        // Writes the file location's fields into the row, not those of the new
                        // tree object.
                        this.UpdateSQL(cl, locid);
                    }
                    this.UpdateSQL(gp, gpid);
                }
            }
        }
    }
}
