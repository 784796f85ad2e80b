/*
 * Models one received SMS or status record, plus a comparer that orders such records by timestamp.
 * An SMSReceive cannot be changed once built. Its constructors take raw UTF-8 bytes,
 * already-parsed fields, or only a transaction id and error. The parameterless and (message, IMSI)
 * forms generate a time-based transaction id and stamp the record with the current UTC time. Both
 * formatting methods treat the timestamp as UTC and shift it to local time, producing either a
 * comma-separated log line or a short display sentence.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LibraryConstants
{
    /// <summary>
    /// Sorts oldest first by default; passing true reverses the order to newest first. Equal
    /// timestamps compare as 0 and are treated as ties.
    /// </summary>
    public class SMSReceiveComparer : IComparer<SMSReceive>
    {
        private bool reverse;

        public SMSReceiveComparer()
        {
            reverse = false;
        }

        public SMSReceiveComparer(bool rev)
        {
            reverse = rev;
        }

        public int Compare(SMSReceive x, SMSReceive y)
        {
            if (reverse)
            {
                if (x.timeStamp == y.timeStamp)
                {
                    return 0;
                }
                if (x.timeStamp > y.timeStamp)
                {
                    return -1;
                }
                return 1;
            }
            else
            {
                if (x.timeStamp == y.timeStamp)
                {
                    return 0;
                }
                if (x.timeStamp > y.timeStamp)
                {
                    return 1;
                }
                return -1;
            }
        }
    }
    public class SMSReceive
    {
        private string _theMessage;
        private string _IMSI;
        private string _TranType;
        private string _TransID;
        private string _ErrorMessage;
        private int _ErrorCode;
        private DateTime _timeStamp;

        /// <summary>
        /// Decodes only the first ct bytes as UTF-8, so a larger receive buffer can be passed
        /// together with its filled length. The transaction type and id are kept as decimal
        /// strings.
        /// </summary>
        public SMSReceive(byte[] data, int ct, string sUnitID, int iTranType, int iTransID, string errmesg, int ercode, DateTime tstamp)
        {
            _theMessage = System.Text.Encoding.UTF8.GetString(data, 0, ct);
            _IMSI = sUnitID;
            _TranType = iTranType.ToString();
            _TransID = iTransID.ToString();
            _ErrorMessage = errmesg;
            _ErrorCode = ercode;
            _timeStamp = tstamp;
        }

        public SMSReceive(string transid, string errorstring, int errorcode, string mess, DateTime dt, string imsi, int trantype)
        {
            _theMessage = mess;
            _IMSI = imsi;
            _TranType = trantype.ToString();
            _TransID = transid;
            _ErrorMessage = errorstring;
            _ErrorCode = errorcode;
            _timeStamp = dt;
        }

        /// <summary>
        /// Builds a status-only record with no message or IMSI and transaction type "2". Its
        /// timestamp stays at DateTime.MinValue, which both formatting methods print without
        /// shifting.
        /// </summary>
        public SMSReceive(string transid, string errorstring, int errorcode)
        {
            _theMessage = "";
            _IMSI = "";
            _TranType = "2";
            _TransID = transid;
            _ErrorMessage = errorstring;
            _ErrorCode = errorcode;
            _timeStamp = new DateTime();
        }

        public SMSReceive(string mess, string imsi)
        {
            long tid;
            DateTime dt = DateTime.Now;
            tid = dt.DayOfYear;
            // The id is built as day-of-year, then minutes of the day, then seconds, then
            // hundredths of a second. Day 45 at 10:30:07.57 gives ((45*10000+630)*100+7)*100+57 =
            // 4506300757. Two ids made in the same hundredth of a second are equal.
            tid = tid * 10000 + 60 * dt.Hour + dt.Minute;
            tid = (tid * 100 + dt.Second) * 100 + dt.Millisecond / 10;

            _theMessage = mess;
            _IMSI = imsi;
            _TranType = "1";
            _TransID = tid.ToString();
            _ErrorMessage = "Message Delivered";
            _ErrorCode = 0;
            // The timestamp comes from a second read of the clock, so it can differ slightly from
            // the time used to build the id.
            _timeStamp = DateTime.Now.ToUniversalTime();
        }

        /// <summary>
        /// Uses the same id scheme as the constructor above, with the placeholder message "Empty"
        /// and IMSI "0".
        /// </summary>
        public SMSReceive()
        {
            long tid;
            DateTime dt = DateTime.Now;
            tid = dt.DayOfYear;
            tid = tid * 10000 + 60 * dt.Hour + dt.Minute;
            tid = (tid * 100 + dt.Second) * 100 + dt.Millisecond / 10;

            _theMessage = "Empty";
            _IMSI = "0";
            _TranType = "1";
            _TransID = tid.ToString();
            _ErrorMessage = "Message Delivered";
            _ErrorCode = 0;
            _timeStamp = DateTime.Now.ToUniversalTime();
        }
        public string theMessage
        {
            get { return _theMessage; }
        }
        public string IMSI
        {
            get { return _IMSI; }
        }
        public string TranType
        {
            get { return _TranType; }
        }
        public string TransID
        {
            get { return _TransID; }
        }
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
        }
        public int ErrorCode
        {
            get { return _ErrorCode; }
        }
        public DateTime timeStamp
        {
            get { return _timeStamp; }
        }

        public string GetLogString()
        {
            string rv;
            DateTime cnow = DateTime.Now;
            DateTime unow = DateTime.Now.ToUniversalTime();
            // difft is UTC minus local time. For example, at UTC-5 it is +5 hours, so a 15:00 UTC
            // stamp shows as 10:00.
            TimeSpan difft = unow - cnow;
            // Subtracts the current UTC offset, so a timestamp from the other side of a
            // daylight-saving change is shifted by today's offset, not the one in force at that
            // time. A status-only record's minimum timestamp is shown as it is.
            cnow = (timeStamp == DateTime.MinValue) ? timeStamp : timeStamp - difft;

            // Date and time follow the current culture's short-date and long-time formats; the
            // IMSI and message follow, separated by commas.
            rv = cnow.ToShortDateString() + " " + cnow.ToLongTimeString();
            rv += "," + IMSI;
            rv += "," + theMessage;
            return rv;
        }

        /// <summary>
        /// Uses the same local-time conversion as GetLogString, then a sentence naming the sender's
        /// IMSI; the message text is left out.
        /// </summary>
        public string GetDisplayString()
        {
            string rv;
            DateTime cnow = DateTime.Now;
            DateTime unow = DateTime.Now.ToUniversalTime();
            TimeSpan difft = unow - cnow;
            cnow = (timeStamp == DateTime.MinValue) ? timeStamp : timeStamp - difft;

            rv = cnow.ToShortDateString() + " " + cnow.ToLongTimeString();
            rv += " : SMS received from " + IMSI + ".";
            return rv;
        }

    }


}
