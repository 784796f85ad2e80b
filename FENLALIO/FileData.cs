/*
 * Loads and saves a tree of master groups, groups, locations, day plans, steps and annual plans,
 * either from CSV files in one folder or from SQL Server tables. ReadData and ReadDataSQL empty
 * the live list and rebuild it through find-or-create lookups, so a master group or group is
 * created the first time any record names it. SaveData rewrites four CSV files and then computes a
 * CRC over each, so callers can tell when the files change. SaveDataSQL writes master groups,
 * groups, locations and day plans only when they are flagged dirty, and it rewrites steps and
 * annual plans as whole sets. A second list, filled by StartSave, is an editable snapshot that
 * SaveSaveData writes to the same four files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace FENLALIO
{
    /// <summary>
    /// The same instance can be filled from files and saved to SQL, or the other way round, because
    /// every read and save path works on theMasterGroups.
    /// </summary>
    public class FileData
    {
        /// <summary>
        /// Folder that holds every CSV file this class reads or writes, profile.csv included; it
        /// changes only through a constructor or SetPath.
        /// </summary>
        private string _basepath;

        /// <summary>
        /// The live model. ReadData and ReadDataSQL empty it first, and every lookup, save and tree
        /// fill walks it in list order, which is the order in which master groups were first met
        /// while reading.
        /// </summary>
        private List<MasterGroup> theMasterGroups = new List<MasterGroup>(); 
        /// <summary>
        /// Snapshot list filled by StartSave and edited through the Save* lookups; the SaveSave*
        /// writers read only this list.
        /// </summary>
        private List<MasterGroup> theSaveMasterGroups = new List<MasterGroup>();
        /// <summary>
        /// Set by ReadProfile from profile.csv and reset to false by SetDefaults; callers see them
        /// through the read-only properties at the end of the class.
        /// </summary>
        bool _sendtime3am;
        bool _validatemf;

        /// <summary>
        /// Raised by SaveData and SaveDataSQL and consumed by the IsNew getter.
        /// </summary>
        bool _isnewdata;

        /// <summary>
        /// One 16-bit checksum per data file, computed by MakeCRCs from the file bytes on disk
        /// after ReadData and SaveData. They describe the files and not in-memory edits, and a file
        /// that cannot be opened gives 0.
        /// </summary>
        public ushort theStepsCRC;
        public ushort theGroupsCRC;
        public ushort theLocationsCRC;
        public ushort theDayplansCRC;

        /// <summary>
        /// Uses a fixed default folder; no data is loaded until ReadData or ReadDataSQL is called.
        /// </summary>
        public FileData()
        {
            SetDefaults();
            _basepath = @"c:\sylavio\cpr3";
            _isnewdata = false;
        }

        /// <summary>
        /// fn is a folder, not a file name: Path.Combine adds each CSV file name to it.
        /// </summary>
        public FileData(string fn)
        {
            SetDefaults();
            _basepath = fn;
            _isnewdata = false;
        }
        /// <summary>
        /// Runs from both constructors and again at the start of every ReadProfile, so a key
        /// missing from profile.csv falls back to false.
        /// </summary>
        private void SetDefaults()
        {
            _sendtime3am = false;
            _validatemf = false;
        }
        public string BasePath
        {
            get { return _basepath; }
        }
        /// <summary>
        /// Each table reader opens its own connection, and a SqlException only skips that table, so
        /// the model may be partly filled. profile.csv is still read from the base folder, and the
        /// CRC fields keep their earlier values.
        /// </summary>
        public void ReadDataSQL()
        {
            // Empties the list so a reload does not merge into data from an earlier read.
            theMasterGroups.RemoveRange(0, theMasterGroups.Count);
            ReadMasterGroupsSQL();
            ReadGroupsSQL();
            ReadLocationsSQL();
            ReadDayplansSQL();
            ReadStepsSQL();
            ReadAnnualplansSQL();
            ReadProfile();
        }
        /// <summary>
        /// A missing or unreadable file leaves only its part of the model empty. MakeCRCs runs
        /// last, so the CRC fields match the files just loaded; override.csv and profile.csv are
        /// not covered by any CRC.
        /// </summary>
        public void ReadData()
        {
            theMasterGroups.RemoveRange(0, theMasterGroups.Count);
            ReadGroups();
            ReadLocations();
            ReadAnnualPlans();
            ReadSteps();
            ReadOverrides();
            ReadProfile();
            MakeCRCs();
        }

        /// <summary>
        /// Adds one top-level node per group and leaves master groups out as nodes. tv is not
        /// cleared here, so a second call adds every group again.
        /// </summary>
        public void FillMainTree(TreeView tv, bool showLocations)
        {
            foreach (MasterGroup mg in theMasterGroups)
            {
                foreach (Group g in mg.theGroups)
                {
                    tv.Nodes.Add(g.DrawMainTree(showLocations));
                }
            }
        }
        /// <summary>
        /// Linear search that returns the first match, or null when no master group has that
        /// number.
        /// </summary>
        public MasterGroup FindMasterGroup(int mg)
        {
            foreach (MasterGroup m in theMasterGroups)
            {
                if(m.MasterGroupNumber == mg)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// The new master group is appended and then looked up again, so the caller gets the
        /// instance stored in the list. Example: on an empty list, mgn 3 adds MasterGroup(3), and
        /// the second lookup returns it. A number already present is never added twice through this
        /// method.
        /// </summary>
        public MasterGroup FindCreateMasterGroup( int mgn)
        {
            MasterGroup mg = FindMasterGroup(mgn);
            if (mg == null)
            {
                theMasterGroups.Add(new MasterGroup(mgn));
                mg = FindMasterGroup(mgn);
            }
            return mg;
        }

        /// <summary>
        /// Gives the same result as FindCreateMasterGroup but returns the new element by index
        /// Count-1, which relies on Add placing it at the end.
        /// </summary>
        MasterGroup FindMCreateMasterGroup( int mg)
        {
            int x;
            foreach (MasterGroup m in theMasterGroups)
            {
                if (m.MasterGroupNumber == mg)
                {
                    return m;
                }
            }
            theMasterGroups.Add(new MasterGroup(mg));
            x = theMasterGroups.Count() - 1;
            return theMasterGroups[x];
        }

        /// <summary>
        /// Swaps the folder and returns the previous one so the caller can restore it. Nothing is
        /// reloaded and the CRC fields are not recomputed, so they still describe the old folder's
        /// files.
        /// </summary>
        public string SetPath(string bp)
        {
            string ret = _basepath;
            _basepath = bp;
            return ret;
        }
        /// <summary>
        /// Record layout is Group,master group,name,group number, and a line must split into
        /// exactly four fields. For example, Group,2,North,7 gives group 7, named North, in master
        /// group 2; a name that contains a comma makes five fields, and that line is skipped.
        /// </summary>
        private void ReadGroups()
        {
            string fn = Path.Combine(_basepath, "groups.csv");
            try
            {
                using (StreamReader rd = new StreamReader(fn))
                {
                    string line;
                    int mg;
                    int gp;
                    string name;
                    String[] s;
                    MasterGroup cmg;
                    // A malformed number makes int.Parse throw, and the catch below ends the whole
                    // file at that line while keeping the groups already loaded. A missing file
                    // loads nothing.
                    while ((line = rd.ReadLine()) != null)
                    {
                        s = line.Split(',');
                        if ((s[0] == "Group") && (s.Count() == 4))
                        { 
                            mg = int.Parse(s[1]);
                            name = s[2];
                            gp = int.Parse(s[3]);
                            cmg = FindCreateMasterGroup(mg);
                            cmg.FindCreateGroup(gp, name);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return;
        }

        /// <summary>
        /// Reads locations.csv. A Location record needs at least six fields; a seventh field, if
        /// present, is the IP address, and without it the address is empty. PhoneNumber, IMSI and
        /// Ignore records only change a location that is already loaded. Such a record must
        /// therefore come after that location's Location line, or it is dropped without notice.
        /// </summary>
        private void ReadLocations()
        {
            string fn = Path.Combine(_basepath, "locations.csv");
            try
            {
                using (StreamReader rd = new StreamReader(fn))
                {
                    string line;
                    int gp;
                    int mg;
                    int lc;
                    string locationType;
                    String[] s;
                    string ipAddress;
                    string name;
                    MasterGroup cmg;
                    Group cgp;
                    Location cloc;
                    Location cloc2;
                    Location cloc3;                        
                    // Every line is tested against all four record kinds, but only one can match
                    // because they differ in the first field.
                    while ((line = rd.ReadLine()) != null)
                    {
                        s = line.Split(',');                       
                        if ((s[0] == "Location") && (s.Count() >= 6)) 
                        {                            
                            // Location layout: Location,group,master group,location
                            // type,name,location number. Group comes before master group.
                            gp = int.Parse(s[1]);
                            mg = int.Parse(s[2]);
                            locationType = s[3];
                            name = s[4];
                            lc = int.Parse(s[5]);
                            // Example: Location,7,2,T,Lobby,4 has six fields, so it loads location
                            // 4 of group 7 in master group 2 with an empty IP address.
                            if (s.Count() >= 7)
                            {
                                ipAddress = s[6];
                            }
                            else
                            {
                                ipAddress = "";
                            }
                            // An eighth field must be an integer; any other text throws, and
                            // reading stops at that line.
                            if (s.Count() >= 8)
                            {
                                int clockType;
                                clockType = int.Parse(s[7]);
                            }

                            // The master group and group are made on demand, so a Location line
                            // can name a group that groups.csv lacks; such a group gets no name
                            // from this path.
                            cmg = FindCreateMasterGroup(mg);
                            cgp = cmg.FindCreateGroup(gp);
                            cloc = cgp.FindCreateLocation(locationType, name, lc, ipAddress);
                        }
                        // Unlike Location, the layout here is master group, group, location,
                        // value. Even when the location is not found, the two FindCreate calls can
                        // still add an empty master group and group.
                        if ((s[0] == "PhoneNumber") && (s.Count() == 5))
                        {
                            mg = int.Parse(s[1]);
                            gp = int.Parse(s[2]);
                            lc = int.Parse(s[3]);
                            cmg = FindCreateMasterGroup(mg);
                            cgp = cmg.FindCreateGroup(gp);
                            cloc2 = cgp.FindLocation(lc);
                            if (cloc2 != null)
                            {
                                cloc2.IMSI = s[4];
                            }
                        }


                        // Same layout and lookup as the PhoneNumber record, including the empty
                        // parents it may create.
                        if ((s[0] == "IMSI") && (s.Count() == 5))
                        {
                            mg = int.Parse(s[1]);
                            gp = int.Parse(s[2]);
                            lc = int.Parse(s[3]);
                            cmg = FindCreateMasterGroup(mg);
                            cgp = cmg.FindCreateGroup(gp);
                            cloc2 = cgp.FindLocation(lc);
                            if (cloc2 != null)
                            {
                                cloc2.IMSI = s[4];
                            }
                        }
                        // Group comes before master group, as in Location. FindLocation creates
                        // nothing, and the location is only flagged, so it stays in its group's
                        // list.
                        if ((s[0] == "Ignore") && (s.Count() == 4))
                        {
                            gp = int.Parse(s[1]);
                            mg = int.Parse(s[2]);
                            lc = int.Parse(s[3]);
                            cloc3 = FindLocation(mg, gp, lc);
                            if (cloc3 != null)
                            {
                                cloc3.Disabled = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return;
        }

        /// <summary>
        /// Record layout is Step,step number,group,ap,master group,command, with exactly six
        /// fields. For example, Step,3,7,1,2,10 adds step 3 with ap 1 and command 10 to group 7 of
        /// master group 2.
        /// </summary>
        private void ReadSteps()
        {
            string fn = Path.Combine(_basepath, "steps.csv");
            try
            {
                using (StreamReader rd = new StreamReader(fn))
                {
                    string line;
                    int gp;
                    int mg;
                    int ap;
                    int step;
                    int cmd;
                    String[] s;
                    MasterGroup cmg;
                    Group cgp;

                    while ((line = rd.ReadLine()) != null)
                    {
                        s = line.Split(',');
                        if ((s[0] == "Step") && (s.Count() == 6)) 
                        {
                            step = int.Parse(s[1]);
                            gp = int.Parse(s[2]);
                            ap = int.Parse(s[3]);
                            mg = int.Parse(s[4]);
                            cmd = int.Parse(s[5]);
                            cmg = FindCreateMasterGroup(mg);
                            cgp = cmg.FindCreateGroup(gp);
                            cgp.FindCreateStep(step, ap, cmd);
                        }
                    }
                }
             }
            catch (Exception)
            {

            }
          return;
        }


        /// <summary>
        /// Step layout here is Step,master group,group,step,time,command, which differs from
        /// steps.csv. The group's override receives only the time and the command.
        /// </summary>
        private void ReadOverrides()
        {
            string fn = Path.Combine(_basepath, "override.csv");
            try
            {
                using (StreamReader rd = new StreamReader(fn))
                {
                    string line;
                    int gp;
                    int mg;
                    int time;
                    int cmd;
                    String[] s;
                    MasterGroup cmg;
                    Group cgp;
                    MasterGroup cmg1;
                    Group cgp1;

                    while ((line = rd.ReadLine()) != null)
                    {
                        s = line.Split(',');
                        if ((s[0] == "Step") && (s.Count() == 6))
                        {
                            mg = int.Parse(s[1]);
                            gp = int.Parse(s[2]);
                            int step = int.Parse(s[3]);
                            time = int.Parse(s[4]);
                            cmd = int.Parse(s[5]);
                            cmg = FindCreateMasterGroup(mg);
                            cgp = cmg.FindCreateGroup(gp);
                            cgp.theOverride.FindCreateStep(time, cmd);
                        }
                        // Layout: Enabled,master group,group,value. A value above 0 switches the
                        // override on.
                        if ((s[0] == "Enabled") && (s.Count() == 4))
                        {
                            mg = int.Parse(s[1]);
                            gp = int.Parse(s[2]);
                            int enab = int.Parse(s[3]);
                            cmg1 = FindCreateMasterGroup(mg);
                            cgp1 = cmg1.FindCreateGroup(gp);
                            cgp1.theOverride.Enabled = enab > 0;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return;
        }

        /// <summary>
        /// Adds the IP address of each location not already in tl and keeps tl's existing entries.
        /// Each check scans the whole of tl, so repeated addresses and earlier entries are never
        /// duplicated. Locations loaded without an IP field all share one empty-string entry.
        /// </summary>
        public void FillIPList(ref List<string> tl)
        {
            List<Location> tm = new List<Location>();
            Fill(ref tm);
            int exists = 0;
            foreach (Location m in tm)
            {
                exists = 0;
                foreach (string s in tl)
                {
                    if (s == m.IPAddress)
                    {
                        exists = 1;
                    }
                }
                if (exists == 0)
                {
                    tl.Add(m.IPAddress);
                }
            }

        }

        /// <summary>
        /// Stops at the first location whose GetStatus, given its own group, is above zero; an
        /// empty model returns false.
        /// </summary>
        public bool ErrorReport()
        {
            List<Location> tm = new List<Location>();
            Fill(ref tm);
            foreach (Location m in tm)
            {
                if (m.GetStatus(FindGroup(m)) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the caller's list and then flattens the model in master group, group, location
        /// order.
        /// </summary>
        public void Fill(ref List<Location> tl)
        {
            tl.Clear();
            foreach (MasterGroup mg in theMasterGroups)
            {
                foreach (Group g in mg.theGroups)
                {
                    foreach (Location m in g.theLocations)
                    {
                        tl.Add(m);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the caller's list and then adds every group in master group order.
        /// </summary>
        public void Fill(ref List<Group> tl)
        {
            tl.Clear();
            foreach (MasterGroup mg in theMasterGroups)
            {
                foreach (Group g in mg.theGroups)
                {
                    tl.Add(g);
                }
            }
        }

        /// <summary>
        /// dayplan.csv holds four record kinds, each picked out by its first field and its exact
        /// field count. Lines may therefore come in any order, and each record creates its master
        /// group and group if needed.
        /// </summary>
        private void ReadAnnualPlans()
        {
            string fn = Path.Combine(_basepath, "dayplan.csv");
            try
            {
                using (StreamReader rd = new StreamReader(fn))
                {
                    string line;
                    byte ap;
                    int gp;
                    int mg;
                    int st;
                    int en;
                    int tp;
                    int hrs;
                    int isv;
                    int ccp;
                    string desc;

                    String[] s;
                    MasterGroup cmg;
                    Group cgp;

                    while ((line = rd.ReadLine()) != null)
                    {
                        s = line.Split(',');
                        // Layout is group, master group, plan, start, end, type. The plan is the
                        // third field but is parsed first, and the byte cast keeps only the low 8
                        // bits, so 260 becomes 4.
                        if ((s[0] == "DayPlan") && (s.Count() == 7)) 
                        {
                            ap = (byte)int.Parse(s[3]);
                            gp = int.Parse(s[1]);
                            mg = int.Parse(s[2]);
                            st = int.Parse(s[4]);
                            en = int.Parse(s[5]);
                            tp = int.Parse(s[6]);
                            cmg = FindCreateMasterGroup(mg);
                            cgp = cmg.FindCreateGroup(gp);
                            cgp.theAP.FindCreateAnnualPlan(mg, gp, ap, st, en, tp);
                        }
                        // Layout is group, master group, start, end, then tp, hrs, isv and ccp,
                        // with exactly nine fields; the plan number passed on is always 0.
                        if ((s[0] == "VacationPlan") && (s.Count() == 9))
                        {
                            gp = int.Parse(s[1]);
                            mg = int.Parse(s[2]);
                            st = int.Parse(s[3]);
                            en = int.Parse(s[4]);
                            tp = int.Parse(s[5]);
                            hrs = int.Parse(s[6]);
                            isv = int.Parse(s[7]);
                            ccp = int.Parse(s[8]);
                            FindCreateMasterGroup(mg).FindCreateGroup(gp).theAP.FindCreateAnnualPlan(mg, gp, 0, st, en, tp, hrs, isv, ccp);
                        }
                        // Layout is plan, group, master group, name. A name that contains a comma
                        // gives six fields, and the line is skipped.
                        if ((s[0] == "DayPlanName") && (s.Count() == 5))
                        {
                            ap = (byte)int.Parse(s[1]);
                            gp = int.Parse(s[2]);
                            mg = int.Parse(s[3]);
                            desc = s[4];
                            FindCreateMasterGroup(mg).FindCreateGroup(gp).SetDayPlanName(ap, desc);
                        }
                        // The first field is a 1-based slot turned into a 0-based index. For
                        // example, DayPlanDefault,1,7,2,3 gives slot 0 of group 7 in master group
                        // 2 plan 3.
                        if ((s[0] == "DayPlanDefault") && (s.Count() == 5))
                        {
                            int kk = int.Parse(s[1])-1;
                            gp = int.Parse(s[2]);
                            mg = int.Parse(s[3]);
                            ap = (byte)int.Parse(s[4]);
                            FindCreateMasterGroup(mg).FindCreateGroup(gp).SetDefaultPlan(kk,ap);
                        }

                    }
                }
            }
            catch (Exception)
            {

            }
            return;
        }

        /// <summary>
        /// Builds a flat list of all locations on every call, so the cost grows with the whole
        /// model. It matches on each location's stored numbers, returns the first match and creates
        /// nothing.
        /// </summary>
        public Location FindLocation(Int32 mg, Int32 gp, Int32 loc)
        {
            List<Location> tm = new List<Location>();
            Fill(ref tm);
            foreach (Location l in tm)
            {
                if ((l.MasterGroupNumber == mg) && (l.GroupNumber == gp) && (l.LocationNumber == loc))
                {
                    return l;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts grp into every slot whose group carries these numbers, in any master group. When no
        /// slot matches, grp is not added.
        /// </summary>
        public void ReplaceGroup(int mg, int gp, Group grp)
        {

            List<Group> tm = new List<Group>();
            foreach (MasterGroup mx in theMasterGroups)
            {
               for(int  k=0; k< mx.theGroups.Count; k++ )
               {
                   if ((mx.theGroups[k].MasterGroupNumber == mg) && (mx.theGroups[k].GroupNumber == gp))
                    {
                       mx.theGroups[k] = grp;
                    }
               }
            }

        }

        /// <summary>
        /// Scans a freshly flattened group list and returns the first group whose own numbers
        /// match, or null.
        /// </summary>
        public Group FindGroup(int mg, int gp)
        {
            List<Group> tm = new List<Group>();
            Fill(ref tm);
            foreach (Group l in tm)
            {
                if ((l.MasterGroupNumber == mg) && (l.GroupNumber == gp))
                {
                    return l;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the location's stored master group and group numbers; a null loc throws
        /// NullReferenceException.
        /// </summary>
        public Group FindGroup(Location loc)
        {
            List<Group> tm = new List<Group>();
            Fill(ref tm);
            foreach (Group l in tm)
            {
                if ((l.MasterGroupNumber == loc.MasterGroupNumber) && (l.GroupNumber == loc.GroupNumber))
                {
                    return l;
                }
            }
            return null;
        }

        /// <summary>
        /// Read-once flag: the first read after a save returns true and clears it, and later reads
        /// return false until the next save. Even a read from a debugger or a log line uses it up.
        /// </summary>
        public bool IsNew
        {
            get
            {
               if (_isnewdata) 
               {
                   _isnewdata = false;
                   return true;
               }
               else return false;
            }
        }

        /// <summary>
        /// Uses Windows integrated security against one fixed instance and catalog. Every SQL
        /// method takes its string from here, so the target changes in this one place.
        /// </summary>
        string GetConnectionString()
        {
            return ("Integrated Security = true; Initial Catalog=CP22 SQL;Data Source=dbhost.example\\SQLEXPRESS");
        }

        /// <summary>
        /// Binds every parameter as text. Convert.ToString turns null into an empty string and
        /// writes a DateTime in the current culture's format, which the server must then convert.
        /// </summary>
        private static object SqlValue(object value)
        {
            return Convert.ToString(value);
        }
        
        /// <summary>
        /// Creates only empty master groups; groups and the rest come from the readers that follow.
        /// The finally block closes the connection even after an error, and a SqlException keeps
        /// the rows already read.
        /// </summary>
        private void ReadMasterGroupsSQL()
        {
            
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;
                myCommand.CommandText = "SELECT MasterGroupNumber FROM MasterGroups ";
                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    
                    // The column must be a non-NULL int; any other value throws an exception that
                    // is not a SqlException, so it leaves this method uncaught.
                    int mg = reader.GetInt32(0);
                    FindCreateMasterGroup(mg);
         }
         reader.Close();
             


        }
        catch (SqlException)
        {
        }
        finally
        {
            sqlConnection1.Close();
           }
            return;
        }

        /// <summary>
        /// ORDER BY makes groups within each master group get added in ascending number order.
        /// Master groups that the previous reader did not make are added here in ascending order as
        /// well.
        /// </summary>
        private void ReadGroupsSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;
                myCommand.CommandText = "SELECT MasterGroupNumber, GroupNumber, GroupName FROM Groups ORDER BY MasterGroupNumber, GroupNumber";
                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    int mg = reader.GetInt32(0);
                    int gp = reader.GetInt32(1);
                    string name = reader.GetString(2);
                    MasterGroup mgx = FindCreateMasterGroup(mg);
                    mgx.FindCreateGroup(gp, name);
                }
                reader.Close();

            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        /// <summary>
        /// Every selected column must be non-NULL, because GetString and GetInt32 throw on NULL and
        /// that exception is not caught here. Clock type and location type are read as strings.
        /// </summary>
        private void ReadLocationsSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;
                myCommand.CommandText = "SELECT MasterGroupNumber, GroupNumber, LocationNumber, LocationName, IPAddress, AssettTag, StreetAddress,ClockType,LocationType FROM Locations ORDER BY MasterGroupNumber, GroupNumber, LocationNumber";
                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    int mg = reader.GetInt32(0);
                    int gp = reader.GetInt32(1);
                    int loc = reader.GetInt32(2);
                    string name = reader.GetString(3);
                    string ip = reader.GetString(4);
                    string assett = reader.GetString(5);
                    string st = reader.GetString(6);
                    string ctype = reader.GetString(7);
                    string ltype = reader.GetString(8);
                    MasterGroup mgx = FindCreateMasterGroup(mg);
                    Group gpx = mgx.FindCreateGroup(gp);
                    // This overload takes the location number first and also carries the clock
                    // type, asset tag and street address, unlike the CSV path's overload.
                    gpx.FindCreateLocation(loc, name, ip, ltype, ctype, assett, st);
                }
                reader.Close();

            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        /// <summary>
        /// Gives each day plan its name. Plans are created here first, so the later steps reader
        /// finds them by number.
        /// </summary>
        private void ReadDayplansSQL()
        {

            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;
                myCommand.CommandText = "SELECT MasterGroupNumber, GroupNumber, DayplanNumber, DayplanName FROM Dayplans ORDER BY MasterGroupNumber, GroupNumber ";
                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    int mg = reader.GetInt32(0);
                    int gp = reader.GetInt32(1);
                    int dpn = reader.GetInt32(2);
                    string desc = reader.GetString(3);
                    MasterGroup mgx = FindCreateMasterGroup(mg);
                    Group gpx = mgx.FindCreateGroup(gp);
                    gpx.FindCreateDayPlan(dpn, desc);

                }
                reader.Close();



            }
            catch (SqlException)
            {

            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        /// <summary>
        /// FindCreateDayPlan also creates a plan that the Dayplans table lacked, so every step row
        /// keeps its place under a plan.
        /// </summary>
        private void ReadStepsSQL()
        {

            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;
                myCommand.CommandText = "SELECT MasterGroupNumber, GroupNumber, DayplanNumber, theTime, theCommand FROM Steps ";
                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    int mg = reader.GetInt32(0);
                    int gp = reader.GetInt32(1);
                    int dpn = reader.GetInt32(2);
                    DateTime theTime = reader.GetDateTime(3);
                    int cmd = reader.GetInt32(4);
                    MasterGroup mgx = FindCreateMasterGroup(mg);
                    Group gpx = mgx.FindCreateGroup(gp);
                    DayPlan dp = gpx.FindCreateDayPlan(dpn);
                    dp.FindCreateStep(theTime, cmd);

                }
                reader.Close();



            }
            catch (SqlException)
            {

            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        /// <summary>
        /// The start and end are read as DateTime values, and the plan number is cut to a byte as
        /// in the CSV reader, so 260 becomes 4.
        /// </summary>
        private void ReadAnnualplansSQL()
        {

            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;
                myCommand.CommandText = "SELECT MasterGroupNumber, GroupNumber,DayplanNumber,_startTime,EndTime FROM Annualplans ";
                SqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    int mg = reader.GetInt32(0);
                    int gp = reader.GetInt32(1);
                    int dpn = reader.GetInt32(2);
                    DateTime st = reader.GetDateTime(3);
                    DateTime en = reader.GetDateTime(4);
                    MasterGroup mgx;
                    Group gpx;
                    byte ddp = (byte)dpn;                  
                    mgx = FindCreateMasterGroup(mg);
                    gpx = mgx.FindCreateGroup(gp);
                    gpx.theAP.FindCreateAnnualPlan(mg,gp,ddp,st,en);
                    

                }
                reader.Close();



            }
            catch (SqlException)
            {

            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        /// <summary>
        /// The groups, locations, dayplan and steps files are rewritten; override.csv and
        /// profile.csv are not touched. MakeCRCs then reads the files just written, and IsNew
        /// reports the save once.
        /// </summary>
        public void SaveData()
        {
            SaveGroups();
            SaveLocations();
            SaveDayplans();
            SaveSteps();
            _isnewdata = true;
            MakeCRCs();
        }

        /// <summary>
        /// Reads each file back from disk, so the checksums depend on the file text, which the save
        /// methods produce.
        /// </summary>
        private void MakeCRCs()
        {
            theStepsCRC = CalcCRC(Path.Combine(_basepath, "steps.csv"));
            theGroupsCRC = CalcCRC(Path.Combine(_basepath, "groups.csv"));
            theLocationsCRC = CalcCRC(Path.Combine(_basepath, "locations.csv"));
            theDayplansCRC = CalcCRC(Path.Combine(_basepath, "dayplan.csv"));
        }

        /// <summary>
        /// new StreamWriter(fn) truncates the file, and each group writes one line. An exception
        /// stops the write and leaves whatever was already written.
        /// </summary>
        private void SaveGroups()
        {
            string fn = Path.Combine(_basepath, "groups.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {

                    foreach (MasterGroup mg in theMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            wrt.WriteLine(g.GetFileString());
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }




        /// <summary>
        /// Each location writes its own records through WriteFileString, in master group, group,
        /// location order, and flagged locations are included.
        /// </summary>
        private void SaveLocations()
        {
            string fn = Path.Combine(_basepath, "locations.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {
                    foreach (MasterGroup mg in theMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            foreach (Location m in g.theLocations)
                            {
                                m.WriteFileString(wrt);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Makes three passes: every group's annual plans, then every group's day plans, then each
        /// group's defaults. The file is therefore ordered by record kind; ReadAnnualPlans accepts
        /// this because it dispatches on the first field.
        /// </summary>
        private void SaveDayplans()
        {
            string fn = Path.Combine(_basepath, "dayplan.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {

                    foreach (MasterGroup mg in theMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            foreach (AnnualPlanCPX ap in g.theAP.theAnnualPlans)
                            {
                                ap.WriteFileString(wrt);
                            }
                        }
                    }

                    foreach (MasterGroup mg in theMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            foreach (DayPlan dp in g.theDayPlans)
                            {
                                dp.WriteFileString(wrt);
                            }
                        }
                    }

                        foreach (MasterGroup mg in theMasterGroups)
                        {
                            foreach (Group g in mg.theGroups)
                            {

                                 g.theDefaultPlan.WriteFileString(wrt,g.MasterGroupNumber ,g.GroupNumber);
                            }
                        }



                   
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only plans numbered 1 to 9 are written, in ascending number within each group, whatever
        /// their order in theDayPlans.
        /// </summary>
        private void SaveSteps()
        {
            string fn = Path.Combine(_basepath, "steps.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {

                    foreach (MasterGroup mg in theMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            for (int j = 1; j <= 9; j++)
                            {
                                foreach (DayPlan dp in g.theDayPlans)
                                {
                                    if (dp.DayPlanNumber == j)
                                    {
                                        foreach (Step step in dp.theSteps)
                                        {
                                            step.WriteFileString(wrt, g.MasterGroupNumber, g.GroupNumber);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Starts from 0xFFFF and XORs each character into the low bits, followed by eight rounds
        /// of shift-right-then-XOR-with-poly-if-bit-0-is-set. Example: for 'A' (0x41),
        /// 0xFFFF^0x41=0xFFBE, and the first round gives 0x7FDF, which has bit 0 set and becomes
        /// 0xDFDE. If the file cannot be opened, crc stays 0.
        /// </summary>
        ushort CalcCRC(string fn)
        {
            ushort poly = 0xA001;
            ushort crc;
            int j;

            crc = 0;
            try
            {
                using (StreamReader srdr = new StreamReader(fn))
                {
                    crc = 0xFFFF;
                    string allText = srdr.ReadToEnd();
                    foreach (char c in allText)
                    {
                        // Carriage returns and line feeds are skipped, so the same content with
                        // either line ending gives the same checksum.
                        if ((c != 13) && (c != 10))
                        {
                            crc ^= (UInt16)c;
                            j = 0;
                            do
                            {
                                crc >>= 1;
                                if ((crc & 0x0001) > 0) crc ^= poly;
                            } while (++j < 8);
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return crc;
        }

        /// <summary>
        /// Order matters: master groups before groups before locations, and day plans before steps,
        /// because SaveDayplansSQL marks the steps of each dirty plan so that SaveStepsSQL rewrites
        /// them. The CRC fields are not changed.
        /// </summary>
        public void SaveDataSQL()
        {
            SaveMasterGroupsSQL();
            SaveGroupsSQL();
            SaveLocationsSQL();
            SaveDayplansSQL();
            SaveStepsSQL();
            SaveAnnualplansSQL();

            _isnewdata = true;
        }
        private void SaveMasterGroupsSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;

                foreach (MasterGroup mg in theMasterGroups)
                {
                    // Only master groups flagged dirty are written. The flag is cleared once the
                    // database calls succeed, so a failed one is tried again on the next save.
                    if (mg.IsDirty)
                    {
                        // The UPDATE serves as an existence probe: ExecuteNonQuery returns the
                        // number of rows matched, and 0 means no row exists, so an INSERT follows.
                        myCommand.CommandText = ("UPDATE a SET  a.MasterGroupNumber = " + mg.MasterGroupNumber + " FROM MasterGroups a WHERE a.MasterGroupNumber = ' "
                         + mg.MasterGroupNumber + "' ");
                        int k = myCommand.ExecuteNonQuery();
                        if (k == 0)
                        {
                            myCommand.CommandText = "INSERT INTO MasterGroups (MasterGroupNumber) VALUES ( " + mg.MasterGroupNumber + " ) ";
                            k = myCommand.ExecuteNonQuery();
                        }
                        mg.IsDirty = false;
                    
                    }
                }
            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        private void SaveGroupsSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;

                foreach (MasterGroup mg in theMasterGroups)
                {
                    foreach (Group g in mg.theGroups)
                    {
                        if (g.IsDirty)
                        {
                            // The command is reused for every row, so old parameters are cleared
                            // first. @GroupName stays attached and is used by the INSERT too.
                            myCommand.Parameters.Clear();
                            myCommand.Parameters.AddWithValue("@GroupName", SqlValue(g.GroupName));
                            myCommand.CommandText = ("UPDATE a SET  a.GroupName = @GroupName ,a.GroupNumber = '" + g.GroupNumber + "' " +
                                "FROM Groups a WHERE a.GroupNumber = '" + g.GroupNumber + " ' AND a.MasterGroupNumber = ' "
                             + g.MasterGroupNumber + "' ");
                            int k = myCommand.ExecuteNonQuery();
                            if (k == 0)
                            {
                                myCommand.CommandText = "INSERT INTO Groups (MasterGroupNumber,GroupNumber,GroupName) VALUES ( " +
                                    g.MasterGroupNumber + "," + g.GroupNumber + " , @GroupName )";
                                k = myCommand.ExecuteNonQuery();
                            }
                            g.IsDirty = false;
                        }
                    }
                }
            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        private void SaveLocationsSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;

                foreach (MasterGroup mg in theMasterGroups)
                {
                    foreach (Group g in mg.theGroups)
                    {
                        foreach (Location i in g.theLocations)
                        {
                            if (i.IsDirty)
                            {
                                // All six parameters are bound before the UPDATE and stay on the
                                // command for the INSERT; the UPDATE uses only @LocationName.
                                myCommand.Parameters.Clear();
                                myCommand.Parameters.AddWithValue("@LocationName", SqlValue(i.Name));
                                myCommand.Parameters.AddWithValue("@IPAddress", SqlValue(i.IPAddress));
                                myCommand.Parameters.AddWithValue("@AssetTag", SqlValue(i.AssetTag));
                                myCommand.Parameters.AddWithValue("@StreetAddress", SqlValue(i.StreetAddress));
                                myCommand.Parameters.AddWithValue("@ClockType", SqlValue(i.ClockTypeString()));
                                myCommand.Parameters.AddWithValue("@LocationType", SqlValue(i.LocationType));
                                myCommand.CommandText = ("UPDATE a SET a.MasterGroupNumber = " + i.MasterGroupNumber + ", a.GroupNumber = " + i.GroupNumber + ", a.LocationNumber = " + i.LocationNumber + ", a.LocationName = @LocationName" +
                                  " FROM Locations a WHERE a.GroupNumber = " + i.GroupNumber + "  AND a.MasterGroupNumber = " + i.MasterGroupNumber + " AND a.LocationNumber = " + i.LocationNumber);
                                int k = myCommand.ExecuteNonQuery();
                                if (k == 0)
                                {
                                    myCommand.CommandText = "INSERT INTO Locations (MasterGroupNumber,GroupNumber,LocationNumber,LocationName,  IPAddress,"+
                                                            " AssettTag, StreetAddress, ClockType, LocationType) VALUES ( " + i.MasterGroupNumber + "," + i.GroupNumber + "," + i.LocationNumber + " , @LocationName"
                                          + ", @IPAddress,@AssetTag,@StreetAddress,@ClockType,@LocationType)";
                                    k = myCommand.ExecuteNonQuery();
                                }
                                i.IsDirty = false;
                            }
                        }
                    }
                }  
            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        private void SaveDayplansSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;

                foreach (MasterGroup mg in theMasterGroups)
                {
                    foreach (Group g in mg.theGroups)
                    {
                        foreach (DayPlan i in g.theDayPlans)
                        {
                            // MakeStepsDirty makes SaveStepsSQL, which runs later, delete and
                            // reinsert this plan's steps.
                            if (i.IsDirty)
                            {
                                // The flag is cleared after the statements run. If the database
                                // call throws, the plan stays dirty and is saved again next time.
                                i.MakeStepsDirty();
                                myCommand.Parameters.Clear();
                                myCommand.Parameters.AddWithValue("@DayplanName", SqlValue(i.DayPlanName));
                                myCommand.CommandText = ("UPDATE a SET a.MasterGroupNumber = " + i.MasterGroupNumber + ", a.GroupNumber = " + i.GroupNumber + ", a.DayplanName = @DayplanName"
                                     + ",a.DayplanNumber = " + i.DayPlanNumber +  "FROM Dayplans a WHERE a.GroupNumber = " + i.GroupNumber +
                                      "  AND a.MasterGroupNumber = " + i.MasterGroupNumber + " AND a.DayplanNumber = " + i.DayPlanNumber);
                                int k = myCommand.ExecuteNonQuery();
                                if (k == 0)
                                {
                                    myCommand.CommandText = "INSERT INTO Dayplans (MasterGroupNumber,GroupNumber,DayplanName,DayplanNumber) VALUES ( " + 
                                        i.MasterGroupNumber + "," + i.GroupNumber + ",@DayplanName," + i.DayPlanNumber + ")";
                                    k = myCommand.ExecuteNonQuery();
                                }
                                i.IsDirty = false;
                            }
                        }
                    }
                }
            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        /// <summary>
        /// One dirty step is enough for a plan's steps to be deleted and all reinserted from
        /// memory. A SqlException between the DELETE and the last INSERT leaves only the rows
        /// inserted so far, and the remaining plans are not visited.
        /// </summary>
        private void SaveStepsSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;

                foreach (MasterGroup mg in theMasterGroups)
                {
                    foreach (Group g in mg.theGroups)
                    {
                        foreach (DayPlan i in g.theDayPlans)
                        {
                            bool isdirty = false;
                            foreach (Step st in i.theSteps)
                            {
                                if (st.IsDirty)
                                {
                                    isdirty = true;
                                }
                            }
                            if (isdirty)
                            {
                                myCommand.Parameters.Clear();
                                myCommand.CommandText = ("DELETE FROM Steps  WHERE MasterGroupNumber = " + i.MasterGroupNumber 
                                    + " AND GroupNumber = "+i.GroupNumber +" AND DayplanNumber = "+i.DayPlanNumber);
                                    int k = myCommand.ExecuteNonQuery();
                                foreach (Step j in i.theSteps)
                                { 
                                    myCommand.Parameters.Clear();
                                    myCommand.Parameters.AddWithValue("@theTime", SqlValue(j.GetTime()));
                                    myCommand.CommandText = "INSERT INTO Steps (MasterGroupNumber,GroupNumber,DayplanNumber,theTime,theCommand) VALUES ( " + 
                                        j.MasterGroupNumber + "," + j.GroupNumber + "," + j.DayplanNumber + ",@theTime," + j.theCommand +")";
                                    k = myCommand.ExecuteNonQuery();
                                    k++;
                                }
                            }
                        }
                    }
                }
            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }
        /// <summary>
        /// Deletes a group's Annualplans rows and inserts its plans from memory; start and end are
        /// bound as text through SqlValue.
        /// </summary>
        private void SaveAnnualplansSQL()
        {
            SqlConnection sqlConnection1 = new SqlConnection();
            try
            {
                sqlConnection1.ConnectionString = GetConnectionString();
                sqlConnection1.Open();
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;

                foreach (MasterGroup mg in theMasterGroups)
                {
                    foreach (Group g in mg.theGroups)
                    {

                        bool isdirty = false;
                        foreach (AnnualPlanCPX ap in g.theAP.theAnnualPlans)
                        {
                                isdirty = true;
                        }
                        // isdirty ends true in every case, so each save rewrites every group's
                        // annual plans, and a group with none is left with no rows.
                        isdirty = true;
                        if (isdirty)
                        {
                            myCommand.Parameters.Clear();
                            myCommand.CommandText = ("DELETE FROM Annualplans  WHERE MasterGroupNumber = " + g.MasterGroupNumber
                                + " AND GroupNumber = " + g.GroupNumber + " ");
                            myCommand.ExecuteNonQuery();

                            foreach (AnnualPlanCPX plan in g.theAP.theAnnualPlans)
                            {
                                myCommand.Parameters.Clear();
                                myCommand.Parameters.AddWithValue("@StartTime", SqlValue(plan.StartTime));
                                myCommand.Parameters.AddWithValue("@EndTime", SqlValue(plan.EndTime));
                                myCommand.CommandText = "INSERT INTO Annualplans (MasterGroupNumber,GroupNumber,DayplanNumber,_startTime,EndTime) VALUES ( " +
                                    plan.MasterGroupNumber + "," + plan.GroupNumber + "," + plan.DayPlanNumber + ",@StartTime,@EndTime )";
                                myCommand.ExecuteNonQuery();                         
                            }
                        }
                    }
                }
            }
            catch (SqlException)
            {
            }
            finally
            {
                sqlConnection1.Close();
            }
            return;
        }

        /// <summary>
        /// Asks each master group in turn and returns the first group that claims the node.
        /// </summary>
        public Group FindGroup(TreeNode tn)
        {
            foreach (MasterGroup mg in theMasterGroups)
            {
                Group r = mg.FindGroup(tn);
                if (r != null)
                {
                    return r;
                }
            }
            return null;
        }
        
        /// <summary>
        /// First finds the group that owns the node, then asks only that group for the location;
        /// null when either lookup fails.
        /// </summary>
        public Location FindLocation(TreeNode tn)
        {
   
            Group gr =FindGroup(tn);
            if (gr != null)
            {
                return gr.FindLocation(tn);

            }
            return null;

        }

        /// <summary>
        /// Empties the snapshot and adds one MasterGroup built from each live master group. It must
        /// run before the Save* lookups and SaveSaveData, or those work on an old or empty
        /// snapshot.
        /// </summary>
        public void StartSave()
        {
            theSaveMasterGroups.RemoveRange(0, theSaveMasterGroups.Count);
            foreach (MasterGroup mg in theMasterGroups)
            {
                theSaveMasterGroups.Add(new MasterGroup(mg));
            }
        }

        /// <summary>
        /// Same find-then-append pattern as FindCreateMasterGroup, but on the snapshot list.
        /// </summary>
        public MasterGroup FindCreateSaveMasterGroup(int mgn)
        {
            MasterGroup mg = FindSaveMasterGroup(mgn);
            if (mg == null)
            {
                theSaveMasterGroups.Add(new MasterGroup(mgn));
                mg = FindSaveMasterGroup(mgn);
            }
            return mg;
        }

        /// <summary>
        /// Linear search of the snapshot; returns null when absent.
        /// </summary>
        public MasterGroup FindSaveMasterGroup(int mg)
        {
            foreach (MasterGroup m in theSaveMasterGroups)
            {
                if (m.MasterGroupNumber == mg)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first master group with this number; returning at once avoids the index
        /// shift that RemoveAt causes.
        /// </summary>
        public void DeleteSaveMasterGroup(int mgn)
        {
            for (int i = 0; i < theSaveMasterGroups.Count; i++)
            {
                if (theSaveMasterGroups[i].MasterGroupNumber == mgn)
                {
                    theSaveMasterGroups.RemoveAt(i);
                    return;
                }
            }
        }



        /// <summary>
        /// Writes the same four files from the snapshot. IsNew and the CRC fields are left
        /// unchanged, so they still match the last ReadData or SaveData.
        /// </summary>
        public void SaveSaveData()
            {
                SaveSaveGroups();
                SaveSaveLocations();
                SaveSaveDayplans();
                SaveSaveSteps();
            }

        private void SaveSaveGroups()
        {
            string fn = Path.Combine(_basepath, "groups.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {

                    foreach (MasterGroup mg in theSaveMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            wrt.WriteLine(g.GetFileString());
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }


        private void SaveSaveLocations()
        {
            string fn = Path.Combine(_basepath, "locations.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {
                    foreach (MasterGroup mg in theSaveMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            foreach (Location m in g.theLocations)
                            {
                                m.WriteFileString(wrt);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Unlike SaveDayplans, annual plans that are not flagged IsCPRVacation are written before
        /// those that are, then day plans, then defaults.
        /// </summary>
        private void SaveSaveDayplans()
        {
            string fn = Path.Combine(_basepath, "dayplan.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {

                    foreach (MasterGroup mg in theSaveMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            foreach (AnnualPlanCPX ap in g.theAP.theAnnualPlans)
                            {
                                if (!ap.IsCPRVacation)
                                {
                                    ap.WriteFileString(wrt);
                                }
                            }
                        }
                    }

                    foreach (MasterGroup mg in theSaveMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            foreach (AnnualPlanCPX ap in g.theAP.theAnnualPlans)
                            {
                                if (ap.IsCPRVacation)
                                {
                                    ap.WriteFileString(wrt);
                                }
                            }
                        }
                    }

                    foreach (MasterGroup mg in theSaveMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            foreach (DayPlan dp in g.theDayPlans)
                            {
                                dp.WriteFileString(wrt);
                            }
                        }
                    }

                    foreach (MasterGroup mg in theSaveMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {

                            g.theDefaultPlan.WriteFileString(wrt, g.MasterGroupNumber, g.GroupNumber);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Uses the same 1-to-9 plan ordering as SaveSteps, taken from the snapshot.
        /// </summary>
        private void SaveSaveSteps()
        {
            string fn = Path.Combine(_basepath, "steps.csv");
            try
            {
                using (StreamWriter wrt = new StreamWriter(fn))
                {

                    foreach (MasterGroup mg in theSaveMasterGroups)
                    {
                        foreach (Group g in mg.theGroups)
                        {
                            for (int j = 1; j <= 9; j++)
                            {
                                foreach (DayPlan dp in g.theDayPlans)
                                {
                                    if (dp.DayPlanNumber == j)
                                    {
                                        foreach (Step step in dp.theSteps)
                                        {
                                            step.WriteFileString(wrt, g.MasterGroupNumber, g.GroupNumber);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        

        /// <summary>
        /// Defaults are reset first, so a missing file or key gives false. A later line for the
        /// same key overrides an earlier one, and any value above 0 means true: ValidateMF,2 gives
        /// true, while 0 or a negative number gives false. A non-numeric value stops reading but
        /// keeps the earlier settings.
        /// </summary>
        private void ReadProfile()
        {
            string fn = Path.Combine(BasePath, "profile.csv");
            SetDefaults();
            try
            {
                using (StreamReader rd = new StreamReader(fn))
                {
                    string line;
                    String[] s;
                    while ((line = rd.ReadLine()) != null)
                    {
                        s = line.Split(',');
                        if ((s[0] == "ValidateMF") && (s.Count() == 2))
                        {
                            if (int.Parse(s[1]) > 0)
                            {
                                _validatemf = true;
                            }
                            else
                            {
                                _validatemf = false;
                            }
                        }
                        if ((s[0] == "SendTime3AM") && (s.Count() == 2))
                        {
                            if (int.Parse(s[1]) > 0)
                            {
                                _sendtime3am = true;
                            }
                            else
                            {
                                _sendtime3am = false;
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return;
        }

        /// <summary>
        /// Reflects the last ReadProfile, which both ReadData and ReadDataSQL call.
        /// </summary>
        public bool SendTime3AM
        {
            get { return _sendtime3am; }
        }
        public bool ValidateMF
        {
            get { return _validatemf; }
        }
    }
}
