/*
 * Drives the LoginAgency and LoginSQL forms without showing them, reaching their private controls
 * and event handlers by reflection so the tests run the same code a user's clicks would. Each test
 * saves through the form and reads the stored values back through the library's own readers:
 * ReadPasswords or a new SQLConnectionAgencySQL. It then opens a fresh form to check that its Load
 * handler fills the boxes again. The settings live under a current-user registry key, so every
 * test that touches them shares that state.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using LibraryConstants;
using LibraryRTCM2M;
using Microsoft.Win32;
using Xunit;

// S1 and S2: the library's two dialogs, through their own Load and Save handlers.
public class DialogTests
{
    /// <summary>
    /// Looks up a non-public instance field, such as a designer-created control, and casts it to T,
    /// so the name must match the field exactly.
    /// </summary>
    static T Get<T>(Form f, string name)
    {
        return (T)f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
    }

    /// <summary>
    /// Invokes a private handler with the form as sender and EventArgs.Empty, matching the (object,
    /// EventArgs) signature that WinForms event handlers take.
    /// </summary>
    static void Call(Form f, string handler)
    {
        f.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
    }

    [Fact]
    public void S1_AgencyAndProtectedPasswordAreSavedAndReadBack()
    {
        using (LoginAgency form = new LoginAgency())
        {
            // Load has to run first, so the form reads whatever is stored before the boxes are
            // overwritten.
            Call(form, "LogIN_Load");
            Get<TextBox>(form, "textBoxAgency").Text = "Metro";
            Get<TextBox>(form, "textBoxPassword").Text = "s3cret";
            // A successful save is expected to disable the Save button, marking that there are no
            // edits left to save.
            Call(form, "buttonSave_Click");
            Assert.False(Get<Button>(form, "buttonSave").Enabled);
            form.SaveDataSource(dataSourceEnum.UseLocalSQL);
        }
        string agency, password;
        dataSourceEnum source;
        LoginAgency.ReadPasswords(out agency, out password, out source);
        Assert.Equal("Metro", agency);
        Assert.Equal("s3cret", password);
        Assert.Equal(dataSourceEnum.UseLocalSQL, source);
        // The raw AgencyPW value must differ from the typed text, showing that ReadPasswords
        // reverses a transformation instead of returning the stored value verbatim.
        Assert.NotEqual("s3cret", Registry.CurrentUser.CreateSubKey("SYLAVIO Info").GetValue("AgencyPW"));

        // A second form's Load puts the saved values back into the boxes and starts with Save
        // disabled, since nothing has been edited yet.
        using (LoginAgency again = new LoginAgency())
        {
            Call(again, "LogIN_Load");
            Assert.Equal("Metro", Get<TextBox>(again, "textBoxAgency").Text);
            Assert.Equal("s3cret", Get<TextBox>(again, "textBoxPassword").Text);
            Assert.False(Get<Button>(again, "buttonSave").Enabled);
        }
    }

    /// <summary>
    /// Switches integrated security off so that the user name and password typed here are the ones
    /// saved, with every other field filled before the Save handler runs.
    /// </summary>
    static void SaveSQL(string source, string password)
    {
        using (LoginSQL form = new LoginSQL())
        {
            Call(form, "LoginSQL_Load");
            Get<CheckBox>(form, "checkBoxIntegratedSecurity").Checked = false;
            Get<TextBox>(form, "textBoxDataSource").Text = source;
            Get<TextBox>(form, "textBoxUserName").Text = "bench";
            Get<TextBox>(form, "textBoxPassword").Text = password;
            Get<TextBox>(form, "textBoxCatalogName").Text = "rtcgroups";
            Call(form, "buttonSave_Click");
        }
    }

    [Fact]
    public void S2_SqlSettingsAreSavedAndTheConnectionIsTestedAgainstThem()
    {
        // Until a password is saved there is none, and the box hides what is typed.
        Registry.CurrentUser.CreateSubKey("SYLAVIO Info").DeleteValue("password", false);
        Assert.Equal("", new SQLConnectionAgencySQL().Password);
        SaveSQL(@"dbhost\SQLEXPRESS", "pw1");
        using (LoginSQL form = new LoginSQL())
        {
            Call(form, "LoginSQL_Load");
            Assert.Equal('*', Get<TextBox>(form, "textBoxPassword").PasswordChar);
            Assert.Equal(@"dbhost\SQLEXPRESS", Get<TextBox>(form, "textBoxDataSource").Text);
            Assert.Equal("bench", Get<TextBox>(form, "textBoxUserName").Text);
            Assert.False(Get<Button>(form, "buttonSave").Enabled);
            // The handler still saves when called directly, even though the button is disabled,
            // and the reloaded data source is written back unchanged.
            Call(form, "buttonSave_Click");
        }
        Assert.Equal(@"dbhost\SQLEXPRESS", new SQLConnectionAgencySQL().DataSource);

        // Starts a local server script that accepts only one user and password on port 14330, so
        // IsServerConnected can be checked with the right and the wrong password; finally stops it
        // whatever the asserts do.
        Process sql = E2Bench.Start("python3", "stubs/sql_server.py --port 14330 --user bench --password Tr0mbone");
        try
        {
            SaveSQL("127.0.0.1,14330", "Tr0mbone");
            Assert.True(LoginSQL.IsServerConnected(new SQLConnectionAgencySQL().GetConnectionString()));
            SaveSQL("127.0.0.1,14330", "Trombone");
            Assert.False(LoginSQL.IsServerConnected(new SQLConnectionAgencySQL().GetConnectionString()));
        }
        finally
        {
            sql.Kill();
            sql.WaitForExit();
        }
    }
}
