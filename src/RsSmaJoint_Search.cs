/*
 * Discovers devices on the local network by sending one fixed 32-byte UDP probe to port 55778 and
 * listing every reply whose bytes 22 to 25 match a fixed prefix. RsSmaJoint_Search_List first
 * sends the probe to the .255 address of each local IPv4 address read through GetIpAddrTable, then
 * to each address saved in the registry as SmartJointSearch1..RsSmaJointSearchCount. Each listed
 * reply shows the name from RsMain.RsGetName, a hyphenated MAC string and the sender's IP, and
 * starts checked if its key is among SmartJoint1..RsSmaJointCount. OK rewrites that SmartJoint
 * list from the checked rows. The add button toggles one manual address in the SmartJointSearch
 * list and then searches again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SmartMultiTap
{
    public partial class RsSmaJoint_Search : Form
    {
    	/// <summary>
    	/// Sizes the probe and reply buffers (32 bytes), the item array (32 slots) and, divided by
    	/// 4, the interface table (8 rows).
    	/// </summary>
    	private const int JointCountMax = 32;
        private RsMain RsmainForm;
        private UInt32 fCheck;
        /// <summary>
        /// Row layout that PtrToStructure reads out of the GetIpAddrTable buffer: five Int32 fields
        /// and two UInt16 fields, 24 bytes in sequence.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
            public struct MIB_IPNETROW
            {
                public Int32 dwAddr;
                public Int32 dwIndex;
                public Int32 dwMask;
                public Int32 dwBCastAddr;
                public Int32 dwReasmSize;
                public UInt16 unused1;
                public UInt16 unused2;
            }
        /// <summary>
        /// Fixed-size copy of the native table: a count followed by 8 inline rows, 4 + 8 * 24 = 196
        /// bytes, so rows past the eighth are never read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
            public struct MIB_IPADDRTABLE
            {
                public Int32 dwNumEntries;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = SmartMultiTap.RsSmaJoint_Search.JointCountMax / 4)]//8
                public RsSmaJoint_Search.MIB_IPNETROW[] table;
            }
        [DllImport("iphlpapi.dll", EntryPoint = "SendARP", ExactSpelling = true)]
            private static extern int SendARP(int DestIP, int SrcIP, byte[] pMacAddr, ref int PhyAddrLen);
 
        [DllImport("iphlpapi.dll", EntryPoint = "GetIpNetTable")]
            private static extern int GetIpNetTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder);
        [DllImport("iphlpapi.dll", EntryPoint = "GetIpAddrTable")]
            private static extern int GetIpAddrTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder);

        /// <summary>
        /// The parent form is kept so that found devices can be named through its RsGetName.
        /// </summary>
        public RsSmaJoint_Search(RsMain Parent)
        {
            RsmainForm = Parent;
            fCheck = 0;
            InitializeComponent();
        }
        /// <summary>
        /// Each call creates a separate balloon ToolTip whose title is this form's caption.
        /// </summary>
        public void RsSmaJoint_Search_SetToolTip(Control ControlID, string Message )
        {
            ToolTip ToolTipID = new ToolTip();
            ToolTipID.IsBalloon = true;
            ToolTipID.ToolTipTitle = Text;
            ToolTipID.ToolTipIcon = ToolTipIcon.Info;
            ToolTipID.SetToolTip(ControlID, Message);
        }
        /// <summary>
        /// Rebuilds the device list from scratch and runs two passes over one UDP socket, first per
        /// local interface and then per saved address; after each send, replies are read until the
        /// receive timeout throws.
        /// </summary>
        public void RsSmaJoint_Search_List()
        {
            string AddrStr,BCastAddr;
            int i;
            ListViewItem[] RsListItemJoint = new ListViewItem[JointCountMax];//多分必要数
            int ItemUse = 0;
            int j, k;
            string WKStr;
            int SmaJointCount;
	        int SmaJointSearchCount;
            int zz;

            // Clearing first makes a re-search replace the rows, and it also lets the ContainsKey
            // check in the second pass see only this run's rows.
            listView.Items.Clear();
            
	        RegistryKey MainRegKey = Registry.CurrentUser.CreateSubKey(RsMain.RegPath);

	        RsSmaJoint_Search.MIB_IPADDRTABLE RsAdrTbl = new RsSmaJoint_Search.MIB_IPADDRTABLE();
	        
            int strsize;
            byte octet;

            AddrStr = "";
			string strHostName  = Dns.GetHostName();
			IPAddress[] hostnames = Dns.GetHostAddresses(strHostName);
			foreach(IPAddress address in hostnames)
			{
				AddrStr = address.ToString();
			}
			BCastAddr = AddrStr;
			i = BCastAddr.IndexOf(".");
			i = BCastAddr.IndexOf(".",i+1);
			i = BCastAddr.IndexOf(".",i+1);
			BCastAddr = BCastAddr.Substring(0,i+1) + "255";

			Socket recvsend = new Socket(AddressFamily.InterNetwork,SocketType.Dgram,ProtocolType.Udp);
			IPEndPoint ep = new IPEndPoint(IPAddress.Parse(BCastAddr),55778);
			byte[] data = new byte[JointCountMax];
			byte[] data2 = new byte[JointCountMax];
			IPEndPoint ep2 = new IPEndPoint(IPAddress.Any,0);
			EndPoint remote = ep2;
			// The same payload is built again in button_Add_Click; devices are recognized only by
			// bytes 22 to 25 of their replies, never by this content.
			data[0] = 0x05;
			data[1] = 0x84;
			data[2] = 0x00;
			data[3] = 0x02;
			data[4] = 0x00;
			data[5] = 0x00;
			data[6] = 0x00;
			data[7] = 0x00;
			data[8] = 0x00;
			data[9] = 0x00;
			data[10] = 0x00;
			data[11] = 0x00;
			data[12] = 0x00;
			data[13] = 0x00;
			data[14] = 0x00;
			data[15] = 0x00;
			data[16] = 0x00;
			data[17] = 0x00;
			data[18] = 0x00;
			data[19] = 0x00;
			data[20] = 0x00;
			data[21] = 0x00;
			data[22] = 0xff;
			data[23] = 0xff;
			data[24] = 0xff;
			data[25] = 0xff;
			data[26] = 0xff;
			data[27] = 0xff;
			data[28] = 0x00;
			data[29] = 0x00;
			data[30] = 0x00;
			data[31] = 0x00;
			recvsend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);	
			// A 100 ms timeout makes ReceiveFrom throw once no more replies arrive, which is the
			// only way the receive loops below end.
			recvsend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
            strsize = 0;
			// The first call passes no buffer and only writes the required byte count into
			// strsize. The second call fills a buffer of that size, allocated at least as large as
			// the eight-row struct that PtrToStructure copies out of it.
			int ret = GetIpAddrTable(IntPtr.Zero, ref strsize, false);
	        IntPtr buffer = Marshal.AllocHGlobal(Math.Max(strsize, Marshal.SizeOf(typeof(RsSmaJoint_Search.MIB_IPADDRTABLE))));
			ret = GetIpAddrTable(buffer, ref strsize, false);
			if(ret == 0){
                Marshal.ReadInt32(buffer);
            }
            {
  				RsAdrTbl = (RsSmaJoint_Search.MIB_IPADDRTABLE)Marshal.PtrToStructure(buffer,RsAdrTbl.GetType());
			    // Stops at the reported count or at the 8 rows the struct holds, whichever is
			    // smaller.
			    for(i = 0; i < RsAdrTbl.dwNumEntries && i < RsAdrTbl.table.Length ;i++)
			    {
			        octet = (byte)( RsAdrTbl.table[i].dwAddr & 0xff);
                    AddrStr = octet.ToString()+ ".";
                    octet = (byte)((RsAdrTbl.table[i].dwAddr & 0xff00) >> 8);
			        AddrStr = AddrStr + octet.ToString()+ ".";
                    octet = (byte)((RsAdrTbl.table[i].dwAddr & 0xff0000) >> 16);
			        AddrStr = AddrStr + octet.ToString()+ ".255";

				    ep = new IPEndPoint(IPAddress.Parse(AddrStr),55778);
				    try
				    {
			            recvsend.SendTo(data,ep);
				        // Ends only when ReceiveFrom times out; the empty catch below swallows
				        // that exception and moves on to the next interface.
				        while(true)
				        {
					        recvsend.ReceiveFrom(data2,ref remote);
					        // Replies whose bytes 22 to 25 are not 00 C0 D0 A0 are skipped, and
					        // the loop keeps reading.
					        if((data2[22] == 0x00 ) && (data2[23] == 0xc0) && (data2[24] == 0xd0) && (data2[25] == 0xa0))
					        {
						        RsListItemJoint[ItemUse] = new ListViewItem();
						        RsListItemJoint[ItemUse].Text = "SmaJoint";
						    	// Bytes 22 to 27 in upper-case hex, for example
						    	// "00-C0-D0-A0-12-34" for the MAC column.
						    	string pStr=string.Format("{0:X2}-", data2[22]) +
										     string.Format("{0:X2}-", data2[23]) +
									         string.Format("{0:X2}-", data2[24]) +
									         string.Format("{0:X2}-", data2[25]) +
									         string.Format("{0:X2}-", data2[26]) +
									         string.Format("{0:X2}", data2[27]);
						        AddrStr = pStr;
						        RsListItemJoint[ItemUse].SubItems.Add(AddrStr);
						        // After ReceiveFrom, remote holds the sender, whose address fills
						        // the IP column.
						        ep2 = (IPEndPoint)remote;
						        RsListItemJoint[ItemUse].SubItems.Add(ep2.Address.ToString());
				                // The device key is built from the last three of those bytes in
				                // lower case, for example "SmaJoint-a0-12-34"; it is compared
				                // against the saved SmartJoint values and written back by OK.
				                pStr="SmaJoint-" + string.Format("{0:x2}-", data2[25]) +
										     string.Format("{0:x2}-", data2[26]) +
									         string.Format("{0:x2}", data2[27]);
						        RsListItemJoint[ItemUse].Text = RsmainForm.RsGetName(pStr,0xff,0);
						        // Under Mono, closing another key of the same path (RsGetName does) drops this one's values.
						        MainRegKey = Registry.CurrentUser.CreateSubKey(RsMain.RegPath);
						        // Tag carries the key to button_OK_Click. Name makes the key
						        // findable by ContainsKey in the second pass.
						        RsListItemJoint[ItemUse].Tag = pStr;
						        RsListItemJoint[ItemUse].Name = pStr;
    					        // A missing count reads as null, and Convert turns that into 0, so
    					        // with nothing saved no row starts checked.
    					        SmaJointCount = System.Convert.ToUInt16(MainRegKey.GetValue("RsSmaJointCount"));
						        for(zz = 0;zz < SmaJointCount;zz++)
						        {
							        WKStr = System.Convert.ToString(MainRegKey.GetValue(string.Format("SmartJoint{0}",zz+1)));
							        if(string.Compare(WKStr,pStr) == 0)
							        {
								        RsListItemJoint[ItemUse].Checked = true;
								        fCheck |= (UInt32)(1 << ItemUse);
							        }
						        }
						        listView.Items.Add(RsListItemJoint[ItemUse]);
    					        ItemUse++;
                            }
				        }
				    }
				    catch
				    {
				    }
		        }
                // Second pass: a unicast probe to each manually saved address, so devices that the
                // broadcasts miss are still listed.
                k = 0;
                j = 0;
    	        SmaJointSearchCount = 0;
    	        while(true )
    	        {
			        try
			        {
				        SmaJointSearchCount = System.Convert.ToUInt16(MainRegKey.GetValue("RsSmaJointSearchCount"));
				        // Starts at j, so that after a timeout the catch can resume the loop at
				        // the next saved address.
				        for(k = j;k < SmaJointSearchCount;k++)
				        {
					        WKStr = System.Convert.ToString(MainRegKey.GetValue(string.Format("SmartJointSearch{0}",k+1)));
				    	    ep = new IPEndPoint(IPAddress.Parse(WKStr),55778);
				            recvsend.SendTo(data,ep);
					        while(true)
					        {
						        recvsend.ReceiveFrom(data2,ref remote);
						        if((data2[22] == 0x00 ) && (data2[23] == 0xc0) && (data2[24] == 0xd0) && (data2[25] == 0xa0)) 
						        {
							        RsListItemJoint[ItemUse] = new ListViewItem();
							        RsListItemJoint[ItemUse].Text = "SmaJoint";
							        string pStr=string.Format("{0:X2}-", data2[22]) +
									         string.Format("{0:X2}-", data2[23]) +
									         string.Format("{0:X2}-", data2[24]) +
									         string.Format("{0:X2}-", data2[25]) +
									         string.Format("{0:X2}-", data2[26]) +
									         string.Format("{0:X2}", data2[27]);
							        WKStr = pStr;
							        RsListItemJoint[ItemUse].SubItems.Add(WKStr);
							        ep2 = (IPEndPoint)remote;
							        RsListItemJoint[ItemUse].SubItems.Add(ep2.Address.ToString());
				                    pStr = "SmaJoint-" + string.Format("{0:x2}-", data2[25]) +
										     string.Format("{0:x2}-", data2[26]) +
										     string.Format("{0:x2}", data2[27]);
							        // A unit that also answered the broadcast, or at another saved
							        // address, is listed once.
							        if (listView.Items.ContainsKey(pStr))
							        {
							            continue;
							        }
							        RsListItemJoint[ItemUse].Text = RsmainForm.RsGetName(pStr,0xff,0);
							        MainRegKey = Registry.CurrentUser.CreateSubKey(RsMain.RegPath);
							        RsListItemJoint[ItemUse].Tag = pStr;
							        RsListItemJoint[ItemUse].Name = pStr;
							        SmaJointCount = System.Convert.ToUInt16(MainRegKey.GetValue("RsSmaJointCount"));
							        for(zz = 0;zz < SmaJointCount;zz++)
							        {
								        WKStr = System.Convert.ToString(MainRegKey.GetValue(string.Format("SmartJoint{0}",zz+1)));
								        if(string.Compare(WKStr,pStr) == 0)
								        {
									        RsListItemJoint[ItemUse].Checked = true;
									        fCheck |= (UInt32)(1 << ItemUse);
								        }
							        }
							        listView.Items.Add(RsListItemJoint[ItemUse]);
							        ItemUse++;
						        }
					        }
				        }
			        }
			        catch
			        {
				        // Every receive loop ends by throwing, so each address passes through
				        // here; with 2 saved addresses, k=0 sets j=1, k=1 sets j=2, and the next
				        // round's for loop runs zero times, so control reaches the break after the
				        // catch.
				        if(k < SmaJointSearchCount)
				        {
				    	    j = k+1;
					        continue;
				        }
				        else
				        {
				            break;
                        }
			        }
			        break;
    	        }
				recvsend.Close();
    	        Marshal.FreeHGlobal(buffer);

			    MainRegKey.Close();

    	        // Widths follow the header text, so long MAC or IP strings may be cut off.
    	        listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            }
		}
        private void RsSmaJoint_Search_Load(object sender, EventArgs e)
        {
            // The columns must exist before listing, because each row's two SubItems fill the MAC
            // and IP columns.
            listView.Columns.Add("名前",100);
            listView.Columns.Add("MACアドレス",100);
            listView.Columns.Add("IPアドレス",100);
            RsSmaJoint_Search_List();
    		RsSmaJoint_Search_SetToolTip(textBox_IPADrs,"手動で追加/削除するIPアドレスを入力します");
    		RsSmaJoint_Search_SetToolTip(button_Add,"手動でIPアドレスを追加/削除します\n(リスト内に同じアドレスが無ければ追加,あれば削除)\nSmaJointのIPアドレスで無ければ追加されません");
            RsSmaJoint_Search_SetToolTip(listView,"アクセスするSmaJointのIPアドレス一覧です\nチェックの付いたものを表示します");
            RsSmaJoint_Search_SetToolTip(button_Search,"接続されているSmaJointを再検索します");
        	RsSmaJoint_Search_SetToolTip(button_OK,"チェックした項目でツリーの表示を更新します");
    		RsSmaJoint_Search_SetToolTip(button_Cancel,"処理を終了します");
        }
        private void button_Search_Click(object sender, EventArgs e)
        {
            RsSmaJoint_Search_List();
        }
        /// <summary>
        /// Rewrites the saved selection from the current check marks, then closes the dialog with
        /// OK.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
		    ushort RsCount;
            ushort j;
            ushort zz;
            string WKStr;
            
	        RegistryKey MainRegKey = Registry.CurrentUser.CreateSubKey(RsMain.RegPath);

        	//保存済みのSmaJointのリセット
			RsCount = System.Convert.ToUInt16(MainRegKey.GetValue("RsSmaJointCount"));
			// Every old SmartJoint value is deleted first, so entries from a longer earlier list
			// are not left past the new count.
			for(zz = 0;zz < RsCount;zz++)
			{
				MainRegKey.DeleteValue(string.Format("SmartJoint{0}",zz+1));
			}
			RsCount = 0;
			MainRegKey.SetValue("RsSmaJointCount", RsCount.ToString());

            j = 0;
            RsCount = (ushort)listView.Items.Count;
            // Checked rows are numbered from 1 in list order: if rows A and C of A, B, C are
            // checked, SmartJoint1 gets A's key, SmartJoint2 gets C's key, and the count becomes
            // "2".
            for(zz = 0;zz < RsCount;zz++)
            {
                if(listView.Items[zz].Checked)
                {
                	j++;
                	WKStr = (string)listView.Items[zz].Tag;
		            MainRegKey.SetValue(string.Format("SmartJoint{0}",j),WKStr);
		            // A value named by the device key also stores its IP address, taken from the
		            // third column.
		            MainRegKey.SetValue(WKStr,listView.Items[zz].SubItems[2].Text);
		        }
			}
			MainRegKey.SetValue("RsSmaJointCount", j.ToString());
		    MainRegKey.Close();
            // Setting DialogResult on a form shown modally also closes it.
            DialogResult = DialogResult.OK;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Sets Cancel, then closes explicitly; any choices not confirmed with OK are not
            // saved.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Toggles the typed address in the SmartJointSearch list: a saved address is removed
        /// whether or not it answers, and a new one is added only if a matching device replies to
        /// the probe.
        /// </summary>
        private void button_Add_Click(object sender, EventArgs e)
        {
        	int RsCount;
        	int zz;
        	int kk;
        	string WKStr;
        	bool fAnswer = true;

			Socket recvsend = new Socket(AddressFamily.InterNetwork,SocketType.Dgram,ProtocolType.Udp);
			IPEndPoint ep;
			byte[] data = new byte[JointCountMax];
			byte[] data2 = new byte[JointCountMax];
			IPEndPoint ep2 = new IPEndPoint(IPAddress.Any,0);
			EndPoint remote = ep2;

			data[0] = 0x05;
			data[1] = 0x84;
			data[2] = 0x00;
			data[3] = 0x02;
			data[4] = 0x00;
			data[5] = 0x00;
			data[6] = 0x00;
			data[7] = 0x00;
			data[8] = 0x00;
			data[9] = 0x00;
			data[10] = 0x00;
			data[11] = 0x00;
			data[12] = 0x00;
			data[13] = 0x00;
			data[14] = 0x00;
			data[15] = 0x00;
			data[16] = 0x00;
			data[17] = 0x00;
			data[18] = 0x00;
			data[19] = 0x00;
			data[20] = 0x00;
			data[21] = 0x00;
			data[22] = 0xff;
			data[23] = 0xff;
			data[24] = 0xff;
			data[25] = 0xff;
			data[26] = 0xff;
			data[27] = 0xff;
			data[28] = 0x00;
			data[29] = 0x00;
			data[30] = 0x00;
			data[31] = 0x00;
			recvsend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);	
			recvsend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
            try
            {
				ep = new IPEndPoint(IPAddress.Parse(textBox_IPADrs.Text),55778);
				// A timeout or an unparsable address lands in the outer catch. Then a saved address
				// is still removed below, and any other is refused with the message.
				recvsend.SendTo(data,ep);
                while(true)
                {
	                // Non-matching datagrams are read and dropped until a matching one arrives or
	                // the timeout throws.
	                recvsend.ReceiveFrom(data2,ref remote);
                    if((data2[22] == 0x00 ) && (data2[23] == 0xc0) && (data2[24] == 0xd0) && (data2[25] == 0xa0))
                    {
                        break;
                    }
                }
                try
                {
                    while(true)//バッファに残っている全てのデータを捨てる。
                    {
                        recvsend.ReceiveFrom(data2,ref remote);
                    }
                }
                catch
                {
                }
            }
            catch
            {
                fAnswer = false;
            }
			recvsend.Close();

	        RegistryKey MainRegKey = Registry.CurrentUser.CreateSubKey(RsMain.RegPath);

			RsCount = System.Convert.ToUInt16(MainRegKey.GetValue("RsSmaJointSearchCount"));
			for(zz = 0;zz < RsCount;zz++)
			{
				WKStr = System.Convert.ToString(MainRegKey.GetValue(string.Format("SmartJointSearch{0}",zz+1)));
				if(string.Compare(WKStr,textBox_IPADrs.Text) == 0)
				{
					MainRegKey.DeleteValue(string.Format("SmartJointSearch{0}",zz+1));
					// Later entries move down one place to close the gap: with 4 saved and a match
					// at SmartJointSearch2, entries 3 and 4 are copied to 2 and 3, then 4 is
					// deleted; when the last entry matches, no copy and no extra delete take
					// place.
					for(kk = zz+2; kk <= RsCount ;kk++)
					{
						WKStr = System.Convert.ToString(MainRegKey.GetValue(string.Format("SmartJointSearch{0}",kk)));
						MainRegKey.SetValue(string.Format("SmartJointSearch{0}",(kk-1)),WKStr);
					}
					if(RsCount != zz+1)
					{
						MainRegKey.DeleteValue(string.Format("SmartJointSearch{0}",RsCount));
					}
					RsCount--;
					MainRegKey.SetValue("RsSmaJointSearchCount", RsCount.ToString() );
				    MainRegKey.Close();
                    RsSmaJoint_Search_List();
					return;
				}
			}
            // Reached only when no saved address matched, because a match returns above.
            if(zz == RsCount)
            {
                if (fAnswer == false)
                {
                    // Refused when no matching reply arrived or the text did not parse as an
                    // address.
                    System.Windows.Forms.MessageBox.Show("そのIPアドレスにSmaJointが接続されていません");
                    MainRegKey.Close();
                    return;
                }
            	RsCount++;
				MainRegKey.SetValue("RsSmaJointSearchCount", RsCount.ToString() );
				MainRegKey.SetValue(string.Format("SmartJointSearch{0}",RsCount),textBox_IPADrs.Text);
            }
		    MainRegKey.Close();
            RsSmaJoint_Search_List();
        }
    }
}
