/*
 * Builds the tree of SmaJoint devices that both answer a UDP probe on port 55778 and are listed
 * under SmartJoint values in the current user's registry key. The first pass broadcasts the probe
 * to the .255 address of each IPv4 entry from the local IP address table. The second pass sends
 * the same probe to each address in the registry's SmartJointSearch list. A reply whose bytes 22
 * to 25 match a fixed pattern is named "SmaJoint-xx-xx-xx" from bytes 25 to 27, and a name equal
 * to a registry entry gets a root node with fixed Storage, SmaJoint and SmaTap8 branches. Each
 * receive loop ends only through an exception, usually the 100 ms receive timeout.
 */
using System;
using System.Drawing;
using System.Media;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace SmartMultiTap
{
	public partial class RsMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs on the calling thread and blocks for at least 100 ms per address-table entry and
		/// per search entry, because each receive loop waits for a timeout before it ends.
		/// </summary>
		public void RsMain_Get_Tree()
		{
			// FromIp first holds a local address and then the name built from each reply. SendIp
			// holds the current probe target.
			string FromIp, SendIp;
			int i;

			// node holds one root per matched device, filled in order at index cnt, so at most
			// JointCountMax devices can be added.
			TreeNode[] node = new TreeNode [JointCountMax];
			// The same slots are reused for every device, because each device gets new TreeNode
			// objects. Each slot number is fixed to one menu item, and its SelectedImageIndex is
			// slot+1, so an item shows the same image under every device.
			TreeNode[] snode = new TreeNode [80];
			int cnt = 0;
			// ccnt does two jobs: during building it holds slot 0, the Storage parent, and in the
			// search pass it is the next search entry to probe. AccessCnt and RegCount hold slots
			// 6 and 21, the SmaJoint and SmaTap8 branch parents.
			int ccnt, RegCount, AccessCnt;
			string RegTemp;
			int r, t, k;
			int jointCount;

			MIB_IPADDRTABLE IPTable =  new MIB_IPADDRTABLE();
			int j;
			byte temp;

			// Filled for each device by RsGetName4 and RsGetStatus4. Only indexes 0 to 3 are read,
			// so TapCountMax must be at least 4.
			string[] TapName = new string[TapCountMax];
			string[] status = new string[TapCountMax];



			// The label is shown for the whole scan and hidden again at the very end.
			this.TimerLabelShow(true);
			// Clearing first means the tree shows only devices matched in this call.
			treeView.Nodes.Clear();

			// CreateSubKey opens the key for writing and creates it when it does not exist yet.
			RegistryKey regkey = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap");

			FromIp = "";
			String strHostName =  System.Net.Dns.GetHostName();
			IPAddress[] addressList = System.Net.Dns.GetHostAddresses(strHostName);
			// FromIp ends up as the last address returned for the host name.
			foreach (IPAddress  endpoint in addressList){
				FromIp = endpoint.ToString();

			}
			SendIp = FromIp;
			i = SendIp.IndexOf(".");
			i = SendIp.IndexOf(".", i+1);
			i = SendIp.IndexOf(".", i+1);
			SendIp = SendIp.Substring(0, i+1) + "255";

			// One socket serves both passes: it sends every probe and receives replies from any
			// sender into ep.
			System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
			System.Net.IPEndPoint localEP = new System.Net.IPEndPoint(IPAddress.Parse(SendIp), 55778);
			// Both buffers have JointCountMax bytes. The probe sets indexes up to 31 and the reply
			// check reads indexes up to 27, so JointCountMax must be at least 32.
			byte[] SendBuf = new byte[JointCountMax];
			byte[] ReceiveBuf = new byte[JointCountMax];
			System.Net.IPEndPoint ipEndPoint = new System.Net.IPEndPoint(IPAddress.Any, 0);
			EndPoint ep = ipEndPoint;


			int errorno;
			int structSize = 0;
			IntPtr buffer = (System.IntPtr)0;

			// The first 32 probe bytes are set literally; any further bytes keep the zero from
			// array creation.
			SendBuf[0] = 0x05;
			SendBuf[1] = 0x84;
			SendBuf[2] = 0x00;
			SendBuf[3] = 0x02;

			SendBuf[4] = 0x00;
			SendBuf[5] = 0x00;
			SendBuf[6] = 0x00;
			SendBuf[7] = 0x00;
			SendBuf[8] = 0x00;
			SendBuf[9] = 0x00;
			SendBuf[10] = 0x00;
			SendBuf[11] = 0x00;
			SendBuf[12] = 0x00;
			SendBuf[13] = 0x00;
			SendBuf[14] = 0x00;
			SendBuf[15] = 0x00;
			SendBuf[16] = 0x00;
			SendBuf[17] = 0x00;
			SendBuf[18] = 0x00;
			SendBuf[19] = 0x00;
			SendBuf[20] = 0x00;
			SendBuf[21] = 0x00;
			SendBuf[22] = 0xFF;
			SendBuf[23] = 0xFF;
			SendBuf[24] = 0xFF;
			SendBuf[25] = 0xFF;
			SendBuf[26] = 0xFF;
			SendBuf[27] = 0xFF;
			SendBuf[28] = 0x00;
			SendBuf[29] = 0x00;
			SendBuf[30] = 0x00;
			SendBuf[31] = 0x00;

			// Broadcast must be enabled before sending to a .255 address. With the 100 ms receive
			// timeout, ReceiveFrom throws a SocketException when no datagram arrives in time, and
			// that is how both receive loops end.
			socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.Broadcast, 1);
			socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.ReceiveTimeout,  100);
			r =0;
			// Two-call pattern: the first call, with a null buffer and size 0, reports the needed
			// byte count in structSize, and the second call fills the allocated buffer. On success
			// r gets the table's leading entry count, but r is reset before it is used again.
			errorno = GetIpAddrTable(System.IntPtr.Zero, ref structSize, false);
			buffer = Marshal.AllocHGlobal(structSize);
			errorno = GetIpAddrTable(buffer, ref structSize, false);
			if(errorno == 0)
			{
				r =Marshal.ReadInt32(buffer);
			}

			// Copies the unmanaged table into MIB_IPADDRTABLE so that dwNumEntries and table[j]
			// can be read from managed code.
			IPTable = (MIB_IPADDRTABLE)Marshal.PtrToStructure(buffer, IPTable.GetType());

			for(j=0; j<IPTable.dwNumEntries; j++){
				temp = (byte)((IPTable.table[j].dwAddr & 0x000000FF) );
				SendIp = temp.ToString() + ".";
				temp = (byte)((IPTable.table[j].dwAddr & 0x0000FF00) >> 8);
				SendIp = SendIp + temp.ToString() + ".";
				temp = (byte)((IPTable.table[j].dwAddr & 0x00FF0000) >> 16);
				SendIp = SendIp + temp.ToString() + ".255";

				localEP = new System.Net.IPEndPoint(IPAddress.Parse(SendIp), 55778);

				// The try wraps each table entry. The end-of-replies timeout, or any other
				// exception, goes to the empty catch, and the for loop continues with the next
				// entry.
				try{
					socket.SendTo(SendBuf, localEP);
					while(true){
						// ReceiveFrom sets ep to the sender. Every datagram is checked, and the
						// loop keeps reading until 100 ms pass without one.
						socket.ReceiveFrom(ReceiveBuf, ref ep);
						// Only replies with 00, C0, D0 and A0 at bytes 22 to 25 are handled. Any
						// other datagram is ignored, and the loop reads the next one.
						if(ReceiveBuf[22] == 0x00){
							if(ReceiveBuf[23] == 0xc0){
								if(ReceiveBuf[24] == 0xd0){
									if(ReceiveBuf[25] == 0xa0){
										FromIp = (string.Format("{0:X2}",ReceiveBuf[22]) + "-" + string.Format("{0:X2}",ReceiveBuf[23]) + "-" + string.Format("{0:X2}",ReceiveBuf[24]) + "-" + string.Format("{0:X2}",ReceiveBuf[25]) + "-" + string.Format("{0:X2}",ReceiveBuf[26]) + "-" + string.Format("{0:X2}",ReceiveBuf[27]));
										ipEndPoint = (System.Net.IPEndPoint)ep;
										// Bytes 25 to 27 as lowercase two-digit hex: a0, 12 and 3b
										// give "SmaJoint-a0-12-3b". The registry values must use
										// the same lowercase form to match.
										FromIp = "SmaJoint-" + string.Format("{0:x2}",ReceiveBuf[25]) + "-" + string.Format("{0:x2}",ReceiveBuf[26]) + "-" + string.Format("{0:x2}",ReceiveBuf[27]);
										// Convert.ToUInt16 turns a missing value (null) into 0, so
										// no device matches. Otherwise values SmartJoint1 to
										// SmartJoint{count} are compared.
										jointCount = System.Convert.ToUInt16(regkey.GetValue("RsSmaJointCount"));
										for(t=0; t<jointCount; t++){
											RegTemp = System.Convert.ToString(regkey.GetValue(string.Format("SmartJoint{0}", t+1)));
											// string.Compare returns 0 for equal text; it is
											// case-sensitive. This pass does not look for an
											// earlier node with the same Tag, so each matching
											// registry entry adds a root.
											if(string.Compare(RegTemp,FromIp) == 0){

												i = 0;
												// The label comes from RsGetName; the Tag keeps the
												// device name, which the search pass uses to skip
												// devices already added. The root uses image index
												// 0.
												node[cnt] = new TreeNode(RsGetName(RegTemp, 255, 0));
												node[cnt].SelectedImageIndex = i;
												node[cnt].ToolTipText = "接続されているSmaJointです";
												node[cnt].Tag = FromIp;
												node[cnt].Expand();    // ツリーを展開する

												// Both arrays are overwritten for each device before
												// its tap nodes are built below.
												RsGetName4(RegTemp, TapName);
												RsGetStatus4(RegTemp, status);

												// ccnt keeps slot 0 as the parent of Storage items
												// in slots 1 to 5.
												ccnt = i;
												snode[i] = new TreeNode("Storageアクセス");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "Storageサーバーからデータの取得を行います";
												snode[i].Expand();
												node[cnt].Nodes.Add(snode[i]);

												i = 1;
												snode[i] = new TreeNode("最新データ表示");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "指定の最新データを表示します";
												snode[ccnt].Nodes.Add(snode[i]);

												i = 2;
												snode[i] = new TreeNode("グラフ表示");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "指定のグラフを表示します";
												snode[ccnt].Nodes.Add(snode[i]);
												i = 3;
												snode[i] = new TreeNode("最大値検索結果表示");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "コンセント毎に最大値を表示します";
												snode[ccnt].Nodes.Add(snode[i]);
												i = 4;
												snode[i] = new TreeNode("ログデータ表示");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "SmaJointのログを表示します";
												snode[ccnt].Nodes.Add(snode[i]);
												i = 5;
												snode[i] = new TreeNode("電力データ保存");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "指定のデータをCSV保存します";
												snode[ccnt].Nodes.Add(snode[i]);

												i = 6;
												// Slot 6 is the parent of the groups in slots 7, 10
												// and 15 to 20.
												AccessCnt = i;
												snode[i] = new TreeNode("SmaJointアクセス");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "SmaJointからデータの設定/取得を行います";
												snode[i].Expand();
												node[cnt].Nodes.Add(snode[i]);

												// The network group takes slot 7 and its children
												// slots 8 and 9, so the next group must start at 10.
												i = 7;
												snode[i] = new TreeNode("ネットワーク設定");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "通信の設定を行います";
												snode[i+1] = new TreeNode("ネットワーク");
												snode[i+1].SelectedImageIndex = i + 2;
												snode[i+1].ToolTipText = "ネットワークの設定を行います";
												snode[i+2] = new TreeNode("メール");
												snode[i+2].SelectedImageIndex = i + 3;
												snode[i+2].ToolTipText = "メールの設定を行います";
												snode[i].Nodes.Add(snode[i+1]);
												snode[i].Nodes.Add(snode[i+2]);
												snode[AccessCnt].Nodes.Add(snode[i]);

												// The main-unit group takes slot 10 and its children
												// slots 11 to 14, so the next free slot is 15.
												i = 10;
												snode[i] = new TreeNode("本体設定");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "本体の設定を行います";
												snode[i+1] = new TreeNode("IEEE1888");
												snode[i+1].ToolTipText = "サーバーにデータ保存する設定を行います";
												snode[i+1].SelectedImageIndex = i + 2;
												snode[i+2] = new TreeNode("システム");
												snode[i+2].ToolTipText = "システム設定を行います";
												snode[i+2].SelectedImageIndex = i + 3;
												snode[i+3] = new TreeNode("計測");
												snode[i+3].SelectedImageIndex = i + 4;
												snode[i+3].ToolTipText = "測定を開始/停止します";
												snode[i+4] = new TreeNode("TRAP");
												snode[i+4].SelectedImageIndex = i + 5;
												snode[i+4].ToolTipText = "TRAP設定を行います";
												snode[i].Nodes.Add(snode[i+1]);
												snode[i].Nodes.Add(snode[i+2]);
												snode[i].Nodes.Add(snode[i+3]);
												snode[i].Nodes.Add(snode[i+4]);
												snode[AccessCnt].Nodes.Add(snode[i]);

												i = 15;
												snode[i] = new TreeNode("閾値設定");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "電力監視設定を行います";
												snode[AccessCnt].Nodes.Add(snode[i]);

												i = 16;
												snode[i] = new TreeNode("タイマー設定");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "タイマー予約を行います";
												snode[AccessCnt].Nodes.Add(snode[i]);

												i = 17;
												snode[i] = new TreeNode("最新データ表示");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "指定の最新データを表示します";
												snode[AccessCnt].Nodes.Add(snode[i]);

												i = 18;
												snode[i] = new TreeNode("グラフ表示");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "指定のグラフを表示します";
												snode[AccessCnt].Nodes.Add(snode[i]);

												i = 19;
												snode[i] = new TreeNode("ログデータ表示");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "SmaJointのログを表示します";
												snode[AccessCnt].Nodes.Add(snode[i]);

												i = 20;
												snode[i] = new TreeNode("電力データ保存");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "指定のデータをCSV保存します";
												snode[AccessCnt].Nodes.Add(snode[i]);

												i = 21;
												// RegCount = 21 makes the four taps RegCount+1 to
												// RegCount+4, that is slots 22 to 25; the per-tap
												// child blocks start at 26.
												RegCount = i;
												snode[i] = new TreeNode("SmaTap8アクセス");
												snode[i].SelectedImageIndex = i + 1;
												snode[i].ToolTipText = "SmaTap8からデータの設定/取得を行います";
												snode[i].Expand();
												node[cnt].Nodes.Add(snode[i]);

												// Each tap node's label and Tag are the name from
												// TapName. Tap nodes are added under slot 21 in
												// index order, so TapID 0 to 3 appear in that order.
												RegTemp = TapName[0];
												snode[i+1] = new TreeNode(RegTemp);
												snode[i+1].SelectedImageIndex = i+ 2;
												snode[i+1].ToolTipText = "TapID:0を設定します";
												snode[i+1].Tag = RegTemp;
												// A tap is grey unless its status is exactly
												// "CONNECTED" or "CONNECTION"; CompareTo returns 0
												// only for equal text.
												if((status[0].CompareTo("CONNECTED") != 0) && (status[0].CompareTo("CONNECTION") != 0)){
													snode[i+1].ForeColor = Color.Gray;
												}
												RegTemp = TapName[1];
												snode[i+2] = new TreeNode(RegTemp);
												snode[i+2].SelectedImageIndex = i+ 3;
												snode[i+2].ToolTipText = "TapID:1を設定します";
												snode[i+2].Tag = RegTemp;
												if((status[1].CompareTo("CONNECTED") != 0) && (status[1].CompareTo("CONNECTION") != 0)){
													snode[i+2].ForeColor = Color.Gray;
												}
												RegTemp = TapName[2];
												snode[i+3] = new TreeNode(RegTemp);
												snode[i+3].SelectedImageIndex = i+ 4;
												snode[i+3].ToolTipText = "TapID:2を設定します";
												snode[i+3].Tag = RegTemp;
												if((status[2].CompareTo("CONNECTED") != 0) && (status[2].CompareTo("CONNECTION") != 0)){
													snode[i+3].ForeColor = Color.Gray;
												}
												RegTemp = TapName[3];
												snode[i+4] = new TreeNode(RegTemp);
												snode[i+4].SelectedImageIndex = i+ 5;
												snode[i+4].ToolTipText = "TapID:3を設定します";
												snode[i+4].Tag = RegTemp;
												if((status[3].CompareTo("CONNECTED") != 0) && (status[3].CompareTo("CONNECTION") != 0)){
													snode[i+4].ForeColor = Color.Gray;
												}
												snode[RegCount].Nodes.Add(snode[i+1]);
												snode[RegCount].Nodes.Add(snode[i+2]);
												snode[RegCount].Nodes.Add(snode[i+3]);
												snode[RegCount].Nodes.Add(snode[i+4]);

												// Each tap gets the same three children from its own
												// block of slots: 26, 29, 32 and 35. The
												// blocks must not overlap each other or slots 0 to
												// 25, and must stay below 80.
												i = 26;
												snode[i] = new TreeNode("電源ON/OFF");
												snode[i].SelectedImageIndex = i+1;
												snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
												snode[i+1] = new TreeNode("停電復帰時動作");
												snode[i+1].SelectedImageIndex = i+2;
												snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
												snode[i+2] = new TreeNode("コンセント名");
												snode[i+2].SelectedImageIndex = i+3;
												snode[i+2].ToolTipText = "コンセント名を変更します";
												snode[RegCount+1].Nodes.Add(snode[i]);
												snode[RegCount+1].Nodes.Add(snode[i+1]);
												snode[RegCount+1].Nodes.Add(snode[i+2]);

												i = 29;
												snode[i] = new TreeNode("電源ON/OFF");
												snode[i].SelectedImageIndex = i+1;
												snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
												snode[i+1] = new TreeNode("停電復帰時動作");
												snode[i+1].SelectedImageIndex = i+2;
												snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
												snode[i+2] = new TreeNode("コンセント名");
												snode[i+2].SelectedImageIndex = i+3;
												snode[i+2].ToolTipText = "コンセント名を変更します";
												snode[RegCount+2].Nodes.Add(snode[i]);
												snode[RegCount+2].Nodes.Add(snode[i+1]);
												snode[RegCount+2].Nodes.Add(snode[i+2]);

												i = 32;
												snode[i] = new TreeNode("電源ON/OFF");
												snode[i].SelectedImageIndex = i+1;
												snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
												snode[i+1] = new TreeNode("停電復帰時動作");
												snode[i+1].SelectedImageIndex = i+2;
												snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
												snode[i+2] = new TreeNode("コンセント名");
												snode[i+2].SelectedImageIndex = i+3;
												snode[i+2].ToolTipText = "コンセント名を変更します";
												snode[RegCount+3].Nodes.Add(snode[i]);
												snode[RegCount+3].Nodes.Add(snode[i+1]);
												snode[RegCount+3].Nodes.Add(snode[i+2]);

												i = 35;
												snode[i] = new TreeNode("電源ON/OFF");
												snode[i].SelectedImageIndex = i+1;
												snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
												snode[i+1] = new TreeNode("停電復帰時動作");
												snode[i+1].SelectedImageIndex = i+2;
												snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
												snode[i+2] = new TreeNode("コンセント名");
												snode[i+2].SelectedImageIndex = i+3;
												snode[i+2].ToolTipText = "コンセント名を変更します";
												snode[RegCount+4].Nodes.Add(snode[i]);
												snode[RegCount+4].Nodes.Add(snode[i+1]);
												snode[RegCount+4].Nodes.Add(snode[i+2]);

												// The root joins the tree only after its whole
												// subtree is built. cnt then points at the next free
												// node slot.
												treeView.Nodes.Add(node[cnt]);

												cnt++;
												// Under Mono, closing another key of the same path (RsGetName does) drops this one's values.
												regkey = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap");
											}
										}
									}
								}
							}
						}
					}
				}
				catch{}
			}


			// ccnt is reset to 0 so the search pass starts with SmartJointSearch1; r and t are the
			// loop bounds.
			ccnt = 0;
			r = 0;
			t=0;
			// After each timeout, the catch sets ccnt to r+1 and continue re-enters the try, which
			// reads the count again and resumes at the next entry. With a count of 3, each entry
			// times out in turn and ccnt becomes 1, 2 and then 3; the for loop then runs no more,
			// and break ends the pass.
			while(true){
				try{
					// A missing count becomes 0, so the for loop is skipped and break follows at
					// once.
					t = System.Convert.ToUInt16(regkey.GetValue("RsSmaJointSearchCount"));
					for(r =ccnt; r<t; r++){
						// Each search entry is one address, and the probe goes to it alone. A
						// value that IPAddress.Parse rejects throws and is caught like a timeout,
						// so that entry is skipped.
						SendIp = System.Convert.ToString(regkey.GetValue(string.Format("SmartJointSearch{0}", r+1)));
						localEP = new System.Net.IPEndPoint(IPAddress.Parse(SendIp), 55778);
						socket.SendTo(SendBuf, localEP);
						while(true){
							socket.ReceiveFrom(ReceiveBuf, ref ep);
							if(ReceiveBuf[22] == 0x00){
								if(ReceiveBuf[23] == 0xc0){
									if(ReceiveBuf[24] == 0xd0){
										if(ReceiveBuf[25] == 0xa0){
											FromIp = (string.Format("{0:X2}",ReceiveBuf[22]) + "-" + string.Format("{0:X2}",ReceiveBuf[23]) + "-" + string.Format("{0:X2}",ReceiveBuf[24]) + "-" + string.Format("{0:X2}",ReceiveBuf[25]) + "-" + string.Format("{0:X2}",ReceiveBuf[26]) + "-" + string.Format("{0:X2}",ReceiveBuf[27]));
											ipEndPoint = (System.Net.IPEndPoint)ep;
											FromIp = "SmaJoint-" + string.Format("{0:x2}",ReceiveBuf[25]) + "-" + string.Format("{0:x2}",ReceiveBuf[26]) + "-" + string.Format("{0:x2}",ReceiveBuf[27]);
											jointCount = System.Convert.ToUInt16(regkey.GetValue("RsSmaJointCount"));
											for(k=0; k<jointCount; k++){
												RegTemp = System.Convert.ToString(regkey.GetValue(string.Format("SmartJoint{0}", k+1)));
												// A device that the broadcast pass already added
												// is not added twice.
												if(string.Compare(RegTemp,FromIp) == 0 && Array.FindIndex(node, 0, cnt, n => FromIp.Equals(n.Tag)) < 0){

													i = 0;
													// The subtree built here has the same layout and
													// slot numbers as the broadcast pass, so a change to
													// the menu must be made in both places.
													node[cnt] = new TreeNode(RsGetName(RegTemp, 255, 0));
													node[cnt].SelectedImageIndex = i;
													node[cnt].ToolTipText = "接続されているSmaJointです";
													node[cnt].Tag = FromIp;
													node[cnt].Expand();    // ツリーを展開する

													RsGetName4(RegTemp, TapName);
													RsGetStatus4(RegTemp, status);

													// Setting ccnt to 0 here does not move the resume
													// point, because the catch always sets ccnt again
													// before the loop restarts.
													ccnt = i;
													snode[i] = new TreeNode("Storageアクセス");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "Storageサーバーからデータの取得を行います";
													snode[i].Expand();
													node[cnt].Nodes.Add(snode[i]);

													i = 1;
													snode[i] = new TreeNode("最新データ表示");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "指定の最新データを表示します";
													snode[ccnt].Nodes.Add(snode[i]);

													i = 2;
													snode[i] = new TreeNode("グラフ表示");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "指定のグラフを表示します";
													snode[ccnt].Nodes.Add(snode[i]);
													i = 3;
													snode[i] = new TreeNode("最大値検索結果表示");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "コンセント毎に最大値を表示します";
													snode[ccnt].Nodes.Add(snode[i]);
													i = 4;
													snode[i] = new TreeNode("ログデータ表示");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "SmaJointのログを表示します";
													snode[ccnt].Nodes.Add(snode[i]);
													i = 5;
													snode[i] = new TreeNode("電力データ保存");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "指定のデータをCSV保存します";
													snode[ccnt].Nodes.Add(snode[i]);

													i = 6;
													AccessCnt = i;
													snode[i] = new TreeNode("SmaJointアクセス");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "SmaJointからデータの設定/取得を行います";
													snode[i].Expand();
													node[cnt].Nodes.Add(snode[i]);

													i = 7;
													snode[i] = new TreeNode("ネットワーク設定");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "通信の設定を行います";
													snode[i+1] = new TreeNode("ネットワーク");
													snode[i+1].SelectedImageIndex = i + 2;
													snode[i+1].ToolTipText = "ネットワークの設定を行います";
													snode[i+2] = new TreeNode("メール");
													snode[i+2].SelectedImageIndex = i + 3;
													snode[i+2].ToolTipText = "メールの設定を行います";
													snode[i].Nodes.Add(snode[i+1]);
													snode[i].Nodes.Add(snode[i+2]);
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 10;
													snode[i] = new TreeNode("本体設定");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "本体の設定を行います";
													snode[i+1] = new TreeNode("IEEE1888");
													snode[i+1].ToolTipText = "サーバーにデータ保存する設定を行います";
													snode[i+1].SelectedImageIndex = i + 2;
													snode[i+2] = new TreeNode("システム");
													snode[i+2].ToolTipText = "システム設定を行います";
													snode[i+2].SelectedImageIndex = i + 3;
													snode[i+3] = new TreeNode("計測");
													snode[i+3].SelectedImageIndex = i + 4;
													snode[i+3].ToolTipText = "測定を開始/停止します";
													snode[i+4] = new TreeNode("TRAP");
													snode[i+4].SelectedImageIndex = i + 5;
													snode[i+4].ToolTipText = "TRAP設定を行います";
													snode[i].Nodes.Add(snode[i+1]);
													snode[i].Nodes.Add(snode[i+2]);
													snode[i].Nodes.Add(snode[i+3]);
													snode[i].Nodes.Add(snode[i+4]);
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 15;
													snode[i] = new TreeNode("閾値設定");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "電力監視設定を行います";
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 16;
													snode[i] = new TreeNode("タイマー設定");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "タイマー予約を行います";
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 17;
													snode[i] = new TreeNode("最新データ表示");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "指定の最新データを表示します";
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 18;
													snode[i] = new TreeNode("グラフ表示");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "指定のグラフを表示します";
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 19;
													snode[i] = new TreeNode("ログデータ表示");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "SmaJointのログを表示します";
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 20;
													snode[i] = new TreeNode("電力データ保存");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "指定のデータをCSV保存します";
													snode[AccessCnt].Nodes.Add(snode[i]);

													i = 21;
													RegCount = i;
													snode[i] = new TreeNode("SmaTap8アクセス");
													snode[i].SelectedImageIndex = i + 1;
													snode[i].ToolTipText = "SmaTap8からデータの設定/取得を行います";
													snode[i].Expand();
													node[cnt].Nodes.Add(snode[i]);

													RegTemp = TapName[0];
													snode[i+1] = new TreeNode(RegTemp);
													snode[i+1].SelectedImageIndex = i+ 2;
													snode[i+1].ToolTipText = "TapID:0を設定します";
													snode[i+1].Tag = RegTemp;
													if((status[0].CompareTo("CONNECTED") != 0) && (status[0].CompareTo("CONNECTION") != 0)){
														snode[i+1].ForeColor = Color.Gray;
													}
													RegTemp = TapName[1];
													snode[i+2] = new TreeNode(RegTemp);
													snode[i+2].SelectedImageIndex = i+ 3;
													snode[i+2].ToolTipText = "TapID:1を設定します";
													snode[i+2].Tag = RegTemp;
													if((status[1].CompareTo("CONNECTED") != 0) && (status[1].CompareTo("CONNECTION") != 0)){
														snode[i+2].ForeColor = Color.Gray;
													}
													RegTemp = TapName[2];
													snode[i+3] = new TreeNode(RegTemp);
													snode[i+3].SelectedImageIndex = i+ 4;
													snode[i+3].ToolTipText = "TapID:2を設定します";
													snode[i+3].Tag = RegTemp;
													if((status[2].CompareTo("CONNECTED") != 0) && (status[2].CompareTo("CONNECTION") != 0)){
														snode[i+3].ForeColor = Color.Gray;
													}
													RegTemp = TapName[3];
													snode[i+4] = new TreeNode(RegTemp);
													snode[i+4].SelectedImageIndex = i+ 5;
													snode[i+4].ToolTipText = "TapID:3を設定します";
													snode[i+4].Tag = RegTemp;
													if((status[3].CompareTo("CONNECTED") != 0) && (status[3].CompareTo("CONNECTION") != 0)){
														snode[i+4].ForeColor = Color.Gray;
													}
													snode[RegCount].Nodes.Add(snode[i+1]);
													snode[RegCount].Nodes.Add(snode[i+2]);
													snode[RegCount].Nodes.Add(snode[i+3]);
													snode[RegCount].Nodes.Add(snode[i+4]);

													i = 26;
													snode[i] = new TreeNode("電源ON/OFF");
													snode[i].SelectedImageIndex = i+1;
													snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
													snode[i+1] = new TreeNode("停電復帰時動作");
													snode[i+1].SelectedImageIndex = i+2;
													snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
													snode[i+2] = new TreeNode("コンセント名");
													snode[i+2].SelectedImageIndex = i+3;
													snode[i+2].ToolTipText = "コンセント名を変更します";
													snode[RegCount+1].Nodes.Add(snode[i]);
													snode[RegCount+1].Nodes.Add(snode[i+1]);
													snode[RegCount+1].Nodes.Add(snode[i+2]);

													i = 29;
													snode[i] = new TreeNode("電源ON/OFF");
													snode[i].SelectedImageIndex = i+1;
													snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
													snode[i+1] = new TreeNode("停電復帰時動作");
													snode[i+1].SelectedImageIndex = i+2;
													snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
													snode[i+2] = new TreeNode("コンセント名");
													snode[i+2].SelectedImageIndex = i+3;
													snode[i+2].ToolTipText = "コンセント名を変更します";
													snode[RegCount+2].Nodes.Add(snode[i]);
													snode[RegCount+2].Nodes.Add(snode[i+1]);
													snode[RegCount+2].Nodes.Add(snode[i+2]);

													i = 32;
													snode[i] = new TreeNode("電源ON/OFF");
													snode[i].SelectedImageIndex = i+1;
													snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
													snode[i+1] = new TreeNode("停電復帰時動作");
													snode[i+1].SelectedImageIndex = i+2;
													snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
													snode[i+2] = new TreeNode("コンセント名");
													snode[i+2].SelectedImageIndex = i+3;
													snode[i+2].ToolTipText = "コンセント名を変更します";
													snode[RegCount+3].Nodes.Add(snode[i]);
													snode[RegCount+3].Nodes.Add(snode[i+1]);
													snode[RegCount+3].Nodes.Add(snode[i+2]);

													i = 35;
													snode[i] = new TreeNode("電源ON/OFF");
													snode[i].SelectedImageIndex = i+1;
													snode[i].ToolTipText = "コンセントをON/OFF切り替えします";
													snode[i+1] = new TreeNode("停電復帰時動作");
													snode[i+1].SelectedImageIndex = i+2;
													snode[i+1].ToolTipText = "停電から復帰したときの動作を設定します";
													snode[i+2] = new TreeNode("コンセント名");
													snode[i+2].SelectedImageIndex = i+3;
													snode[i+2].ToolTipText = "コンセント名を変更します";
													snode[RegCount+4].Nodes.Add(snode[i]);
													snode[RegCount+4].Nodes.Add(snode[i+1]);
													snode[RegCount+4].Nodes.Add(snode[i+2]);

													treeView.Nodes.Add(node[cnt]);

													// cnt is shared with the broadcast pass, so roots
													// from the search pass go after those already found,
													// and the FindIndex range covers both passes.
													cnt++;
													// Under Mono, closing another key of the same path (RsGetName does) drops this one's values.
													regkey = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap");
												}
											}
										}
									}
								}
							}
						}
					}
				}
				catch{
					// r<t means the exception came while probing entry r, so the pass resumes
					// after it. Otherwise, for example when the count could not be read while r
					// and t were both 0, the code falls through to break.
					if(r<t){
						ccnt = r+1;
						continue;
					}
				}
				// Reached when the for loop finishes without an exception, or when the catch finds
				// r no longer below t.
				break;
			}
			// Cleanup runs only after both passes: the socket is closed, the table buffer from
			// AllocHGlobal is released with FreeHGlobal, and the key is closed.
			socket.Close();

			Marshal.FreeHGlobal(buffer);

			regkey.Close();

			// Hides the label shown at the start, now that the tree holds every matched device.
			TimerLabelShow(false);
		}
	}
}
