/*
 * Edits threshold rules stored on a SmaJoint through IEEE1888 SOAP calls; each rule, addressed by
 * a tap index 0–3 and a reservation number 1–30, is six points (CONFIG, MODE, SWITCH, START, END,
 * VALUE) under one URI path. RsThreshold_GetData queries the ten rules of the page holding the
 * selected number, lists them all and loads the selected one into the edit controls, while
 * RsThreshold_SetData and RsThreshold_DeleteData write the selected rule's six points and then
 * call RsThreshold_GetData to refresh. All three network methods hold RsmainForm.syncObject, turn
 * off Expect100Continue for the call and take Digest credentials from the main form. The fLoad
 * flag stops guarded handlers from reacting while code fills the controls, and fChanged_Threshold
 * marks unsaved edits that closing or opening the alarm or mail form asks about. Start and end
 * times are kept in step between hour/minute combo boxes, two minute-of-day track bars and three
 * progress bars drawn as a 24-hour strip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SmartMultiTap
{
	//==============================
	// 閾値設定
	//==============================
	public partial class RsThreshold : Form
	{
		/// <summary>
		/// Number of taps whose names fill the tap combo box; the tap index also goes into every
		/// point URI.
		/// </summary>
		const int TapCountMax = 4;
		/// <summary>
		/// Outlet count; SWITCH packs one bit per outlet, outlet 1 in bit 0x01 up to outlet 8 in
		/// 0x80.
		/// </summary>
		const int ConcentCountMax = 8;
		/// <summary>
		/// Owning main form; it supplies the endpoint address, the shared lock, Digest credentials
		/// and outlet names, and hosts the alarm and mail forms.
		/// </summary>
		RsMain RsmainForm;
		/// <summary>
		/// Passed to RsmainForm.RsEndPointAdrs to get the endpoint for every call.
		/// </summary>
		public string SmaJointName;
		/// <summary>
		/// Set by edit-control handlers; cleared at the end of every RsThreshold_GetData, after a
		/// successful set or delete, and when the user agrees to discard edits before opening the
		/// alarm or mail form.
		/// </summary>
		public bool fChanged_Threshold;
		/// <summary>
		/// False while code fills controls, so the guarded handlers return at once instead of
		/// marking changes or starting a reload; it goes back to true at the end of
		/// RsThreshold_GetData.
		/// </summary>
		bool fLoad;
		/// <summary>
		/// Minute step of the minute combo boxes. An index times MyInterval gives the minute and a
		/// minute divided by it gives the index, rounding down: with 10, minute 35 maps to index 3,
		/// shown as 30.
		/// </summary>
		public uint MyInterval;

        /// <summary>
        /// Three bars laid over one another in Load form the day strip; Maximum is 1, so Value 1
        /// shows a filled segment and 0 an empty one.
        /// </summary>
        ProgressBar[] progressBar = new ProgressBar[3];
        /// <summary>
        /// Hour labels 0 to 23 under the strip, placed 20 pixels apart to match the scale of
        /// RsThreshold_SetProgressBar.
        /// </summary>
        Label[] label = new Label[24];

		/// <summary>
		/// Outlet names of the selected tap, copied from the main form when the tap changes and
		/// written onto the outlet check box texts by RsThreshold_GetData.
		/// </summary>
		public string[] MyName = new string[ConcentCountMax];
		/// <summary>
		/// Tap names used to label the entries of the tap combo box in RsThreshold_GetData.
		/// </summary>
		public string[] MyTapName = new string[TapCountMax];

		public RsThreshold(RsMain Parent)
		{
			RsmainForm = Parent;
			fChanged_Threshold = false;
			fLoad = false;
			// Starting at 1, the minute lists hold 60 entries unless MyInterval is changed before
			// RsThreshold_GetData refills them.
			MyInterval = 1;

			InitializeComponent();
		}

		//諸属性設定
		public void RsThreshold_SetToolTip(Control ControlID, string Message)
		{
			//ツールチップ
			ToolTip toolTip1 = new ToolTip();
			
			// バルーンメッセージの表示
			toolTip1.IsBalloon = true;
			// Each call creates a new ToolTip object for one control, titled with the form
			// caption.
			toolTip1.ToolTipTitle = this.Text;
			toolTip1.ToolTipIcon = ToolTipIcon.Info;

			// 各コントロールにToolTipを表示する
			toolTip1.SetToolTip(ControlID, Message);
		}

		// Button使用可能属性を設定
		public void RsThreshold_EnableButton(bool fEnable)
		{
			// Get, set and delete are disabled during a network call so no second call can start;
			// each network method's finally turns them back on.
			button_Set.Enabled = fEnable;
			button_Get.Enabled = fEnable;
			button_Delete.Enabled = fEnable;
		}

		// ProgressBar属性を設定
		public void RsThreshold_SetProgressBar()
		{
			// The strip maps a day onto 480 pixels, 20 per hour, starting at x = 50. A position is
			// hour * 20 plus minute * 20 / 60, the minute being the combo index times MyInterval:
			// 06:30 with a step of 10 gives 120 + 10 = 130.
			int index_start = 0;
			int index_end = 0;
			
			// Start before end: the middle segment, from start to end, is filled and the outer two
			// are empty. For 06:30 to 18:00 the positions are 130 and 360, so bar 0 covers x
			// 50–180 empty, bar 1 180–410 filled, bar 2 410–530 empty.
			if (comboBox_Start_Hour.SelectedIndex < comboBox_End_Hour.SelectedIndex)
			{
				index_start = comboBox_Start_Hour.SelectedIndex * 20 + (int)((comboBox_Start_Minute.SelectedIndex * MyInterval * 20) / 60);
				index_end = comboBox_End_Hour.SelectedIndex * 20 + (int)((comboBox_End_Minute.SelectedIndex * MyInterval * 20) / 60);
				progressBar[0].SetBounds(50, 105, index_start      , 30);
				progressBar[0].Value = 0;
				progressBar[1].SetBounds(50 + index_start, 105, index_end-index_start, 30);
				progressBar[1].Value = 1;
				progressBar[2].SetBounds(50 + index_end  , 105, 480         -index_end  , 30);
				progressBar[2].Value = 0;
			}
			else if (comboBox_Start_Hour.SelectedIndex == comboBox_End_Hour.SelectedIndex)
			{
				// Same hour: the minutes decide between the forward layout, an empty strip for
				// equal times and the wrapped layout.
				if (comboBox_Start_Minute.SelectedIndex < comboBox_End_Minute.SelectedIndex)
				{
					index_start = comboBox_Start_Hour.SelectedIndex * 20 + (int)((comboBox_Start_Minute.SelectedIndex * MyInterval * 20) / 60);
					index_end = comboBox_End_Hour.SelectedIndex * 20 + (int)((comboBox_End_Minute.SelectedIndex * MyInterval * 20) / 60);
					progressBar[0].SetBounds(50, 105, index_start      , 30);
					progressBar[0].Value = 0;
					progressBar[1].SetBounds(50 + index_start, 105, index_end-index_start, 30);
					progressBar[1].Value = 1;
					progressBar[2].SetBounds(50 + index_end  , 105, 480         -index_end  , 30);
					progressBar[2].Value = 0;
				}
				else if (comboBox_Start_Minute.SelectedIndex == comboBox_End_Minute.SelectedIndex)
				{
					// Equal start and end: all three bars span the whole strip and are empty.
					progressBar[0].SetBounds(50, 105, 480, 30);
					progressBar[0].Value = 0;
					progressBar[1].SetBounds(50, 105, 480, 30);
					progressBar[1].Value = 0;
					progressBar[2].SetBounds(50, 105, 480, 30);
					progressBar[2].Value = 0;
				}
				else
				{
					// End before start: the period wraps past midnight, so the outer segments
					// (00:00 to end and start to 24:00) are filled and the middle one is empty.
					index_start = comboBox_Start_Hour.SelectedIndex * 20 + (int)((comboBox_Start_Minute.SelectedIndex * MyInterval * 20) / 60);
					index_end = comboBox_End_Hour.SelectedIndex * 20 + (int)((comboBox_End_Minute.SelectedIndex * MyInterval * 20) / 60);
					progressBar[0].SetBounds(50, 105, index_end        , 30);
					progressBar[0].Value = 1;
					progressBar[1].SetBounds(50 + index_end, 105, index_start-index_end, 30);
					progressBar[1].Value = 0;
					progressBar[2].SetBounds(50 + index_start, 105, 480         -index_start, 30);
					progressBar[2].Value = 1;
				}
			}
			else if (comboBox_Start_Hour.SelectedIndex > comboBox_End_Hour.SelectedIndex)
			{
				// Same wrapped layout when the start hour is later: 22:00 to 06:00 fills positions
				// 0–120 and 440–480.
				index_start = comboBox_Start_Hour.SelectedIndex * 20 + (int)((comboBox_Start_Minute.SelectedIndex * MyInterval * 20) / 60);
				index_end = comboBox_End_Hour.SelectedIndex * 20 + (int)((comboBox_End_Minute.SelectedIndex * MyInterval * 20) / 60);
				progressBar[0].SetBounds(50, 105, index_end        , 30);
				progressBar[0].Value = 1;
				progressBar[1].SetBounds(50 + index_end, 105, index_start-index_end, 30);
				progressBar[1].Value = 0;
				progressBar[2].SetBounds(50 + index_start, 105, 480         -index_start, 30);
				progressBar[2].Value = 1;
			}
		}
			
		//データ設定
		public void RsThreshold_SetData()
		{
			DateTime now = DateTime.Now;
			// Seconds are dropped so all six points carry the same minute-precision timestamp.
			DateTime timestamp = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Local);
			bool SaveContext;
			int tap_id;
			int key_id;
			int Num=0;
			int RetryCount = 0;
			bool fNewPassword = false;
			IEEE1888.transport t;
			RsThreshold_EnableButton(false);
			textBox_Message_Threshold.Text = "設定中";
			// Repaints now so the status text appears before the synchronous call blocks the UI
			// thread.
			Refresh();

			//Expect100Continueを無効化
			SaveContext = System.Net.ServicePointManager.Expect100Continue;
			// Expect100Continue is a process-wide setting; the old value is kept in SaveContext
			// and restored in finally.
			System.Net.ServicePointManager.Expect100Continue = false;

			try
			{
				// The lock is held through the whole write, including the re-read at the end;
				// Monitor is re-entrant, so the Enter in RsThreshold_GetData on the same thread
				// does not block. Every return below still runs finally, which releases the lock,
				// restores Expect100Continue and re-enables the buttons.
				System.Threading.Monitor.Enter(RsmainForm.syncObject);

				// Each pass rebuilds the request and a new client, so a retry after a bad URI or a
				// new password starts from here.
				while(true)
				{
					tap_id = RsSmaTapID.SelectedIndex;
					// Reservation numbers in the URIs count from 1, combo indexes from 0.
					key_id = RsThresholdNo.SelectedIndex + 1;

					//タップデータ作成
					IEEE1888.point[] p = new IEEE1888.point[6];

					p[0] = new IEEE1888.point();
					p[0].value = new IEEE1888.value[2];
					p[0].value[0] = new IEEE1888.value();
					p[0].value[0].time = timestamp;
					p[0].value[0].timeSpecified = true;
					// CONFIG lists the chosen actions in the order MAIL, ALARM, POWEROFF, joined
					// by commas: mail plus power-off gives MAIL,POWEROFF, and none gives DISABLE,
					// which RsThreshold_GetData lists as ---.
					if ((checkBox_Mail.Checked == true) && (checkBox_Trap.Checked == false) && (checkBox_Off.Checked == false))
						p[0].value[0].Value = "MAIL";	
					else if ((checkBox_Mail.Checked == true) && (checkBox_Trap.Checked == true) && (checkBox_Off.Checked == false))
						p[0].value[0].Value = "MAIL,ALARM";	
					else if ((checkBox_Mail.Checked == false) && (checkBox_Trap.Checked == true) && (checkBox_Off.Checked == false))
						p[0].value[0].Value = "ALARM";	
					else if ((checkBox_Mail.Checked == false) && (checkBox_Trap.Checked == false) && (checkBox_Off.Checked == true))
						p[0].value[0].Value = "POWEROFF";
					else if ((checkBox_Mail.Checked == false) && (checkBox_Trap.Checked == true) && (checkBox_Off.Checked == true))
						p[0].value[0].Value = "ALARM,POWEROFF";
					else if ((checkBox_Mail.Checked == true) && (checkBox_Trap.Checked == false) && (checkBox_Off.Checked == true))
						p[0].value[0].Value = "MAIL,POWEROFF";
					else if ((checkBox_Mail.Checked == true) && (checkBox_Trap.Checked == true) && (checkBox_Off.Checked == true))
						p[0].value[0].Value = "MAIL,ALARM,POWEROFF";
					else
						p[0].value[0].Value = "DISABLE";	//checkBox_Mail.Checked == false && checkBox_Trap.Checked == false && checkBox_Off.Checked == false  
					// Point ids follow .../Tap/{tap}/THRESHOLD/{number}/{field}; tap 1 and number
					// 5 give .../Tap/1/THRESHOLD/5/CONFIG.
					p[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/CONFIG";

                    p[1] = new IEEE1888.point();
					p[1].value = new IEEE1888.value[2];
					p[1].value[0] = new IEEE1888.value();
					p[1].value[0].time = timestamp;
					p[1].value[0].timeSpecified = true;
					// With no radio button checked, the MODE value stays null.
					if (radioButton_EST.Checked)
						p[1].value[0].Value = "EST";
					else if (radioButton_Upper.Checked)
						p[1].value[0].Value = "DIFFUPPER";
					else if (radioButton_Lower.Checked)
						p[1].value[0].Value = "DIFFLOWER";
					p[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/MODE";

					p[2] = new IEEE1888.point();
					p[2].value = new IEEE1888.value[2];
					p[2].value[0] = new IEEE1888.value();
					p[2].value[0].time = timestamp;
					p[2].value[0].timeSpecified = true;
					// Outlets 1, 3 and 8 give 0x01 + 0x04 + 0x80 = 133, sent as the decimal text
					// 133.
					Num = 0;
                    if (checkBox_Concent1.Checked) Num |= 0x01;	
					if (checkBox_Concent2.Checked) Num |= 0x02;
					if (checkBox_Concent3.Checked) Num |= 0x04;
					if (checkBox_Concent4.Checked) Num |= 0x08;
					if (checkBox_Concent5.Checked) Num |= 0x10;
					if (checkBox_Concent6.Checked) Num |= 0x20;
					if (checkBox_Concent7.Checked) Num |= 0x40;
					if (checkBox_Concent8.Checked) Num |= 0x80;
					p[2].value[0].Value = Num.ToString();
					p[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/SWITCH";
					
					p[3] = new IEEE1888.point();
					p[3].value = new IEEE1888.value[2];
					p[3].value[0] = new IEEE1888.value();
					p[3].value[0].time = timestamp;
					p[3].value[0].timeSpecified = true;
					// START and END join the combo texts as HH:MM, so 06 and 30 give 06:30;
					// RsThreshold_GetData reads them back with DateTime.Parse.
					p[3].value[0].Value = (string)comboBox_Start_Hour.SelectedItem + ":" + (string)comboBox_Start_Minute.SelectedItem;
					p[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/START";

					p[4] = new IEEE1888.point();
					p[4].value = new IEEE1888.value[2];
					p[4].value[0] = new IEEE1888.value();
					p[4].value[0].time = timestamp;
					p[4].value[0].timeSpecified = true;
					p[4].value[0].Value = (string)comboBox_End_Hour.SelectedItem + ":" + (string)comboBox_End_Minute.SelectedItem;
					p[4].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/END";

					p[5] = new IEEE1888.point();
					p[5].value = new IEEE1888.value[2];
					p[5].value[0] = new IEEE1888.value();
					p[5].value[0].time = timestamp;
					p[5].value[0].timeSpecified = true;
					// The threshold text is sent exactly as typed.
					p[5].value[0].Value = textBox_Value.Text;
					p[5].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/VALUE";

					t = new IEEE1888.transport();
					t.body = new IEEE1888.body();
					t.body.pointSet = new IEEE1888.pointSet[1];
					t.body.pointSet[0] = new IEEE1888.pointSet();
					// All six points travel in one pointSet in a single data call.
					t.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap";
					t.body.pointSet[0].point = p;
					
					//FIAPServiceクライアント作成
					IEEE1888.FIAPServiceSoapClient client = new IEEE1888.FIAPServiceSoapClient();

					//SmaJoint選択
					try
					{
						// RsEndPointAdrs builds the address from the joint name; a
						// UriFormatException here is retried below.
						client.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));

						//Digest認証ユーザー名と認証時間設定
						if(RsmainForm.DigestTime > DateTime.Now || fNewPassword)
						{
							client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
							client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
							client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
							RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
							fNewPassword = false;
						}

						//データ送信
						client.data(ref t);

						//エラーなき場合while文ループからの脱出
						break;
					}
					catch (UriFormatException e)
					{
						// RetryCount is shared with the password branch. A bad URI is tried three
						// times in all: counts 1 and 2 loop again, count 3 gives up.
						RetryCount++;

						if(RetryCount < 3)
							continue;	//while文ループ

						textBox_Message_Threshold.Text = e.Message;
						textBox_Message_Threshold.Text = "SmaJointにアクセスできません";

						return;
					}
					catch (System.ServiceModel.EndpointNotFoundException e)
					{
						// Endpoint, protocol and timeout failures end the save at once with no
						// retry.
						textBox_Message_Threshold.Text = e.Message;
						textBox_Message_Threshold.Text = "IPアドレスが異なります";

						return;
					}
					catch (System.ServiceModel.ProtocolException e)
					{
						textBox_Message_Threshold.Text = e.Message;

						return;
					}
					catch (System.TimeoutException)
					{
						textBox_Message_Threshold.Text = "タイムアウトエラー";

						return;
					}
					catch (System.ServiceModel.Security.MessageSecurityException e)
					{
						// Counts below 4 show the password dialog, so at most three prompts, fewer
						// if URI retries already used counts in this call.
						RetryCount++;

						if(RetryCount < 4)
						{
							RsPasswordCheck PasswordCheck = new RsPasswordCheck(RsmainForm);

							// The dialog opens with a span of 0 minutes.
							PasswordCheck.textBox_Time.Text = "0";
							PasswordCheck.ShowDialog();

							//OKボタンがクリックされたら
							if(RsmainForm.fRsSmaJointSetting == true)
							{
								// TimeSpan(0, 0, n, 0) is n minutes. With the default 0,
								// DigestTime equals now, so the new credentials are used only on
								// the retry forced by fNewPassword. A non-numeric entry makes int.Parse
								// throw FormatException, which the outer catch shows, ending the
								// save.
								RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(PasswordCheck.textBox_Time.Text), 0);
								RsmainForm.DigestUser = PasswordCheck.textBox_User.Text;
								RsmainForm.DigestPass = PasswordCheck.textBox_Password1.Text;
								RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
								fNewPassword = true;	//再設定
								continue;
							}
						}

						// Reached when the dialog did not report OK or the retries ran out; the
						// save ends with a password message.
						textBox_Message_Threshold.Text = e.Message;
						textBox_Message_Threshold.Text = "パスワードを正しく入力してください";
						return;
					}
				}

				// t now holds the reply. An error in its header is shown and ends the save, as the
				// other error paths do.
				if(t != null)
				{
					IEEE1888.header r = t.header;
					if (r != null)
					{
						if (r.error != null)
						{
							string returnValueString = r.error.Value;
							textBox_Message_Threshold.Text = returnValueString;
							textBox_Message_Threshold.Text = "データがありません";
							return;
						}
					}
				}

				// Re-reading after the write refreshes the list and edit controls from the strip.
				// An error of that read stays shown in place of the completion message.
				RsThreshold_GetData();
				if (textBox_Message_Threshold.Text == "取得完了")
					textBox_Message_Threshold.Text = "設定完了";
				// The unsaved-changes flag is cleared only once the save succeeded.
				fChanged_Threshold = false;
			}
			catch (Exception e)
			{
				// Other exceptions leave fChanged_Threshold set, so the edits still count as
				// unsaved.
				textBox_Message_Threshold.Text = e.Message;
			}
			finally
			{
				//Expect100Continueを元に戻す
				System.Net.ServicePointManager.Expect100Continue = SaveContext;
				System.Threading.Monitor.Exit(RsmainForm.syncObject);
		
				RsThreshold_EnableButton(true);
			}
		}
	
		//データ取得・表示
		public void RsThreshold_GetData()
		{
			int i;
			int Num;			//key_idの開始番号
			int RetryCount = 0;	//繰り返し回数
			int tap_id;
			int key_id;
			int Field;
			int SwitchBits;
			bool SaveContext;
			bool fDisabled;
			bool fEnd;

			string query_uuid;

			// Indexed by reservation number minus 1, so all 30 numbers fit though one call fills
			// only ten.
			ListViewItem[] item = new ListViewItem[30];

			//ループ防止
			fLoad = false;

			//始刻、終刻の時間数
			comboBox_Start_Minute.Items.Clear();
			// Minute lists are rebuilt from MyInterval on every read: 10 gives 00, 10, …, 50 (six
			// entries), 15 gives four. Clearing leaves no selection until the selected rule's
			// START and END are decoded.
			comboBox_End_Minute.Items.Clear();
			for (i = 0; i < 60; i += (int)MyInterval)
			{
				string str = String.Format("{0:D2}", i);
				comboBox_Start_Minute.Items.Add(str);
				comboBox_End_Minute.Items.Add(str);
			}

			//TapのID選択
			int selectNo = RsSmaTapID.SelectedIndex;   //ドロップダウンリストで選択された番号
			// Items are rebuilt with the current tap names and the old index restored; the
			// SelectedIndexChanged this raises returns early because fLoad is false.
			RsSmaTapID.Items.Clear();	// ドロップダウンリストを初期化
			for (i = 0; i < TapCountMax; i++)
				RsSmaTapID.Items.Add(String.Format("{0:d2} : ", i) + MyTapName[i]);
			RsSmaTapID.SelectedIndex = selectNo;	// 選択されていた項目番号に戻す

			//コンセントの選択
			checkBox_Concent1.Text = "01 : " + MyName[0];
			checkBox_Concent2.Text = "02 : " + MyName[1];
			checkBox_Concent3.Text = "03 : " + MyName[2];
			checkBox_Concent4.Text = "04 : " + MyName[3];
			checkBox_Concent5.Text = "05 : " + MyName[4];
			checkBox_Concent6.Text = "06 : " + MyName[5];
			checkBox_Concent7.Text = "07 : " + MyName[6];
			checkBox_Concent8.Text = "08 : " + MyName[7];

			RsThreshold_EnableButton(false);			//Button使用可能属性を設定
			RsmainForm.TimerLabelShow(true);		//引数がtrueで表示、falseで非表示
			listView.Items.Clear();						// リストビューの初期化

			// Num is the first reservation number of the ten-number page holding the selection:
			// index 13 (予約 14) gives 11, so numbers 11 to 20 are fetched; an index of -1 falls in
			// the first page.
			Num = 1;						//key_idの初期設定
			if (RsThresholdNo.SelectedIndex < 10)
				Num = 1;
			else if (RsThresholdNo.SelectedIndex < 20)
				Num = 11;
			else if (RsThresholdNo.SelectedIndex < 30)
				Num = 21;

			textBox_Message_Threshold.Text = "取得中";
			Refresh();

			//Expect100Continueを無効化
			SaveContext = System.Net.ServicePointManager.Expect100Continue;
			System.Net.ServicePointManager.Expect100Continue = false;

			try
			{
				System.Threading.Monitor.Enter(RsmainForm.syncObject);

				// key_idを切替える（10コおきに取得）
				tap_id = RsSmaTapID.SelectedIndex;
				// One query per reservation number, ten in all, each with its own client.
				for (key_id = Num; key_id <= Num + 9; key_id++)
				{
					//クエリー文作成
					IEEE1888.query t = new IEEE1888.query();
					// A fresh GUID identifies each query.
					query_uuid = System.Guid.NewGuid().ToString();
					t.id = query_uuid;				//ユニークID
					// A storage query fetches stored values once.
					t.type = IEEE1888.queryType.storage;	//輸送方式
					// The six keys must stay in the order CONFIG, MODE, SWITCH, START, END, VALUE.
					// Replies are decoded by position through Field, not by point id.
					t.key = new IEEE1888.key[6];
					
					Field = 0;
					t.key[Field] = new IEEE1888.key();
					// No select is set on the keys. Field advances once per returned value, so the
					// field mapping holds only while each point returns exactly one value.
					t.key[Field].attrName = IEEE1888.attrNameType.time;
					t.key[Field].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/CONFIG";
					Field++;

					t.key[Field] = new IEEE1888.key();
					t.key[Field].attrName = IEEE1888.attrNameType.time;
					t.key[Field].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/MODE";
					Field++;
				
					t.key[Field] = new IEEE1888.key();
					t.key[Field].attrName = IEEE1888.attrNameType.time;
					t.key[Field].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/SWITCH";
					Field++;

					t.key[Field] = new IEEE1888.key();
					t.key[Field].attrName = IEEE1888.attrNameType.time;
					t.key[Field].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/START";
					Field++;

					t.key[Field] = new IEEE1888.key();
					t.key[Field].attrName = IEEE1888.attrNameType.time;
					t.key[Field].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/END";
					Field++;

					t.key[Field] = new IEEE1888.key();
					t.key[Field].attrName = IEEE1888.attrNameType.time;
					t.key[Field].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/VALUE";
					Field++;
				    IEEE1888.FIAPServiceSoapClient client = new IEEE1888.FIAPServiceSoapClient();

				    // Only address setup is retried here. Unlike the write path there is no
				    // password dialog and DigestTime is not extended, so once the window has
				    // passed no Digest user name is set on these queries.
				    while (true)
				    {
				        try
				        {
				            client.Endpoint.Address =
				                new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
				            //Digest認証ユーザー名設定
				            if(RsmainForm.DigestTime > DateTime.Now)
				            {
				                client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
				                client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
				                client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
				            }
				            break;
				        }
				        catch (UriFormatException e)
				        {
				            // RetryCount is not reset per reservation number, so three URI
				            // failures across the whole page end the read.
				            RetryCount++;

				            if(RetryCount < 3)
				                continue; //while文ループ
				        
				            textBox_Message_Threshold.Text = e.Message;
				            textBox_Message_Threshold.Text = "SmaJointにアクセスできません";
				            return;
				        }
				    }

					// fDisabled, Field and fEnd are reset for each key. fDisabled marks a rule
					// whose CONFIG is DISABLE.
					fDisabled = false;
					Field = 0;
					fEnd = false;
					// Paged reply. While the OK header returns a query with a cursor, that query
					// is sent again to fetch the next part, and a null cursor ends the key. Field
					// carries over between parts.
					while (!fEnd)
					{
						// A new transport per part carries only a header with the query; the ref
						// call replaces o with the reply.
						IEEE1888.transport o = new IEEE1888.transport();
						o.header = new IEEE1888.header();
                        o.header.query = t;

						try
						{
							// Endpoint, protocol and timeout failures end the whole read at once;
							// any other exception reaches the outer catch.
							client.query(ref o);
						}
						catch (System.ServiceModel.EndpointNotFoundException e)
						{
							textBox_Message_Threshold.Text = e.Message;
							textBox_Message_Threshold.Text = "IPアドレスが異なります";
							return;
						}
						catch (System.ServiceModel.ProtocolException e)
						{
							textBox_Message_Threshold.Text = e.Message;
							return;
						}
						catch (System.TimeoutException)
						{
							textBox_Message_Threshold.Text = "タイムアウトエラー";
							return;
						}

						if (o != null)
						{
							IEEE1888.point[] point;
							IEEE1888.value[] value;

							IEEE1888.header p = o.header;
							IEEE1888.body body = o.body;

							if (p != null)
							{
								if (p.OK != null)
								{
									// The returned query replaces t, so the next pass sends its
									// cursor and continues where this part stopped.
									t = p.query;
									if (t.cursor == null)
										fEnd = true;
								}
								// An error header ends the read with the no-data message; rows
								// already added for earlier numbers stay in the list.
								if (p.error != null)
								{
									string returnValueString = p.error.Value;
									textBox_Message_Threshold.Text = returnValueString;
									textBox_Message_Threshold.Text = "データがありません";
									return;
								}
							}

							if (body != null)
							{
								point = body.point;
								for (i = 0; point != null && i < point.Length; i++)
								{
									value = point[i].value;
									for (int j = 0; value != null && j < value.Length; j++)
									{
										DateTime time = value[j].time;
										List<string> strObj = new List<string>();
										strObj.Add(time.ToString("HH:mm:ss"));
										strObj.Add(value[j].Value);

										if (Field == 0)
										{
											// Only the selected reservation number updates the
											// edit controls, while every number gets a list row.
											// Checking boxes here raises their unguarded change
											// handlers, which set fChanged_Threshold, but finally
											// clears it again.
											if (key_id-1 == RsThresholdNo.SelectedIndex)
											{
												//チェックの初期化
												checkBox_Trap.Checked = false;
												checkBox_Off.Checked = false;
												checkBox_Mail.Checked = false;

												// Action lists are matched as whole strings in any
												// order; text that matches none leaves all three
												// boxes clear.
												if (strObj[1].CompareTo("DISABLE") == 0)
													fDisabled = true;	//fDisabled=trueはコンセント未選択
												else if (strObj[1].CompareTo("MAIL") == 0)
													checkBox_Mail.Checked = true;
												else if (strObj[1].CompareTo("ALARM") == 0)
													checkBox_Trap.Checked = true;
												else if (strObj[1].CompareTo("POWEROFF") == 0)
													checkBox_Off.Checked = true;
												else if (strObj[1].CompareTo("MAIL,ALARM") == 0)
												{
													checkBox_Mail.Checked = true;
													checkBox_Trap.Checked = true;
												}
												else if (strObj[1].CompareTo("ALARM,MAIL") == 0)
												{
													checkBox_Mail.Checked = true;
													checkBox_Trap.Checked = true;
												}
												else if (strObj[1].CompareTo("ALARM,POWEROFF") == 0)
												{
													checkBox_Trap.Checked = true;
													checkBox_Off.Checked = true;
												}
												else if (strObj[1].CompareTo("POWEROFF,ALARM") == 0)
												{
													checkBox_Trap.Checked = true;
													checkBox_Off.Checked = true;
												}
												else if (strObj[1].CompareTo("POWEROFF,MAIL") == 0)
												{
													checkBox_Off.Checked = true;
													checkBox_Mail.Checked = true;
												}
												else if (strObj[1].CompareTo("MAIL,POWEROFF") == 0)
												{
													checkBox_Off.Checked = true;
													checkBox_Mail.Checked = true;
												}
												else if (strObj[1].CompareTo("MAIL,ALARM,POWEROFF") == 0 ||
													strObj[1].CompareTo("ALARM,MAIL,POWEROFF") == 0 ||
													strObj[1].CompareTo("ALARM,POWEROFF,MAIL") == 0 ||
													strObj[1].CompareTo("MAIL,POWEROFF,ALARM") == 0 ||
													strObj[1].CompareTo("POWEROFF,MAIL,ALARM") == 0 ||
													strObj[1].CompareTo("POWEROFF,ALARM,MAIL") == 0)
												{
													checkBox_Off.Checked = true;
													checkBox_Mail.Checked = true;
													checkBox_Trap.Checked = true;
												}
											}

											// Sets fDisabled for numbers other than the selected
											// one too, since the branch above runs only for that
											// one.
											if (strObj[1].CompareTo("DISABLE") == 0)
												fDisabled = true;	//fDisabled=trueはコンセント未選択

											// The row starts with the number, then the action
											// text, or --- for DISABLE.
											item[key_id-1] = new ListViewItem();
											item[key_id-1].Text = key_id.ToString();

											if (strObj[1] != null)
											{
												if(strObj[1].CompareTo("DISABLE") == 0)
													item[key_id-1].SubItems.Add("---");
												else
													item[key_id-1].SubItems.Add(strObj[1]);
											}
											else
												item[key_id-1].SubItems.Add("---");
										}
										else if (Field == 1)
										{
											if (key_id - 1 == RsThresholdNo.SelectedIndex)
											{
												//チェックの初期化
												radioButton_Upper.Checked = false;
												// Only Upper and Lower are cleared here; EST is
												// checked only for an enabled rule, and checking one
												// button of the group unchecks the others.
												radioButton_Lower.Checked = false;

												if (strObj[1] != null)
												{
													if (strObj[1].CompareTo("EST") == 0)
													{
														if(!fDisabled)			//fDisabled= true はコンセント未選択
															radioButton_EST.Checked = true;
													}

													else if (strObj[1].CompareTo("DIFFUPPER") == 0)
														radioButton_Upper.Checked = true;
													else if (strObj[1].CompareTo("DIFFLOWER") == 0)
														radioButton_Lower.Checked = true;
												}
											}

											if (strObj[1] == null)
												item[key_id-1].SubItems.Add("---");
											else if (strObj[1].CompareTo("EST") == 0)
											{
												// RsThreshold_DeleteData writes MODE EST with CONFIG
												// DISABLE, so EST on a disabled rule shows ---
												// rather than total energy.
												if(!fDisabled)			//fDisabled= true はコンセント未選択
													item[key_id-1].SubItems.Add("総電力量");
												else
													item[key_id-1].SubItems.Add("---");
											}
											else if (strObj[1].CompareTo("DIFFUPPER") == 0)
												item[key_id-1].SubItems.Add("指定期間の消費電力上限");
											else if (strObj[1].CompareTo("DIFFLOWER") == 0)
												item[key_id-1].SubItems.Add("指定期間の消費電力下限");
										}
										else if (Field == 2)
										{
											if (key_id - 1 == RsThresholdNo.SelectedIndex)
											{
												//チェックの初期化
												SwitchBits = int.Parse(strObj[1]);
												// Each outlet box mirrors one bit of the parsed
												// SWITCH number, so 133 checks outlets 1, 3 and 8
												// and clears the rest. Text that is not an integer
												// throws FormatException, which ends the read in the
												// outer catch.
												if ((SwitchBits & 0x01) == 0x01)
													checkBox_Concent1.Checked = true;
												else
													checkBox_Concent1.Checked = false;
												if ((SwitchBits & 0x02) == 0x02)
													checkBox_Concent2.Checked = true;
												else
													checkBox_Concent2.Checked = false;
												if ((SwitchBits & 0x04) == 0x04)
													checkBox_Concent3.Checked = true;
												else
													checkBox_Concent3.Checked = false;
												if ((SwitchBits & 0x08) == 0x08)
													checkBox_Concent4.Checked = true;
												else
													checkBox_Concent4.Checked = false;
												if ((SwitchBits & 0x10) == 0x10)
													checkBox_Concent5.Checked = true;
												else
													checkBox_Concent5.Checked = false;
												if ((SwitchBits & 0x20) == 0x20)
													checkBox_Concent6.Checked = true;
												else
													checkBox_Concent6.Checked = false;
												if ((SwitchBits & 0x40) == 0x40)
													checkBox_Concent7.Checked = true;
												else
													checkBox_Concent7.Checked = false;
												if ((SwitchBits & 0x80) == 0x80)
													checkBox_Concent8.Checked = true;
												else
													checkBox_Concent8.Checked = false;
											}

											//listView表示
											SwitchBits = int.Parse(strObj[1]);
											// Each set bit adds its outlet number followed by a
											// comma, except outlet 8: 133 gives 1,3,8, 5 gives
											// 1,3, and 0, as written by delete, shows ---.
											string strMes = "";
											if ((SwitchBits & 0x01) == 0x01)
												strMes += "1" + ",";
											if ((SwitchBits & 0x02) == 0x02)
												strMes += "2" + ",";
											if ((SwitchBits & 0x04) == 0x04)
												strMes += "3" + ",";
											if ((SwitchBits & 0x08) == 0x08)
												strMes += "4" + ",";
											if ((SwitchBits & 0x10) == 0x10)
												strMes += "5" + ",";
											if ((SwitchBits & 0x20) == 0x20)
												strMes += "6" + ",";
											if ((SwitchBits & 0x40) == 0x40)
												strMes += "7" + ",";
											if ((SwitchBits & 0x80) == 0x80)
												strMes += "8";
											if (strMes.Length != 0)
												item[key_id-1].SubItems.Add(strMes);
											else
												item[key_id-1].SubItems.Add("---");
										}
										else if (Field == 3)
										{
											if (key_id - 1 == RsThresholdNo.SelectedIndex)
											{
												//チェックの初期化
												DateTime st = DateTime.Parse(strObj[1]);
												// Parsing 06:35 gives today at 06:35: hour index 6,
												// minute index 35 / MyInterval, which is 3 with a
												// step of 10 (showing 30), and track bar value 6 *
												// 60 + 35 = 395. The combo and track bar handlers
												// raised here return early because fLoad is false.
												comboBox_Start_Hour.SelectedIndex = st.Hour;
												comboBox_Start_Minute.SelectedIndex = (int)(st.Minute / MyInterval);
												trackBar_Start.Value = st.Hour * 60 + st.Minute;
											}

											if (strObj[1] != null)
												item[key_id-1].SubItems.Add(strObj[1]);
											else
												item[key_id-1].SubItems.Add("---");
										}
										else if (Field == 4)
										{
											if (key_id - 1 == RsThresholdNo.SelectedIndex)
											{
												//チェックの初期化
												DateTime st = DateTime.Parse(strObj[1]);
												// END is decoded the same way as START.
												comboBox_End_Hour.SelectedIndex = st.Hour;
												comboBox_End_Minute.SelectedIndex = (int)(st.Minute / MyInterval);
												trackBar_End.Value = st.Hour * 60 + st.Minute;
											}

											if (strObj[1] != null)
												item[key_id-1].SubItems.Add(strObj[1]);
											else
												item[key_id-1].SubItems.Add("---");
										}
										else if (Field == 5)
										{
											if (key_id - 1 == RsThresholdNo.SelectedIndex)
											{
												//チェックの初期化
												textBox_Value.Text = strObj[1];
											}

											if (strObj[1] != null)
												item[key_id-1].SubItems.Add(strObj[1]);
											else
												item[key_id-1].SubItems.Add("---");

											// A row joins the list only when its VALUE arrives, so
											// a number whose reply stops early is not listed.
											listView.Items.Add(item[key_id-1]);
										}
										Field++;
									}
								}
							}
						}
					}
				}

				// Reached only when all ten numbers were read without an early return.
				textBox_Message_Threshold.Text = "取得完了";

				// Bars are redrawn from the combo selections just loaded.
				RsThreshold_SetProgressBar();
			}
			catch (Exception e)
			{
				textBox_Message_Threshold.Text = e.Message;
			}
			finally
			{
				//Expect100Continueを元に戻す
				System.Net.ServicePointManager.Expect100Continue = SaveContext;
				System.Threading.Monitor.Exit(RsmainForm.syncObject);

				RsThreshold_EnableButton(true);			//Button使用可能属性を設定
				// Columns are fitted to header text; this and the lines below run even after an
				// error.
				listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
				// Clears the flag set by the unguarded handlers while controls were filled, and
				// any user edits with it, even when the read failed.
				fChanged_Threshold = false;

				RsmainForm.TimerLabelShow(false);		//引数がtrueで表示、falseで非表示

				// Re-enables the guarded handlers whether or not the read succeeded.
				fLoad = true;
			}
		}

		//データ削除実行
		public void RsThreshold_DeleteData()
		{
			DateTime now = DateTime.Now;
			DateTime timestamp = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Local);
			bool SaveContext;
			int tap_id;
			int key_id;
			int Num=0;
			int RetryCount = 0;
			bool fNewPassword = false;
			IEEE1888.transport t;
			RsThreshold_EnableButton(false);
			textBox_Message_Threshold.Text = "削除中";
			Refresh();

			//Expect100Continueを無効化
			SaveContext = System.Net.ServicePointManager.Expect100Continue;
			System.Net.ServicePointManager.Expect100Continue = false;

			try
			{
				System.Threading.Monitor.Enter(RsmainForm.syncObject);

				// Retries and errors work as in RsThreshold_SetData: three URI attempts, up to
				// three password prompts sharing RetryCount, and an immediate end on endpoint,
				// protocol or timeout errors.
				while(true)
				{
					tap_id = RsSmaTapID.SelectedIndex;
					key_id = RsThresholdNo.SelectedIndex + 1;

					//タップデータ作成
					IEEE1888.point[] p = new IEEE1888.point[6];

					p[0] = new IEEE1888.point();
					p[0].value = new IEEE1888.value[2];
					p[0].value[0] = new IEEE1888.value();
					p[0].value[0].time = timestamp;
					p[0].value[0].timeSpecified = true;
					// A deleted rule is written as CONFIG DISABLE, MODE EST, SWITCH 0, START and
					// END 00:00 and VALUE 0; the re-read then lists it as ---, ---, ---, 00:00,
					// 00:00, 0.
					p[0].value[0].Value = "DISABLE";
					p[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/CONFIG";

                    p[1] = new IEEE1888.point();
					p[1].value = new IEEE1888.value[2];
					p[1].value[0] = new IEEE1888.value();
					p[1].value[0].time = timestamp;
					p[1].value[0].timeSpecified = true;
					p[1].value[0].Value = "EST";
					p[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/MODE";

					p[2] = new IEEE1888.point();
					p[2].value = new IEEE1888.value[2];
					p[2].value[0] = new IEEE1888.value();
					p[2].value[0].time = timestamp;
					p[2].value[0].timeSpecified = true;
					Num=0;
					p[2].value[0].Value = Num.ToString();
					p[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/SWITCH";
					
					p[3] = new IEEE1888.point();
					p[3].value = new IEEE1888.value[2];
					p[3].value[0] = new IEEE1888.value();
					p[3].value[0].time = timestamp;
					p[3].value[0].timeSpecified = true;
					p[3].value[0].Value = "00:00";
					p[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/START";

					p[4] = new IEEE1888.point();
					p[4].value = new IEEE1888.value[2];
					p[4].value[0] = new IEEE1888.value();
					p[4].value[0].time = timestamp;
					p[4].value[0].timeSpecified = true;
					p[4].value[0].Value = "00:00";
					p[4].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/END";

					p[5] = new IEEE1888.point();
					p[5].value = new IEEE1888.value[2];
					p[5].value[0] = new IEEE1888.value();
					p[5].value[0].time = timestamp;
					p[5].value[0].timeSpecified = true;
					Num=0;
					p[5].value[0].Value = Num.ToString();
					p[5].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + tap_id.ToString() + "/THRESHOLD/" + key_id.ToString() + "/VALUE";

					t = new IEEE1888.transport();
					t.body = new IEEE1888.body();
					t.body.pointSet = new IEEE1888.pointSet[1];
					t.body.pointSet[0] = new IEEE1888.pointSet();
					t.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap";
					t.body.pointSet[0].point = p;
					
					//FIAPServiceクライアント作成
					IEEE1888.FIAPServiceSoapClient client = new IEEE1888.FIAPServiceSoapClient();

					//SmaJoint選択
					try
					{
						client.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));

						//Digest認証ユーザー名と認証時間設定
						if(RsmainForm.DigestTime > DateTime.Now || fNewPassword)
						{
							client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
							client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
							client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
							RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
							fNewPassword = false;
						}

						//データ送信
						client.data(ref t);

						//エラーなき場合while文ループからの脱出
						break;
					}
					catch (UriFormatException e)
					{
						RetryCount++;

						if(RetryCount < 3)
							continue;	//while文ループ

						textBox_Message_Threshold.Text = e.Message;
						textBox_Message_Threshold.Text = "SmaJointにアクセスできません";
						return;
					}
					catch (System.ServiceModel.EndpointNotFoundException e)
					{
						textBox_Message_Threshold.Text = e.Message;
						textBox_Message_Threshold.Text = "IPアドレスが異なります";

						return;
					}
					catch (System.ServiceModel.ProtocolException e)
					{
						textBox_Message_Threshold.Text = e.Message;

						return;
					}
					catch (System.TimeoutException)
					{
						textBox_Message_Threshold.Text = "タイムアウトエラー";

						return;
					}
					catch (System.ServiceModel.Security.MessageSecurityException e)
					{
						RetryCount++;

						if(RetryCount < 4)
						{
							RsPasswordCheck PasswordCheck = new RsPasswordCheck(RsmainForm);

							PasswordCheck.textBox_Time.Text = "0";
							PasswordCheck.ShowDialog();

							//OKボタンがクリックされたら
							if(RsmainForm.fRsSmaJointSetting == true)
							{
								RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(PasswordCheck.textBox_Time.Text), 0);
								RsmainForm.DigestUser = PasswordCheck.textBox_User.Text;
								RsmainForm.DigestPass = PasswordCheck.textBox_Password1.Text;
								RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
								fNewPassword = true;	//再設定
								continue;
							}
						}

						textBox_Message_Threshold.Text = e.Message;
						textBox_Message_Threshold.Text = "パスワードを正しく入力してください";
						return;
					}
				}

				if(t != null)
				{
					IEEE1888.header r = t.header;
					if (r != null)
					{
						if (r.error != null)
						{
							string returnValueString = r.error.Value;
							textBox_Message_Threshold.Text = returnValueString;
							textBox_Message_Threshold.Text = "データがありません";
							return;
						}
					}
				}

				// The re-read refreshes the list and edit controls; its completion text becomes
				// the delete message only when the read succeeded.
				RsThreshold_GetData();
				if (textBox_Message_Threshold.Text == "取得完了")
					textBox_Message_Threshold.Text = "削除完了";
				fChanged_Threshold = false;
			}
			catch (Exception e)
			{
				textBox_Message_Threshold.Text = e.Message;
			}
			finally
			{
				//Expect100Continueを元に戻す
				System.Net.ServicePointManager.Expect100Continue = SaveContext;
				System.Threading.Monitor.Exit(RsmainForm.syncObject);
		
				RsThreshold_EnableButton(true);
			}
		}

		//フォーム読込み
		private void RsThreshold_Load(object sender, EventArgs e)
		{
			// fLoad stays false through setup so the SelectedIndex assignments below do not start
			// reloads; RsThreshold_GetData ends by setting it true.
			fLoad = false;
			
			//時刻設定
			trackBar_Start.Minimum = 0;
			// Track bars count minutes of the day, 0 to 1439 (23:59).
			trackBar_Start.Maximum = 60 * 24 - 1;
			trackBar_End.Minimum = 0;
			trackBar_End.Maximum = 60 * 24 - 1;
			
			for (int i = 0; i < 24; i++)
			{
				string str = String.Format("{0:D2}", i);
				comboBox_Start_Hour.Items.Add(str);
				comboBox_End_Hour.Items.Add(str);
			}
			comboBox_Start_Hour.SelectedIndex = 0;
			comboBox_End_Hour.SelectedIndex = 0;

			// These ten-minute entries are cleared and rebuilt from MyInterval by
			// RsThreshold_GetData below.
			for (int i = 0; i < 60; i+=10)
			{
				string str = String.Format("{0:D2}", i);
				comboBox_Start_Minute.Items.Add(str);
				comboBox_End_Minute.Items.Add(str);
			}
			comboBox_Start_Minute.SelectedIndex = 0;
			comboBox_End_Minute.SelectedIndex = 0;

			//TapのID選択
			RsSmaTapID.Items.Add("TAP ID 0");
			RsSmaTapID.Items.Add("TAP ID 1");
			RsSmaTapID.Items.Add("TAP ID 2");
			RsSmaTapID.Items.Add("TAP ID 3");
			RsSmaTapID.SelectedIndex = 0; // デフォルトのID選択

			//閾値設定No
			RsThresholdNo.Items.Add("予約 1");
			RsThresholdNo.Items.Add("予約 2");
			RsThresholdNo.Items.Add("予約 3");
			RsThresholdNo.Items.Add("予約 4");
			RsThresholdNo.Items.Add("予約 5");
			RsThresholdNo.Items.Add("予約 6");
			RsThresholdNo.Items.Add("予約 7");
			RsThresholdNo.Items.Add("予約 8");
			RsThresholdNo.Items.Add("予約 9");
			RsThresholdNo.Items.Add("予約 10");
			RsThresholdNo.Items.Add("予約 11");
			RsThresholdNo.Items.Add("予約 12");
			RsThresholdNo.Items.Add("予約 13");
			RsThresholdNo.Items.Add("予約 14");
			RsThresholdNo.Items.Add("予約 15");
			RsThresholdNo.Items.Add("予約 16");
			RsThresholdNo.Items.Add("予約 17");
			RsThresholdNo.Items.Add("予約 18");
			RsThresholdNo.Items.Add("予約 19");
			RsThresholdNo.Items.Add("予約 20");
			RsThresholdNo.Items.Add("予約 21");
			RsThresholdNo.Items.Add("予約 22");
			RsThresholdNo.Items.Add("予約 23");
			RsThresholdNo.Items.Add("予約 24");
			RsThresholdNo.Items.Add("予約 25");
			RsThresholdNo.Items.Add("予約 26");
			RsThresholdNo.Items.Add("予約 27");
			RsThresholdNo.Items.Add("予約 28");
			RsThresholdNo.Items.Add("予約 29");
			RsThresholdNo.Items.Add("予約 30");
			// Selecting 予約 1 makes the first read cover numbers 1 to 10.
			RsThresholdNo.SelectedIndex = 0; //デフォルトで選択

			//リストビュー初期化
			listView.Columns.Add("No");
			// Column order matches the sub-items RsThreshold_GetData adds: number, action, mode,
			// outlets, start, end, threshold.
			listView.Columns.Add("通知方法");
			listView.Columns.Add("閾値制限");
			listView.Columns.Add("コンセント");
			listView.Columns.Add("開始時間");
			listView.Columns.Add("終了時間");
			listView.Columns.Add("閾値");

			// The three bars start with one shared position and size; RsThreshold_SetProgressBar
			// later places them side by side.
			for(int i = 0; i < 3; ++i)
			{
				//パラメーターの設定
				progressBar[i] = new ProgressBar();
				progressBar[i].Location = new Point(50, 105);
				progressBar[i].Name = string.Format("progressBar{0:D}",i);
				progressBar[i].Size = new Size(480, 30);
				progressBar[i].Minimum = 0;
				progressBar[i].Maximum = 1;
				progressBar[i].Value = 0;
				//フォームへ追加
				groupBox1.Controls.Add(progressBar[i]);
			}
			// フォームへラベル追加
			for(int i = 0; i < 24; ++i)
			{
				label[i] = new Label();
				// x = 50 + 20 * hour, the same scale as the bars.
				label[i].Location = new Point(50+20*i, 140);
				label[i].Name = string.Format("label{0:D}",i);
				label[i].Text  = string.Format("{0:D}",i);
				label[i].Size = new Size(20,12);
				groupBox1.Controls.Add(label[i]);
			}

			// First read, run while fLoad is still false.
			RsThreshold_GetData();

			fLoad = true;
			
			//ツールチップ
            RsThreshold_SetToolTip(RsSmaTapID, "SmaTapIDを選択します");
			RsThreshold_SetToolTip(RsThresholdNo, "予約番号を選択します");
			RsThreshold_SetToolTip(checkBox_Concent1, "コンセント1を監視します");
			RsThreshold_SetToolTip(checkBox_Concent2, "コンセント2を監視します");
			RsThreshold_SetToolTip(checkBox_Concent3, "コンセント3を監視します");
			RsThreshold_SetToolTip(checkBox_Concent4, "コンセント4を監視します");
			RsThreshold_SetToolTip(checkBox_Concent5, "コンセント5を監視します");
			RsThreshold_SetToolTip(checkBox_Concent6, "コンセント6を監視します");
			RsThreshold_SetToolTip(checkBox_Concent7, "コンセント7を監視します");
			RsThreshold_SetToolTip(checkBox_Concent8, "コンセント8を監視します");
			RsThreshold_SetToolTip(comboBox_Start_Hour, "監視する開始時間を入力します");
			RsThreshold_SetToolTip(comboBox_Start_Minute, "監視する開始時間を入力します");
			RsThreshold_SetToolTip(comboBox_End_Hour, "監視する終了時間を入力します");
			RsThreshold_SetToolTip(comboBox_End_Minute, "監視する終了時間を入力します");
			RsThreshold_SetToolTip(trackBar_Start, "監視する開始時間を調節します");
			RsThreshold_SetToolTip(trackBar_End, "監視する終了時間を調節します");
			RsThreshold_SetToolTip(radioButton_EST, "総電力量を監視します");
			RsThreshold_SetToolTip(radioButton_Lower, "指定時間の消費電力の下限を監視します");
			RsThreshold_SetToolTip(radioButton_Upper, "指定時間の消費電力の上限を監視します");
			RsThreshold_SetToolTip(textBox_Value, "監視する値を入力します");
			RsThreshold_SetToolTip(checkBox_Trap, "設定範囲外になるとアラーム通知をします");
			RsThreshold_SetToolTip(checkBox_Off, "設定範囲外になると電源OFFをします");
			RsThreshold_SetToolTip(checkBox_Mail, "設定範囲外になるとメール通知をします");
			RsThreshold_SetToolTip(button_Get, "監視状態を取得します");
			RsThreshold_SetToolTip(button_Set, "監視状態を上記のように変更します");
			RsThreshold_SetToolTip(button_Delete, "監視状態を削除します");
            RsThreshold_SetToolTip(button_Trap, "アラーム設定を行います");
            RsThreshold_SetToolTip(button_Mail, "メール設定を行います");
		}

		//終了
		private void RsThreshold_Closing(object sender, FormClosingEventArgs e)
		{
			//変更されているか
			if(fChanged_Threshold == true)
			{
				// Answering No cancels the close and keeps the form open with its edits.
				DialogResult result = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "閾値設定", MessageBoxButtons.YesNo);
				if(result == DialogResult.No)
					e.Cancel = true;
			}
		}

		//SmaTapIDが変更されたら
		private void RsSmaTapID_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignored while code changes the selection, as when RsThreshold_GetData rebuilds this
			// list.
			if (!fLoad) return;

			RsmainForm.TimerLabelShow(true);		//引数がtrueで表示、falseで非表示
			// Outlet names of the chosen tap are copied from the main form; RsThreshold_GetData
			// then writes them onto the check boxes and reads that tap's rules. An index outside
			// 0–3 leaves the names as they were.
			for (int i = 0; i < ConcentCountMax; i++)
			{
				//コンセント名取得
				if (RsSmaTapID.SelectedIndex == 0)
					MyName[i] = RsmainForm.MainConcentName0[i];
				else if (RsSmaTapID.SelectedIndex == 1)
					MyName[i] = RsmainForm.MainConcentName1[i];
				else if (RsSmaTapID.SelectedIndex == 2)
					MyName[i] = RsmainForm.MainConcentName2[i];
				else if (RsSmaTapID.SelectedIndex == 3)
					MyName[i] = RsmainForm.MainConcentName3[i];
			}

			RsThreshold_GetData();
		}

		//RsThresholdNoが変更されたら
		private void RsThresholdNo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any change of number re-reads its whole page of ten, even within the same page.
			if (!fLoad) return;

			RsThreshold_GetData();
		}

		//データが変更されたら
		private void radioButton_EST_CheckedChanged(object sender, EventArgs e)
		{
			// Guarded by fLoad, unlike the check box and text handlers, so loading a rule does not
			// mark it changed through these buttons.
			if (!fLoad) return;
			
			fChanged_Threshold = true;
		}

		//データが変更されたら
		private void radioButton_Upper_CheckedChanged(object sender, EventArgs e)
		{
			if (!fLoad) return;
			
			fChanged_Threshold = true;
		}

		//データが変更されたら
		private void radioButton_Lower_CheckedChanged(object sender, EventArgs e)
		{
			if (!fLoad) return;
			
			fChanged_Threshold = true;
		}

		// TreeNode[アラーム設定]ボタンがクリックされたら
		private void button_Trap_Click(object sender, EventArgs e)
		{
			//変更されているか
			if(fChanged_Threshold == true)
			{
				// Yes discards the edits: the flag is cleared before the form switches.
				DialogResult result = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "閾値設定", MessageBoxButtons.YesNo);
				if(result == DialogResult.No)
					return;
				fChanged_Threshold = false;
			}

			// The target is found by position: the node two siblings before the current tree node,
			// whose first child is then selected.
			TreeNode currentNode = RsmainForm.treeView.SelectedNode;
			//Treenodeを選択した状態にする
			TreeNode MyNode = currentNode.PrevNode.PrevNode;
			RsmainForm.treeView.SelectedNode = MyNode.FirstNode;

			//Formがなかったら作る
			RsSmaJoint_NetWork RsSmaJoint_NetWorkForm;
			// One network form is kept on the main form and reused; the first click creates it.
			if(RsmainForm.fRsSmaJointNetWork == null)
				RsSmaJoint_NetWorkForm = new RsSmaJoint_NetWork(RsmainForm);
			else
				RsSmaJoint_NetWorkForm = RsmainForm.fRsSmaJointNetWork;

			//SmaJointName継承
			RsSmaJoint_NetWorkForm.SmaJointName = SmaJointName;

			//RsSmaJoint_NetWorkFormの表示状態と表示位置決め
			RsSmaJoint_NetWorkForm.Activate();
			// Loads its data for this joint before it is shown.
			RsSmaJoint_NetWorkForm.RsSmaJoint_NetWork_GetData();

			//RsmainFormフォームにRsSmaJoint_NetWorkForm描画
			RsmainForm.fRsSmaJointNetWork = RsSmaJoint_NetWorkForm;
			// Embedded as a child of the main form's panel instead of a separate window; TopLevel
			// must be false before the form is added to Controls.
			RsSmaJoint_NetWorkForm.TopLevel = false;
			RsSmaJoint_NetWorkForm.Location = new System.Drawing.Point(0, 0);
			RsmainForm.panel.Controls.Add(RsSmaJoint_NetWorkForm);
			RsSmaJoint_NetWorkForm.Show();
			RsSmaJoint_NetWorkForm.BringToFront();
	
			//再描画
			RsmainForm.RsMain_Resize(sender, e);
		}

		// TreeNode[メール設定]ボタンがクリックされたら
		private void button_Mail_Click(object sender, EventArgs e)
		{
			//変更されているか
			if(fChanged_Threshold == true)
			{
				DialogResult result = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "閾値設定", MessageBoxButtons.YesNo);
				if(result == DialogResult.No)
					return;
				fChanged_Threshold = false;
			}

			TreeNode currentNode = RsmainForm.treeView.SelectedNode;
			//Treenodeを選択した状態にする
			TreeNode MyNode = currentNode.PrevNode.PrevNode;
			// Same steps as the alarm button, but it selects the last child of that sibling,
			// reuses the mail form and loads both its SMTP and mail data.
			RsmainForm.treeView.SelectedNode = MyNode.LastNode;

			//Formがなかったら作る
			RsSmaJoint_Mail RsSmaJoint_MailForm;
			if(RsmainForm.fRsSmaJointMail == null)
				RsSmaJoint_MailForm = new RsSmaJoint_Mail(RsmainForm);
			else
				RsSmaJoint_MailForm = RsmainForm.fRsSmaJointMail;

			//SmaJointName継承
			RsSmaJoint_MailForm.SmaJointName = SmaJointName;

			//RsSmaJoint_MailFormの表示状態と表示位置決め
			RsSmaJoint_MailForm.Activate();
			RsSmaJoint_MailForm.RsSmaJoint_SMTP_GetData();
			RsSmaJoint_MailForm.RsSmaJoint_Mail_GetData();

			//RsmainFormフォームにRsSmaJoint_MailForm描画
			RsmainForm.fRsSmaJointMail = RsSmaJoint_MailForm;
			RsSmaJoint_MailForm.TopLevel = false;
			RsSmaJoint_MailForm.Location = new System.Drawing.Point(0, 0);
			RsmainForm.panel.Controls.Add(RsSmaJoint_MailForm);
			RsSmaJoint_MailForm.Show();
			RsSmaJoint_MailForm.BringToFront();
	
			//再描画
			RsmainForm.RsMain_Resize(sender, e);
		}

		// [設定]ボタンがクリックされたら
		private void button_Set_Click(object sender, EventArgs e)
		{
			RsThreshold_SetData();
		}

		// [取得]ボタンがクリックされたら
		private void button_Get_Click(object sender, EventArgs e)
		{
			RsThreshold_GetData();
		}

		// [削除]ボタンがクリックされたら
		private void button_Delete_Click(object sender, EventArgs e)
		{
			RsThreshold_DeleteData();
		}

		// Comboboxの状態が変化したら
		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!fLoad) 
				return;
			
			fChanged_Threshold = true;
			RsThreshold_SetProgressBar();
			// Track bars follow the combos: hour 6 and minute index 3 with a step of 10 give 6 *
			// 60 + 3 * 10 = 390. Setting Value raises trackBar_ValueChanged, which rewrites the
			// combos with fLoad off and redraws the bars, so the round trip stops there.
			trackBar_Start.Value = comboBox_Start_Hour.SelectedIndex * 60 + comboBox_Start_Minute.SelectedIndex * (int)MyInterval;
			trackBar_End.Value = comboBox_End_Hour.SelectedIndex * 60 + comboBox_End_Minute.SelectedIndex * (int)MyInterval;			
		}

		// データが変更(コンセント)されたら
		private void RsThreshold_Changed(object sender, EventArgs e)
		{
			// Not guarded by fLoad, so programmatic changes in RsThreshold_GetData also set the
			// flag; GetData clears it in finally.
			fChanged_Threshold = true;
		}

		// データが変更(アラーム)されたら
		private void RsThreshold_Trap_Changed(object sender, EventArgs e)
		{
			fChanged_Threshold = true;
		}

		// データが変更(メール)されたら
		private void RsThreshold_Mail_Changed(object sender, EventArgs e)
		{
			fChanged_Threshold = true;
		}

		// データが変更(トラックバー)されたら
		private void trackBar_ValueChanged(object sender, EventArgs e)
		{
			if (!fLoad) return;
			
			fChanged_Threshold = true;

			// fLoad is cleared while the combos are set so comboBox_SelectedIndexChanged returns
			// at once instead of writing the track bars back.
			fLoad = false;
			comboBox_Start_Hour.SelectedIndex = trackBar_Start.Value / 60;
			// Minutes snap down to the step: 395 gives hour 6 and index (395 % 60) / 10 = 3, shown
			// as 06:30, while the track bar keeps 395.
			comboBox_Start_Minute.SelectedIndex = (int)((trackBar_Start.Value % 60) / MyInterval);
			comboBox_End_Hour.SelectedIndex = trackBar_End.Value / 60;
			comboBox_End_Minute.SelectedIndex = (int)((trackBar_End.Value % 60) / MyInterval);
			fLoad = true;
			RsThreshold_SetProgressBar();
		}


	}
}
