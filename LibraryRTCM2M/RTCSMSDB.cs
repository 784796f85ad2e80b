/*
 * Wraps the sylavioSQLConnect.RTCSQLServer service client, whose address is taken from GetURL when
 * an instance is built. It converts between SMSReceive and SMSTransmit objects and the parallel
 * arrays the service uses. Each fetch allocates one array per column, sized by the row limit, lets
 * the service fill them and turns the first n rows it reports into objects. Failures are rethrown
 * with throw;, which keeps the original stack trace, so callers see the service's own exception.
 */
using System;
using System.Collections.Generic;
using LibraryConstants;
using LibraryRTCM2M.sylavioSQLConnect;

namespace LibraryRTCM2M
{
    // these functions essentially mimic the functions provided by
    //   sylavioSQLConnect.RTCSQLServer.
    public class RTCSMSDB
    {
        /// <summary>
        /// Single client reused by every call on this instance.
        /// </summary>
        private sylavioSQLConnect.RTCSQLServer rtcsqlserver;

        public RTCSMSDB()
        {
            rtcsqlserver = new sylavioSQLConnect.RTCSQLServer();
            GetURL url = new GetURL();
            rtcsqlserver.Url = url.rtcsqlserver;
        }

        /// <summary>
        /// A service exception reaches the caller, so a message that was not stored or fetched is
        /// not taken for success.
        /// </summary>
        public void AddSMSReceive(SMSReceive recv)
        {
            try
            {
                rtcsqlserver.AddSMSReceive(recv.TransID, recv.ErrorMessage, recv.ErrorCode, recv.theMessage,
                                    recv.timeStamp, recv.IMSI, 1);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// howmany is both the row limit and the size of every array, so with zero the arrays are
        /// empty; row i of each array belongs to the same message, so they are read together by
        /// index.
        /// </summary>
        public void GetSMSReceive(ref List<SMSReceive> theList, string imsi, int howmany)
        {
            string[] mtranids = new string[howmany];
            string[] agencys = new string[howmany];
            DateTime[] stamps = new DateTime[howmany];
            string[] errmsgs = new string[howmany];
            int[] errcodes = new int[howmany];
            try
            {
                int n = rtcsqlserver.GetSMSReceive(imsi, ref mtranids, ref stamps, ref errmsgs, ref agencys, ref errcodes, howmany);
                // Cleared only after the call succeeds; a failure is thrown with the caller's list
                // unchanged.
                theList.Clear();
                for (int i = 0; i < n; i++)
                    theList.Add(new SMSReceive(agencys[i],errmsgs[i],errcodes[i],mtranids[i],
                        stamps[i],imsi,1));
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public void GetSMSReceive(ref List<SMSReceive> theList, string imsi, DateTime lr)
        {
            List<SMSReceive> alist = new List<SMSReceive>();
            // Only the rows the service returns within this limit of 50 are filtered; any others
            // are not considered.
            GetSMSReceive(ref alist, imsi,50);
            theList.Clear();
            foreach (SMSReceive theMsg in alist)
            {
                // Strictly later only: with lr at 10:00, a message stamped 10:00 is dropped and
                // one at 10:01 is kept.
                if (theMsg.timeStamp > lr)
                    theList.Add(theMsg);
            }
        }

        /// <summary>
        /// Unlike GetSMSReceive, the list is not cleared: rows are appended to whatever theList
        /// already holds, and a failure leaves it unchanged because adding starts only after the
        /// service returns.
        /// </summary>
        public void GetSMSTransmit(ref List<SMSTransmit> theList, string imsi, int howmany)
        {
            string[] mtranids = new string[howmany];
            string[] agencys = new string[howmany];
            DateTime[] stamps = new DateTime[howmany];
            string[] errmsgs = new string[howmany];
            string[] messages = new string[howmany];
            try
            {
                int n = rtcsqlserver.GetSMSTransmit(imsi, ref mtranids, ref stamps, ref errmsgs,
                         ref agencys, howmany);
                for (int i = 0; i < n; i++)
                    theList.Add(new SMSTransmit(messages[i],"0",errmsgs[i],imsi,mtranids[i],stamps[i],
                                agencys[i]));
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fetches by agency rather than IMSI, passing lastTime to the service; each row's IMSI
        /// comes from the imsis array the service fills, and rows are appended to theList.
        /// </summary>
        public void GetSMSTransmit(ref List<SMSTransmit> theList, string agency, DateTime lastTime, int howmany)
        {
            string[] mtranids = new string[howmany];
            string[] agencys = new string[howmany];
            DateTime[] stamps = new DateTime[howmany];
            string[] errmsgs = new string[howmany];
            string[] messages = new string[howmany];
            string[] imsis = new string[howmany];
            try
            {
                int n = rtcsqlserver.GetSMSTransmitAgency(agency, lastTime, ref imsis, ref mtranids, 
                         ref stamps, ref errmsgs, ref agencys, howmany);
                for (int i = 0; i < n; i++)
                    theList.Add(new SMSTransmit(messages[i], "0", errmsgs[i], imsis[i], mtranids[i], stamps[i],
                                agencys[i]));
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public void GetLastSMSTime(ref DateTime dt, string agency)
        {
            try
            {
                // When the call fails, dt keeps the value the caller passed in and the failure is
                // thrown.
                rtcsqlserver.GetLastSMSTime(ref dt, agency);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

    }
}
