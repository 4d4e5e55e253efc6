/*
 * Main window of the program. It keeps per-tap and per-channel name and over-limit lists, and
 * references to the child forms it opens. It runs a blocking SNMP trap-listening loop that beeps
 * or plays a registry-chosen wav and shows a notice for each batch of traps. It builds a one-page
 * print image from a window capture framed by a header band and a title band, and shows or hides a
 * centred busy label. The constructor must create the per-channel lists before the designer code
 * builds the controls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

using Microsoft.Win32;
using System.Media;
using System.Drawing.Printing;

namespace SmartMultiTap
{
	public partial class RsMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Root registry path; the trap loop opens the same path with the current joint name
        /// appended.
        /// </summary>
        public const string RegPath = "Software\\SYRATIX Systems\\SmartMultiTap";
        private const int JointCountMax = 32;
        /// <summary>
        /// Together with ConcentCountMax this sizes OverTime and OverData: 4 × 8 = 32 flat slots.
        /// </summary>
        private const int TapCountMax = 4;
        private const int ConcentCountMax = 8;
        /// <summary>
        /// GDI raster-operation code for a plain source-to-destination copy, as taken by BitBlt.
        /// </summary>
        const int SRCCOPY = 0x00CC0020; /* dest = source */
        public string[] MainTapName = new string[TapCountMax];
        /// <summary>
        /// There are four of these arrays, matching TapCountMax, and each holds ConcentCountMax
        /// names.
        /// </summary>
        public string[] MainConcentName0 = new string[ConcentCountMax];
        public string[] MainConcentName1 = new string[ConcentCountMax];
        public string[] MainConcentName2 = new string[ConcentCountMax];
        public string[] MainConcentName3 = new string[ConcentCountMax];
        public ArrayList StopTime = new ArrayList();
        public ArrayList StopData = new ArrayList();
        /// <summary>
        /// Flat per-channel lists indexed tap × ConcentCountMax + (channel − 1), as the constructor
        /// fills them; tap 2, channel 3 gives 2 × 8 + 2 = 18.
        /// </summary>
        public ArrayList[] OverTime = new ArrayList[TapCountMax * ConcentCountMax];
        public ArrayList[] OverData = new ArrayList[TapCountMax * ConcentCountMax];
        public DateTime DigestTime = DateTime.Now;
        public TimeSpan DigestSpan = TimeSpan.Zero;
        private IContainer components;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_SmaJoint;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_SmaJoint_Add;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_Exit;
		public System.Windows.Forms.TreeView treeView;
		public System.Windows.Forms.Panel panel;
        public bool fRsSmaJointSetting = false;
		public RsGraph fRsGraph = null;
		public RsSearch fRsSearch = null;
		public RsSave fRsSave = null;
		public RsNewData fRsNewData = null;
		public RsLogData fRsLogData = null;
        public RsSmaJoint fRsSmaJoint = null;
        public RsSmaJoint_NetWork fRsSmaJointNetWork = null;
        public RsSmaJoint_Mail fRsSmaJointMail = null;
        public RsSmaJoint_IEEE1888 fRsSmaJointIEEE1888 = null;
        public RsSmaJoint_Time fRsSmaJointTime = null;
        public RsSmaJoint_Measure fRsSmaJointMeasure = null;
        public RsSmaJoint_Trap fRsSmaJointTrap = null;
        public RsSmaTap fRsSmaTap = null;
		public RsSmaTap_Power fRsSmaTapPower = null;
		public RsSmaTap_Return fRsSmaTapReturn = null;
        public RsSmaTap_Name fRsSmaTapName = null;
        public RsThreshold fRsThreshold = null;
		public RsTimer fRsTimer = null;
        private System.Windows.Forms.Label TimerLabel;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Print;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Version;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_PreView;
        public ushort fMainShow = 0;
        public object syncObject = new object();
        public bool taken = false;
		public string SmaJointName = null;
		public string OldSmaJointName = null;
        public string MainJointName = null;
        private PictureBox pictureBox;
        private System.Drawing.Bitmap memoryImage;
        private ToolStripMenuItem ToolStripMenuItem_Password;
        private ToolStripSeparator toolStripSeparator2;

        [DllImport("gdi32.dll")]
        static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);
        [DllImport("User32.dll")]
        static extern bool PrintWindow(IntPtr hwnd, IntPtr hDC, uint nFlags);
        public string DigestUser = null;
        public string DigestPass = null;

// *** Original defined***
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(Int32 DestIP, Int32 SrcIP, Byte[] pMacAddr, ref Int32 PhyAddrLen);
        [DllImport("iphlpapi.dll")]
        private static extern int GetIpNetTable(IntPtr pTcpTable, ref Int32 pdwSize, bool bOrder);
        [DllImport("iphlpapi.dll")]
        private static extern int GetIpAddrTable(IntPtr pTcpTable, ref Int32 pdwSize, bool bOrder);

// *** WIN32API ***
        [DllImport("kernel32", SetLastError = true)]
        public static extern int GetLastError();

        [DllImport("kernel32", SetLastError = true)]
        public static extern int ResetEvent(int handle);
        [DllImport("kernel32", SetLastError = true)]
        public static extern int WaitForSingleObject(int handle, int milliseconds);
        [DllImport("MgmtAPI", SetLastError = true, PreserveSig = true)]
        public static extern unsafe bool SnmpMgrTrapListen(int* phTrapAvailable);
        [DllImport("MgmtAPI", SetLastError = true, PreserveSig = true)]
        public static extern unsafe bool SnmpMgrGetTrap(AsnObjectIdentifier* enterprise,
                                    ref AsnOctetString IPAddress,
                                    long* genericTrap,
                                    long* specificTrap,
                                    ulong* timeStamp,
                                    ref SnmpVarBindList variableBindings);

        [DllImport("snmpapi", SetLastError = true)]
        public static extern unsafe void SnmpUtilMemFree(void* pMem);
        [DllImport("snmpapi", SetLastError = true)]
        public static extern unsafe void SnmpUtilOidFree(AsnObjectIdentifier* pOld);
        [DllImport("snmpapi", SetLastError = true, PreserveSig = true)]
        public static extern void SnmpUtilVarBindListFree(ref SnmpVarBindList pVbl);

        /// <summary>
        /// Blocks for as long as traps keep arriving, so it must run off the UI thread; the object
        /// parameter fits a timer or thread-pool callback. It returns only when a wait fails or one
        /// of the caught exceptions ends the loop.
        /// </summary>
        public void thresholdchecked(Object state)
        {

            unsafe
            {
                int handleTrapAvailable;
                int retVal;
                AsnObjectIdentifier Enterprise;
                AsnOctetString[] IPAddress = new AsnOctetString[1];
                long GenericTrap;
                long SpecificTrap;
                ulong TimeStamp;
                SnmpVarBindList[] VariableBindings = new SnmpVarBindList[1];

                // Registers as a trap listener and receives an event handle that is signalled when
                // traps are queued. Resetting it first means only traps arriving from now on wake
                // the loop.
                SnmpMgrTrapListen(&handleTrapAvailable);
                retVal = GetLastError();
                ResetEvent(handleTrapAvailable);

                while (true)
                {
                    // A timeout of -1 waits forever. Zero means the event was signalled; -1 is the
                    // failure code, and any other result also ends listening.
                    retVal = WaitForSingleObject(handleTrapAvailable, -1);
                    if (retVal == -1)
                    {
                        break;
                    }

                    if (retVal != 0 )
                    {
                        break;
                    }

                    // ResetEvent returns zero on failure; the loop then waits again without
                    // draining the queue.
                    if (ResetEvent(handleTrapAvailable) == 0)
                    {
                        continue;
                    }

                    try
                    {
                        // Drains every queued trap. Their contents are never read, because only
                        // their arrival matters, but each fetch's unmanaged buffers are freed
                        // before the next fetch.
                        while (SnmpMgrGetTrap(&Enterprise,
                                              ref IPAddress[0],
                                              &GenericTrap,
                                              &SpecificTrap,
                                              &TimeStamp,
                                              ref VariableBindings[0]))
                        {
                            // The dynamic flag marks an address buffer allocated by the SNMP API,
                            // which must be released with SnmpUtilMemFree.
                            if (IPAddress[0].@dynamic)
                            {
                                SnmpUtilMemFree((void*)IPAddress[0].stream);
                            }
                            SnmpUtilOidFree(&Enterprise);
                            SnmpUtilVarBindListFree(ref VariableBindings[0]);
                        }
                        string sFile;
                        // CreateSubKey opens the key or creates it, so MyRegKeyCU is never null
                        // here.
                        string sRegSubKey = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
                        RegistryKey MyRegKeyCU = Registry.CurrentUser.CreateSubKey(sRegSubKey);

                        // A missing RsMusic value reads as null, which Convert.ToBoolean turns
                        // into false, so the default alert is the 262 Hz, 400 ms beep.
                        if( !Convert.ToBoolean(MyRegKeyCU.GetValue("RsMusic")) )
                        {
                            Console.Beep(262, 400);
                        } else {

                            sFile = (string)MyRegKeyCU.GetValue("RsMusicFile");

                            // A file that has been moved or deleted plays nothing, as no file
                            // does: the notice below is still shown and listening goes on.
                            if( sFile != null && System.IO.File.Exists(sFile) )
                            {
                                // Play runs on its own thread and returns at once. A file that is
                                // not a valid wav throws InvalidOperationException, which is
                                // caught below and ends the loop.
                                SoundPlayer player1 = new SoundPlayer(sFile);
                                player1.Play();
                            }
                        }
                        MyRegKeyCU.Close();
                        // The modal box holds this thread until it is dismissed, so there is one
                        // notice per wake-up. Traps that arrive meanwhile signal the event and are
                        // drained on the next pass.
                        MessageBox.Show("ログデータ表示を確認して下さい", "アラーム通知");
                    }
                    catch (MarshalDirectiveException mde)
                    {
                        // Each handler reports the error and breaks out of the while loop, so
                        // listening stops for good.
                        MessageBox.Show(mde.Message);
                        break;
                    }
                    catch (InvalidOperationException)
                    {
                        MessageBox.Show("wavファイル形式が異なり、再生できません");
                        break;
                    }
                    catch (TimeoutException)
                    {
                        MessageBox.Show("タイムアウトエラー");
                        break;
                    }
                }
            }
        }

        public RsMain()
		{
			// Fills all 32 slots before InitializeComponent runs; j counts channels from 1, hence
			// j − 1 in the index.
			for(int i = 0; i < TapCountMax; i++)
			{
				for(int j = 1; j <= ConcentCountMax; j++)
				{
					OverTime[(i * ConcentCountMax) + (j - 1)] = new ArrayList();
					OverData[(i * ConcentCountMax) + (j - 1)] = new ArrayList();
				}
			}
//
// Windows フォーム デザイナ サポートに必要です。
//
			InitializeComponent();
        }
        
        /// <summary>
        /// Draws memoryImage at the page origin. HasMorePages is never set, so output is always one
        /// page.
        /// </summary>
        private void PrintDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            e.Graphics.DrawImage(memoryImage, 0, 0);
        }

        /// <summary>
        /// Returns null when the title dialog is not confirmed, and callers must check for it.
        /// Otherwise it returns a 1123×794 page: a 100-pixel header at y 0, the capture scaled to
        /// 1080×570 at y 100, and the title band at y 670, all offset 10 pixels from the left.
        /// </summary>
        public  Bitmap CaptureControl(Control ctrl)
        {
            RsPrintName PName = new RsPrintName();
            DialogResult dr = PName.ShowDialog();
            if (dr != DialogResult.OK)
            {
                return null;
            }

            Bitmap image = new Bitmap(1080, 100);
            using (Graphics g = Graphics.FromImage(image))
            {
                float FontSize = 20;
                DateTime t = DateTime.Now;
                // Header text holds the current time to the minute and the Windows user name,
                // drawn from x 600 so it sits in the right part of the band.
                string strDate = "作成日時 : " + t.ToString("yyyy-MM-dd HH:mm") + "\n作成者   : " + System.Environment.UserName;
                using (Font font = new Font(FontFamily.GenericSansSerif, FontSize)) g.DrawString(strDate, font, Brushes.Black, 600, 10);
                g.Dispose();
            }
            
            // PrintWindow with flag 0 renders the whole window into the bitmap's device context.
            // The HDC must be released before the Graphics is used again.
            Bitmap bitmap1 = new Bitmap(ctrl.Width, ctrl.Height);
            using (Graphics g = Graphics.FromImage(bitmap1))
            {
                //グラフィックデバイスコンテキスＴの取得EBitBlt、PrintWindow使用するため
                IntPtr destDC = g.GetHdc();
                //コントロール全体のイメージを取得
                PrintWindow(ctrl.Handle, destDC, 0);
                //デバイスコンテキスの解放
                g.ReleaseHdc(destDC);
                g.Dispose();
            }

            Bitmap image2 = new Bitmap(1080, 100);
            using (Graphics g = Graphics.FromImage(image2))
            {
                float FontSize = 20;
                Rectangle rect = new Rectangle(0, 0, 1100, 100);
                 
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // The title entered in the dialog is centred both ways in the band.
                using (Font font = new Font(FontFamily.GenericSansSerif, FontSize)) g.DrawString(PName.textBox_Title.Text , font, Brushes.Black, rect, sf);
                g.Dispose();
            }

            Bitmap finalImage = new Bitmap(1123, 794);
            using (Graphics g = Graphics.FromImage(finalImage))
            {
                g.DrawImage(image, 10, 0, 1080, 100);
                // The capture is stretched to 1080×570 whatever the control's own size, so its
                // aspect ratio can change.
                g.DrawImage(bitmap1, 10, 100, 1080, 570);
                g.DrawImage(image2, 10, 670, 1080, 100);
                g.Dispose();
            }
            // The three bands are drawn into the page: only the page is kept.
            image.Dispose();
            bitmap1.Dispose();
            image2.Dispose();
            return finalImage;
        }

// Dispose は上書きしてフォーム クラスのコンポーネント リストをクリーンアップする必要があります。
        protected override void Dispose( bool disposing )
		{
			// components holds designer-created components; it is disposed only on an explicit
			// Dispose, not during finalisation.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// 操作中表示用ラベルの表示制御
        ///  
        /// 表示位置の設定とZオーダーの調整
        /// </summary>
        public void TimerLabelShow(bool Flag)
        {
            // Centres the label in the client area with integer division. A 522×476 client and a
            // 114×33 label give Left (522 − 114) / 2 = 204 and Top (476 − 33) / 2 = 221.
            // BringToFront keeps it above the tree view and panel.
            if (Flag == true)
            {
                TimerLabel.Show();
                TimerLabel.Left = (this.ClientSize.Width - TimerLabel.Width) / 2;
                TimerLabel.Top = (this.ClientSize.Height - TimerLabel.Height) / 2;
                TimerLabel.BringToFront();
            }
            else
            {
                TimerLabel.Hide();
            }
            // Refresh repaints at once, so the change shows even while the UI thread stays busy
            // with the work that follows.
            TimerLabel.Refresh();
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RsMain));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_PreView = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Print = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Password = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_File_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_SmaJoint = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_SmaJoint_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Version = new System.Windows.Forms.ToolStripMenuItem();
            this.treeView = new System.Windows.Forms.TreeView();
            this.panel = new System.Windows.Forms.Panel();
            this.TimerLabel = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_File,
            this.ToolStripMenuItem_SmaJoint,
            this.ToolStripMenuItem_Help});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(522, 26);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // ToolStripMenuItem_File
            // 
            this.ToolStripMenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_PreView,
            this.ToolStripMenuItem_Print,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_Password,
            this.toolStripSeparator2,
            this.ToolStripMenuItem_File_Exit});
            this.ToolStripMenuItem_File.Name = "ToolStripMenuItem_File";
            this.ToolStripMenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.ToolStripMenuItem_File.Text = "ファイル(&F)";
            // 
            // ToolStripMenuItem_PreView
            // 
            this.ToolStripMenuItem_PreView.Name = "ToolStripMenuItem_PreView";
            this.ToolStripMenuItem_PreView.Size = new System.Drawing.Size(260, 22);
            this.ToolStripMenuItem_PreView.Text = "印刷プレビュー(&V)";
            this.ToolStripMenuItem_PreView.Click += new System.EventHandler(this.ToolStripMenuItem_PreView_Click);
            // 
            // ToolStripMenuItem_Print
            // 
            this.ToolStripMenuItem_Print.Name = "ToolStripMenuItem_Print";
            this.ToolStripMenuItem_Print.Size = new System.Drawing.Size(260, 22);
            this.ToolStripMenuItem_Print.Text = "印刷(&P)";
            this.ToolStripMenuItem_Print.Click += new System.EventHandler(this.ToolStripMenuItem_Print_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(257, 6);
            // 
            // ToolStripMenuItem_Password
            // 
            this.ToolStripMenuItem_Password.Name = "ToolStripMenuItem_Password";
            this.ToolStripMenuItem_Password.Size = new System.Drawing.Size(260, 22);
            this.ToolStripMenuItem_Password.Text = "パスワード登録/変更";
            this.ToolStripMenuItem_Password.Click += new System.EventHandler(this.ToolStripMenuItem_Password_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(257, 6);
            // 
            // ToolStripMenuItem_File_Exit
            // 
            this.ToolStripMenuItem_File_Exit.Name = "ToolStripMenuItem_File_Exit";
            this.ToolStripMenuItem_File_Exit.Size = new System.Drawing.Size(260, 22);
            this.ToolStripMenuItem_File_Exit.Text = "アプリケーションの終了   Alt+F4";
            this.ToolStripMenuItem_File_Exit.Click += new System.EventHandler(this.ToolStripMenuItem_File_Exit_Click);
            // 
            // ToolStripMenuItem_SmaJoint
            // 
            this.ToolStripMenuItem_SmaJoint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_SmaJoint_Add});
            this.ToolStripMenuItem_SmaJoint.Name = "ToolStripMenuItem_SmaJoint";
            this.ToolStripMenuItem_SmaJoint.Size = new System.Drawing.Size(62, 22);
            this.ToolStripMenuItem_SmaJoint.Text = "操作(&S)";
            // 
            // ToolStripMenuItem_SmaJoint_Add
            // 
            this.ToolStripMenuItem_SmaJoint_Add.Name = "ToolStripMenuItem_SmaJoint_Add";
            this.ToolStripMenuItem_SmaJoint_Add.Size = new System.Drawing.Size(210, 22);
            this.ToolStripMenuItem_SmaJoint_Add.Text = "SmaJointの追加/削除(&J)";
            this.ToolStripMenuItem_SmaJoint_Add.Click += new System.EventHandler(this.ToolStripMenuItem_SmaJoint_Add_Click);
            // 
            // ToolStripMenuItem_Help
            // 
            this.ToolStripMenuItem_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Version});
            this.ToolStripMenuItem_Help.Name = "ToolStripMenuItem_Help";
            this.ToolStripMenuItem_Help.Size = new System.Drawing.Size(75, 22);
            this.ToolStripMenuItem_Help.Text = "ヘルプ(&H)";
            // 
            // ToolStripMenuItem_Version
            // 
            this.ToolStripMenuItem_Version.Name = "ToolStripMenuItem_Version";
            this.ToolStripMenuItem_Version.Size = new System.Drawing.Size(178, 22);
            this.ToolStripMenuItem_Version.Text = "バージョン情報(&A)";
            this.ToolStripMenuItem_Version.Click += new System.EventHandler(this.ToolStripMenuItem_Version_Click);
            // 
            // treeView
            // 
            this.treeView.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(0, 31);
            this.treeView.Name = "treeView";
            this.treeView.ShowNodeToolTips = true;
            this.treeView.Size = new System.Drawing.Size(189, 444);
            this.treeView.TabIndex = 1;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // panel
            // 
            this.panel.Location = new System.Drawing.Point(189, 31);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(332, 392);
            this.panel.TabIndex = 2;
            // 
            // TimerLabel
            // 
            this.TimerLabel.AutoSize = true;
            this.TimerLabel.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.TimerLabel.Location = new System.Drawing.Point(297, 10);
            this.TimerLabel.Name = "TimerLabel";
            this.TimerLabel.Size = new System.Drawing.Size(114, 33);
            this.TimerLabel.TabIndex = 3;
            this.TimerLabel.Text = "処理中";
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(392, 429);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(130, 45);
            this.pictureBox.TabIndex = 4;
            this.pictureBox.TabStop = false;
            // 
            // RsMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 476);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.TimerLabel);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "RsMain";
            this.Text = "SmartMultiTap";
            this.Activated += new System.EventHandler(this.RsMain_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RsMain_FormClosed);
            this.Load += new System.EventHandler(RsMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RsMain_KeyDown);
            this.Resize += new System.EventHandler(this.RsMain_Resize);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
    }
}
