/*
 * Drives a serial and TCP test and configuration tool for a networked unit from one form. A 300 ms
 * timer tick does the work. When testMode is 0 it runs SetupMode, which builds serial text into
 * lines in the list box and passes them to UpdateSYLAVIO to fill the settings boxes and answer
 * prompts. Any other testMode value is one step of a state machine that runs a run-mode test over
 * TCP port 2001 and then returns to 0. Buttons only set testMode or write single menu characters
 * to the port. Editing a box locks the others so that Program sends one menu choice, and SendMe
 * carries that box's value until the unit asks for it.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;

using FENLALIO;

namespace EvdeNix
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// rxLine holds the serial line still being received. SendMe holds a value waiting for the
        /// unit's "New setting:" prompt, and is empty when nothing is pending.
        /// </summary>
        string rxLine, SendMe;

        /// <summary>
        /// Each str field keeps the last value UpdateSYLAVIO parsed from a menu line, and each is
        /// copied into its matching text box when it is parsed.
        /// </summary>
        string strMAC;
        string strHost;
        string strIP;
        string strGateway;
        string strSubnet;
        string strDNS;
        /// <summary>
        /// The DHCP state as the menu last reported it. buttonProgram_Click compares it with the
        /// check box to decide whether to write '8'.
        /// </summary>
        bool boolDHCP;
        /// <summary>
        /// Set by the trap button and cleared when a clear-screen sequence arrives. While it is
        /// set, a 'Hit X to configure.' line makes UpdateSYLAVIO write 'r'.
        /// </summary>
        bool trapPowerup;
        /// <summary>
        /// State of the tick-driven machine. 0 is idle setup parsing, 1 to 7 is the IP/serial echo
        /// test, 100 to 107 is manual on/off, 200 and 201 program the serial number, and 500 to 510
        /// are the clock read/write test. Each tick runs one step.
        /// </summary>
        int testMode;
        int ct;
        /// <summary>
        /// Rounds left in the echo test. Case 1 sets it and case 6 decrements it.
        /// </summary>
        int testCount;
        /// <summary>
        /// The last text sent over TCP. Case 5 looks for it in the serial reply.
        /// </summary>
        string testString;
        /// <summary>
        /// One TCP connection shared by all steps of a test. It is opened at the test's first step
        /// and closed in case 7, 107 or 510.
        /// </summary>
        TcpClient theSocket;
        NetworkStream theStream;
        /// <summary>
        /// The address every TCP test connects to. It is set at load and replaced whenever the menu
        /// reports a static IP.
        /// </summary>
        string testIPAddress;
        /// <summary>
        /// Source of serial numbers: GetEmptyMAC supplies one, and SetMACUsed records the one that
        /// was saved.
        /// </summary>
        MACHandler theMACs;
        /// <summary>
        /// Time of the last TCP command in the clock test. The waits in 501, 503, 506 and 508 are
        /// measured from it.
        /// </summary>
        DateTime lastSent;
        /// <summary>
        /// Receive buffer for the clock reply. At most 1000 bytes are read per step.
        /// </summary>
        byte[] theRead = new byte[1000];
        /// <summary>
        /// Holds the day plans that are written, and also supplies the expected clock for the
        /// comparison.
        /// </summary>
        Group theGroup;
        Location theLocation;
        /// <summary>
        /// theReadClock is parsed from the reply bytes and theSYLAVIOClock comes from theGroup; the
        /// two are compared.
        /// </summary>
        ClockSYLAVIO theReadClock;
        ClockSYLAVIO theSYLAVIOClock;
        DayPlan dp;
        /// <summary>
        /// Passed by ref to CompareClockData. A value still 0 afterwards is reported as a pass.
        /// </summary>
        int errmask;

        /// <summary>
        /// tc builds the write command and tr builds the read command, each from theGroup.
        /// </summary>
        CommandCP22_Write tc;
        CommandCP22_Read tr;

        public MainForm()
        {
            InitializeComponent();
            // Created after InitializeComponent, so it is ready before Load or any tick uses it.
            theMACs = new MACHandler();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Set before Open. The reads in this form use ReadExisting, which returns what is
            // already buffered.
            serialPort1.ReadTimeout = 500;
            // rxLine and SendMe start empty because SetupMode and UpdateSYLAVIO call Contains and
            // Length on them without a null check.
            rxLine = "";
            serialPort1.Open();
            SendMe = "";
            // The settings boxes stay locked until UpdateSYLAVIO has parsed a menu listing.
            DisableBoxes();
            buttonDone.Enabled = false;
            buttonTrap.Enabled = false;
            trapPowerup = false;
            testMode = 0;
            testIPAddress = "192.168.1.222";
            textBoxTestIP.Text = testIPAddress;
            // Group and Location are used only by the clock read/write test (500 to 510).
            theGroup = new Group(1, 1);
            theLocation = new Location(1, 1, 1);
        }

        private void timer100_Tick(object sender, EventArgs e)
        {
            byte[] sendMe;
            string log;
            Encoding ASCII = Encoding.ASCII;

            // The run-mode buttons are enabled only while idle, so a second test cannot start
            // partway through a sequence. A click only sets testMode, and the next tick acts on
            // it.
            buttonManOFF.Enabled = (testMode == 0);
            buttonManualOn.Enabled = (testMode == 0);
            buttonRW.Enabled = (testMode == 0);
            buttonTest.Enabled = (testMode == 0);

            // Only state 0 parses serial text. During a test, incoming serial bytes stay in the
            // port buffer until a test step reads them with ReadExisting.
            switch(testMode)
            {
                case 0:
                // 0, and any value without its own case, runs setup parsing.
                default:
                    SetupMode(); break;

                // Test serial and IP communications
                case 1:
                    // Starting at five, case 6 sends control back to case 2 six times (testCount 5
                    // down to 0). That makes seven writes in all before the post-decrement reaches
                    // -1 and case 7 closes the connection.
                    testCount = 5;
                    // Connect to the IP connection
                    try
                    {
                        // Port 2001 is used by every TCP step in this switch.
                        theSocket = new TcpClient(testIPAddress, 2001);
                        theStream = theSocket.GetStream();
                        theStream.ReadTimeout = 1000;
                        listBox1.Items.Clear();
                    }
                    catch(Exception)
                    {
                        listBox1.Items.Clear();
                        listBox1.Items.Add("Could not connect to E2.  Error.");
                        // A failed connect jumps to 107, which closes whichever of stream and
                        // socket is not null and returns to idle.
                        testMode = 107;
                        break;
                    }
                    testMode = testMode + 1;
                    break;

                case 2:     // write the IP connection
                    // The current time as text makes each round's payload different, so case 5 can
                    // tell this round's echo from an earlier one.
                    testString = DateTime.Now.ToLongTimeString();
                    sendMe = System.Text.Encoding.ASCII.GetBytes(testString);
                    // If the unit has dropped the connection, the test fails and case 7 closes it.
                    try
                    {
                        theStream.Write(sendMe, 0, sendMe.Length);
                    }
                    catch(Exception)
                    {
                        listBox1.Items.Add("Test Failure");
                        testMode = 7;
                        break;
                    }
                    testMode = testMode + 1;
                    break;

                // Two idle ticks. With the 300 ms timer, case 5 checks the serial port about 900
                // ms after the write.
                case 3:
                case 4:
                    testMode = testMode + 1;
                    break;

                case 5:     // monitor the serial connection
                    // Any serial text that has arrived is searched for this round's testString,
                    // and the verdict is written back on the serial port. An empty serial buffer
                    // counts as a failure.
                    if(serialPort1.BytesToRead > 0)
                    {
                        log = "Read from Serial: " + serialPort1.ReadExisting();
                        if(log.Contains(testString))
                        {
                            sendMe = System.Text.Encoding.ASCII.GetBytes("Test Success.");
                        }
                        else
                        {
                            sendMe = System.Text.Encoding.ASCII.GetBytes("Test Failure.");
                        }

                        serialPort1.Write(sendMe, 0, sendMe.Length);
                    }
                    else
                    {
                        listBox1.Items.Add("Test Failure");
                        testMode = 7;
                        break;
                    }
                    testMode = testMode + 1;
                    break;

                case 6:     // monitor the IP connect
                    // Reads up to 30 bytes, and only if they are already available, so this step
                    // never blocks. Otherwise ct is 0.
                    sendMe = new byte[30];
                    try
                    {
                        if(theStream.DataAvailable)
                        {
                            ct = theStream.Read(sendMe, 0, 30);
                        }
                        else ct = 0;
                    }
                    catch(Exception)
                    {
                        listBox1.Items.Add("Test Failure");
                        testMode = 7;
                        break;
                    }

                    // Post-decrement, so the old value is tested. See the trace at case 1.
                    if(testCount-- >= 0)
                    {
                        // Substring(0, ct) keeps only the bytes actually read. When ct is 0, the
                        // entry shows just the time.
                        log = ASCII.GetString(sendMe).Substring(0, ct);
                        log = log + DateTime.Now.ToLongTimeString() + ".";
                        listBox1.Items.Add("Read write test: " + log);
                        // Back to case 2 for another round on the same connection.
                        testMode = 2;
                        break;
                    }
                    else
                    {
                        testMode = 7;
                        break;
                    }

                // Normal end of the echo test, and the exit for any failure after the connection
                // opened.
                case 7:
                    if(theStream != null) theStream.Close();
                    if(theSocket != null) theSocket.Close();
                    listBox1.Items.Add("Read write test Complete.");
                    testMode = 0;
                    break;

                // Test the ON and OFF function bank 1
                case 100:   // manual ON
                // Both manual tests share this step. testMode 100 or 101 picks the command string
                // sent over TCP.
                case 101:   // manual OFF
                    try
                    {
                        theSocket = new TcpClient(testIPAddress, 2001);
                        theStream = theSocket.GetStream();
                        theStream.ReadTimeout = 1000;
                        if(testMode == 100) testString = "@M00001#5::5#";
                        else testString = "@M00000#5::5#";
                        sendMe = System.Text.Encoding.ASCII.GetBytes(testString);
                        theStream.Write(sendMe, 0, sendMe.Length);
                        listBox1.Items.Clear();
                        listBox1.Items.Add(testMode == 100 ? "Manual Command ON test." : "Manual Command OFF test.");
                        listBox1.Items.Add("Sending Via IP: " + testString);
                        // Moves on to the three idle ticks (102 to 104) before the serial read.
                        testMode = 102;
                    }
                    catch
                    {
                        listBox1.Items.Clear();
                        listBox1.Items.Add("Could not connect to E2.  Error.");
                        testMode = 107;
                    }
                    break;

                // With 300 ms ticks, case 105 reads the serial port about 1.2 s after the command
                // was written.
                case 102:
                case 103:
                case 104:
                    testMode = testMode + 1;
                    break;

                case 105:   // read serial
                    // Uses rxLine as scratch, so any partial line from before the test is
                    // replaced. It is left empty so SetupMode starts clean, and everything
                    // received since the test began is shown as one raw entry.
                    rxLine = serialPort1.ReadExisting();
                    if(rxLine.Length > 0)
                    {
                        listBox1.Items.Add("Received Back: " + rxLine);
                        rxLine = "";
                    }
                    testMode = 107;
                    break;

                // Shared exit for the manual tests and for a failed connect in case 1.
                case 107:   // close
                    if(theStream != null) theStream.Close();
                    if(theSocket != null) theSocket.Close();
                    testMode = 0;
                    break;

                // Get serial number
                case 200:
                    // Writes menu choice '1' and fills the serial-number box from theMACs. SendMe
                    // then holds that value until UpdateSYLAVIO sees the 'New setting:' prompt.
                    serialPort1.Write("1");
                    testMode = testMode + 1;
                    // When this state comes from UpdateSYLAVIO's offer, the box is already
                    // disabled, so its TextChanged handler does not lock the other boxes.
                    textBoxMAC.Text = theMACs.GetEmptyMAC();
                    SendMe = textBoxMAC.Text;
                    break;

                case 201:
                    // Returning to idle one tick later lets SetupMode receive the prompt and
                    // UpdateSYLAVIO send SendMe.
                    testMode = 0;
                    break;

                // Read and write to CP-22 clock
                case 500:
                    listBox1.Items.Clear();
                    try
                    {
                        theSocket = new TcpClient(testIPAddress, 2001);
                        theStream = theSocket.GetStream();
                        theStream.ReadTimeout = 1000;
                        // Replaces the group's timing data with six day plans (i = 1 to 6). Each
                        // plan has twelve steps alternating 1 and 0; for i = 2 the first values
                        // are 2, 7, 12, 17, and so on up to 52, 57.
                        theGroup.DeleteDataTiming();
                        for(int i = 1; i < 7; i++)
                        {
                            dp = new DayPlan(1, 1, i);
                            for(int j = 0; j < 6; j++)
                            {
                                dp.theSteps.Add(new Step(j * 10 + i, 1));
                                dp.theSteps.Add(new Step(j * 10 + 5 + i, 0));
                            }
                            theGroup.theDayPlans.Add(dp);
                        }
                        tc = new CommandCP22_Write(theGroup);
                        // GetCommand with no buffer returns the byte count used to size sendMe.
                        // The second call fills the buffer.
                        int sendCount = tc.GetCommand();
                        sendMe = new byte[sendCount];
                        tc.GetCommand(sendMe);
                        theStream.Write(sendMe, 0, sendMe.Length);
                        listBox1.Items.Clear();
                        listBox1.Items.Add("CP22 write sent.");
                        lastSent = DateTime.Now;
                        testMode = testMode + 1;
                    }
                    catch
                    {
                        listBox1.Items.Clear();
                        listBox1.Items.Add("Could not connect to E2.  Error.");
                        // A failed connect goes to 510, which closes the connection and returns to
                        // idle.
                        testMode = 510;
                    }
                    break;

                case 501:
                    // Waits at least 5 s after the write, checked on each tick. No reply to the
                    // write is read.
                    if((DateTime.Now - lastSent).TotalSeconds > 5.0) // 5 seconds did not respond, just move on
                    {
                        testMode = testMode + 1;
                    }
                    break;

                case 502:
                    // Builds the read request from the same group, so the reply can be compared
                    // with what was written.
                    tr = new CommandCP22_Read(theGroup);
                    int sendCount2 = tr.GetCommand();
                    sendMe = new byte[sendCount2];
                    sendCount2 = tr.GetCommand(sendMe);
                    // If the unit closed the connection after the write, reconnect on a new client
                    // before sending the read request; a closed one cannot connect again.
                    if(theSocket.Connected == false)
                    {
                        theSocket.Close();
                        theSocket = new TcpClient(testIPAddress, 2001);
                    }
                    theStream = theSocket.GetStream();
                    theStream.Write(sendMe, 0, sendCount2);
                    lastSent = DateTime.Now;
                    testMode = testMode + 1;
                    listBox1.Items.Add("CP22 read sent.");
                    break;

                case 503:
                    // Waits at least 7 s for the reply before reading whatever has arrived.
                    if((DateTime.Now - lastSent).TotalSeconds > 7.0) // 7 seconds did not respond, just move on
                    {
                        testMode = testMode + 1;
                    }
                    break;

                case 504:
                    // Reads at most 1000 bytes, and only if available. With none, ct is 0 and the
                    // reply clock is parsed from zero bytes.
                    if(theStream.DataAvailable)
                    {
                        ct = theStream.Read(theRead, 0, 1000);
                    }
                    else ct = 0;
                    // The reply is parsed into a clock numbered like the group and stored in
                    // theLocation. It is then compared with the clock built from theGroup's plans;
                    // any bit set in errmask reports failure.
                    theReadClock = new ClockSYLAVIO(theGroup.MasterGroupNumber, theGroup.GroupNumber, 0);
                    theReadClock.ListenCommand(theRead, ct);
                    theLocation.SetReadData(theReadClock);
                    theSYLAVIOClock = theGroup.GetAP22Clock();

                    errmask = 0;
                    theSYLAVIOClock.CompareClockData(theReadClock, ref errmask);

                    // Goes on to 505 for a second round whether the check passed or failed.
                    testMode = testMode + 1;
                    if(errmask == 0) listBox1.Items.Add("CP22 Read/Write passed.");
                    else listBox1.Items.Add("CP22 Read/Write FAILED - - FAILED.");
                    break;

                //===============================
                // Send new data to clock
                //===============================
                case 505:
                    // Same layout as case 500 with 700 added to each value (i = 1 gives 701, 706,
                    // and so on up to 756), so the second read-back must show the changed data.
                    theGroup.DeleteDataTiming();
                    for(int i = 1; i < 7; i++)
                    {
                        dp = new DayPlan(1, 1, i);
                        for(int j = 0; j < 6; j++)
                        {
                            dp.theSteps.Add(new Step(j * 10 + i + 700, 1));
                            dp.theSteps.Add(new Step(j * 10 + 5 + i + 700, 0));
                        }
                        theGroup.theDayPlans.Add(dp);
                    }
                    tc = new CommandCP22_Write(theGroup);
                    int sendCount3 = tc.GetCommand();
                    sendMe = new byte[sendCount3];
                    tc.GetCommand(sendMe);
                    // Writes on the stream left from case 502.
                    theStream.Write(sendMe, 0, sendMe.Length);
                    listBox1.Items.Add("CP22 write sent.");
                    lastSent = DateTime.Now;
                    testMode = testMode + 1;
                    break;

                case 506:
                    // Same 5 s wait after the second write as in case 501.
                    if((DateTime.Now - lastSent).TotalSeconds > 5.0) // 5 seconds did not respond, just move on
                    {
                        testMode = testMode + 1;
                    }
                    break;

                case 507:
                    // Repeats case 502 for the new data.
                    tr = new CommandCP22_Read(theGroup);
                    sendCount2 = tr.GetCommand();
                    sendMe = new byte[sendCount2];
                    sendCount2 = tr.GetCommand(sendMe);
                    if(theSocket.Connected == false)
                    {
                        theSocket.Close();
                        theSocket = new TcpClient(testIPAddress, 2001);
                    }
                    theStream = theSocket.GetStream();
                    theStream.Write(sendMe, 0, sendCount2);
                    lastSent = DateTime.Now;
                    testMode = testMode + 1;
                    listBox1.Items.Add("CP22 read sent.");
                    break;

                case 508:
                    // Same 7 s wait for the second reply as in case 503.
                    if((DateTime.Now - lastSent).TotalSeconds > 7.0) // 7 seconds did not respond, just move on
                    {
                        testMode = testMode + 1;
                    }
                    break;

                case 509:
                    if(theSocket.Connected == false)
                    {
                        theSocket.Connect(testIPAddress, 2001);
                        theStream = theSocket.GetStream();
                    }
                    // A fresh buffer, so bytes from the first round's reply cannot mix into this
                    // parse.
                    theRead = new byte[1000];
                    if(theStream.DataAvailable)
                    {
                        ct = theStream.Read(theRead, 0, 1000);
                    }
                    else ct = 0;
                    theReadClock = new ClockSYLAVIO(theGroup.MasterGroupNumber, theGroup.GroupNumber, 0);
                    theReadClock.ListenCommand(theRead, ct);
                    theLocation.SetReadData(theReadClock);
                    theSYLAVIOClock = theGroup.GetAP22Clock();

                    errmask = 0;
                    theSYLAVIOClock.CompareClockData(theReadClock, ref errmask);

                    testMode = testMode + 1;
                    if(errmask == 0) listBox1.Items.Add("CP22 Read/Write passed.");
                    else listBox1.Items.Add("CP22 Read/Write FAILED - - FAILED.");
                    break;


                // Last step of the clock test and the exit for a failed connect. It closes the
                // connection and returns to idle.
                case 510:
                    if(theStream != null) theStream.Close();
                    if(theSocket != null) theSocket.Close();
                    testMode = 0;
                    break;


            }   // switch


        }




        /// <summary>
        /// Writes menu choice '0' and locks the form as at load. It then records the serial number
        /// now in the box with theMACs.
        /// </summary>
        private void buttonDone_Click(object sender, EventArgs e)
        {
            listBox1.Items.Clear();
            serialPort1.Write("0");
            DisableBoxes();
            buttonDone.Enabled = false;
            buttonTrap.Enabled = false;
            theMACs.SetMACUsed(textBoxMAC.Text);
        }

        /// <summary>
        /// Called after each batch of serial text. It reacts to whole lines already in the list box
        /// and to the partial line in rxLine.
        /// </summary>
        private void UpdateSYLAVIO()
        {
            int i;
            char[] separators = { ':', ';' };

            // A running-status line replaces the list and disables both program-mode buttons.
            if(listBox1.Items.Contains("Running as configured."))
            {
                listBox1.Items.Clear();
                listBox1.Items.Add("SYLAVIO E2 Running.");
                buttonDone.Enabled = false;
                buttonTrap.Enabled = false;
            }

            // Clearing the list right after writing 'r' stops the same prompt line from causing
            // another write on the next batch.
            if(listBox1.Items.Contains("Hit X to configure.") && trapPowerup == true)
            {
                listBox1.Items.Clear();
                serialPort1.Write("r");
            }

            if(SendMe.Length > 0)
            {
                // The "New setting:" prompt is not ended by a carriage return, so it stays in
                // rxLine rather than being moved to the list. The pending value is written only
                // once that prompt appears, trimmed and ended with "\r".
                if(rxLine.Contains("New setting:") == true)
                {
                    string writeMe = SendMe.Trim();
                    writeMe = writeMe + "\r";
                    serialPort1.Write(writeMe);
                    listBox1.Items.Clear();
                    SendMe = "";
                    rxLine = "";
                }
            }

            // The menu-choice prompt marks a complete listing in the list box, so each listed
            // setting is read back into its box.
            if(listBox1.Items.Contains("Enter a menu choice:"))
            {
                foreach(string log in listBox1.Items)
                {
                    if(log.Contains("Change serial number:"))
                    {
                        // The value is the text after the last ':' or ';'. For 'Change host name:
                        // lab1', i points past the colon and the value becomes 'lab1'. With no
                        // separator, LastIndexOfAny returns -1, i is 0 and the line is skipped.
                        i = log.LastIndexOfAny(separators) + 1;
                        if(i > 0)
                        {
                            strMAC = log.Substring(i).Trim();
                            textBoxMAC.Text = strMAC;
                        }
                    }   // if

                    if(log.Contains("Change host name:"))
                    {
                        i = log.LastIndexOfAny(separators) + 1;
                        if(i > 0)
                        {
                            strHost = log.Substring(i).Trim();
                            textBoxHost.Text = strHost;
                        }
                    }   // if

                    if(log.Contains("Change static IP address:"))
                    {
                        i = log.LastIndexOfAny(separators) + 1;
                        if(i > 0)
                        {
                            strIP = log.Substring(i).Trim();
                            textBoxIP.Text = strIP;
                            // The static IP also becomes the address the run-mode tests connect
                            // to.
                            textBoxTestIP.Text = strIP;
                            testIPAddress = strIP;
                        }
                    }   // if

                    if(log.Contains("Change static gateway address:"))
                    {
                        i = log.LastIndexOfAny(separators) + 1;
                        if(i > 0)
                        {
                            strGateway = log.Substring(i).Trim();
                            textBoxGateway.Text = strGateway;
                        }
                    }   // if

                    if(log.Contains("Change static subnet mask:"))
                    {
                        i = log.LastIndexOfAny(separators) + 1;
                        if(i > 0)
                        {
                            strSubnet = log.Substring(i).Trim();
                            textBoxSubnet.Text = strSubnet;
                        }
                    }   // if

                    if(log.Contains("Change static primary DNS server:"))
                    {
                        i = log.LastIndexOfAny(separators) + 1;
                        if(i > 0)
                        {
                            strDNS = log.Substring(i).Trim();
                            textBoxDNS.Text = strDNS;
                        }
                    }   // if

                    // Any line containing 'DHCP & IP' sets the DHCP state. It is disabled only if
                    // the line says so, and enabled otherwise.
                    if(log.Contains("DHCP & IP"))
                    {
                        if(log.Contains("DHCP is currently disabled"))
                        {
                            boolDHCP = false;
                            checkBoxDHCP.Checked = boolDHCP;
                        }
                        else
                        {
                            boolDHCP = true;
                            checkBoxDHCP.Checked = boolDHCP;
                        }
                    }   // if

                }   // list contains

                // Setting the enables after the loop also undoes any locking done by TextChanged
                // or CheckedChanged handlers fired while values were assigned above. The
                // serial-number box and its button stay disabled.
                buttonProgram.Enabled = false;
                buttonCancel.Enabled = false;
                buttonGetMAC.Enabled = false;
                textBoxMAC.Enabled = false;
                textBoxHost.Enabled = true;
                textBoxIP.Enabled = true;
                textBoxGateway.Enabled = true;
                textBoxSubnet.Enabled = true;
                textBoxDNS.Enabled = true;
                checkBoxDHCP.Enabled = true;
                buttonDone.Enabled = true;
                // A serial number of '0' offers auto programming. Yes sets testMode to 200, which
                // the next tick runs.
                if(textBoxMAC.Text == "0")
                {
                    if(MessageBox.Show("Would you like to auto program this E2 Serial Number?", "SYLAVIO E2 Config", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        testMode = 200;
                    }
                }
            }
        }

        private void buttonProgram_Click(object sender, EventArgs e)
        {
            buttonProgram_Click();
        }

        private void buttonProgram_Click()
        {
            // After an edit only one box is left enabled, so one menu digit is written. SendMe
            // holds that box's value until the unit prompts for it in UpdateSYLAVIO.
            if(textBoxMAC.Enabled == true)
            {
                serialPort1.Write("1");
                SendMe = textBoxMAC.Text;
            }   // if

            if(textBoxHost.Enabled == true)
            {
                serialPort1.Write("2");
                SendMe = textBoxHost.Text;
            }   // if

            if(textBoxIP.Enabled == true)
            {
                serialPort1.Write("3");
                SendMe = textBoxIP.Text;
            }   // if

            if(textBoxGateway.Enabled == true)
            {
                serialPort1.Write("4");
                SendMe = textBoxGateway.Text;
            }   // if

            if(textBoxSubnet.Enabled == true)
            {
                serialPort1.Write("5");
                SendMe = textBoxSubnet.Text;
            }   // if

            if(textBoxDNS.Enabled == true)
            {
                serialPort1.Write("6");
                SendMe = textBoxDNS.Text;
            }   // if

            // The DHCP choice is written whenever the check box differs from the last parsed
            // state, with no value queued in SendMe.
            if(boolDHCP != checkBoxDHCP.Checked)
            {
                serialPort1.Write("8");
            }   // if

            // Clearing the list means UpdateSYLAVIO matches only lines from the unit's reply.
            listBox1.Items.Clear();
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // Clears the list and writes one space, the same as Cancel. SetupMode parses the reply
            // as usual.
            listBox1.Items.Clear();
            serialPort1.Write(" ");
        }

        /// <summary>
        /// Locks every settings control, including Program and Cancel. The edit handlers then
        /// re-enable only the control being edited.
        /// </summary>
        private void DisableBoxes()
        {
            buttonProgram.Enabled = false;
            buttonCancel.Enabled = false;
            buttonGetMAC.Enabled = false;
            textBoxMAC.Enabled = false;
            textBoxHost.Enabled = false;
            textBoxIP.Enabled = false;
            textBoxGateway.Enabled = false;
            textBoxSubnet.Enabled = false;
            textBoxDNS.Enabled = false;
            checkBoxDHCP.Enabled = false;
        }

        /// <summary>
        /// Unlike the text handlers, this has no Enabled guard, so setting Checked from code also
        /// runs it. UpdateSYLAVIO sets the enables again afterwards.
        /// </summary>
        private void checkBoxDHCP_CheckedChanged(object sender, EventArgs e)
        {
            DisableBoxes();
            buttonProgram.Enabled = true;
            buttonCancel.Enabled = true;
            checkBoxDHCP.Enabled = true;
        }

        private void textBoxMAC_TextChanged(object sender, EventArgs e)
        {
            // The Enabled guard stops text set from code on a locked box from locking the form. A
            // user edit leaves only this box, Program and Cancel usable, which buttonProgram_Click
            // relies on to pick one menu digit.
            if(textBoxMAC.Enabled == true)
            {
                DisableBoxes();
                buttonProgram.Enabled = true;
                buttonCancel.Enabled = true;
                textBoxMAC.Enabled = true;
                textBoxMAC.Focus();
            }
        }

        private void textBoxHost_TextChanged(object sender, EventArgs e)
        {
            // Same guard and locking as the serial-number handler, for the host name box.
            if(textBoxHost.Enabled == true)
            {
                DisableBoxes();
                buttonProgram.Enabled = true;
                buttonCancel.Enabled = true;
                textBoxHost.Enabled = true;
                textBoxHost.Focus();
            }
        }

        private void textBoxIP_TextChanged(object sender, EventArgs e)
        {
            // Same pattern for the static IP box.
            if(textBoxIP.Enabled == true)
            {
                DisableBoxes();
                buttonProgram.Enabled = true;
                buttonCancel.Enabled = true;
                textBoxIP.Enabled = true;
                textBoxIP.Focus();
            }
        }

        private void textBoxGateway_TextChanged(object sender, EventArgs e)
        {
            // Same pattern for the gateway box.
            if(textBoxGateway.Enabled == true)
            {
                DisableBoxes();
                buttonProgram.Enabled = true;
                buttonCancel.Enabled = true;
                textBoxGateway.Enabled = true;
                textBoxGateway.Focus();
            }
        }

        private void textBoxSubnet_TextChanged(object sender, EventArgs e)
        {
            // Same pattern for the subnet box.
            if(textBoxSubnet.Enabled == true)
            {
                DisableBoxes();
                buttonProgram.Enabled = true;
                buttonCancel.Enabled = true;
                textBoxSubnet.Enabled = true;
                textBoxSubnet.Focus();
            }
        }

        private void textBoxDNS_TextChanged(object sender, EventArgs e)
        {
            // Same pattern for the DNS box.
            if(textBoxDNS.Enabled == true)
            {
                DisableBoxes();
                buttonProgram.Enabled = true;
                buttonCancel.Enabled = true;
                textBoxDNS.Enabled = true;
                textBoxDNS.Focus();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Writes a space as Refresh does. The edited text is replaced only when UpdateSYLAVIO
            // parses the next listing.
            listBox1.Items.Clear();
            serialPort1.Write(" ");
        }

        private void buttonTrap_Click(object sender, EventArgs e)
        {
            // Writes 'r' once and sets trapPowerup, so a later 'Hit X to configure.' line makes
            // UpdateSYLAVIO write 'r' again. The button stays off until a clear-screen sequence
            // re-enables it.
            serialPort1.Write("r");
            buttonTrap.Enabled = false;
            trapPowerup = true;

        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            // The test buttons only set the starting state; the timer runs the steps.
            testMode = 1;
        }

        private void buttonManualOn_Click(object sender, EventArgs e)
        {
            testMode = 100;
        }

        private void buttonManOFF_Click(object sender, EventArgs e)
        {
            testMode = 101;
        }

        private void buttonGetMAC_Click(object sender, EventArgs e)
        {
            // Any value other than '0' asks for confirmation first. Setting the text fires
            // textBoxMAC_TextChanged, which locks the other boxes only if the serial-number box is
            // enabled.
            if(textBoxMAC.Text != "0")
            {
                if(MessageBox.Show("You already have a serial number programmed.  Are your sure you want to overwrite it?", "SYLAVIO E2 Config", MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
            }
            textBoxMAC.Text = theMACs.GetEmptyMAC();
            buttonGetMAC.Enabled = false;
        }

        private void buttonRW_Click(object sender, EventArgs e)
        {
            testMode = 500;
        }

        /// <summary>
        /// The designer wires this to the host, IP, gateway, subnet and DNS boxes. Enter sends the
        /// edit the same way the Program button does.
        /// </summary>
        private void textBoxIP_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar == '\r')
            {
                buttonProgram_Click();
            }
        }

        /// <summary>
        /// Does nothing unless serial bytes are waiting. Each call appends to rxLine, which keeps a
        /// partial line across ticks.
        /// </summary>
        private void SetupMode()
        {
            int i;
            char rx;
            byte[] sendMe;

            string received;
            if(serialPort1.BytesToRead > 0)
            {
                received = serialPort1.ReadExisting();
                // The serial text is built into lines in rxLine. Carriage return ends a line, NUL
                // and LF are dropped, and tab becomes a space.
                for(i = 0; i < received.Length; i++)
                {
                    rx = received[i];
                    switch(rx)
                    {
                        // null
                        case '\0':
                            break;

                        // LINEFEED
                        case '\n':
                            break;

                        // RETURN
                        case '\r':
                            // A line holding this banner clears the list before it is added, so
                            // each banner starts a fresh screen.
                            if(rxLine.Contains("SYLAVIO TSC-E2")) listBox1.Items.Clear();
                            // ESC is handled as its own character, so only the "[2J" part of the
                            // ANSI clear-screen sequence reaches this buffer. Everything up to and
                            // including it is cut. For example, "[2JSYLAVIO TSC-E2" becomes
                            // "SYLAVIO TSC-E2". Seeing it also re-arms the trap button and clears
                            // trapPowerup.
                            if(rxLine.Contains("[2J"))
                            {
                                buttonTrap.Enabled = true;
                                buttonDone.Enabled = false;
                                trapPowerup = false;
                                int ind = rxLine.IndexOf("[2J");
                                ind += 3;
                                rxLine = rxLine.Substring(ind);
                            }
                            // Every completed line, even an empty one, goes to the list, where
                            // UpdateSYLAVIO searches it.
                            listBox1.Items.Add(rxLine);
                            rxLine = "";
                            break;

                        // tab
                        case '\t':
                            rxLine = rxLine + " ";
                            break;

                        // escape
                        case (char)0x1b:
                            // ESC clears the list. The characters after it stay in rxLine, which
                            // is why '[2J' is found at the carriage return.
                            listBox1.Items.Clear();
                            break;

                        // vertical tab
                        case (char)0x0b:
                            // Vertical tab and form feed stay in the line, as in the default case.
                            rxLine = rxLine + rx;
                            break;

                        // form feed
                        case (char)0x0c:
                            rxLine = rxLine + rx;
                            break;

                        default:
                            rxLine = rxLine + rx;
                            break;
                    }   // switch

                }   // for



                // Checked only against the unfinished line after the batch. When it is found, only
                // the first byte of sendMe, ESC, is written.
                if(rxLine.Contains("@P#"))
                {
                    sendMe = new byte[3];
                    sendMe[0] = (byte)'\x1b';
                    sendMe[1] = (byte)'\x00';
                    serialPort1.Write(sendMe, 0, 1);
                }
                // Runs after every batch, so the prompt checks see the lines and the partial line
                // from this read.
                UpdateSYLAVIO();
            }
        }
    }
}
