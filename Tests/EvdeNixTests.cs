/*
 * Runs the bench jobs E1-E9 against the EvdeNix MainForm hosted by E2Bench, which starts the form
 * for a given serial number and exposes its controls, handlers and console lines. The unit answers
 * asynchronously, so each step waits with Until for console text or a control state instead of
 * checking at once. Buttons are disabled while a command is in flight and enabled again once the
 * unit replies, which is why several steps wait on Enabled before the next action. Recorded reads
 * the serial-number file written next to the test binaries.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The bench jobs E1-E9 through EvdeNix's MainForm against the TSC-E2 stand-in.
public class EvdeNixTests
{
    /// <summary>
    /// Returns "" when no file exists yet; Trim drops the trailing line break, so a single recorded
    /// number compares equal to a bare string such as "1001".
    /// </summary>
    static string Recorded()
    {
        string f = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "E2SerialNumbers.csv");
        return File.Exists(f) ? File.ReadAllText(f).Trim() : "";
    }

    [Fact]
    public void E1_PowerUpBannerArmsProgramModeAndTheKeyOpensTheMenu()
    {
        using (E2Bench b = new E2Bench("1001", 1))
        {
            // The running banner shows up before any key is pressed, and Trap stays disabled until
            // a power cycle opens the unit's program window.
            Assert.True(b.Until(() => b.Lines().Contains("SYLAVIO E2 Running."), 10));
            Assert.False(b.Get<Button>("buttonTrap").Enabled);
            b.PowerCycle();
            Assert.True(b.Until(() => b.Get<Button>("buttonTrap").Enabled, 10));
            b.Click("buttonTrap");
            Assert.True(b.Until(() => b.Lines().Contains("Enter a menu choice:"), 10));
        }
    }

    [Fact]
    public void E2_MenuFillsTheBoxesAndAimsTheRunModeTests()
    {
        using (E2Bench b = new E2Bench("1001", 30))
        {
            // EnterMenu fills the boxes from the menu listing, and the IP it reads also becomes
            // testIPAddress, the address that the run-mode tests later aim at.
            Assert.True(b.EnterMenu());
            Assert.Equal("1001", b.Get<TextBox>("textBoxMAC").Text);
            Assert.Equal("tsce2", b.Get<TextBox>("textBoxHost").Text);
            Assert.Equal(E2Bench.UnitIP, b.Get<TextBox>("textBoxIP").Text);
            Assert.Equal("127.0.0.1", b.Get<TextBox>("textBoxGateway").Text);
            Assert.Equal("255.0.0.0", b.Get<TextBox>("textBoxSubnet").Text);
            Assert.Equal("127.0.0.1", b.Get<TextBox>("textBoxDNS").Text);
            Assert.False(b.Get<CheckBox>("checkBoxDHCP").Checked);
            Assert.Equal(E2Bench.UnitIP, b.Get<string>("testIPAddress"));
        }
    }

    [Fact]
    public void E3_EditedFieldsAreProgrammedAndCancelAndRefreshRedraw()
    {
        using (E2Bench b = new E2Bench("1001", 30))
        {
            Assert.True(b.EnterMenu());
            b.Get<TextBox>("textBoxHost").Text = "bench7";
            // Program sends only the field that was edited, and success is the unit echoing the
            // changed menu line.
            b.Click("buttonProgram");
            Assert.True(b.Until(() => b.Lines().Contains("2) Change host name: bench7"), 10));

            Assert.True(b.Until(() => b.Get<TextBox>("textBoxIP").Enabled, 5));
            b.Get<TextBox>("textBoxIP").Text = "127.0.0.3";
            // Pressing Enter in the IP box programs that field alone and also copies the address
            // into the test-IP box.
            b.Call("textBoxIP_KeyPress", new KeyPressEventArgs('\r'));
            Assert.True(b.Until(() => b.Lines().Contains("3) Change static IP address: 127.0.0.3"), 10));
            Assert.Equal("127.0.0.3", b.Get<TextBox>("textBoxTestIP").Text);

            Assert.True(b.Until(() => b.Get<TextBox>("textBoxHost").Enabled, 5));
            b.Get<TextBox>("textBoxHost").Text = "discarded";
            // Cancel clears the console at once and redraws the boxes from the unit, so the
            // unsaved "discarded" gives way to the name programmed earlier.
            b.Click("buttonCancel");
            Assert.Empty(b.Lines());
            Assert.True(b.Until(() => b.Get<TextBox>("textBoxHost").Text == "bench7", 10));
            // Refresh also clears the console first and then reads the menu again.
            b.Click("buttonRefresh");
            Assert.Empty(b.Lines());
            Assert.True(b.Until(() => b.Lines().Contains("Enter a menu choice:"), 10));
        }
    }

    [Fact]
    public void E4_DhcpIsSwitched()
    {
        using (E2Bench b = new E2Bench("1001", 30))
        {
            Assert.True(b.EnterMenu());
            b.Get<CheckBox>("checkBoxDHCP").Checked = true;
            b.Click("buttonProgram");
            Assert.True(b.Until(() => b.Lines().Contains("8) DHCP & IP: DHCP is currently enabled"), 10));
            // The checkbox keeps its state after the unit's reply redraws the boxes.
            Assert.True(b.Get<CheckBox>("checkBoxDHCP").Checked);
        }
    }

    [Fact]
    public void E5_SaveRunsTheUnitAndRecordsItsSerialNumber()
    {
        using (E2Bench b = new E2Bench("1001", 30))
        {
            // RunMode saves and leaves the menu, after which Done is disabled and the unit's
            // serial number has been appended to the file.
            Assert.True(b.RunMode());
            Assert.False(b.Get<Button>("buttonDone").Enabled);
            Assert.Equal("1001", Recorded());
        }
    }

    [Fact]
    public void E6_UnprogrammedUnitIsOfferedAFreeSerialNumber()
    {
        // A unit reporting serial number 0 is treated as unprogrammed, and the form offers the
        // lowest free number, which is 1 here because nothing is recorded yet.
        using (E2Bench b = new E2Bench("0", 30))
        {
            // Answers "auto program this E2 Serial Number?" with Yes.
            Timer yes = new Timer { Interval = 200 };
            yes.Tick += (s, e) =>
            {
                // Every open form other than the main one is taken to be the prompt, and setting
                // its DialogResult closes it as if Yes were clicked.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != b.Form).ToList())
                    f.DialogResult = DialogResult.Yes;
            };
            yes.Start();
            Assert.True(b.EnterMenu());
            Assert.True(b.Until(() => b.Lines().Contains("1) Change serial number: 1"), 10));
            yes.Stop();
            // The offered number is programmed but not yet recorded; only Done, which puts the
            // unit back to running, writes it to the file.
            Assert.Equal("", Recorded());
            Assert.True(b.Until(() => b.Get<TextBox>("textBoxHost").Enabled, 5));
            b.Click("buttonDone");
            Assert.True(b.Until(() => b.Lines().Contains("SYLAVIO E2 Running."), 10));
            Assert.Equal("1", Recorded());
        }
    }

    [Fact]
    public void E7_ManualOnAndOffComeBackOnTheConsole()
    {
        using (E2Bench b = new E2Bench("1001", 30))
        {
            Assert.True(b.RunMode());
            b.Click("buttonManualOn");
            // The reply is matched by prefix only, while the first console line names the manual
            // command that was sent.
            Assert.True(b.Until(() => b.Lines().Any(l => l.StartsWith("Received Back: @M00001#5::5#")), 10));
            Assert.Equal("Manual Command ON test.", b.Lines()[0]);
            // OFF becomes enabled only after the ON exchange has finished.
            Assert.True(b.Until(() => b.Get<Button>("buttonManOFF").Enabled, 5));
            b.Click("buttonManOFF");
            Assert.True(b.Until(() => b.Lines().Any(l => l.StartsWith("Received Back: @M00000#5::5#")), 10));
            Assert.Equal("Manual Command OFF test.", b.Lines()[0]);
        }
    }

    [Fact]
    public void E8_ReadWriteRoundTripPassesTwice()
    {
        using (E2Bench b = new E2Bench("1001", 30))
        {
            Assert.True(b.RunMode());
            b.Click("buttonRW");
            // Waiting for two result lines of either kind and then requiring both to be passes
            // tells a failed round apart from a timeout.
            Assert.True(b.Until(() => b.Lines().Count(l => l.StartsWith("CP22 Read/Write")) == 2, 40));
            Assert.Equal(2, b.Lines().Count(l => l == "CP22 Read/Write passed."));
        }
    }

    [Fact]
    public void E9_LoopbackTestCompletesItsRounds()
    {
        using (E2Bench b = new E2Bench("1001", 30))
        {
            Assert.True(b.RunMode());
            b.Click("buttonTest");
            Assert.True(b.Until(() => b.Lines().Contains("Read write test Complete."), 30));
            // Once the final line is shown, six successful rounds must already be logged.
            Assert.Equal(6, b.Lines().Count(l => l.StartsWith("Read write test: Test Success.")));
        }
    }
}
