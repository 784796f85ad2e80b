using System;
using System.Text;
using LibraryConstants;

namespace LibraryRTCM2M
{
    /// <summary>
    /// SMS to and from the clock modems through the RTCM2MServer web service. Every call carries the
    /// agency name and password; the service answers 0 when it accepted them and did the work.
    /// </summary>
    public class RTCM2MHandler
    {
        private sylavioM2MConnect.RTCM2MServer rtcm2mserver;
        private string _agencyName;
        private string _passWord;

        public RTCM2MHandler(string agencyName, string password)
        {
            _agencyName = agencyName;
            _passWord = password;
            rtcm2mserver = new sylavioM2MConnect.RTCM2MServer();
            GetURL url = new GetURL();
            rtcm2mserver.Url = url.rtcm2mserver;
        }

        /// <summary>
        /// error is 0 when the SMS was sent, the service's code when it refused, and -1 when the
        /// service could not be reached.
        /// </summary>
        public void SendSMS(byte[] msg, int len, string imsi, ref int error)
        {
            try
            {
                error = rtcm2mserver.SendSMS(_agencyName, _passWord, imsi, Encoding.ASCII.GetString(msg, 0, len));
            }
            catch (Exception)
            {
                error = -1;
            }
        }

        /// <summary>
        /// Fills messages and senders with the SMS waiting, as many as the arrays hold, and nulls
        /// after the last one. status is 0 when the service answered, count is how many came.
        /// </summary>
        public void ReadSMS(ref string[] messages, ref string[] senders, ref int status, ref int count)
        {
            string[] theMess;
            string[] theSenders;

            count = 0;
            try
            {
                status = rtcm2mserver.ReadSMS(_agencyName, _passWord, messages.Length, out theMess, out theSenders);
            }
            catch (Exception)
            {
                status = -1;
                return;
            }
            for (int i = 0; i < messages.Length; i++)
            {
                messages[i] = null;
                senders[i] = null;
                if (theMess != null && i < theMess.Length)
                {
                    messages[i] = theMess[i];
                    senders[i] = theSenders[i];
                    count++;
                }
            }
        }
    }
}
