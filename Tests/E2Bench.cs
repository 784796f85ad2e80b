using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvdeNix;

// EvdeNix's MainForm on the TSC-E2 stand-in (stubs/tsce2_unit.py): the serial console is reached
// through stubs/with-e2serial.sh, which the test command runs under. The form's own timer does the
// work while the test pumps its messages.
public sealed class E2Bench : IDisposable
{
    public const string UnitIP = "127.0.0.2";
    public MainForm Form;
    private Process unit;

    public static string Root()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    public static Process Start(string file, string args)
    {
        Process p = Process.Start(new ProcessStartInfo(file, args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            WorkingDirectory = Root(),
        });
        if (p.StandardOutput.ReadLine() != "ready")
            throw new InvalidOperationException(file + " " + args + " did not start");
        return p;
    }

    public E2Bench(string serial, int wait)
    {
        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "E2SerialNumbers.csv"));
        unit = Start("python3", "stubs/tsce2_unit.py --tty-link " + Environment.GetEnvironmentVariable("TSCE2_TTY")
            + " --unit-ip " + UnitIP + " --serial " + serial + " --wait " + wait);
        Form = new MainForm();
        Form.Show();
    }

    public T Get<T>(string name)
    {
        return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
    }

    public void Call(string handler, EventArgs e)
    {
        typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null,
            new[] { typeof(object), e.GetType() }, null).Invoke(Form, new object[] { Form, e });
    }

    public void Click(string button)
    {
        Get<Button>(button).PerformClick();
    }

    public string[] Lines()
    {
        return Get<ListBox>("listBox1").Items.Cast<string>().ToArray();
    }

    /// <summary>Pumps the form's messages until the condition holds; false after the time is up.</summary>
    public bool Until(Func<bool> condition, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            if (condition()) return true;
            Thread.Sleep(50);
        }
        return false;
    }

    public void PowerCycle()
    {
        Process.Start("kill", "-HUP " + unit.Id).WaitForExit();
    }

    /// <summary>Power-up, Enter Program Mode, and the menu read into the boxes.</summary>
    public bool EnterMenu()
    {
        return Until(() => Get<Button>("buttonTrap").Enabled, 10)
            && Do(() => Click("buttonTrap"))
            && Until(() => Lines().Contains("Enter a menu choice:") && Get<TextBox>("textBoxHost").Enabled, 10);
    }

    /// <summary>The menu read, then the settings saved: the unit runs on its static IP.</summary>
    public bool RunMode()
    {
        return EnterMenu() && Do(() => Click("buttonDone")) && Until(() => Lines().Contains("SYLAVIO E2 Running."), 10);
    }

    public static bool Do(Action a)
    {
        a();
        return true;
    }

    public void Dispose()
    {
        Form.Dispose();
        unit.Kill();
        unit.WaitForExit();
    }
}
