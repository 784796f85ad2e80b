namespace EvdeNix
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.timer100 = new System.Windows.Forms.Timer(this.components);
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.buttonDone = new System.Windows.Forms.Button();
            this.textBoxIP = new System.Windows.Forms.TextBox();
            this.groupIP = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxGateway = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonGetMAC = new System.Windows.Forms.Button();
            this.textBoxMAC = new System.Windows.Forms.TextBox();
            this.buttonProgram = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxHost = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBoxSubnet = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBoxDNS = new System.Windows.Forms.TextBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.checkBoxDHCP = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonTrap = new System.Windows.Forms.Button();
            this.buttonManualOn = new System.Windows.Forms.Button();
            this.buttonManOFF = new System.Windows.Forms.Button();
            this.buttonRW = new System.Windows.Forms.Button();
            this.buttonTest = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTestIP = new System.Windows.Forms.TextBox();
            this.groupIP.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.SuspendLayout();
            // 
            // serialPort1
            // 
            this.serialPort1.BaudRate = 2400;
            // 
            // timer100
            // 
            this.timer100.Enabled = true;
            this.timer100.Interval = 300;
            this.timer100.Tick += new System.EventHandler(this.timer100_Tick);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(348, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(388, 251);
            this.listBox1.TabIndex = 3;
            // 
            // buttonDone
            // 
            this.buttonDone.Location = new System.Drawing.Point(20, 70);
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.Size = new System.Drawing.Size(155, 23);
            this.buttonDone.TabIndex = 5;
            this.buttonDone.Text = "Save Settings to E2";
            this.buttonDone.UseVisualStyleBackColor = true;
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // textBoxIP
            // 
            this.textBoxIP.Location = new System.Drawing.Point(13, 23);
            this.textBoxIP.Name = "textBoxIP";
            this.textBoxIP.Size = new System.Drawing.Size(96, 20);
            this.textBoxIP.TabIndex = 6;
            this.textBoxIP.TextChanged += new System.EventHandler(this.textBoxIP_TextChanged);
            this.textBoxIP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxIP_KeyPress);
            // 
            // groupIP
            // 
            this.groupIP.Controls.Add(this.textBoxIP);
            this.groupIP.Location = new System.Drawing.Point(11, 156);
            this.groupIP.Name = "groupIP";
            this.groupIP.Size = new System.Drawing.Size(157, 56);
            this.groupIP.TabIndex = 8;
            this.groupIP.TabStop = false;
            this.groupIP.Text = "Static IP address";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxGateway);
            this.groupBox1.Location = new System.Drawing.Point(11, 228);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(157, 56);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Static Gateway Address";
            // 
            // textBoxGateway
            // 
            this.textBoxGateway.Location = new System.Drawing.Point(13, 23);
            this.textBoxGateway.Name = "textBoxGateway";
            this.textBoxGateway.Size = new System.Drawing.Size(96, 20);
            this.textBoxGateway.TabIndex = 6;
            this.textBoxGateway.TextChanged += new System.EventHandler(this.textBoxGateway_TextChanged);
            this.textBoxGateway.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxIP_KeyPress);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonGetMAC);
            this.groupBox2.Controls.Add(this.textBoxMAC);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(313, 56);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Serial Number ( MAC Address )";
            // 
            // buttonGetMAC
            // 
            this.buttonGetMAC.Location = new System.Drawing.Point(189, 19);
            this.buttonGetMAC.Name = "buttonGetMAC";
            this.buttonGetMAC.Size = new System.Drawing.Size(103, 23);
            this.buttonGetMAC.TabIndex = 18;
            this.buttonGetMAC.Text = "Get MAC Addy";
            this.buttonGetMAC.UseVisualStyleBackColor = true;
            this.buttonGetMAC.Click += new System.EventHandler(this.buttonGetMAC_Click);
            // 
            // textBoxMAC
            // 
            this.textBoxMAC.Location = new System.Drawing.Point(13, 23);
            this.textBoxMAC.Name = "textBoxMAC";
            this.textBoxMAC.Size = new System.Drawing.Size(96, 20);
            this.textBoxMAC.TabIndex = 6;
            this.textBoxMAC.TextChanged += new System.EventHandler(this.textBoxMAC_TextChanged);
            // 
            // buttonProgram
            // 
            this.buttonProgram.Location = new System.Drawing.Point(222, 84);
            this.buttonProgram.Name = "buttonProgram";
            this.buttonProgram.Size = new System.Drawing.Size(103, 23);
            this.buttonProgram.TabIndex = 7;
            this.buttonProgram.Text = "Program";
            this.buttonProgram.UseVisualStyleBackColor = true;
            this.buttonProgram.Click += new System.EventHandler(this.buttonProgram_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textBoxHost);
            this.groupBox3.Location = new System.Drawing.Point(12, 84);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(157, 56);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Host Name";
            // 
            // textBoxHost
            // 
            this.textBoxHost.Location = new System.Drawing.Point(13, 23);
            this.textBoxHost.Name = "textBoxHost";
            this.textBoxHost.Size = new System.Drawing.Size(96, 20);
            this.textBoxHost.TabIndex = 6;
            this.textBoxHost.TextChanged += new System.EventHandler(this.textBoxHost_TextChanged);
            this.textBoxHost.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxIP_KeyPress);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textBoxSubnet);
            this.groupBox4.Location = new System.Drawing.Point(11, 299);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(157, 56);
            this.groupBox4.TabIndex = 10;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Static Subnet Mask";
            // 
            // textBoxSubnet
            // 
            this.textBoxSubnet.Location = new System.Drawing.Point(13, 23);
            this.textBoxSubnet.Name = "textBoxSubnet";
            this.textBoxSubnet.Size = new System.Drawing.Size(96, 20);
            this.textBoxSubnet.TabIndex = 6;
            this.textBoxSubnet.TextChanged += new System.EventHandler(this.textBoxSubnet_TextChanged);
            this.textBoxSubnet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxIP_KeyPress);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBoxDNS);
            this.groupBox5.Location = new System.Drawing.Point(12, 370);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(157, 56);
            this.groupBox5.TabIndex = 11;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Static Primary DNS Server";
            // 
            // textBoxDNS
            // 
            this.textBoxDNS.Location = new System.Drawing.Point(13, 23);
            this.textBoxDNS.Name = "textBoxDNS";
            this.textBoxDNS.Size = new System.Drawing.Size(96, 20);
            this.textBoxDNS.TabIndex = 6;
            this.textBoxDNS.TextChanged += new System.EventHandler(this.textBoxDNS_TextChanged);
            this.textBoxDNS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxIP_KeyPress);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.checkBoxDHCP);
            this.groupBox6.Location = new System.Drawing.Point(11, 440);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(157, 56);
            this.groupBox6.TabIndex = 12;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Enable Disable DHCP";
            // 
            // checkBoxDHCP
            // 
            this.checkBoxDHCP.AutoSize = true;
            this.checkBoxDHCP.Location = new System.Drawing.Point(15, 25);
            this.checkBoxDHCP.Name = "checkBoxDHCP";
            this.checkBoxDHCP.Size = new System.Drawing.Size(92, 17);
            this.checkBoxDHCP.TabIndex = 8;
            this.checkBoxDHCP.Text = "Enable DHCP";
            this.checkBoxDHCP.UseVisualStyleBackColor = true;
            this.checkBoxDHCP.CheckedChanged += new System.EventHandler(this.checkBoxDHCP_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(222, 126);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(103, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel Change";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(222, 168);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(103, 23);
            this.buttonRefresh.TabIndex = 21;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonTrap
            // 
            this.buttonTrap.Location = new System.Drawing.Point(19, 30);
            this.buttonTrap.Name = "buttonTrap";
            this.buttonTrap.Size = new System.Drawing.Size(155, 23);
            this.buttonTrap.TabIndex = 14;
            this.buttonTrap.Text = "Enter Program Mode";
            this.buttonTrap.UseVisualStyleBackColor = true;
            this.buttonTrap.Click += new System.EventHandler(this.buttonTrap_Click);
            // 
            // buttonManualOn
            // 
            this.buttonManualOn.Location = new System.Drawing.Point(13, 31);
            this.buttonManualOn.Name = "buttonManualOn";
            this.buttonManualOn.Size = new System.Drawing.Size(155, 23);
            this.buttonManualOn.TabIndex = 16;
            this.buttonManualOn.Text = "Manual ON";
            this.buttonManualOn.UseVisualStyleBackColor = true;
            this.buttonManualOn.Click += new System.EventHandler(this.buttonManualOn_Click);
            // 
            // buttonManOFF
            // 
            this.buttonManOFF.Location = new System.Drawing.Point(13, 70);
            this.buttonManOFF.Name = "buttonManOFF";
            this.buttonManOFF.Size = new System.Drawing.Size(155, 23);
            this.buttonManOFF.TabIndex = 17;
            this.buttonManOFF.Text = "Manual Off";
            this.buttonManOFF.UseVisualStyleBackColor = true;
            this.buttonManOFF.Click += new System.EventHandler(this.buttonManOFF_Click);
            // 
            // buttonRW
            // 
            this.buttonRW.Location = new System.Drawing.Point(13, 109);
            this.buttonRW.Name = "buttonRW";
            this.buttonRW.Size = new System.Drawing.Size(155, 23);
            this.buttonRW.TabIndex = 18;
            this.buttonRW.Text = "Read / Write";
            this.buttonRW.UseVisualStyleBackColor = true;
            this.buttonRW.Click += new System.EventHandler(this.buttonRW_Click);
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(13, 197);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(155, 23);
            this.buttonTest.TabIndex = 22;
            this.buttonTest.Text = "Test";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.buttonTrap);
            this.groupBox7.Controls.Add(this.buttonDone);
            this.groupBox7.Location = new System.Drawing.Point(348, 280);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(187, 115);
            this.groupBox7.TabIndex = 19;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Program Mode Testing";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.label1);
            this.groupBox8.Controls.Add(this.textBoxTestIP);
            this.groupBox8.Controls.Add(this.buttonManualOn);
            this.groupBox8.Controls.Add(this.buttonManOFF);
            this.groupBox8.Controls.Add(this.buttonRW);
            this.groupBox8.Controls.Add(this.buttonTest);
            this.groupBox8.Location = new System.Drawing.Point(558, 280);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(178, 230);
            this.groupBox8.TabIndex = 20;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Run Mode Testing";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 146);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = " IP Address";
            // 
            // textBoxTestIP
            // 
            this.textBoxTestIP.Location = new System.Drawing.Point(19, 169);
            this.textBoxTestIP.Name = "textBoxTestIP";
            this.textBoxTestIP.Size = new System.Drawing.Size(127, 20);
            this.textBoxTestIP.TabIndex = 19;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(751, 513);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonProgram);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupIP);
            this.Controls.Add(this.listBox1);
            this.Name = "MainForm";
            this.Text = "SYLAVIO TSCE2 Test Program";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupIP.ResumeLayout(false);
            this.groupIP.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Timer timer100;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button buttonDone;
        private System.Windows.Forms.TextBox textBoxIP;
        private System.Windows.Forms.GroupBox groupIP;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBoxGateway;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonProgram;
        private System.Windows.Forms.TextBox textBoxMAC;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxHost;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox textBoxSubnet;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBoxDNS;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox checkBoxDHCP;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonTrap;
        private System.Windows.Forms.Button buttonManualOn;
        private System.Windows.Forms.Button buttonManOFF;
        private System.Windows.Forms.Button buttonGetMAC;
        private System.Windows.Forms.Button buttonRW;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTestIP;
    }
}
