/*
 * Resolves a named device on the local network to an HTTP service address, then reads display
 * names from that service. RsEndPointAdrs sends one fixed UDP datagram to three kinds of target in
 * turn: first an address saved in the current user's registry under the requested name, then the
 * broadcast address of each local IPv4 interface, then each address in a registry search list. It
 * takes the first reply whose derived name equals the requested name. The three name readers each
 * take the shared syncObject lock, call RsEndPointAdrs to point a SOAP client at the device, and
 * repeat a storage query until no cursor comes back. RsGetNameAll calls them only when
 * SmaJointName has changed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace SmartMultiTap
{
  public partial class RsMain : System.Windows.Forms.Form
  {
    /// <summary>
    /// On a match, returns a URL built from the responder's IP, port 80 and a fixed service path.
    /// If no attempt matches, it returns the bare broadcast string from the last interface tried,
    /// or from the DNS step when the interface table is empty, and that string is not a URI.
    /// </summary>
    public string RsEndPointAdrs(string Name)
    {
      IPEndPoint ipend;
      IPEndPoint SavedEnd = null;
      int iTableSize = 0;
      string IpAdrs, IpSearch;

      string JointName;
      int j, x;
      string EndPointAdrs;
      byte am;

      MIB_IPADDRTABLE Table = new MIB_IPADDRTABLE();

      // The value stored under the requested name is read as a textual IP address; when it is
      // absent, JointName stays null and the saved-address attempt is skipped.
      RegistryKey RegKey = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap");
      JointName = (string)RegKey.GetValue(Name);
      RegKey.Close();

      IpSearch = "";
      string strHost = Dns.GetHostName();
      IPAddress[] ThisHostIPs = Dns.GetHostAddresses(strHost);
      // Only the last address that DNS reports for this host survives the loop.
      foreach (IPAddress ip in ThisHostIPs)
      {
        IpSearch = ip.ToString();
      }
      IpAdrs = IpSearch;
      j = IpAdrs.IndexOf(@".");
      j = IpAdrs.IndexOf(@".", j+1);
      j = IpAdrs.IndexOf(@".", j+1);
      IpAdrs = IpAdrs.Substring(0, j+1) + @"255";

      // One UDP socket serves every attempt below and is closed, along with the interface table
      // buffer, on each return path.
      Socket sock = new System.Net.Sockets.Socket(AddressFamily.InterNetwork,
                                                      SocketType.Dgram, 
                                                    ProtocolType.Udp);
      if (JointName != null)
      {
        SavedEnd = new IPEndPoint(System.Net.IPAddress.Parse(JointName), 55778);
      }
      ipend = new IPEndPoint(System.Net.IPAddress.Parse(IpAdrs), 55778);

      // Both buffers are sized by JointCountMax, which must be at least 32, since the request
      // fills indexes 0 to 31 and replies are read up to index 27.
      byte[] SendBytes = new byte[JointCountMax];
      byte[] RecvBytes = new byte[JointCountMax];
      IPEndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
      EndPoint ep = remoteEP;

      // The request is a fixed 32-byte pattern; any bytes past index 31 stay zero from array
      // creation.
      SendBytes[0] = 5;
      SendBytes[1] = 132;
      SendBytes[2] = 0;
      SendBytes[3] = 2;
      SendBytes[4] = 0;
      SendBytes[5] = 0;
      SendBytes[6] = 0;
      SendBytes[7] = 0;
      SendBytes[8] = 0;
      SendBytes[9] = 0;
      SendBytes[10] = 0;
      SendBytes[11] = 0;
      SendBytes[12] = 0;
      SendBytes[13] = 0;
      SendBytes[14] = 0;
      SendBytes[15] = 0;
      SendBytes[16] = 0;
      SendBytes[17] = 0;
      SendBytes[18] = 0;
      SendBytes[19] = 0;
      SendBytes[20] = 0;
      SendBytes[21] = 0;
      SendBytes[22] = 0xff;
      SendBytes[23] = 0xff;
      SendBytes[24] = 0xff;
      SendBytes[25] = 0xff;
      SendBytes[26] = 0xff;
      SendBytes[27] = 0xff;
      SendBytes[28] = 0;
      SendBytes[29] = 0;
      SendBytes[30] = 0;
      SendBytes[31] = 0;

      // Broadcast has to be enabled, or SendTo to a .255 address fails with a SocketException.
      sock.SetSocketOption(SocketOptionLevel.Socket,
                           SocketOptionName.Broadcast,
                           1);

      // This 100 ms timeout is what ends every receive loop: when no datagram arrives in time,
      // ReceiveFrom throws a SocketException and control leaves the loop through a catch.
      sock.SetSocketOption(SocketOptionLevel.Socket,
                           SocketOptionName.ReceiveTimeout,
                           100);

      // The first call with a null buffer only reports the needed size in iTableSize; the
      // second call fills the buffer, which is freed on every return path.
      iTableSize = 0;
      GetIpAddrTable(IntPtr.Zero, ref iTableSize, false);
      IntPtr buffer = Marshal.AllocHGlobal(iTableSize);
      GetIpAddrTable(buffer, ref iTableSize, false);
      // dwNumEntries of the copied table bounds the interface loop below.
      Table = (MIB_IPADDRTABLE)Marshal.PtrToStructure(buffer, Table.GetType());

      //SendTo saved address
      if (SavedEnd != null)
      {
        // If the saved address gives no reply with the requested name before the timeout, the
        // empty catch lets the search fall through to the subnet broadcasts.
        try
        {
          sock.SendTo(SendBytes, SavedEnd);

          while (true)
          {
            // ReceiveFrom overwrites ep with the sender's endpoint, so after a match ep holds the
            // responding device's address.
            sock.ReceiveFrom(RecvBytes, ref ep);
            // A reply counts only when bytes 22 to 25 equal a fixed four-byte pattern; any other
            // datagram is ignored and the loop reads again.
            if (RecvBytes[22] == 0x00){
              if (RecvBytes[23] == 0xc0){
                if (RecvBytes[24] == 0xd0){
                  if (RecvBytes[25] == 0xa0){
                    ipend = (System.Net.IPEndPoint)ep;
                    JointName = string.Format("{0:X2}", RecvBytes[22])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[23])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[24])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[25])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[26])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[27])+ "\n" +
                                ipend.Address.ToString();
                    // The compared name is "SmaJoint-" followed by bytes 25, 26 and 27 in
                    // two-digit lowercase hex, so bytes a0, 1b, 07 give SmaJoint-a0-1b-07;
                    // string.Compare here is case-sensitive, so a name passed with uppercase hex
                    // never matches.
                    JointName = "SmaJoint-" +
                                string.Format("{0:x2}", RecvBytes[25])+ @"-" +
                                string.Format("{0:x2}", RecvBytes[26])+ @"-" +
                                string.Format("{0:x2}", RecvBytes[27]);
                    // A well-formed reply from a device with another name does not end the loop;
                    // reading continues until the match or the timeout.
                    if ( 0 == string.Compare(  Name,  JointName )){
                      break;
                    }
                  }
                }
              }
            }
          }
          // The URL takes the responder's IP from ep, not the address the request was sent to.
          EndPointAdrs = "http://" + ipend.Address.ToString() + ":80/services/SmaJoint/";
          // After a match, further replies are read and discarded until the timeout throws, so a
          // successful return waits at least another 100 ms.
          try
          {
            while (true)
            {
              sock.ReceiveFrom(RecvBytes, ref ep);
            }
          }
          catch
          {
          }
          sock.Close();
          System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
          return EndPointAdrs;
        }
        catch
        {
        }
      }

      //SendTo All
      for (x=0; x<Table.dwNumEntries; x++)
      {
        // dwAddr holds the address in network byte order, so its lowest byte is the first octet:
        // dwAddr 0x0101A8C0 gives 192, 168 and 1, hence 192.168.1.255.
        am = (byte)((Table.table[x].dwAddr & 0x000000ff) >> 0);
        IpAdrs = am.ToString() + @".";
        am = (byte)((Table.table[x].dwAddr & 0x0000ff00) >> 8);
        IpAdrs = IpAdrs + am.ToString() + @".";
        am = (byte)((Table.table[x].dwAddr & 0x00ff0000) >> 16);
        IpAdrs = IpAdrs + am.ToString() + @".255";
	
        // The same port is used for the saved, broadcast and listed targets.
        ipend = new IPEndPoint(System.Net.IPAddress.Parse(IpAdrs), 55778);

        //バイト配列のデータを指定したリモートホストに送信する
        try
        {
          sock.SendTo(SendBytes, ipend);

          while (true)
          {
            sock.ReceiveFrom(RecvBytes, ref ep);
            if (RecvBytes[22] == 0x00){
              if (RecvBytes[23] == 0xc0){
                if (RecvBytes[24] == 0xd0){
                  if (RecvBytes[25] == 0xa0){
                    ipend = (System.Net.IPEndPoint)ep;
                    JointName = string.Format("{0:X2}", RecvBytes[22])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[23])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[24])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[25])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[26])+ @"-" +
                                string.Format("{0:X2}", RecvBytes[27])+ "\n" +
                                ipend.Address.ToString();
                    JointName = "SmaJoint-" +
                                string.Format("{0:x2}", RecvBytes[25])+ @"-" +
                                string.Format("{0:x2}", RecvBytes[26])+ @"-" +
                                string.Format("{0:x2}", RecvBytes[27]);
                    // Same acceptance rule as the saved-address attempt: fixed bytes 22 to 25,
                    // then an exact name match.
                    if ( 0 == string.Compare(  Name,  JointName )){
                      break;
                    }
                  }
                }
              }
            }
          }
          EndPointAdrs = "http://" + ipend.Address.ToString() + ":80/services/SmaJoint/";
          try
          {
            while (true)
            {
              sock.ReceiveFrom(RecvBytes, ref ep);
            }
          }
          catch
          {
          }
          sock.Close();
          System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
          return EndPointAdrs;
        }
        catch
        {
          // The failed interface is skipped and the socket is reused for the next one.
          continue;
        }
      }

      //Not Found then, search registered addresses
      int RsSearchCount = 0;
      int RsHostAdd = 0;
      j = 0;
      RegKey = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap");

      while (true)
      {
        try
        {
          // The count is read again on every pass; a missing value converts to 0, so the loop ends
          // at once.
          RsSearchCount = Convert.ToUInt16(RegKey.GetValue("RsSmaJointSearchCount"));
          // j is the zero-based entry index, while the registry value names are numbered from j+1.
          j = RsHostAdd;
          if (j < RsSearchCount)
          {
            IpSearch = Convert.ToString(RegKey.GetValue("SmartJointSearch"+(j+1)));

            ipend = new IPEndPoint(System.Net.IPAddress.Parse(IpSearch), 55778);

            //バイト配列のデータを指定したリモートホストに送信する
            sock.SendTo(SendBytes, ipend);

            while (true)
            {
              sock.ReceiveFrom(RecvBytes, ref ep);
              if (RecvBytes[22] == 0x00){
                if (RecvBytes[23] == 0xc0){
                  if (RecvBytes[24] == 0xd0){
                    if (RecvBytes[25] == 0xa0){
                      // As in the earlier attempts, the matched sender's endpoint replaces the
                      // address that was queried.
                      ipend = (System.Net.IPEndPoint)ep;
                      JointName = string.Format("{0:X2}", RecvBytes[22])+ @"-" +
                                  string.Format("{0:X2}", RecvBytes[23])+ @"-" +
                                  string.Format("{0:X2}", RecvBytes[24])+ @"-" +
                                  string.Format("{0:X2}", RecvBytes[25])+ @"-" +
                                  string.Format("{0:X2}", RecvBytes[26])+ @"-" +
                                  string.Format("{0:X2}", RecvBytes[27])+ "\n" +
                                  ipend.Address.ToString();
                      JointName = "SmaJoint-" +
                                  string.Format("{0:x2}", RecvBytes[25])+ @"-" +
                                  string.Format("{0:x2}", RecvBytes[26])+ @"-" +
                                  string.Format("{0:x2}", RecvBytes[27]);
                      if ( 0 == string.Compare(  Name,  JointName )){
                        break;
                      }
                    }
                  }
                }
              }
            }
            // On a match, the registry key is closed together with the socket and buffer before
            // returning.
            EndPointAdrs = "http://" + ipend.Address.ToString() + ":80/services/SmaJoint/";
            try
            {
              while (true)
              {
                sock.ReceiveFrom(RecvBytes, ref ep);
              }
            }
            catch
            {
            }
            sock.Close();
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            RegKey.Close();
            return EndPointAdrs;
          }
        }
        catch
        {
          // Example with a count of 2: entry 1 times out, so RsHostAdd becomes 1; entry 2 times
          // out, so RsHostAdd becomes 2; then j equals the count, the try block ends without an
          // exception, and the break below stops the search.
          if (RsSearchCount > j)
          {
            RsHostAdd = j+1;
            continue;
          }
        }
        break;
      }

      // No source answered with the requested name, so the resources are released here before
      // returning.
      sock.Close();
      System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
      RegKey.Close();
      // EndpointAddress rejects this bare broadcast string with UriFormatException, which is what
      // drives the retry loops in the name readers.
      return IpAdrs;
    }

    /// <summary>
    /// Names are refreshed only when SmaJointName differs from the last name handled;
    /// OldSmaJointName is updated first, so a failed lookup is not retried until the name changes
    /// again.
    /// </summary>
    public void RsGetNameAll(bool bJoint, bool bTap, bool bCon0, bool bCon1, bool bCon2, bool bCon3)
    {
      if(  SmaJointName.CompareTo(OldSmaJointName) != 0 )
      {
        OldSmaJointName = SmaJointName;

        if( bJoint ){
          // Passing 255 as TapCount makes RsGetName ask for the device's own system name.
          MainJointName       = RsGetName(SmaJointName, 255, 0);
        }
        if( bTap ){
				  // The array is filled in place; the return value is always null and is
				  // discarded.
				  RsGetName4(SmaJointName, MainTapName);
        }
        if( bCon0 ) {
				  // The four concentrator arrays receive the outlet names of taps 0 to 3
				  // respectively.
				  RsGetName8(SmaJointName, 0, MainConcentName0);
        }
        if( bCon1 ){
				  RsGetName8(SmaJointName, 1, MainConcentName1);
        }
        if( bCon2 ){
				  RsGetName8(SmaJointName, 2, MainConcentName2);
        }
        if( bCon3 ){
				  RsGetName8(SmaJointName, 3, MainConcentName3);
        }
          
      }
    }

    /// <summary>
    /// Returns one name, or null on any failure: TapCount 255 asks for the system name,
    /// ConcentCount 0 for the name of tap TapCount, and any other ConcentCount for that outlet's
    /// name.
    /// </summary>
    public string RsGetName(string JointName, int TapCount, int ConcentCount)
    {
      bool oldValue = true;
      bool bCheck_http = false;
      int IpRetryCount = 0;
      SmartMultiTap.IEEE1888.FIAPServiceSoapClient FiapClient = null;

      try
      {
        // syncObject serializes the three readers, which change the process-wide Expect100Continue
        // setting; the finally block restores that setting and releases the lock on every exit,
        // including the early returns inside the try.
        Monitor.Enter(syncObject);
        oldValue = ServicePointManager.Expect100Continue;
        ServicePointManager.Expect100Continue = false;


        SmartMultiTap.IEEE1888.query  Query   = new SmartMultiTap.IEEE1888.query();
        Query.id      =                       Guid.NewGuid().ToString();	// 問い合わせ毎にランダム．
        Query.type    =                       SmartMultiTap.IEEE1888.queryType.storage;
        Query.key     = new SmartMultiTap.IEEE1888.key[2];
        Query.key[0]  = new SmartMultiTap.IEEE1888.key();
		    Query.key[0].attrName = SmartMultiTap.IEEE1888.attrNameType.time;
		    if( TapCount == 255 ){
			    Query.key[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/NAME";
		    }else{
	        if( ConcentCount == 0 ){
				    Query.key[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (TapCount).ToString() + @"/NAME";
          }else{
				    // For example, TapCount 2 with ConcentCount 3 yields an id ending in
				    // Tap/2/Outlet/3/NAME.
				    Query.key[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (TapCount).ToString() + 
                              @"/Outlet/" + (ConcentCount).ToString() + @"/NAME";
          }
        }
        FiapClient = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
        // Setting the address reruns the full network discovery each time; a UriFormatException
        // allows three attempts in total before the method gives up with null.
        while(true)
        {
          try
          {
		        FiapClient.Endpoint.Address = new EndpointAddress(RsEndPointAdrs(JointName));
            break;
          }catch(UriFormatException)
          {
            IpRetryCount++;
            if( IpRetryCount < 3 ){
              continue;
            }else{
              return null;
            }
          }
        }

	      // The query is sent again as long as an OK reply carries a cursor; a reply without a
	      // cursor ends the loop.
	      while(bCheck_http == false)
	      {
		      SmartMultiTap.IEEE1888.transport Transport = new SmartMultiTap.IEEE1888.transport();
		      Transport.header = new SmartMultiTap.IEEE1888.header();
		      Transport.header.query = Query;
		      try
		      {
            // Endpoint, protocol and timeout faults return null directly; any other exception
            // reaches the outer empty catch, and the method then also returns null.
            FiapClient.query(ref Transport);
		      }catch(EndpointNotFoundException)
		      {
            return null;
		      }catch(ProtocolException)
		      {
            return null;
		      }catch(TimeoutException)
		      {
            return null;
		      }
		      if (Transport != null){
		        SmartMultiTap.IEEE1888.header returnedHeader = Transport.header;
		        SmartMultiTap.IEEE1888.body returnedBody = Transport.body;
		        if (returnedHeader != null)
		        {
			        if (returnedHeader.OK != null)
			        {
				        Query = returnedHeader.query;  // 上書き。次回の問い合わせ用．
				        string returnedCursor = Query.cursor;
				        if( returnedCursor == null )
				        {
					        bCheck_http = true;
				        }
			        }
    			    // An error header returns null even when the same reply also carried an OK
    			    // header.
    			    if (returnedHeader.error != null)
	    		    {
				        return null;
  			      }
		        }

		        // The first body received ends the call: only the first value of the first point
		        // is used, so any later pages are never requested.
		        if (returnedBody != null)
		        {
				      SmartMultiTap.IEEE1888.value[] valueArray;
				      valueArray = returnedBody.point[0].value;

					    DateTime dt = valueArray[0].time;

              string[] Joint1row1 = new string[2]{
                                              dt.ToString("HH:mm:ss"), 
                                              valueArray[0].Value
                                             };
					    byte[] BfNameByte;

              // Code page 932 is Shift_JIS, and the stored value is Base64 text of the name's
              // bytes: "QUJD" decodes to the bytes of ABC, which become the string ABC.
              Encoding RsEnc = Encoding.GetEncoding(932);
              BfNameByte = Convert.FromBase64String(Joint1row1[1]);
              return RsEnc.GetString(BfNameByte);
		        }
		      }
	      }
      }
      catch
      {
      }
      finally
      {
        // Abort shuts the client down without a graceful close, whichever way the method exits.
        if (FiapClient != null) FiapClient.Abort();
        ServicePointManager.Expect100Continue = oldValue;
        Monitor.Exit(syncObject);
      }
      return null;
    }

    /// <summary>
    /// Requests the names of taps 0 to TapCountMax-1 in one query and writes each returned value
    /// into Name in arrival order; results reach the caller only through Name, since every path
    /// returns null.
    /// </summary>
    public string RsGetName4(string JointName, string[] Name)
    {
      bool oldValue = true;
      bool bCheck_http = false;
      int i, j;
      int NameCount;
      int IpRetryCount = 0;
      SmartMultiTap.IEEE1888.FIAPServiceSoapClient FiapClient = null;

      try
      {
        // Same locking and Expect100Continue handling as RsGetName, undone in the finally block.
        Monitor.Enter(syncObject);
        oldValue = ServicePointManager.Expect100Continue;
        ServicePointManager.Expect100Continue = false;


        SmartMultiTap.IEEE1888.query  Query   = new SmartMultiTap.IEEE1888.query();
        Query.id      =                       Guid.NewGuid().ToString();	// 問い合わせ毎にランダム．
        Query.type    =                       SmartMultiTap.IEEE1888.queryType.storage;
		    NameCount =  0;
        // Key k asks for tap k's name, so with a TapCountMax of 4 the ids end in Tap/0/NAME
        // through Tap/3/NAME.
        Query.key     = new SmartMultiTap.IEEE1888.key[TapCountMax];
        for (i=0; i<TapCountMax; i++){
	        Query.key[NameCount] = new SmartMultiTap.IEEE1888.key();
		      Query.key[NameCount].attrName = SmartMultiTap.IEEE1888.attrNameType.time;
		      Query.key[NameCount].id = @"http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (i).ToString() + @"/NAME";
		      NameCount++;
        }
        FiapClient = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
        // Same three-attempt discovery as RsGetName; a persistent UriFormatException leaves Name
        // untouched.
        while(true)
        {
          try
          {
		        FiapClient.Endpoint.Address = new EndpointAddress(RsEndPointAdrs(JointName));
            break;
          }catch(UriFormatException)
          {
            IpRetryCount++;
            if( IpRetryCount < 3 ){
              continue;
            }else{
              return null;
            }
          }
        }

        // NameCount is reset once rather than per page, so values from later cursor pages continue
        // in Name after the earlier ones.
        NameCount =  0;

	      while(bCheck_http == false)
	      {
		      SmartMultiTap.IEEE1888.transport Transport = new SmartMultiTap.IEEE1888.transport();
		      Transport.header = new SmartMultiTap.IEEE1888.header();
		      Transport.header.query = Query;
		      try
		      {
            FiapClient.query(ref Transport);
		      }catch(EndpointNotFoundException)
		      {
            return null;
		      }catch(ProtocolException)
		      {
            return null;
		      }catch(TimeoutException)
		      {
            return null;
		      }
		      if (Transport != null){
		        SmartMultiTap.IEEE1888.header returnedHeader = Transport.header;
		        SmartMultiTap.IEEE1888.body returnedBody = Transport.body;
		        if (returnedHeader != null)
		        {
			        if (returnedHeader.OK != null)
			        {
				        Query = returnedHeader.query;  // 上書き。次回の問い合わせ用．
				        string returnedCursor = Query.cursor;
				        if( returnedCursor == null )
				        {
					        bCheck_http = true;
				        }
			        }
    			    if (returnedHeader.error != null)
	    		    {
				        return null;
  			      }
		        }

		        if (returnedBody != null)
		        {
			        int numberOfPoint;
			        numberOfPoint = 0;
			        if (returnedBody.point != null)
			        {
				        numberOfPoint = returnedBody.point.Length;
			        }
			        // Points with a null value array add nothing, so slot k matches tap k only
			        // when the server returns one value per key in request order.
			        for (i=0; i<numberOfPoint; i++){
				        SmartMultiTap.IEEE1888.value[] valueArray;
				        int numberOfValue;
				        valueArray = returnedBody.point[i].value;
				        numberOfValue = 0;
				        if (valueArray != null)
				        {
				          numberOfValue = valueArray.Length;
				        }
				        for (j=0; j<numberOfValue; j++){

					        DateTime dt = valueArray[j].time;

                  string[] Joint1row1 = new string[2]{
                                                  dt.ToString("HH:mm:ss"), 
                                                  valueArray[j].Value
                                                 };
					        byte[] BfNameByte;
		              Encoding RsEnc = Encoding.GetEncoding(932);
                  BfNameByte = Convert.FromBase64String(Joint1row1[1]);
                  // Name must have room for every returned value; an index past its end throws,
                  // the outer catch absorbs it, and slots already written keep their names.
                  Name[NameCount] = RsEnc.GetString(BfNameByte);
                  NameCount++;
				        }
			        }
		        }
		      }
	      }
      }
      catch
      {
      }
      finally
      {
        if (FiapClient != null) FiapClient.Abort();
        ServicePointManager.Expect100Continue = oldValue;
        Monitor.Exit(syncObject);
      }
      return null;
    }

    /// <summary>
    /// Follows the same flow as RsGetName4, but for the outlets of tap TapCount; Name[0] receives
    /// the first returned value, which is outlet 1's name when values come back in request order.
    /// </summary>
    public string RsGetName8(string JointName, int TapCount, string[] Name)
    {
      bool oldValue = true;
      bool bCheck_http = false;
      int i, j;
      int NameCount;
      int IpRetryCount = 0;
      SmartMultiTap.IEEE1888.FIAPServiceSoapClient FiapClient = null;

      try
      {
        Monitor.Enter(syncObject);
        oldValue = ServicePointManager.Expect100Continue;
        ServicePointManager.Expect100Continue = false;

        SmartMultiTap.IEEE1888.query  Query   = new SmartMultiTap.IEEE1888.query();
        Query.id      =                       Guid.NewGuid().ToString();	// 問い合わせ毎にランダム．
        Query.type    =                       SmartMultiTap.IEEE1888.queryType.storage;
		    NameCount =  0;
        Query.key     = new SmartMultiTap.IEEE1888.key[ConcentCountMax];
        // Outlet numbers start at 1 while key indexes start at 0, which is why NameCount indexes
        // the array rather than i.
        for (i=1; i<=ConcentCountMax; i++){
	        Query.key[NameCount] = new SmartMultiTap.IEEE1888.key();
		      Query.key[NameCount].attrName = SmartMultiTap.IEEE1888.attrNameType.time;
				  Query.key[NameCount].id = @"http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (TapCount).ToString() + @"/Outlet/" + (i).ToString() + @"/NAME";
		      NameCount++;
        }
        FiapClient = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
        while(true)
        {
          try
          {
		        // Discovery is repeated here even when another reader has just resolved the same
		        // name.
		        FiapClient.Endpoint.Address = new EndpointAddress(RsEndPointAdrs(JointName));
            break;
          }catch(UriFormatException)
          {
            IpRetryCount++;
            if( IpRetryCount < 3 ){
              continue;
            }else{
              return null;
            }
          }
        }

        // As in RsGetName4, the write position persists across cursor pages.
        NameCount =  0;

	      while(bCheck_http == false)
	      {
		      SmartMultiTap.IEEE1888.transport Transport = new SmartMultiTap.IEEE1888.transport();
		      Transport.header = new SmartMultiTap.IEEE1888.header();
		      Transport.header.query = Query;
		      try
		      {
            FiapClient.query(ref Transport);
		      }catch(EndpointNotFoundException)
		      {
            return null;
		      }catch(ProtocolException)
		      {
            return null;
		      }catch(TimeoutException)
		      {
            return null;
		      }
		      if (Transport != null){
		        SmartMultiTap.IEEE1888.header returnedHeader = Transport.header;
		        SmartMultiTap.IEEE1888.body returnedBody = Transport.body;
		        if (returnedHeader != null)
		        {
			        if (returnedHeader.OK != null)
			        {
				        Query = returnedHeader.query;  // 上書き。次回の問い合わせ用．
				        string returnedCursor = Query.cursor;
				        if( returnedCursor == null )
				        {
					        bCheck_http = true;
				        }
			        }
    			    if (returnedHeader.error != null)
	    		    {
				        return null;
  			      }
		        }

		        if (returnedBody != null)
		        {
			        int numberOfPoint;
			        numberOfPoint = 0;
			        if (returnedBody.point != null)
			        {
				        numberOfPoint = returnedBody.point.Length;
			        }
			        for (i=0; i<numberOfPoint; i++){
				        SmartMultiTap.IEEE1888.value[] valueArray;
				        int numberOfValue;
				        valueArray = returnedBody.point[i].value;
				        numberOfValue = 0;
				        if (valueArray != null)
				        {
				          numberOfValue = valueArray.Length;
				        }
				        for (j=0; j<numberOfValue; j++){

					        DateTime dt = valueArray[j].time;

                  string[] Joint1row1 = new string[2]{
                                                  dt.ToString("HH:mm:ss"), 
                                                  valueArray[j].Value
                                                 };
					        byte[] BfNameByte;
		              Encoding RsEnc = Encoding.GetEncoding(932);
                  BfNameByte = Convert.FromBase64String(Joint1row1[1]);
                  // An overflow of Name ends the method through the outer catch, with the names
                  // already written kept.
                  Name[NameCount] = RsEnc.GetString(BfNameByte);
                  NameCount++;
				        }
			        }
		        }
		      }
	      }
      }
      catch
      {
      }
      finally
      {
        // Cleanup matches the other readers: the client is aborted, the global setting is restored
        // and the lock is released.
        if (FiapClient != null) FiapClient.Abort();
        ServicePointManager.Expect100Continue = oldValue;
        Monitor.Exit(syncObject);
      }
      return null;
    }
  }
}
