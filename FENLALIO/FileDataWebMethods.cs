/*
 * Keeps the agency's master groups, groups and locations in step with a SQL database by overriding
 * FileData's in-memory operations. Each override does the base in-memory work and then makes the
 * matching call on a new LibrarySQL.RTCSQL, built from AgencyName, Password and the connection
 * string fetched once in the constructor. ReadData fills memory from bulk queries. Creates and
 * deletes are copied to the database, and deletes cascade from master group to groups to
 * locations. ConvertCSVtoSQL loads file-based data into memory and sends it to the database as one
 * batch of SQL statements.
 */
using System;
using System.Collections.Generic;
namespace FENLALIO
{
    public class FileDataWebMethods : FileData
    {
        /// <summary>
        /// Fetched once in the constructor and reused for every RTCSQL instance this class creates.
        /// </summary>
        private string ConnectionString;

        public FileDataWebMethods(string an, string pw) : base(an, pw)
        {


            LibraryRTCM2M.SQLConnectionM2M connector = new LibraryRTCM2M.SQLConnectionM2M();
            ConnectionString = connector.GetConnectionString();
            // Setting the last test far in the past with a false result makes the first
            // HasDataConnection read run a real test instead of returning the cached value.
            LastConnectionTest = new System.DateTime(2005, 12, 25);
            LastConnectionResult = false;

        }

        public override string IdentifyMe()
        {
            return "Data located at data-host.example.";
        }
        public override bool ReadData()
        {
            LibrarySQL.RTCSQL setupSql;
            setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);

            string[] names;
            int[] gnums, mgnums;
            string[] pc1, pc2, pc3, dpns;
            // The seven out arrays are parallel: index i of each describes one group. The loop
            // below takes its count from mgnums.
            setupSql.ReadBulk(out mgnums, out gnums, out names, out pc1, out pc2, out pc3, out dpns);

            for (int i = 0; i < mgnums.Length; i++)
            {
                // Calls the base method directly, so building memory from the database skips this
                // class's override, which would also issue a database FindCreateMasterGroup for
                // every row read.
                MasterGroup theMGroup = base.FindCreateMasterGroup(mgnums[i]);
                Group aGroup = new Group(names[i], mgnums[i], gnums[i]);
                aGroup.PC1 = pc1[i];
                aGroup.PC2 = pc2[i];
                aGroup.PC3 = pc3[i];
                aGroup.DPNS = dpns[i];
                aGroup.DecodeSQL();
                theMGroup.theGroups.Add(aGroup);
            }           

            List<Location> Locs = new List<Location>();

            // Locations are read only after all groups exist, so FindGroup can place each one. A
            // location whose group is not found is left out of memory.
            Locs = setupSql.ReadLocationBulk();

            foreach (Location theLocation in Locs)
            {
                Group theGroup = this.FindGroup(theLocation);
                if (theGroup != null)
                {
                    theGroup.theLocations.Add(theLocation);
                }

            }

            // Returns true whenever the reads above finish without throwing.
            return true; 
                    }

        public override bool HasDataConnection
        {
            get
            {
                // The result is cached for 60 seconds. For example, reads at 0s and 45s share one
                // test, and a read at 61s runs a new one.
                System.TimeSpan aDecade = new System.TimeSpan(0, 0, 60);
                if (System.DateTime.Now-this.LastConnectionTest > aDecade)
                {

                    LibrarySQL.RTCSQL theCon = new LibrarySQL.RTCSQL(this.AgencyName, this.Password, ConnectionString);
                    // The time is stamped before the test, so a slow or failing test still starts
                    // a new 60-second window.
                    LastConnectionTest = DateTime.Now;
                    int theRet;
                    // Any code other than NO_CONNECTION_ERROR counts as no connection.
                    if (theCon.TestConnection(out theRet)!= LibrarySQL.RTCSQL.NO_CONNECTION_ERROR )
                    {
                        LastConnectionResult = false;                      ;
                    }
                    else
                        LastConnectionResult = true;
                    

                }

                return LastConnectionResult;  
            }

        }

/// <summary>
/// return the error that the SQL connection has
/// </summary>
        public override string GetDataConnectionError
        {
            get
            {
                LibrarySQL.RTCSQL theCon = new LibrarySQL.RTCSQL(this.AgencyName, this.Password, ConnectionString);     
                // Unlike HasDataConnection, this is not cached: every read runs a new test. Codes
                // outside 0 to 3 fall through to the generic message.
                switch (theCon.TestConnection())
                {
                    case 0:
                        return "No Connection Error.";
                    case 1:
                        return "Cannot Connect to database.";
                    case 2:
                        return "Agency password incorrect.";
                    case 3:
                        return "Agency name does not exist.";
                }
                return "Unknown connection error.";
                
            }
        }
 
        #region SaveChangesToMemory
        public override void SaveData(Location loc, int newnum)
        {
            LibrarySQL.RTCSQL saveSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);

            // The database save receives the location while it still carries its old
            // LocationNumber, with the new number passed separately. Only then is the in-memory
            // number changed.
            saveSql.SaveData(loc, newnum);

            loc.LocationNumber = newnum;
            base.SaveData(loc, newnum);
        }


        public override void SaveData(Group theGroup, int newnum)
        {
            LibrarySQL.RTCSQL saveSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);

            saveSql.SaveData(theGroup, newnum);

            base.SaveData(theGroup, newnum);
        }


        public override void SaveReadData(Location loc)
        {
            base.SaveReadData(loc);
            LibrarySQL.RTCSQL saveSql;
            System.DateTime aaatime = System.DateTime.Now;
            saveSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);
            // DateTime.Now is local time, and marking it Unspecified passes the same clock value
            // to the SQL layer without a Local kind.
            aaatime = System.DateTime.SpecifyKind(aaatime, System.DateTimeKind.Unspecified);
            saveSql.SaveReadData(loc, aaatime);

        }

        public override void SaveStatusData(Location loc)
        {
            base.SaveReadData(loc);
            LibrarySQL.RTCSQL saveSql;
            System.DateTime aaatime = System.DateTime.Now;
            saveSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);
            aaatime = System.DateTime.SpecifyKind(aaatime, System.DateTimeKind.Unspecified);
            saveSql.SaveStatusData(loc, aaatime);
        }



        #endregion

        #region CreateData
        public override MasterGroup FindCreateMasterGroup(int mgn)
        {
            // The in-memory find-or-create runs first. The database call then uses the number from
            // the returned object, so memory and database hold the same master group number.
            MasterGroup mg = base.FindCreateMasterGroup(mgn);

            LibrarySQL.RTCSQL setupSql;
            setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);

            setupSql.FindCreateMasterGroup(mg.MasterGroupNumber);

            return mg;
        }

        public override Group FindCreateGroup(int mgn, int gpn)
        {
            // Same order as the master group version: memory first, then the database with the
            // same numbers, and the in-memory object is returned.
            Group newgp = base.FindCreateGroup(mgn, gpn);

            LibrarySQL.RTCSQL setupSql;
            setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);

            setupSql.FindCreateGroup(mgn,gpn);

            return newgp;
        }

        public override Location FindCreateLocation(int mgn, int gpn, int locn)
        {
            Location newl = base.FindCreateLocation(mgn, gpn, locn);

            LibrarySQL.RTCSQL setupSql;
            setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);

            setupSql.FindCreateLocation(mgn, gpn, locn);

            return newl;
        }
        #endregion

        #region DeleteFromMemory
        public override void Delete(MasterGroup mg)
        {
            base.Delete(mg);

            //This assures that all of the locations found in this master group will be deleted first
            foreach (Group theG in mg.theGroups)
            {
                // Delete resolves to this class's override, so each group's location rows and then
                // the group row are deleted from the database before the master group row.
                Delete(theG);
            }

            LibrarySQL.RTCSQL setupSql;
            setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);
            setupSql.Delete(mg);
        }

        public override void Delete(Group theGp)
        {
            base.Delete(theGp);

            foreach (Location theLoc in theGp.theLocations)
            {
                // Each location row is deleted from the database before its group row.
                Delete(theLoc);
            }

            LibrarySQL.RTCSQL setupSql;
            setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);
            setupSql.Delete(theGp);
        }

        public override void Delete(Location theLoc)
        {

            base.Delete(theLoc);

            LibrarySQL.RTCSQL setupSql;
            setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);
            setupSql.Delete(theLoc);
        }

        #endregion 

        #region IMSI
        public override void FillIMSI(ref List<String> theIMSI)
        {
            LibrarySQL.RTCSQL setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);
            // The list is passed by reference and filled by the SQL layer.
            setupSql.FillIMSI(ref theIMSI);        
        }
        #endregion 

        #region Conversion
        private static string SqlText(object value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal; for example,
            // it's becomes it''s.
            return Convert.ToString(value).Replace("'", "''");
        }

        public override void ConvertCSVtoSQL()
        {
            LibrarySQL.RTCSQL setupSql = new LibrarySQL.RTCSQL(AgencyName, Password, ConnectionString);
            List<string> sqlCommands = new List<string>();
            // The parameterless Delete runs before any file data is read or sent.
            setupSql.Delete();

            FileData readCSV = new FileData("c:\\sylavio\\cpr3",AgencyName,Password);
            readCSV.ReadData();
            // The file data is read into a separate FileData instance and archived before its
            // contents are turned into SQL.
            readCSV.MakeArchive();

            // The statements form one T-SQL batch. The variables are declared first, and each
            // select sets @agid, @mgid or @gpid for the inserts that follow it, so the order of
            // this list matters.
            sqlCommands.Add("declare @agid int");
            sqlCommands.Add("declare @mgid int");
            sqlCommands.Add("declare @gpid int");

            sqlCommands.Add("select @agid = agencyid from agency where agencyname = '" + SqlText(AgencyName)  + "' ");
            
            foreach (MasterGroup theMG in readCSV.theMasterGroups)
            {
                sqlCommands.Add("INSERT INTO MasterGroups (MasterGroupNumber, AgencyID) VALUES ( " + theMG.MasterGroupNumber + " , @agid ) ");
                // Looks up the id of the master group just inserted, matched by agency and number,
                // so its groups can point to it.
                sqlCommands.Add("select @mgid = mastergroupid from mastergroups where mastergroups.agencyid = @agid and " + theMG.MasterGroupNumber + " = mastergroupnumber ");

                foreach (Group theG in theMG.theGroups)
                {
                    // BuildSQL runs before PC1 to PC3 and DPNS are read into the insert below.
                    theG.BuildSQL();

                    string bstr = "INSERT INTO groups (groupname, groupnumber,mastergroupid, CommandT1,CommandT2,CommandT3,DPNames )";

                    bstr = bstr + @"values ( '" + SqlText(theG.GroupName) + "' , " + theG.GroupNumber + @" , @mgid , ";
                    bstr = bstr + "'" + SqlText(theG.PC1) + @"','";
                    bstr = bstr + SqlText(theG.PC2) + @"','";
                    bstr = bstr + SqlText(theG.PC3) + @"','";
                    bstr = bstr + SqlText(theG.DPNS) + "')";
                    sqlCommands.Add(bstr);

                    sqlCommands.Add("select @gpid = groupid from groups where mastergroupid = @mgid and groupnumber = " + theG.GroupNumber);

                    
                    foreach (Location theLoc in theG.theLocations)
                    {
                        bstr = "INSERT INTO locations (groupid, locationname, locationnumber, ipaddress,imsi,locationtype,ClockTypeInt,latitude, longitude) ";

                        bstr = bstr + @"values ( @gpid, '" + SqlText(theLoc.Name) + "'," + theLoc.LocationNumber + ",'";
                        bstr = bstr + SqlText(theLoc.IPAddress) + "','";
                        bstr = bstr + SqlText(theLoc.IMSI) + @"','";
                        // ClockTypeInt is written as the literal 3 for every location.
                        bstr = bstr + SqlText(theLoc.LocationType) + "',3,'";
                        bstr = bstr + SqlText(theLoc.Latitude) +"','";
                        bstr = bstr + SqlText(theLoc.Longitude) + "')";                      
                        sqlCommands.Add(bstr);
                    }
                }
            }

            int i = 0;
            // Copies the list into an array because SendBulk takes a string array by reference.
            // All statements go to the database in that one call.
            string[] strings = new string[sqlCommands.Count];
            foreach (string s in sqlCommands)
            {
                strings[i++] = s;

            }
            setupSql.SendBulk(ref strings);
        }
        #endregion 


    }
}
