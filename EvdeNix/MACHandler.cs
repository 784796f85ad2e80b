using System;
using System.Collections.Generic;
using System.IO;

namespace EvdeNix
{
    /// <summary>
    /// Serial numbers for TSC-E2 units. A number counts as used once SetMACUsed records it, one
    /// per line in E2SerialNumbers.csv in the program's folder.
    /// </summary>
    public class MACHandler
    {
        private string _fileName;
        private List<string> theMACs = new List<string>();

        public MACHandler()
        {
            _fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "E2SerialNumbers.csv");
            if (File.Exists(_fileName))
            {
                foreach (string line in File.ReadAllLines(_fileName))
                {
                    if (line.Trim().Length > 0)
                        theMACs.Add(line.Trim());
                }
            }
        }

        /// <summary>
        /// The lowest serial number from 1 up that is not recorded yet; it is not reserved.
        /// </summary>
        public string GetEmptyMAC()
        {
            int n = 1;
            while (theMACs.Contains(n.ToString()))
                n++;
            return n.ToString();
        }

        /// <summary>
        /// "0" is the unit's "not programmed" value; it, blanks and numbers already recorded are
        /// left out.
        /// </summary>
        public void SetMACUsed(string mac)
        {
            mac = mac.Trim();
            if (mac.Length == 0 || mac == "0" || theMACs.Contains(mac))
                return;
            theMACs.Add(mac);
            File.AppendAllText(_fileName, mac + Environment.NewLine);
        }
    }
}
