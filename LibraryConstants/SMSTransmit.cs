/*
 * Models one outgoing SMS with its submit and transmit status codes, plus a comparer that orders
 * such records by timeIN. A record built from raw bytes starts with id 0 and both codes at -1,
 * until UpdateSubmit fills in the id and the submit result. Records rebuilt from stored strings
 * parse the id and the submit code as integers, and set the transmit code to 0.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LibraryConstants
{


    /// <summary>
    /// Sorts oldest first unless constructed with true, which gives newest first; equal times
    /// compare as 0.
    /// </summary>
    public class SMSTransmitComparer : IComparer<SMSTransmit>
    {
        private bool reverse;

        public SMSTransmitComparer()
        {
            reverse = false;
        }

        public SMSTransmitComparer(bool rev)
        {
            reverse = rev;
        }

        public int Compare(SMSTransmit x, SMSTransmit y)
        {
            if (reverse)
            {
                if (x.timeIN == y.timeIN)
                {
                    return 0;
                }
                if (x.timeIN > y.timeIN)
                {
                    return -1;
                }
                return 1;
            }
            else
            {
                if (x.timeIN == y.timeIN)
                {
                    return 0;
                }
                if (x.timeIN > y.timeIN)
                {
                    return 1;
                }
                return -1;
            }
        }
    }


    public class SMSTransmit
    {
        private int _iTransID;

        private int _submitCode;
        private string _submitString;

        private int _transmitCode;
        private string _transmitString;

        private string _IMSI;
        private string _theMessage;
        private DateTime _timeIN;

        public SMSTransmit(byte[] b, int ct, string imsi)
        {
            _iTransID = 0;
            _submitCode = -1;
            _submitString = "";
            _transmitCode = -1;
            _transmitString = "";
            _IMSI = imsi;
            // Only the first ct bytes are decoded as UTF-8, and the arrival time is the current
            // UTC time.
            _theMessage = System.Text.Encoding.UTF8.GetString(b, 0, ct);
            _timeIN = DateTime.Now.ToUniversalTime();
        }

        public SMSTransmit(string tid, string submitCode, string submitString, string imsi, string mess, DateTime dt)
        {
            // Convert.ToInt32 throws FormatException on non-numeric text and OverflowException
            // outside the int range; a null string gives 0.
            _iTransID = Convert.ToInt32(tid);
            _submitCode = Convert.ToInt32(submitCode);
            _submitString = submitString;
            _transmitCode = 0;
            _transmitString = "Empty";
            _IMSI = imsi;
            _theMessage = mess;
            _timeIN = dt;
        }

        /// <summary>
        /// Same as the constructor above, except that the caller supplies the transmit string
        /// instead of "Empty"; the transmit code is still 0.
        /// </summary>
        public SMSTransmit(string tid, string submitCode, string submitString, string imsi, string mess, DateTime dt, string ts)
        {
            _iTransID = Convert.ToInt32(tid);
            _submitCode = Convert.ToInt32(submitCode);
            _submitString = submitString;
            _transmitCode = 0;
            _transmitString = ts;
            _IMSI = imsi;
            _theMessage = mess;
            _timeIN = dt;
        }


        /// <summary>
        /// Changes only the id and submit fields; the transmit fields and timeIN keep their values.
        /// </summary>
        public void UpdateSubmit(int tid, int sCode, string sString)
        {
            _iTransID = tid;
            _submitCode = sCode;
            _submitString = sString;
        }

        public int TransID
        {
            get { return _iTransID; }
        }
        public int SubmitCode
        {
            get { return _submitCode; }
        }
        public string SubmitString
        {
            get { return _submitString; }
        }
        public int TransmitCode
        {
            get { return _transmitCode; }
        }
        public string TransmitString
        {
            get { return _transmitString; }
        }
        public string IMSI
        {
            get { return _IMSI; }
        }
        public string theMessage
        {
            get { return _theMessage; }
        }
        public DateTime timeIN
        {
            get { return _timeIN; }
        }
        public string ListString()
        {
            string rv;
            // timeIN is printed in the current culture's default format, with no conversion from
            // UTC.
            rv = timeIN.ToString() + " " + theMessage;
            return rv;
        }

    }

}
