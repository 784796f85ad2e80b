namespace LibrarySQL.RTCSQLMethods {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RTCSQLServerSoap", Namespace="http://sylavio-special.com/")]
    public class RTCSQLServer : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetSMSReceiveOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSMSTransmitOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddSMSReceiveOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastSMSTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSMSTransmitAgencyOperationCompleted;
        
        private System.Threading.SendOrPostCallback TestConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMasterGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLocationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetIMSIOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveReadDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveStatusDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveLocationDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveGroupDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindCreateMasterGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindCreateGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindCreateLocationOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteMasterGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteGroupOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteLocationOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendBulkOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadBulkOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadBulk2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadGroupDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadLocationBulkOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAgencyDataOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public RTCSQLServer() {
            this.Url = global::LibrarySQL.Properties.Settings.Default.LibrarySQL_RTCSQLMethods_RTCSQLServer;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetSMSReceiveCompletedEventHandler GetSMSReceiveCompleted;
        
        public event GetSMSTransmitCompletedEventHandler GetSMSTransmitCompleted;
        
        public event AddSMSReceiveCompletedEventHandler AddSMSReceiveCompleted;
        
        public event GetLastSMSTimeCompletedEventHandler GetLastSMSTimeCompleted;
        
        public event GetSMSTransmitAgencyCompletedEventHandler GetSMSTransmitAgencyCompleted;
        
        public event TestConnectionCompletedEventHandler TestConnectionCompleted;
        
        public event GetMasterGroupCompletedEventHandler GetMasterGroupCompleted;
        
        public event GetGroupCompletedEventHandler GetGroupCompleted;
        
        public event GetLocationCompletedEventHandler GetLocationCompleted;
        
        public event GetIMSICompletedEventHandler GetIMSICompleted;
        
        public event SaveReadDataCompletedEventHandler SaveReadDataCompleted;
        
        public event SaveStatusDataCompletedEventHandler SaveStatusDataCompleted;
        
        public event SaveLocationDataCompletedEventHandler SaveLocationDataCompleted;
        
        public event SaveGroupDataCompletedEventHandler SaveGroupDataCompleted;
        
        public event FindCreateMasterGroupCompletedEventHandler FindCreateMasterGroupCompleted;
        
        public event FindCreateGroupCompletedEventHandler FindCreateGroupCompleted;
        
        public event FindCreateLocationCompletedEventHandler FindCreateLocationCompleted;
        
        public event DeleteMasterGroupCompletedEventHandler DeleteMasterGroupCompleted;
        
        public event DeleteGroupCompletedEventHandler DeleteGroupCompleted;
        
        public event DeleteLocationCompletedEventHandler DeleteLocationCompleted;
        
        public event SendBulkCompletedEventHandler SendBulkCompleted;
        
        public event ReadBulkCompletedEventHandler ReadBulkCompleted;
        
        public event ReadBulk2CompletedEventHandler ReadBulk2Completed;
        
        public event ReadGroupDataCompletedEventHandler ReadGroupDataCompleted;
        
        public event ReadLocationBulkCompletedEventHandler ReadLocationBulkCompleted;
        
        public event DeleteAgencyDataCompletedEventHandler DeleteAgencyDataCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetSMSReceive", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetSMSReceive(string imsi, ref string[] theMess, ref System.DateTime[] theDate, ref string[] theError, ref string[] trID, ref int[] erCode, int count) {
            object[] results = this.Invoke("GetSMSReceive", new object[] {
                        imsi,
                        theMess,
                        theDate,
                        theError,
                        trID,
                        erCode,
                        count});
            theMess = ((string[])(results[1]));
            theDate = ((System.DateTime[])(results[2]));
            theError = ((string[])(results[3]));
            trID = ((string[])(results[4]));
            erCode = ((int[])(results[5]));
            return ((int)(results[0]));
        }
        
        public void GetSMSReceiveAsync(string imsi, string[] theMess, System.DateTime[] theDate, string[] theError, string[] trID, int[] erCode, int count) {
            this.GetSMSReceiveAsync(imsi, theMess, theDate, theError, trID, erCode, count, null);
        }
        
        public void GetSMSReceiveAsync(string imsi, string[] theMess, System.DateTime[] theDate, string[] theError, string[] trID, int[] erCode, int count, object userState) {
            if ((this.GetSMSReceiveOperationCompleted == null)) {
                this.GetSMSReceiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSMSReceiveOperationCompleted);
            }
            this.InvokeAsync("GetSMSReceive", new object[] {
                        imsi,
                        theMess,
                        theDate,
                        theError,
                        trID,
                        erCode,
                        count}, this.GetSMSReceiveOperationCompleted, userState);
        }
        
        private void OnGetSMSReceiveOperationCompleted(object arg) {
            if ((this.GetSMSReceiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSMSReceiveCompleted(this, new GetSMSReceiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetSMSTransmit", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetSMSTransmit(string imsi, ref string[] theMess, ref System.DateTime[] theDate, ref string[] theSubmission, ref string[] theTransmit, int count) {
            object[] results = this.Invoke("GetSMSTransmit", new object[] {
                        imsi,
                        theMess,
                        theDate,
                        theSubmission,
                        theTransmit,
                        count});
            theMess = ((string[])(results[1]));
            theDate = ((System.DateTime[])(results[2]));
            theSubmission = ((string[])(results[3]));
            theTransmit = ((string[])(results[4]));
            return ((int)(results[0]));
        }
        
        public void GetSMSTransmitAsync(string imsi, string[] theMess, System.DateTime[] theDate, string[] theSubmission, string[] theTransmit, int count) {
            this.GetSMSTransmitAsync(imsi, theMess, theDate, theSubmission, theTransmit, count, null);
        }
        
        public void GetSMSTransmitAsync(string imsi, string[] theMess, System.DateTime[] theDate, string[] theSubmission, string[] theTransmit, int count, object userState) {
            if ((this.GetSMSTransmitOperationCompleted == null)) {
                this.GetSMSTransmitOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSMSTransmitOperationCompleted);
            }
            this.InvokeAsync("GetSMSTransmit", new object[] {
                        imsi,
                        theMess,
                        theDate,
                        theSubmission,
                        theTransmit,
                        count}, this.GetSMSTransmitOperationCompleted, userState);
        }
        
        private void OnGetSMSTransmitOperationCompleted(object arg) {
            if ((this.GetSMSTransmitCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSMSTransmitCompleted(this, new GetSMSTransmitCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/AddSMSReceive", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AddSMSReceive(string transid, string errorstring, int errorcode, string mess, System.DateTime dt, string imsi, int trantype) {
            object[] results = this.Invoke("AddSMSReceive", new object[] {
                        transid,
                        errorstring,
                        errorcode,
                        mess,
                        dt,
                        imsi,
                        trantype});
            return ((int)(results[0]));
        }
        
        public void AddSMSReceiveAsync(string transid, string errorstring, int errorcode, string mess, System.DateTime dt, string imsi, int trantype) {
            this.AddSMSReceiveAsync(transid, errorstring, errorcode, mess, dt, imsi, trantype, null);
        }
        
        public void AddSMSReceiveAsync(string transid, string errorstring, int errorcode, string mess, System.DateTime dt, string imsi, int trantype, object userState) {
            if ((this.AddSMSReceiveOperationCompleted == null)) {
                this.AddSMSReceiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddSMSReceiveOperationCompleted);
            }
            this.InvokeAsync("AddSMSReceive", new object[] {
                        transid,
                        errorstring,
                        errorcode,
                        mess,
                        dt,
                        imsi,
                        trantype}, this.AddSMSReceiveOperationCompleted, userState);
        }
        
        private void OnAddSMSReceiveOperationCompleted(object arg) {
            if ((this.AddSMSReceiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddSMSReceiveCompleted(this, new AddSMSReceiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetLastSMSTime", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetLastSMSTime(ref System.DateTime dt, string agency) {
            object[] results = this.Invoke("GetLastSMSTime", new object[] {
                        dt,
                        agency});
            dt = ((System.DateTime)(results[1]));
            return ((int)(results[0]));
        }
        
        public void GetLastSMSTimeAsync(System.DateTime dt, string agency) {
            this.GetLastSMSTimeAsync(dt, agency, null);
        }
        
        public void GetLastSMSTimeAsync(System.DateTime dt, string agency, object userState) {
            if ((this.GetLastSMSTimeOperationCompleted == null)) {
                this.GetLastSMSTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastSMSTimeOperationCompleted);
            }
            this.InvokeAsync("GetLastSMSTime", new object[] {
                        dt,
                        agency}, this.GetLastSMSTimeOperationCompleted, userState);
        }
        
        private void OnGetLastSMSTimeOperationCompleted(object arg) {
            if ((this.GetLastSMSTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastSMSTimeCompleted(this, new GetLastSMSTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetSMSTransmitAgency", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetSMSTransmitAgency(string agency, System.DateTime theAfterDate, ref string[] imsi, ref string[] theMess, ref System.DateTime[] theDate, ref string[] theSubmission, ref string[] theTransmit, int count) {
            object[] results = this.Invoke("GetSMSTransmitAgency", new object[] {
                        agency,
                        theAfterDate,
                        imsi,
                        theMess,
                        theDate,
                        theSubmission,
                        theTransmit,
                        count});
            imsi = ((string[])(results[1]));
            theMess = ((string[])(results[2]));
            theDate = ((System.DateTime[])(results[3]));
            theSubmission = ((string[])(results[4]));
            theTransmit = ((string[])(results[5]));
            return ((int)(results[0]));
        }
        
        public void GetSMSTransmitAgencyAsync(string agency, System.DateTime theAfterDate, string[] imsi, string[] theMess, System.DateTime[] theDate, string[] theSubmission, string[] theTransmit, int count) {
            this.GetSMSTransmitAgencyAsync(agency, theAfterDate, imsi, theMess, theDate, theSubmission, theTransmit, count, null);
        }
        
        public void GetSMSTransmitAgencyAsync(string agency, System.DateTime theAfterDate, string[] imsi, string[] theMess, System.DateTime[] theDate, string[] theSubmission, string[] theTransmit, int count, object userState) {
            if ((this.GetSMSTransmitAgencyOperationCompleted == null)) {
                this.GetSMSTransmitAgencyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSMSTransmitAgencyOperationCompleted);
            }
            this.InvokeAsync("GetSMSTransmitAgency", new object[] {
                        agency,
                        theAfterDate,
                        imsi,
                        theMess,
                        theDate,
                        theSubmission,
                        theTransmit,
                        count}, this.GetSMSTransmitAgencyOperationCompleted, userState);
        }
        
        private void OnGetSMSTransmitAgencyOperationCompleted(object arg) {
            if ((this.GetSMSTransmitAgencyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSMSTransmitAgencyCompleted(this, new GetSMSTransmitAgencyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/TestConnection", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int TestConnection(string agency, string password, string connectionstring, out int error) {
            object[] results = this.Invoke("TestConnection", new object[] {
                        agency,
                        password,
                        connectionstring});
            error = ((int)(results[1]));
            return ((int)(results[0]));
        }
        
        public void TestConnectionAsync(string agency, string password, string connectionstring) {
            this.TestConnectionAsync(agency, password, connectionstring, null);
        }
        
        public void TestConnectionAsync(string agency, string password, string connectionstring, object userState) {
            if ((this.TestConnectionOperationCompleted == null)) {
                this.TestConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestConnectionOperationCompleted);
            }
            this.InvokeAsync("TestConnection", new object[] {
                        agency,
                        password,
                        connectionstring}, this.TestConnectionOperationCompleted, userState);
        }
        
        private void OnTestConnectionOperationCompleted(object arg) {
            if ((this.TestConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestConnectionCompleted(this, new TestConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetMasterGroup", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetMasterGroup(string agencyname, string password, string connectionstring, ref int[] mgnums) {
            object[] results = this.Invoke("GetMasterGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnums});
            mgnums = ((int[])(results[1]));
            return ((int)(results[0]));
        }
        
        public void GetMasterGroupAsync(string agencyname, string password, string connectionstring, int[] mgnums) {
            this.GetMasterGroupAsync(agencyname, password, connectionstring, mgnums, null);
        }
        
        public void GetMasterGroupAsync(string agencyname, string password, string connectionstring, int[] mgnums, object userState) {
            if ((this.GetMasterGroupOperationCompleted == null)) {
                this.GetMasterGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMasterGroupOperationCompleted);
            }
            this.InvokeAsync("GetMasterGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnums}, this.GetMasterGroupOperationCompleted, userState);
        }
        
        private void OnGetMasterGroupOperationCompleted(object arg) {
            if ((this.GetMasterGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMasterGroupCompleted(this, new GetMasterGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetGroup", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetGroup(string agencyname, string password, string connectionstring, int mgnum, out string[] gnames, out int[] gnums, out string[] c1command, out string[] c2command, out string[] c3command, out string[] dpnames) {
            object[] results = this.Invoke("GetGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum});
            gnames = ((string[])(results[1]));
            gnums = ((int[])(results[2]));
            c1command = ((string[])(results[3]));
            c2command = ((string[])(results[4]));
            c3command = ((string[])(results[5]));
            dpnames = ((string[])(results[6]));
            return ((int)(results[0]));
        }
        
        public void GetGroupAsync(string agencyname, string password, string connectionstring, int mgnum) {
            this.GetGroupAsync(agencyname, password, connectionstring, mgnum, null);
        }
        
        public void GetGroupAsync(string agencyname, string password, string connectionstring, int mgnum, object userState) {
            if ((this.GetGroupOperationCompleted == null)) {
                this.GetGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGroupOperationCompleted);
            }
            this.InvokeAsync("GetGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum}, this.GetGroupOperationCompleted, userState);
        }
        
        private void OnGetGroupOperationCompleted(object arg) {
            if ((this.GetGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGroupCompleted(this, new GetGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetLocation", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetLocation(string agencyname, string password, string connectionstring, int mgnum, int gpnum, out string[] locationtype, out string[] locationname, out int[] locationnumber, out string[] ipaddress, out int[] clocktype, out string[] assettag, out string[] streetaddress, out string[] imsi, out string[] latitude, out string[] longitude, out byte[][] readclock, out System.DateTime[] readtime, out string[] statusdata, out System.DateTime[] statustime) {
            object[] results = this.Invoke("GetLocation", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum});
            locationtype = ((string[])(results[1]));
            locationname = ((string[])(results[2]));
            locationnumber = ((int[])(results[3]));
            ipaddress = ((string[])(results[4]));
            clocktype = ((int[])(results[5]));
            assettag = ((string[])(results[6]));
            streetaddress = ((string[])(results[7]));
            imsi = ((string[])(results[8]));
            latitude = ((string[])(results[9]));
            longitude = ((string[])(results[10]));
            readclock = ((byte[][])(results[11]));
            readtime = ((System.DateTime[])(results[12]));
            statusdata = ((string[])(results[13]));
            statustime = ((System.DateTime[])(results[14]));
            return ((int)(results[0]));
        }
        
        public void GetLocationAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum) {
            this.GetLocationAsync(agencyname, password, connectionstring, mgnum, gpnum, null);
        }
        
        public void GetLocationAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, object userState) {
            if ((this.GetLocationOperationCompleted == null)) {
                this.GetLocationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLocationOperationCompleted);
            }
            this.InvokeAsync("GetLocation", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum}, this.GetLocationOperationCompleted, userState);
        }
        
        private void OnGetLocationOperationCompleted(object arg) {
            if ((this.GetLocationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLocationCompleted(this, new GetLocationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/GetIMSI", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetIMSI(string agencyname, string password, string connectionstring, out string[] theImsi) {
            object[] results = this.Invoke("GetIMSI", new object[] {
                        agencyname,
                        password,
                        connectionstring});
            theImsi = ((string[])(results[1]));
            return ((int)(results[0]));
        }
        
        public void GetIMSIAsync(string agencyname, string password, string connectionstring) {
            this.GetIMSIAsync(agencyname, password, connectionstring, null);
        }
        
        public void GetIMSIAsync(string agencyname, string password, string connectionstring, object userState) {
            if ((this.GetIMSIOperationCompleted == null)) {
                this.GetIMSIOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIMSIOperationCompleted);
            }
            this.InvokeAsync("GetIMSI", new object[] {
                        agencyname,
                        password,
                        connectionstring}, this.GetIMSIOperationCompleted, userState);
        }
        
        private void OnGetIMSIOperationCompleted(object arg) {
            if ((this.GetIMSICompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIMSICompleted(this, new GetIMSICompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/SaveReadData", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveReadData(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, System.DateTime timein) {
            this.Invoke("SaveReadData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum,
                        data,
                        timein});
        }
        
        public void SaveReadDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, byte[] data, System.DateTime timein) {
            this.SaveReadDataAsync(agencyname, password, connectionstring, mgnum, gpnum, locnum, data, timein, null);
        }
        
        public void SaveReadDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, byte[] data, System.DateTime timein, object userState) {
            if ((this.SaveReadDataOperationCompleted == null)) {
                this.SaveReadDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveReadDataOperationCompleted);
            }
            this.InvokeAsync("SaveReadData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum,
                        data,
                        timein}, this.SaveReadDataOperationCompleted, userState);
        }
        
        private void OnSaveReadDataOperationCompleted(object arg) {
            if ((this.SaveReadDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveReadDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/SaveStatusData", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveStatusData(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, string data, System.DateTime timein) {
            this.Invoke("SaveStatusData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum,
                        data,
                        timein});
        }
        
        public void SaveStatusDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, string data, System.DateTime timein) {
            this.SaveStatusDataAsync(agencyname, password, connectionstring, mgnum, gpnum, locnum, data, timein, null);
        }
        
        public void SaveStatusDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, string data, System.DateTime timein, object userState) {
            if ((this.SaveStatusDataOperationCompleted == null)) {
                this.SaveStatusDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveStatusDataOperationCompleted);
            }
            this.InvokeAsync("SaveStatusData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum,
                        data,
                        timein}, this.SaveStatusDataOperationCompleted, userState);
        }
        
        private void OnSaveStatusDataOperationCompleted(object arg) {
            if ((this.SaveStatusDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveStatusDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/SaveLocationData", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveLocationData(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, string locationtype, string locationname, int locationnumber, string ipaddress, int clocktype, string assettag, string streetaddress, string imsi, string latitude, string longitude, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, System.DateTime readtime, string statusdata, System.DateTime statustime, int newnum) {
            this.Invoke("SaveLocationData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum,
                        locationtype,
                        locationname,
                        locationnumber,
                        ipaddress,
                        clocktype,
                        assettag,
                        streetaddress,
                        imsi,
                        latitude,
                        longitude,
                        data,
                        readtime,
                        statusdata,
                        statustime,
                        newnum});
        }
        
        public void SaveLocationDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, string locationtype, string locationname, int locationnumber, string ipaddress, int clocktype, string assettag, string streetaddress, string imsi, string latitude, string longitude, byte[] data, System.DateTime readtime, string statusdata, System.DateTime statustime, int newnum) {
            this.SaveLocationDataAsync(agencyname, password, connectionstring, mgnum, gpnum, locnum, locationtype, locationname, locationnumber, ipaddress, clocktype, assettag, streetaddress, imsi, latitude, longitude, data, readtime, statusdata, statustime, newnum, null);
        }
        
        public void SaveLocationDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, string locationtype, string locationname, int locationnumber, string ipaddress, int clocktype, string assettag, string streetaddress, string imsi, string latitude, string longitude, byte[] data, System.DateTime readtime, string statusdata, System.DateTime statustime, int newnum, object userState) {
            if ((this.SaveLocationDataOperationCompleted == null)) {
                this.SaveLocationDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveLocationDataOperationCompleted);
            }
            this.InvokeAsync("SaveLocationData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum,
                        locationtype,
                        locationname,
                        locationnumber,
                        ipaddress,
                        clocktype,
                        assettag,
                        streetaddress,
                        imsi,
                        latitude,
                        longitude,
                        data,
                        readtime,
                        statusdata,
                        statustime,
                        newnum}, this.SaveLocationDataOperationCompleted, userState);
        }
        
        private void OnSaveLocationDataOperationCompleted(object arg) {
            if ((this.SaveLocationDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveLocationDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/SaveGroupData", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveGroupData(string agencyname, string password, string connectionstring, int mgnum, int gpnum, string groupname, string C1, string C2, string C3, string dpnames, int newnum) {
            this.Invoke("SaveGroupData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        groupname,
                        C1,
                        C2,
                        C3,
                        dpnames,
                        newnum});
        }
        
        public void SaveGroupDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, string groupname, string C1, string C2, string C3, string dpnames, int newnum) {
            this.SaveGroupDataAsync(agencyname, password, connectionstring, mgnum, gpnum, groupname, C1, C2, C3, dpnames, newnum, null);
        }
        
        public void SaveGroupDataAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, string groupname, string C1, string C2, string C3, string dpnames, int newnum, object userState) {
            if ((this.SaveGroupDataOperationCompleted == null)) {
                this.SaveGroupDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveGroupDataOperationCompleted);
            }
            this.InvokeAsync("SaveGroupData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        groupname,
                        C1,
                        C2,
                        C3,
                        dpnames,
                        newnum}, this.SaveGroupDataOperationCompleted, userState);
        }
        
        private void OnSaveGroupDataOperationCompleted(object arg) {
            if ((this.SaveGroupDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveGroupDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/FindCreateMasterGroup", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int FindCreateMasterGroup(string agencyname, string password, string connectionstring, int mgnum) {
            object[] results = this.Invoke("FindCreateMasterGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum});
            return ((int)(results[0]));
        }
        
        public void FindCreateMasterGroupAsync(string agencyname, string password, string connectionstring, int mgnum) {
            this.FindCreateMasterGroupAsync(agencyname, password, connectionstring, mgnum, null);
        }
        
        public void FindCreateMasterGroupAsync(string agencyname, string password, string connectionstring, int mgnum, object userState) {
            if ((this.FindCreateMasterGroupOperationCompleted == null)) {
                this.FindCreateMasterGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindCreateMasterGroupOperationCompleted);
            }
            this.InvokeAsync("FindCreateMasterGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum}, this.FindCreateMasterGroupOperationCompleted, userState);
        }
        
        private void OnFindCreateMasterGroupOperationCompleted(object arg) {
            if ((this.FindCreateMasterGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FindCreateMasterGroupCompleted(this, new FindCreateMasterGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/FindCreateGroup", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int FindCreateGroup(string agencyname, string password, string connectionstring, int mgnum, int gpnum) {
            object[] results = this.Invoke("FindCreateGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum});
            return ((int)(results[0]));
        }
        
        public void FindCreateGroupAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum) {
            this.FindCreateGroupAsync(agencyname, password, connectionstring, mgnum, gpnum, null);
        }
        
        public void FindCreateGroupAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, object userState) {
            if ((this.FindCreateGroupOperationCompleted == null)) {
                this.FindCreateGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindCreateGroupOperationCompleted);
            }
            this.InvokeAsync("FindCreateGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum}, this.FindCreateGroupOperationCompleted, userState);
        }
        
        private void OnFindCreateGroupOperationCompleted(object arg) {
            if ((this.FindCreateGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FindCreateGroupCompleted(this, new FindCreateGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/FindCreateLocation", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int FindCreateLocation(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum) {
            object[] results = this.Invoke("FindCreateLocation", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum});
            return ((int)(results[0]));
        }
        
        public void FindCreateLocationAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum) {
            this.FindCreateLocationAsync(agencyname, password, connectionstring, mgnum, gpnum, locnum, null);
        }
        
        public void FindCreateLocationAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, object userState) {
            if ((this.FindCreateLocationOperationCompleted == null)) {
                this.FindCreateLocationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindCreateLocationOperationCompleted);
            }
            this.InvokeAsync("FindCreateLocation", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum}, this.FindCreateLocationOperationCompleted, userState);
        }
        
        private void OnFindCreateLocationOperationCompleted(object arg) {
            if ((this.FindCreateLocationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FindCreateLocationCompleted(this, new FindCreateLocationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/DeleteMasterGroup", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteMasterGroup(string agencyname, string password, string connectionstring, int mgnum) {
            this.Invoke("DeleteMasterGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum});
        }
        
        public void DeleteMasterGroupAsync(string agencyname, string password, string connectionstring, int mgnum) {
            this.DeleteMasterGroupAsync(agencyname, password, connectionstring, mgnum, null);
        }
        
        public void DeleteMasterGroupAsync(string agencyname, string password, string connectionstring, int mgnum, object userState) {
            if ((this.DeleteMasterGroupOperationCompleted == null)) {
                this.DeleteMasterGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteMasterGroupOperationCompleted);
            }
            this.InvokeAsync("DeleteMasterGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum}, this.DeleteMasterGroupOperationCompleted, userState);
        }
        
        private void OnDeleteMasterGroupOperationCompleted(object arg) {
            if ((this.DeleteMasterGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteMasterGroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/DeleteGroup", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteGroup(string agencyname, string password, string connectionstring, int mgnum, int gpnum) {
            this.Invoke("DeleteGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum});
        }
        
        public void DeleteGroupAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum) {
            this.DeleteGroupAsync(agencyname, password, connectionstring, mgnum, gpnum, null);
        }
        
        public void DeleteGroupAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, object userState) {
            if ((this.DeleteGroupOperationCompleted == null)) {
                this.DeleteGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteGroupOperationCompleted);
            }
            this.InvokeAsync("DeleteGroup", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum}, this.DeleteGroupOperationCompleted, userState);
        }
        
        private void OnDeleteGroupOperationCompleted(object arg) {
            if ((this.DeleteGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteGroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/DeleteLocation", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteLocation(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum) {
            this.Invoke("DeleteLocation", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum});
        }
        
        public void DeleteLocationAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum) {
            this.DeleteLocationAsync(agencyname, password, connectionstring, mgnum, gpnum, locnum, null);
        }
        
        public void DeleteLocationAsync(string agencyname, string password, string connectionstring, int mgnum, int gpnum, int locnum, object userState) {
            if ((this.DeleteLocationOperationCompleted == null)) {
                this.DeleteLocationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteLocationOperationCompleted);
            }
            this.InvokeAsync("DeleteLocation", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgnum,
                        gpnum,
                        locnum}, this.DeleteLocationOperationCompleted, userState);
        }
        
        private void OnDeleteLocationOperationCompleted(object arg) {
            if ((this.DeleteLocationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteLocationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/SendBulk", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SendBulk(string agencyname, string password, string connectionstring, ref string[] theCommands) {
            object[] results = this.Invoke("SendBulk", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        theCommands});
            theCommands = ((string[])(results[1]));
            return ((int)(results[0]));
        }
        
        public void SendBulkAsync(string agencyname, string password, string connectionstring, string[] theCommands) {
            this.SendBulkAsync(agencyname, password, connectionstring, theCommands, null);
        }
        
        public void SendBulkAsync(string agencyname, string password, string connectionstring, string[] theCommands, object userState) {
            if ((this.SendBulkOperationCompleted == null)) {
                this.SendBulkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendBulkOperationCompleted);
            }
            this.InvokeAsync("SendBulk", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        theCommands}, this.SendBulkOperationCompleted, userState);
        }
        
        private void OnSendBulkOperationCompleted(object arg) {
            if ((this.SendBulkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendBulkCompleted(this, new SendBulkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/ReadBulk", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReadBulk(string agencyname, string password, string connectionstring, out int[] mgnums, out int[] gnums, out string[] gnames, out string[] T1, out string[] T2, out string[] T3, out string[] dpnames) {
            object[] results = this.Invoke("ReadBulk", new object[] {
                        agencyname,
                        password,
                        connectionstring});
            mgnums = ((int[])(results[1]));
            gnums = ((int[])(results[2]));
            gnames = ((string[])(results[3]));
            T1 = ((string[])(results[4]));
            T2 = ((string[])(results[5]));
            T3 = ((string[])(results[6]));
            dpnames = ((string[])(results[7]));
            return ((int)(results[0]));
        }
        
        public void ReadBulkAsync(string agencyname, string password, string connectionstring) {
            this.ReadBulkAsync(agencyname, password, connectionstring, null);
        }
        
        public void ReadBulkAsync(string agencyname, string password, string connectionstring, object userState) {
            if ((this.ReadBulkOperationCompleted == null)) {
                this.ReadBulkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadBulkOperationCompleted);
            }
            this.InvokeAsync("ReadBulk", new object[] {
                        agencyname,
                        password,
                        connectionstring}, this.ReadBulkOperationCompleted, userState);
        }
        
        private void OnReadBulkOperationCompleted(object arg) {
            if ((this.ReadBulkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadBulkCompleted(this, new ReadBulkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/ReadBulk2", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReadBulk2(string agencyname, string password, string connectionstring, out int[] mgnums, out int[] gnums, out string[] gnames) {
            object[] results = this.Invoke("ReadBulk2", new object[] {
                        agencyname,
                        password,
                        connectionstring});
            mgnums = ((int[])(results[1]));
            gnums = ((int[])(results[2]));
            gnames = ((string[])(results[3]));
            return ((int)(results[0]));
        }
        
        public void ReadBulk2Async(string agencyname, string password, string connectionstring) {
            this.ReadBulk2Async(agencyname, password, connectionstring, null);
        }
        
        public void ReadBulk2Async(string agencyname, string password, string connectionstring, object userState) {
            if ((this.ReadBulk2OperationCompleted == null)) {
                this.ReadBulk2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadBulk2OperationCompleted);
            }
            this.InvokeAsync("ReadBulk2", new object[] {
                        agencyname,
                        password,
                        connectionstring}, this.ReadBulk2OperationCompleted, userState);
        }
        
        private void OnReadBulk2OperationCompleted(object arg) {
            if ((this.ReadBulk2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadBulk2Completed(this, new ReadBulk2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/ReadGroupData", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReadGroupData(string agencyname, string password, string connectionstring, int mgn, int gpn, out string T1, out string T2, out string T3, out string dpnames) {
            object[] results = this.Invoke("ReadGroupData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgn,
                        gpn});
            T1 = ((string)(results[1]));
            T2 = ((string)(results[2]));
            T3 = ((string)(results[3]));
            dpnames = ((string)(results[4]));
            return ((int)(results[0]));
        }
        
        public void ReadGroupDataAsync(string agencyname, string password, string connectionstring, int mgn, int gpn) {
            this.ReadGroupDataAsync(agencyname, password, connectionstring, mgn, gpn, null);
        }
        
        public void ReadGroupDataAsync(string agencyname, string password, string connectionstring, int mgn, int gpn, object userState) {
            if ((this.ReadGroupDataOperationCompleted == null)) {
                this.ReadGroupDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadGroupDataOperationCompleted);
            }
            this.InvokeAsync("ReadGroupData", new object[] {
                        agencyname,
                        password,
                        connectionstring,
                        mgn,
                        gpn}, this.ReadGroupDataOperationCompleted, userState);
        }
        
        private void OnReadGroupDataOperationCompleted(object arg) {
            if ((this.ReadGroupDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadGroupDataCompleted(this, new ReadGroupDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/ReadLocationBulk", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReadLocationBulk(string agencyname, string password, string connectionstring, out string[] locationtype, out string[] locationname, out int[] mastergroupnumber, out int[] groupnumber, out int[] locationnumber, out string[] ipaddress, out int[] clocktype, out string[] assettag, out string[] streetaddress, out string[] imsi, out string[] latitude, out string[] longitude, out byte[][] readclock, out System.DateTime[] readtime, out string[] statusdata, out System.DateTime[] statustime) {
            object[] results = this.Invoke("ReadLocationBulk", new object[] {
                        agencyname,
                        password,
                        connectionstring});
            locationtype = ((string[])(results[1]));
            locationname = ((string[])(results[2]));
            mastergroupnumber = ((int[])(results[3]));
            groupnumber = ((int[])(results[4]));
            locationnumber = ((int[])(results[5]));
            ipaddress = ((string[])(results[6]));
            clocktype = ((int[])(results[7]));
            assettag = ((string[])(results[8]));
            streetaddress = ((string[])(results[9]));
            imsi = ((string[])(results[10]));
            latitude = ((string[])(results[11]));
            longitude = ((string[])(results[12]));
            readclock = ((byte[][])(results[13]));
            readtime = ((System.DateTime[])(results[14]));
            statusdata = ((string[])(results[15]));
            statustime = ((System.DateTime[])(results[16]));
            return ((int)(results[0]));
        }
        
        public void ReadLocationBulkAsync(string agencyname, string password, string connectionstring) {
            this.ReadLocationBulkAsync(agencyname, password, connectionstring, null);
        }
        
        public void ReadLocationBulkAsync(string agencyname, string password, string connectionstring, object userState) {
            if ((this.ReadLocationBulkOperationCompleted == null)) {
                this.ReadLocationBulkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadLocationBulkOperationCompleted);
            }
            this.InvokeAsync("ReadLocationBulk", new object[] {
                        agencyname,
                        password,
                        connectionstring}, this.ReadLocationBulkOperationCompleted, userState);
        }
        
        private void OnReadLocationBulkOperationCompleted(object arg) {
            if ((this.ReadLocationBulkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadLocationBulkCompleted(this, new ReadLocationBulkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sylavio-special.com/DeleteAgencyData", RequestNamespace="http://sylavio-special.com/", ResponseNamespace="http://sylavio-special.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DeleteAgencyData(string agencyname, string password, string connectionstring) {
            object[] results = this.Invoke("DeleteAgencyData", new object[] {
                        agencyname,
                        password,
                        connectionstring});
            return ((int)(results[0]));
        }
        
        public void DeleteAgencyDataAsync(string agencyname, string password, string connectionstring) {
            this.DeleteAgencyDataAsync(agencyname, password, connectionstring, null);
        }
        
        public void DeleteAgencyDataAsync(string agencyname, string password, string connectionstring, object userState) {
            if ((this.DeleteAgencyDataOperationCompleted == null)) {
                this.DeleteAgencyDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAgencyDataOperationCompleted);
            }
            this.InvokeAsync("DeleteAgencyData", new object[] {
                        agencyname,
                        password,
                        connectionstring}, this.DeleteAgencyDataOperationCompleted, userState);
        }
        
        private void OnDeleteAgencyDataOperationCompleted(object arg) {
            if ((this.DeleteAgencyDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteAgencyDataCompleted(this, new DeleteAgencyDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
