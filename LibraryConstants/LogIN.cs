/*
 * Reads and writes the agency name, password and data-source choice kept under one current-user
 * registry key, and provides a dialog for editing the first two. The password is stored encrypted
 * with Windows data protection for the current user, then Base64-encoded. Reading falls back to
 * the raw stored text when that text does not decode or decrypt. The dialog loads the stored
 * values on Load and enables Save when either text box changes. On Done it asks whether to save if
 * Save is still enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace LibraryConstants
{
    /// <summary>
    /// SaveDataSource writes each choice to the registry as a fixed string, and ReadPasswords maps
    /// that string back.
    /// </summary>
    public enum dataSourceEnum
    {
        UseStandAlone, UseCSV, UseLocalSQL, UseM2MSQL
    }

    /// <summary>
    /// Dialog that edits the agency name and password kept under HKCU "SYLAVIO Info". The user-name
    /// box is disabled and is never saved.
    /// </summary>
    public class LoginAgency : System.Windows.Forms.Form
    {
        private string _agency;
        private string _password;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.TextBox textBoxAgency;
        private System.Windows.Forms.Button buttonDone;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;

        public LoginAgency()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void SaveDataSource(dataSourceEnum theSource)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("SYLAVIO Info");

            switch (theSource)
            {
                case dataSourceEnum.UseCSV: rk.SetValue("DataSource", "localfiles"); break;
                case dataSourceEnum.UseLocalSQL: rk.SetValue("DataSource", "localsql"); break;
                case dataSourceEnum.UseM2MSQL: rk.SetValue("DataSource", "m2msql"); break;
                case dataSourceEnum.UseStandAlone: rk.SetValue("DataSource", "standalone"); break;
            }
            rk.Close();
        }

        public static void ReadPasswords(out string agency, out string password)
        {
            dataSourceEnum tds;
            ReadPasswords(out agency, out password, out tds);
        }

        public static void ReadPasswords(out string agency, out string password, out dataSourceEnum ts)
        {
            // These defaults are returned for any name the key holds no value for, for example on
            // first run.
            agency = "CSV No M2M";
            password = "Nothing";
            ts = dataSourceEnum.UseStandAlone;

            // CreateSubKey also opens the key when it already exists and creates it when absent,
            // so reading never has to handle a missing key.
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("SYLAVIO Info");
            string pAgency = (string)rk.GetValue("Agency");
            string pPass = (string)rk.GetValue("AgencyPW");
            string pDS = (string)rk.GetValue("DataSource");

            if (pAgency != null)
                agency = pAgency;

            if (pPass != null)
                password = UnprotectPassword(pPass);

            if (pDS != null)
            {
                // Any stored string other than the three known ones, including a misspelt one,
                // maps to UseM2MSQL.
                if (pDS == "standalone") { ts = dataSourceEnum.UseStandAlone; }
                else if (pDS == "localfiles") { ts = dataSourceEnum.UseCSV; }
                else if (pDS == "localsql") { ts = dataSourceEnum.UseLocalSQL; }
                else { ts = dataSourceEnum.UseM2MSQL; }
            }

            rk.Close();
        }

        private static string ProtectPassword(string plain)
        {
            // Uses no extra entropy; with CurrentUser scope the value decrypts only under the same
            // Windows user profile.
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(plain), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        private static string UnprotectPassword(string stored)
        {
            // Text that is not Base64 raises FormatException, and data that fails decryption
            // raises CryptographicException. Either way the stored text is returned unchanged, so
            // an older plain-text value reads as is.
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return stored;
            }
            catch (CryptographicException)
            {
                return stored;
            }
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            SaveData();
        }

        private void SaveData()
        {
            // A disabled Save button marks the data as saved, which buttonDone_Click checks before
            // prompting.
            buttonSave.Enabled = false;
            _agency = textBoxAgency.Text;
            _password = textBoxPassword.Text;

            RegistryKey rk = Registry.CurrentUser.CreateSubKey("SYLAVIO Info");
            rk.SetValue("Agency", _agency);
            rk.SetValue("AgencyPW", ProtectPassword(_password));
            rk.Close();
        }

        /// <summary>
        /// Wired to both the agency and password boxes, so an edit in either one enables Save.
        /// </summary>
        private void textBoxAgency_TextChanged(object sender, System.EventArgs e)
        {
            buttonSave.Enabled = true;
        }

        private void LogIN_Load(object sender, System.EventArgs e)
        {
            ReadPasswords(out _agency, out _password);
            textBoxAgency.Text = _agency;
            textBoxPassword.Text = _password;
            // Filling the two text boxes above fires their TextChanged handlers, which enable
            // Save. This line must come after them, so a freshly loaded dialog does not count as
            // edited.
            buttonSave.Enabled = false;
        }

        private void buttonDone_Click(object sender, System.EventArgs e)
        {
            // Save is enabled only after an edit that has not been saved yet, so an unchanged
            // dialog closes without a prompt.
            if (buttonSave.Enabled)
            {
                if (DialogResult.Yes == MessageBox.Show("Would you like to save the changes you made to the Agencyname and Password?", "SYLAVIO Manufacturing", MessageBoxButtons.YesNo))
                {
                    SaveData();
                }
            }
            // The dialog reports OK whether or not the user chose to save.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxAgency = new System.Windows.Forms.TextBox();
            this.buttonDone = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.buttonSave);
            this.groupBox1.Controls.Add(this.textBoxPassword);
            this.groupBox1.Controls.Add(this.textBoxAgency);
            this.groupBox1.Location = new System.Drawing.Point(15, 17);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 194);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Agency, User, and Password";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "User Name";
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(15, 89);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(170, 20);
            this.textBox1.TabIndex = 10;
            this.textBox1.Text = "Administrator";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 117);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Password";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Agency Name";
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(65, 159);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 7;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(15, 133);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(170, 20);
            this.textBoxPassword.TabIndex = 6;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxAgency_TextChanged);
            // 
            // textBoxAgency
            // 
            this.textBoxAgency.Location = new System.Drawing.Point(15, 44);
            this.textBoxAgency.Name = "textBoxAgency";
            this.textBoxAgency.Size = new System.Drawing.Size(170, 20);
            this.textBoxAgency.TabIndex = 5;
            this.textBoxAgency.TextChanged += new System.EventHandler(this.textBoxAgency_TextChanged);
            // 
            // buttonDone
            // 
            this.buttonDone.Location = new System.Drawing.Point(80, 229);
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.Size = new System.Drawing.Size(75, 23);
            this.buttonDone.TabIndex = 8;
            this.buttonDone.Text = "Done";
            this.buttonDone.UseVisualStyleBackColor = true;
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // LogIN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(234, 269);
            this.Controls.Add(this.buttonDone);
            this.Controls.Add(this.groupBox1);
            this.Name = "LogIN";
            this.Text = "SYLAVIO Agency Information";
            this.Load += new System.EventHandler(this.LogIN_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }

}
