/*
 * Holds two fixed web-service endpoint addresses, set once in the constructor and exposed only
 * through read-only properties, so callers cannot change them.
 */
namespace LibraryConstants
{
    public class GetURL
    {
        private string _rtcm2mserver;
        private string _rtcsqlserver;

        public GetURL()
        {
            _rtcsqlserver = @"http://signal-server.example/RTCSQLServer.asmx";
            _rtcm2mserver = @"http://signal-server.example/RTCM2MServer.asmx";
        }

        public string rtcm2mserver
        {
            get { return _rtcm2mserver; }
        }
        public string rtcsqlserver
        {
            get { return _rtcsqlserver; }
        }
    }
}
