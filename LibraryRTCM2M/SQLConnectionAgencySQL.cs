using System;
using Microsoft.Win32;


namespace LibraryRTCM2M
{
    /// <summary>
    /// Holds the connection settings. LoadFile and SaveFile do nothing here, so a base instance
    /// keeps its constructor values.
    /// </summary>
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
        /// Example: not integrated, user u, password p, source s, catalog c gives "User
        /// ID=u;Password=p;Data Source = s;Initial Catalog=c". With integrated security, the user
        /// name and password are left out.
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
        /// A new instance already holds the stored settings, or the defaults where none are stored.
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

            Object obj = (object)k.GetValue("SQLIP");
            Object obj2 = (object)k.GetValue("integratedsecurity");
            Object obj3 = (object)k.GetValue("username");
            Object obj4 = (object)k.GetValue("password");
            Object obj5 = (object)k.GetValue("catalog");
            if (obj != null)
            {
                // A value stored with a non-string registry type becomes null through the as cast.
                _dataSource = ((obj as string));
            }
            if (obj2 != null)
            {
                // Only the exact lowercase "true" turns this on. Any other text, e.g. "True",
                // means false.
                if((obj2 as string) == "true")
                    _integratedSecurity = true;
                else
                    _integratedSecurity = false;
            }
            if (obj3 != null)
            {
                _username = (obj3 as string);
            }
            if (obj4 != null)
            {
                _password = (obj4 as string);
            }
            if (obj5 != null)
            {
                _catalog = (obj5 as string);
            }
            k.Close();
        }

        /// <summary>
        /// Values are written as strings, which matches the string reads in LoadFile.
        /// </summary>
        public override void SaveFile()
        {
            RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SYLAVIO Info");
            Object obj =  _dataSource;
            k.SetValue("SQLIP", obj);
            // In integrated mode the user name and password are not written, so earlier stored
            // ones survive and LoadFile still returns them.
            if (_integratedSecurity)
            {
                Object obj2 = "true";
                k.SetValue("integratedsecurity", obj2);
            }
            else
            {
                Object obj2 = "false";
                k.SetValue("integratedsecurity", obj2);

                Object obj3 = _username;
                k.SetValue("username", obj3);

                Object obj4 = _password;
                k.SetValue("password", obj4);
            }
            {
                Object obj5 = _catalog;
                k.SetValue("catalog", obj5);
            }
            k.Close();
        }
    }
}
