/*
 * Lets the user edit, save and test the SQL Server login settings held by an
 * SQLConnectionAgencySQL object, which reads and writes them in the current user's registry. On
 * Load the form copies those settings into its controls. Every edit then marks it dirty, and the
 * controls are copied back only when Save is pressed. EnableDisable never lets Save and Test
 * Connection be enabled together, so a test runs only when no edits are pending;
 * TestServerConnection also reloads the settings from the registry first.
 */
using LibraryRTCM2M;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace LibraryRTCM2M
{
    public partial class LoginSQL : Form
    {
        /// <summary>
        /// Settings object shared by every handler; its fields change only on Save, so they hold
        /// the last loaded or saved values.
        /// </summary>
        SQLConnectionM2M fsql;
        /// <summary>
        /// True while the controls hold edits not yet written by Save.
        /// </summary>
        bool dirty;
        public LoginSQL()
        {
            // The settings are loaded before the designer controls exist, and Load then replaces
            // the designer's default texts with them.
            fsql = new SQLConnectionAgencySQL();
            fsql.LoadFile();

            InitializeComponent();
        }

        private void LoginSQL_Load(object sender, EventArgs e)
        {
            if (fsql.HasIntegratedSecurity)
            {
                 textBoxPassword.Enabled = false;
                textBoxUserName.Enabled = false;
                textBoxPassword.Text = "";
                textBoxUserName.Text = "";
                checkBoxIntegratedSecurity.Checked = true;
            }
            else
            {
                textBoxPassword.Enabled = true;
                textBoxUserName.Enabled = true;
                textBoxPassword.Text = fsql.Password;
                textBoxUserName.Text = fsql.UserName;
                checkBoxIntegratedSecurity.Checked = false;
            }
            textBoxDataSource.Text = fsql.DataSource;
            textBoxCatalogName.Text = fsql.CatalogName;
            // Setting the texts and the check box above fires the change handlers, which set
            // dirty; it is reset here so a freshly opened form offers Test, not Save.
            dirty = false;
            EnableDisable();
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            TestServerConnection();
        }

        private void buttonReturn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            dirty = false;
            fsql.HasIntegratedSecurity = checkBoxIntegratedSecurity.Checked;
            fsql.UserName = textBoxUserName.Text;
            fsql.Password = textBoxPassword.Text;
            fsql.CatalogName = textBoxCatalogName.Text;
            fsql.DataSource = textBoxDataSource.Text;
            // Writes to the registry; dirty is already false, so EnableDisable below turns Save
            // off and Test back on.
            fsql.SaveFile();
            EnableDisable();
        }

        private void checkBoxIntegratedSecurity_CheckedChanged(object sender, EventArgs e)
        {
            dirty = true;
            if (checkBoxIntegratedSecurity.Checked)
            {
                textBoxPassword.Text = "";
                textBoxUserName.Text = "";
            }
            else
            {
                // Unchecking restores the credentials from the settings object, which are the last
                // loaded or saved ones, not what was typed before checking.
                textBoxPassword.Text = fsql.Password;
                textBoxUserName.Text = fsql.UserName;
            }
            EnableDisable();
        }

        private void textBoxUserName_TextChanged(object sender, EventArgs e)
        {
            dirty = true;
            EnableDisable();
        }

        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            dirty = true;
            EnableDisable();
        }

        private void textBoxDataSource_TextChanged(object sender, EventArgs e)
        {
            dirty = true;
            EnableDisable();
        }

        private void textBoxCatalogName_TextChanged(object sender, EventArgs e)
        {
            dirty = true;
            EnableDisable();
        }

        /// <summary>
        /// The credential boxes are greyed whenever integrated security is checked, since the
        /// connection string then carries no user or password.
        /// </summary>
        private void EnableDisable()
        {
            buttonSave.Enabled = dirty;
            buttonTest.Enabled = !dirty;
            if (checkBoxIntegratedSecurity.Checked)
            {
                textBoxPassword.Enabled = false;
                textBoxUserName.Enabled = false;
            }
            else
            {
                textBoxPassword.Enabled = true;
                textBoxUserName.Enabled = true;
            }
        }

        public static bool IsServerConnected(string connectionString)
        {

            // Only SqlException is turned into false; any other exception, such as one for a
            // malformed connection string, reaches the caller.
            using (var connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    return true;
                }
                catch (SqlException)
                {
                    return false;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        public void TestServerConnection()
        {
            // Reloading from the registry means the test uses the saved settings, not the form's
            // controls.
            fsql.LoadFile();
            if (LoginSQL.IsServerConnected(fsql.GetConnectionString()))
                System.Windows.Forms.MessageBox.Show("Connection to SQL database successful.",
                "SYLAVIO Connect", System.Windows.Forms.MessageBoxButtons.OK);
            else
                System.Windows.Forms.MessageBox.Show("Connection to SQL database Failed.",
                    "SYLAVIO Connect", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

        }
    }
}
