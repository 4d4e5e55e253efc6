/*
 * Reads and writes a SmaJoint's IEEE1888 transfer settings (an ON/OFF flag plus host, path and
 * prefix) over the FIAP SOAP client, reaching the device named by SmaJointName through the owning
 * RsMain. GetData runs on Load and on the Get button: it queries the four point ids page by page
 * and fills the controls. SetData sends the four control values as points in one data call. Both
 * hold RsMain's syncObject, switch off the process-wide Expect100Continue, disable the buttons and
 * use the digest credentials cached on RsMain. Edits set fChanged_IEEE1888, which both calls clear
 * and closing checks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SmartMultiTap
{
	public class RsSmaJoint_IEEE1888 : Form
	{
		/// <summary>
		/// Owner that supplies the lock object, the endpoint address for SmaJointName and the
		/// cached digest user, password, span and expiry shared with other forms.
		/// </summary>
		private RsMain RsmainForm;
		/// <summary>
		/// Must be set before the form loads, because Load calls GetData, which resolves the
		/// endpoint address from this name.
		/// </summary>
		public string SmaJointName;
		/// <summary>
		/// Set by the edit handler, cleared in the finally blocks of SetData and GetData, and read
		/// by FormClosing.
		/// </summary>
		public bool fChanged_IEEE1888;
		private IContainer components;
		private ComboBox comboBox_IEEE1888_Config;
		private TextBox textBox_IEEE1888_Prefix;
		private Button button_Get_IEEE1888;
		private TextBox textBox_Message_IEEE1888;
		private Label label30;
		private TextBox textBox_IEEE1888_Path;
		private Label label29;
		private TextBox textBox_IEEE1888_Host;
		private Label label31;
		private Label label28;
		private Button button_Set_IEEE1888;
		private GroupBox groupBox1;
		
		public RsSmaJoint_IEEE1888(RsMain Parent)
		{
			RsmainForm = Parent;
			this.fChanged_IEEE1888 = false;
			this.InitializeComponent();
		}

		/// <summary>
		/// Each call creates a new balloon ToolTip, titled with the form caption, for the given
		/// control.
		/// </summary>
		public void RsSmaJoint_IEEE1888_SetToolTip(Control ControlID, string Message)
		{
			ToolTip toolTip = new ToolTip();
			toolTip.IsBalloon = true;
			toolTip.ToolTipTitle = this.Text;
			toolTip.ToolTipIcon = ToolTipIcon.Info;
			toolTip.SetToolTip(ControlID, Message);
		}

		/// <summary>
		/// Called with false at the start of SetData and GetData and with true in their finally
		/// blocks, so the buttons stay off for the length of a request.
		/// </summary>
		public void RsSmaJoint_IEEE1888_EnableButton(bool fEnable)
		{
			this.button_Set_IEEE1888.Enabled = fEnable;
			this.button_Get_IEEE1888.Enabled = fEnable;
		}

		public void RsSmaJoint_IEEE1888_SetData()
		{
			DateTime now = DateTime.Now;
			// Truncated to the minute, so 14:37:52.4 becomes 14:37:00. It is computed once, so all
			// four values and every retry carry the same time.
			DateTime dateTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Local);
			bool expect100Continue;
			int retryCount = 0;
			// Forces the credentials onto the next client right after a password prompt, even when
			// the entered span is zero and DigestTime has already passed.
			bool fDigest;
			this.RsSmaJoint_IEEE1888_EnableButton(false);
			fDigest = false;
			expect100Continue = true;
			this.textBox_Message_IEEE1888.Text = "設定";
			try
			{
				Monitor.Enter(this.RsmainForm.syncObject);
				// The global setting is saved and turned off so the request body is sent without
				// waiting for a 100 Continue reply; finally restores it.
				expect100Continue = System.Net.ServicePointManager.Expect100Continue;
				System.Net.ServicePointManager.Expect100Continue = false;
				SmartMultiTap.IEEE1888.point[] array;
				SmartMultiTap.IEEE1888.transport transport;
				// Each pass rebuilds the request and a new client, because the transport is passed
				// by ref and the client is aborted in finally.
				for (;;)
				{
					array = new SmartMultiTap.IEEE1888.point[4];
					array[0] = new SmartMultiTap.IEEE1888.point();
					array[0].value = new SmartMultiTap.IEEE1888.value[2];
					array[0].value[0] = new SmartMultiTap.IEEE1888.value();
					array[0].value[0].time = dateTime;
					array[0].value[0].timeSpecified = true;
					// With nothing selected (index -1) neither branch runs, and the CONFIG value
					// is left as the new value object holds it.
					if (this.comboBox_IEEE1888_Config.SelectedIndex == 0)
					{
						array[0].value[0].Value = "ON";
					}
					else if (this.comboBox_IEEE1888_Config.SelectedIndex == 1)
					{
						array[0].value[0].Value = "OFF";
					}
					array[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/CONFIG";
					array[1] = new SmartMultiTap.IEEE1888.point();
					array[1].value = new SmartMultiTap.IEEE1888.value[2];
					array[1].value[0] = new SmartMultiTap.IEEE1888.value();
					array[1].value[0].time = dateTime;
					array[1].value[0].timeSpecified = true;
					array[1].value[0].Value = this.textBox_IEEE1888_Host.Text;
					array[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/HOST";
					array[2] = new SmartMultiTap.IEEE1888.point();
					array[2].value = new SmartMultiTap.IEEE1888.value[2];
					array[2].value[0] = new SmartMultiTap.IEEE1888.value();
					array[2].value[0].time = dateTime;
					array[2].value[0].timeSpecified = true;
					array[2].value[0].Value = this.textBox_IEEE1888_Path.Text;
					array[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/PATH";
					array[3] = new SmartMultiTap.IEEE1888.point();
					array[3].value = new SmartMultiTap.IEEE1888.value[2];
					array[3].value[0] = new SmartMultiTap.IEEE1888.value();
					array[3].value[0].time = dateTime;
					array[3].value[0].timeSpecified = true;
					array[3].value[0].Value = this.textBox_IEEE1888_Prefix.Text;
					array[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/PREFIX";
					transport = new SmartMultiTap.IEEE1888.transport();
					transport.body = new SmartMultiTap.IEEE1888.body();
					transport.body.pointSet = new SmartMultiTap.IEEE1888.pointSet[1];
					transport.body.pointSet[0] = new SmartMultiTap.IEEE1888.pointSet();
					// All four points travel under this one pointSet id.
					transport.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
					transport.body.pointSet[0].point = array;
					SmartMultiTap.IEEE1888.FIAPServiceSoapClient fiapserviceSoapClient = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
					try
					{
						// The address is resolved on every pass; a malformed address throws
						// UriFormatException and goes to the retry branch below.
						fiapserviceSoapClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
						// The expiry slides: each use moves it to now plus DigestSpan, so with a
						// 10-minute span a call at 10:00 keeps credentials until 10:10.
						if (this.RsmainForm.DigestTime > DateTime.Now || fDigest)
						{
							fiapserviceSoapClient.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
							fiapserviceSoapClient.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
							fiapserviceSoapClient.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
							this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
							fDigest = false;
						}
						// On success the loop ends with transport holding the device's reply,
						// which is checked after the loop.
						fiapserviceSoapClient.data(ref transport);
						break;
					}
					catch (UriFormatException ex)
					{
						// retryCount is shared with the password branch below. Address failures end
						// after the third attempt it counts.
						retryCount++;
						if (retryCount < 3)
						{
							continue;
						}
						this.textBox_Message_IEEE1888.Text = ex.Message;
						this.textBox_Message_IEEE1888.Text = "SmaJointにアクセスできません";
						return;
					}
					catch (System.ServiceModel.EndpointNotFoundException ex2)
					{
						this.textBox_Message_IEEE1888.Text = ex2.Message;
						this.textBox_Message_IEEE1888.Text = "IPアドレスが異なります";
						return;
					}
					catch (System.ServiceModel.ProtocolException ex3)
					{
						this.textBox_Message_IEEE1888.Text = ex3.Message;
						return;
					}
					catch (TimeoutException)
					{
						this.textBox_Message_IEEE1888.Text = "タイムアウトエラー";
						return;
					}
					catch (System.ServiceModel.Security.MessageSecurityException ex5)
					{
						// At most three prompts, fewer if address retries already raised retryCount.
						retryCount++;
						if (retryCount < 4)
						{
							// The dialog opens with a time of 0, and its outcome is read from
							// RsmainForm.fRsSmaJointSetting, not from ShowDialog's return value.
							RsPasswordCheck rsPasswordCheck = new RsPasswordCheck(this.RsmainForm);
							rsPasswordCheck.textBox_Time.Text = "0";
							rsPasswordCheck.ShowDialog();
							if (this.RsmainForm.fRsSmaJointSetting)
							{
								// The entered time is read as minutes: "15" gives a 15-minute
								// span. A non-number makes int.Parse throw, which the outer catch
								// shows.
								this.RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(rsPasswordCheck.textBox_Time.Text), 0);
								this.RsmainForm.DigestUser = rsPasswordCheck.textBox_User.Text;
								this.RsmainForm.DigestPass = rsPasswordCheck.textBox_Password1.Text;
								this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
								fDigest = true;
								continue;
							}
						}
						this.textBox_Message_IEEE1888.Text = ex5.Message;
						this.textBox_Message_IEEE1888.Text = "パスワードを正しく入力してください";
						return;
					}
					finally
					{
						// Runs after every pass, successful or not, so each attempt releases its
						// own client.
						fiapserviceSoapClient.Abort();
					}
				}
				
				// An error header in the reply replaces the success message.
				if (transport != null)
				{
					SmartMultiTap.IEEE1888.header header = transport.header;
					if (header != null)
					{
						if (header.error != null)
						{
							string value = header.error.Value;
							this.textBox_Message_IEEE1888.Text = value;
							this.textBox_Message_IEEE1888.Text = "データがありません";
							return;
						}
					}
				}
				this.textBox_Message_IEEE1888.Text = "設定完了";
			}
			catch (Exception ex)
			{
				this.textBox_Message_IEEE1888.Text = ex.Message;
			}
			finally
			{
				// Also runs for the early returns inside the loop, so the lock is released, the
				// buttons come back and the changed flag is cleared even after a failure.
				System.Net.ServicePointManager.Expect100Continue = expect100Continue;
				Monitor.Exit(this.RsmainForm.syncObject);
				this.RsSmaJoint_IEEE1888_EnableButton(true);
				this.fChanged_IEEE1888 = false;
			}
		}

		/// <summary>
		/// Sends one storage query for the four setting point ids and follows the reply cursor
		/// until the device has no more pages.
		/// </summary>
		public void RsSmaJoint_IEEE1888_GetData()
		{
			int num;
			int num2;
			int valueCount;
			bool expect100Continue;
			bool fFinish = false;
			int retryCount = 0;
			SmartMultiTap.IEEE1888.FIAPServiceSoapClient fiapserviceSoapClient = null;
			this.RsSmaJoint_IEEE1888_EnableButton(false);
			this.RsmainForm.TimerLabelShow(true);
			expect100Continue = true;
			this.textBox_Message_IEEE1888.Text = "取得";
			try
			{
				Monitor.Enter(this.RsmainForm.syncObject);
				expect100Continue = System.Net.ServicePointManager.Expect100Continue;
				System.Net.ServicePointManager.Expect100Continue = false;
				SmartMultiTap.IEEE1888.query query = new SmartMultiTap.IEEE1888.query();
				// A fresh id per call; between pages this object is replaced by the query the
				// server sends back.
				query.id = Guid.NewGuid().ToString();
				query.type = SmartMultiTap.IEEE1888.queryType.storage;
				query.key = new SmartMultiTap.IEEE1888.key[4];
				query.key[0] = new SmartMultiTap.IEEE1888.key();
				query.key[0].attrName = SmartMultiTap.IEEE1888.attrNameType.time;
				query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/CONFIG";
				query.key[1] = new SmartMultiTap.IEEE1888.key();
				query.key[1].attrName = SmartMultiTap.IEEE1888.attrNameType.time;
				query.key[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/HOST";
				query.key[2] = new SmartMultiTap.IEEE1888.key();
				query.key[2].attrName = SmartMultiTap.IEEE1888.attrNameType.time;
				query.key[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/PATH";
				query.key[3] = new SmartMultiTap.IEEE1888.key();
				query.key[3].attrName = SmartMultiTap.IEEE1888.attrNameType.time;
				query.key[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/PREFIX";
				// One client serves every page of the query. finally releases it.
				fiapserviceSoapClient = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
				// Retries only the address assignment, up to three attempts; no request is sent
				// inside this loop.
				while (true)
				{
					try
					{
						fiapserviceSoapClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
						break;
					}
					catch (UriFormatException ex)
					{
						retryCount++;
						if (retryCount < 3)
						{
							continue;
						}
						this.textBox_Message_IEEE1888.Text = ex.Message;
						this.textBox_Message_IEEE1888.Text = "SmaJointにアクセスできません";
						return;
					}
				}
				// The cached digest credentials go on the client as in SetData while their period
				// has not ended.
				if (this.RsmainForm.DigestTime > DateTime.Now)
				{
					fiapserviceSoapClient.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
					fiapserviceSoapClient.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
					fiapserviceSoapClient.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
					this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
				}
				valueCount = 0;
				fFinish = false;
				// The loop ends only when a reply header carries OK with a null cursor; an error
				// header returns instead.
				while (!fFinish)
				{
					// A new transport per page carries the current query, so the cursor from the
					// previous reply goes back to the server.
					SmartMultiTap.IEEE1888.transport transport = new SmartMultiTap.IEEE1888.transport();
					transport.header = new SmartMultiTap.IEEE1888.header();
					transport.header.query = query;
					try
					{
						// Only these three exceptions are caught here; a digest rejection reaches
						// the outer catch and shows its message, with no password prompt as in
						// SetData.
						fiapserviceSoapClient.query(ref transport);
					}
					catch (System.ServiceModel.EndpointNotFoundException ex2)
					{
						this.textBox_Message_IEEE1888.Text = ex2.Message;
						this.textBox_Message_IEEE1888.Text = "IPアドレスが異なります";
						return;
					}
					catch (System.ServiceModel.ProtocolException ex3)
					{
						this.textBox_Message_IEEE1888.Text = ex3.Message;
						return;
					}
					catch (TimeoutException)
					{
						this.textBox_Message_IEEE1888.Text = "タイムアウトエラー";
						return;
					}
					if (transport != null)
					{
						SmartMultiTap.IEEE1888.header header = transport.header;
						SmartMultiTap.IEEE1888.body body = transport.body;
						if (header != null)
						{
							if (header.OK != null)
							{
								// Taking the server's query carries its cursor into the next
								// request.
								query = header.query;
								string cursor = query.cursor;
								if (cursor == null)
								{
									fFinish = true;
								}
							}
							if (header.error != null)
							{
								string value = header.error.Value;
								this.textBox_Message_IEEE1888.Text = value;
								this.textBox_Message_IEEE1888.Text = "データがありません";
								return;
							}
						}
						if (body != null)
						{
							SmartMultiTap.IEEE1888.point[] point = body.point;
							// Values are placed by arrival order, not by point id. valueCount
							// counts values across all points and pages: the 1st value goes to CONFIG,
							// the 2nd to HOST, the 3rd to PATH, the 4th to PREFIX, and later ones
							// are dropped. This holds only if the reply gives one value per point
							// in key order.
							num = 0;
							while (point != null && num < point.Length)
							{
								SmartMultiTap.IEEE1888.value[] value2 = point[num].value;
								for (num2 = 0; value2 != null && num2 < value2.Length; num2++)
								{
									DateTime time = value2[num2].time;
									string[] array = new string[2];
									array[0] = time.ToString("HH:mm:ss");
									array[1] = value2[num2].Value;
									switch (valueCount)
									{
									case 0:
										// A value other than ON or OFF leaves the selection
										// unchanged; a null value throws and ends in the outer
										// catch.
										if (array[1].CompareTo("ON") == 0)
										{
											this.comboBox_IEEE1888_Config.SelectedIndex = 0;
										}
										else if (array[1].CompareTo("OFF") == 0)
										{
											this.comboBox_IEEE1888_Config.SelectedIndex = 1;
										}
										break;
									case 1:
										// Assigning Text raises TextChanged and sets the changed
										// flag; finally clears it, so loaded values do not count
										// as edits.
										this.textBox_IEEE1888_Host.Text = array[1];
										break;
									case 2:
										this.textBox_IEEE1888_Path.Text = array[1];
										break;
									case 3:
										this.textBox_IEEE1888_Prefix.Text = array[1];
										break;
									}
									valueCount++;
								}
								num++;
							}
						}
					}
				}
				this.textBox_Message_IEEE1888.Text = "取得完了";
			}
			catch (Exception ex)
			{
				this.textBox_Message_IEEE1888.Text = ex.Message;
			}
			finally
			{
				// The client is null here if an exception came before it was created, so it is
				// aborted only when it exists.
				System.Net.ServicePointManager.Expect100Continue = expect100Continue;
				Monitor.Exit(this.RsmainForm.syncObject);
				this.RsSmaJoint_IEEE1888_EnableButton(true);
				this.fChanged_IEEE1888 = false;
				this.RsmainForm.TimerLabelShow(false);
				if (fiapserviceSoapClient != null)
				{
					fiapserviceSoapClient.Abort();
				}
			}
		}
		
		/// <summary>
		/// The items must be added before GetData, because setting SelectedIndex to 0 or 1 needs
		/// them to exist.
		/// </summary>
		private void RsSmaJoint_IEEE1888_Load(object sender, EventArgs e)
		{
			this.comboBox_IEEE1888_Config.Items.Add("ON");
			this.comboBox_IEEE1888_Config.Items.Add("OFF");
			this.RsSmaJoint_IEEE1888_GetData();
			this.RsSmaJoint_IEEE1888_SetToolTip(this.textBox_IEEE1888_Host, "保存先StorageのIPアドレス");
			this.RsSmaJoint_IEEE1888_SetToolTip(this.textBox_IEEE1888_Path, "保存先のPath");
			this.RsSmaJoint_IEEE1888_SetToolTip(this.textBox_IEEE1888_Prefix, "保存先のPrefix");
			this.RsSmaJoint_IEEE1888_SetToolTip(this.comboBox_IEEE1888_Config, "IEEE1888転送の設定をON/OFFします");
			this.RsSmaJoint_IEEE1888_SetToolTip(this.button_Get_IEEE1888, "現状態を取得します");
			this.RsSmaJoint_IEEE1888_SetToolTip(this.button_Set_IEEE1888, "上記の値で設定します");
		}
		
		/// <summary>
		/// Asks only when there are unsent edits: No cancels the close, and Yes closes without
		/// sending them.
		/// </summary>
		private void RsSmaJoint_IEEE1888_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.fChanged_IEEE1888)
			{
				DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "SmaJoint IEEE1888設定", MessageBoxButtons.YesNo);
				if (dialogResult == System.Windows.Forms.DialogResult.No)
				{
					e.Cancel = true;
				}
			}
		}
		
		private void button_Set_IEEE1888_Click(object sender, EventArgs e)
		{
			this.RsSmaJoint_IEEE1888_SetData();
		}

		private void button_Get_IEEE1888_Click(object sender, EventArgs e)
		{
			this.RsSmaJoint_IEEE1888_GetData();
		}

		/// <summary>
		/// Wired to the combo box's SelectedIndexChanged and to TextChanged on the host, path and
		/// prefix boxes.
		/// </summary>
		private void RsSmaJoint_IEEE1888_Changed(object sender, EventArgs e)
		{
			this.fChanged_IEEE1888 = true;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// The form has no border or control box, so it has no title bar of its own; the message
		/// box is read-only.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox_IEEE1888_Config = new System.Windows.Forms.ComboBox();
			this.textBox_IEEE1888_Prefix = new System.Windows.Forms.TextBox();
			this.button_Get_IEEE1888 = new System.Windows.Forms.Button();
			this.textBox_Message_IEEE1888 = new System.Windows.Forms.TextBox();
			this.label30 = new System.Windows.Forms.Label();
			this.textBox_IEEE1888_Path = new System.Windows.Forms.TextBox();
			this.label29 = new System.Windows.Forms.Label();
			this.textBox_IEEE1888_Host = new System.Windows.Forms.TextBox();
			this.label31 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.button_Set_IEEE1888 = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.comboBox_IEEE1888_Config.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_IEEE1888_Config.FormattingEnabled = true;
			this.comboBox_IEEE1888_Config.Location = new System.Drawing.Point(141, 30);
			this.comboBox_IEEE1888_Config.Name = "comboBox_IEEE1888_Config";
			this.comboBox_IEEE1888_Config.Size = new System.Drawing.Size(159, 20);
			this.comboBox_IEEE1888_Config.TabIndex = 13;
			this.comboBox_IEEE1888_Config.SelectedIndexChanged += new System.EventHandler(RsSmaJoint_IEEE1888_Changed);
			this.textBox_IEEE1888_Prefix.Location = new System.Drawing.Point(139, 98);
			this.textBox_IEEE1888_Prefix.Name = "textBox_IEEE1888_Prefix";
			this.textBox_IEEE1888_Prefix.Size = new System.Drawing.Size(159, 19);
			this.textBox_IEEE1888_Prefix.TabIndex = 19;
			this.textBox_IEEE1888_Prefix.TextChanged += new System.EventHandler(RsSmaJoint_IEEE1888_Changed);
			this.button_Get_IEEE1888.Location = new System.Drawing.Point(120, 148);
			this.button_Get_IEEE1888.Name = "button_Get_IEEE1888";
			this.button_Get_IEEE1888.Size = new System.Drawing.Size(79, 22);
			this.button_Get_IEEE1888.TabIndex = 21;
			this.button_Get_IEEE1888.Text = "取得";
			this.button_Get_IEEE1888.UseVisualStyleBackColor = true;
			this.button_Get_IEEE1888.Click += new System.EventHandler(this.button_Get_IEEE1888_Click);
			this.textBox_Message_IEEE1888.Location = new System.Drawing.Point(14, 123);
			this.textBox_Message_IEEE1888.Name = "textBox_Message_IEEE1888";
			this.textBox_Message_IEEE1888.ReadOnly = true;
			this.textBox_Message_IEEE1888.Size = new System.Drawing.Size(281, 19);
			this.textBox_Message_IEEE1888.TabIndex = 20;
			this.label30.AutoSize = true;
			this.label30.Location = new System.Drawing.Point(31, 54);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(35, 12);
			this.label30.TabIndex = 14;
			this.label30.Text = "HOST";
			this.textBox_IEEE1888_Path.Location = new System.Drawing.Point(139, 76);
			this.textBox_IEEE1888_Path.Name = "textBox_IEEE1888_Path";
			this.textBox_IEEE1888_Path.Size = new System.Drawing.Size(159, 19);
			this.textBox_IEEE1888_Path.TabIndex = 17;
			this.textBox_IEEE1888_Path.TextChanged += new System.EventHandler(RsSmaJoint_IEEE1888_Changed);
			this.label29.AutoSize = true;
			this.label29.Location = new System.Drawing.Point(32, 77);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(35, 12);
			this.label29.TabIndex = 16;
			this.label29.Text = "PATH";
			this.textBox_IEEE1888_Host.Location = new System.Drawing.Point(138, 53);
			this.textBox_IEEE1888_Host.Name = "textBox_IEEE1888_Host";
			this.textBox_IEEE1888_Host.Size = new System.Drawing.Size(159, 19);
			this.textBox_IEEE1888_Host.TabIndex = 15;
			this.textBox_IEEE1888_Host.TextChanged += new System.EventHandler(RsSmaJoint_IEEE1888_Changed);
			this.label31.AutoSize = true;
			this.label31.Location = new System.Drawing.Point(32, 99);
			this.label31.Name = "label31";
			this.label31.Size = new System.Drawing.Size(44, 12);
			this.label31.TabIndex = 18;
			this.label31.Text = "PREFIX";
			this.label28.AutoSize = true;
			this.label28.Location = new System.Drawing.Point(32, 31);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(29, 12);
			this.label28.TabIndex = 12;
			this.label28.Text = "設定";
			this.button_Set_IEEE1888.Location = new System.Drawing.Point(214, 148);
			this.button_Set_IEEE1888.Name = "button_Set_IEEE1888";
			this.button_Set_IEEE1888.Size = new System.Drawing.Size(79, 22);
			this.button_Set_IEEE1888.TabIndex = 22;
			this.button_Set_IEEE1888.Text = "設定";
			this.button_Set_IEEE1888.UseVisualStyleBackColor = true;
			this.button_Set_IEEE1888.Click += new System.EventHandler(this.button_Set_IEEE1888_Click);
			this.groupBox1.Controls.Add(this.label28);
			this.groupBox1.Controls.Add(this.comboBox_IEEE1888_Config);
			this.groupBox1.Controls.Add(this.button_Set_IEEE1888);
			this.groupBox1.Controls.Add(this.textBox_IEEE1888_Prefix);
			this.groupBox1.Controls.Add(this.label31);
			this.groupBox1.Controls.Add(this.button_Get_IEEE1888);
			this.groupBox1.Controls.Add(this.textBox_IEEE1888_Host);
			this.groupBox1.Controls.Add(this.textBox_Message_IEEE1888);
			this.groupBox1.Controls.Add(this.label29);
			this.groupBox1.Controls.Add(this.label30);
			this.groupBox1.Controls.Add(this.textBox_IEEE1888_Path);
			this.groupBox1.Location = new System.Drawing.Point(10, 50);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(315, 193);
			this.groupBox1.TabIndex = 23;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "IEEE1888設定";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(334, 249);
			base.ControlBox = false;
			base.Controls.Add(this.groupBox1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "RsSmaJoint_IEEE1888";
			this.Text = "SmaJoint IEEE1888設定";
			base.Load += new System.EventHandler(this.RsSmaJoint_IEEE1888_Load);
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaJoint_IEEE1888_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
