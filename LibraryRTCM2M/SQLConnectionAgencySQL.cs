/*
 * Holds SQL Server connection settings and turns them into a connection string. SQLConnectionM2M
 * keeps them in memory only, and its LoadFile and SaveFile do nothing. SQLConnectionAgencySQL
 * overrides both to read and write the values under the current user's "SYLAVIO Info" registry
 * key, and it loads them as soon as it is constructed. The properties set fields only, so a change
 * reaches the registry only through SaveFile.
 */
using System;
using Microsoft.Win32;


namespace LibraryRTCM2M
{
    public class SQLConnectionM2M
    {
        protected bool _integratedSecurity;
        protected string _dataSource;
        protected string _catalog;

        protected string _username;
        protected string _password;

        public SQLConnectionM2M()
        {
            _dataSource = "203.0.113.10";
            _integratedSecurity = false;
            _catalog = "rtcgroups";

            _username = "app_user";
            _password = "<db-password>";
        }

        public SQLConnectionM2M(string source, bool integrated, string catalog, string uname, string pass)
        {
            _dataSource = source;
            _integratedSecurity = integrated;
            _catalog = catalog;
            _username = uname;
            _password = pass;
        }

        public virtual void LoadFile()
        {
        }

        public virtual void SaveFile()
        {
        }

        /// <summary>
        /// Integrated security replaces the user and password entirely. Example: integrated false,
        /// user u, password p, source s, catalog c gives "User ID=u;Password=p;Data Source =
        /// s;Initial Catalog=c".
        /// </summary>
        public string GetConnectionString()
        {
            string output;
            if (_integratedSecurity)
            {
                output = "Integrated Security = true;";
            }
            else
            {
                output = "User ID=" + _username + ";Password=" + _password + ";";
            }
            output = output + "Data Source = " + _dataSource + ";";
            output = output + "Initial Catalog=" + _catalog;
            return output;
        }

        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }
        public string CatalogName
        {
            get { return _catalog; }
            set { _catalog = value; }
        }

        public bool HasIntegratedSecurity
        {
            get { return _integratedSecurity; }
            set { _integratedSecurity = value; }
        }
    }

    public class SQLConnectionAgencySQL : SQLConnectionM2M
    {

        /// <summary>
        /// The base constructor sets its defaults first; LoadFile then replaces them with this
        /// class's own defaults and any registry values.
        /// </summary>
        public SQLConnectionAgencySQL()
        {
            LoadFile();
        }

        /// <summary>
        /// The defaults are set first, so each registry value that is absent leaves its default in
        /// place; the password has none and stays empty until one is saved. CreateSubKey opens the
        /// key, or creates it when it is missing.
        /// </summary>
        public override void LoadFile()
        {
            _dataSource = "203.0.113.20a";
            _integratedSecurity = false;
            _catalog = "rtcdb1a";

            _username = "agency_user1a";
            _password = "";


            RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SYLAVIO Info");

            Object sqlIP = k.GetValue("SQLIP");
            Object integratedSecurity = k.GetValue("integratedsecurity");
            Object username = k.GetValue("username");
            Object password = k.GetValue("password");
            Object catalog = k.GetValue("catalog");
            if (sqlIP != null)
            {
                // The as casts give null for a value stored with a non-string registry type, so
                // such a value clears the field rather than keeping the default.
                _dataSource = sqlIP as string;
            }
            if (integratedSecurity != null)
            {
                // Only the exact text "true" turns integrated security on; "True" or any other
                // value turns it off.
                if((integratedSecurity as string) == "true")
                    _integratedSecurity = true;
                else
                    _integratedSecurity = false;
            }
            if (username != null)
            {
                _username = username as string;
            }
            if (password != null)
            {
                _password = password as string;
            }
            if (catalog != null)
            {
                _catalog = catalog as string;
            }
            k.Close();
        }

        public override void SaveFile()
        {
            RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SYLAVIO Info");
            k.SetValue("SQLIP", _dataSource);
            // Credentials are written only when integrated security is off, so saving with it on
            // leaves the previous username and password in the registry, and unchecking later
            // brings them back on the next load.
            if (_integratedSecurity)
            {
                k.SetValue("integratedsecurity", "true");
            }
            else
            {
                k.SetValue("integratedsecurity", "false");

                k.SetValue("username", _username);

                k.SetValue("password", _password);
            }
            k.SetValue("catalog", _catalog);
            // Close releases the key handle; the key is opened afresh on every load and save.
            k.Close();
        }
    }
}
