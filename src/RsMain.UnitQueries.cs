/*
 * Reads settings and live values from a joint device over IEEE1888 SOAP storage queries, and
 * writes a password to it. Each read method takes syncObject and turns off Expect100Continue,
 * restoring the old value in finally. It builds a query with time-attributed keys and gets the
 * endpoint from RsEndPointAdrs, retrying up to three times on UriFormatException. It then repeats
 * client.query while the returned header carries a cursor. Returned values are copied into caller
 * arrays, joined into a string or parsed as a number, and failures give null or 1.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using Microsoft.Win32;
using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
	public partial class RsMain : System.Windows.Forms.Form
	{

		/// <summary>
		/// Looks up to eight slots of the joint in the registry and requests the NAME point of each
		/// slot whose outlet is nonzero. Each returned value is decoded from Base64 as Shift-JIS
		/// and written into Name in the order the server returns it. The return value is null on
		/// every path, so results come only through Name, which must have room for every returned
		/// value.
		/// </summary>
		public String RsGetName8SP(string JointName, string [] Name ){
			lock( syncObject ){
				// Starts as true so the finally block has something to restore if the try exits
				// before the current setting is read.
				bool defaultEXCT=true;

				try {


					bool fFinFlgUd=false;
					int i;
					int j=0;
					int rtComCount=0;
					defaultEXCT = ServicePointManager.Expect100Continue;
					// This is a process-wide setting that makes requests send their body without
					// waiting for a 100 Continue reply, which is why the finally block puts the
					// earlier value back.
					ServicePointManager.Expect100Continue = false;
					query getQuery;
					string sSendMessage;


	//リクエスト作成
					getQuery = new query();
					getQuery.id = Guid.NewGuid().ToString();
					getQuery.type = queryType.storage;
					// Holds one key per slot, filled from the front because skipped slots do not
					// advance iTapCount.
					getQuery.key = new key[8];
					int iTapCount;

					iTapCount = 0;
					for(int iSlot=1;iSlot<=8;iSlot++){
						string sRegSubKey;
						string sValueName;
						RegistryKey regKey;
						Int64 ConcentData;
						int iTapNo;
						int iOutNo;
						sRegSubKey = @"Software\SYRATIX Systems\SmartMultiTap\" + JointName;
						// CreateSubKey opens the joint's subkey under the current user, creating
						// it if it is absent.
						regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey( sRegSubKey );
						sValueName = string.Format("{0}", iSlot);
						// A missing value gives null, which Convert turns into 0, so the slot is
						// treated as unassigned.
						ConcentData = Convert.ToUInt32( regKey.GetValue(sValueName));
						regKey.Close();
						// Bits 8–15 hold the tap number and bits 0–7 the outlet number. For
						// example, 0x0203 gives tap 2 and outlet 3.
						iTapNo=(int)(ConcentData>>8);
						iTapNo=iTapNo&0x00ff;
						iOutNo=(int)ConcentData;
						iOutNo=iOutNo&0x00ff;
						// Outlet 0 marks an empty slot, so no key is added for it.
						if(iOutNo>0){
							getQuery.key[iTapCount]=new key();
							getQuery.key[iTapCount].attrName = attrNameType.time;
							getQuery.key[iTapCount].id="http://telterix.com/SmartMultiTap/SmaJoint/Tap/"+iTapNo+"/Outlet/"+iOutNo+"/NAME";
							iTapCount++;
						}
					}
					FIAPServiceSoapClient client = new FIAPServiceSoapClient();
					// Tries to build the endpoint address up to three times. The first and second
					// UriFormatException loop again, and the third returns null.
					while(true){
						try{
							client.Endpoint.Address = new System.ServiceModel.EndpointAddress(
								RsEndPointAdrs( JointName ));
							break;
						}catch(UriFormatException){
							rtComCount++;
							if(rtComCount<3){
								continue;
							}
							return(null);
						}
					}
					// Reused from here on as the write index into Name, carried across every page
					// of the reply.
					iTapCount=0;
					fFinFlgUd=false;
					// Each pass sends the current query. When the reply header is OK, its query,
					// which may carry a continuation cursor, becomes the next request, and a null
					// cursor ends the loop.
					while(!fFinFlgUd){
						transport sendTransport = new transport();
						sendTransport.header = new header();
						sendTransport.header.query = getQuery;

						try{
							// The call is by ref, so sendTransport is replaced by the server's
							// reply.
							client.query(ref sendTransport);
						}catch(System.ServiceModel.EndpointNotFoundException){
							return(null);
						}catch(System.ServiceModel.ProtocolException){
							return(null);
						}catch(System.TimeoutException){
							return(null);
						}
						if(sendTransport!=null){
							header recvHeader;
							body recvBody;
							recvHeader=sendTransport.header;
							recvBody=sendTransport.body;
							if(recvHeader!=null){
								if(recvHeader.OK!=null){
									getQuery=recvHeader.query;
									sSendMessage=getQuery.cursor;
									if(sSendMessage==null){
										fFinFlgUd=true;
									}
								}
								// An error in the header ends the call even if OK was also
								// present.
								if(recvHeader.error!=null){
									return(null);
								}
							}
							if(recvBody!=null){
								pointSet[] pSets = recvBody.pointSet;
								point[] pts = recvBody.point;
								for (i = 0; ((pSets != null) && (i < pSets.Length)); i++){
								}
								i = 0;
								for (i = 0; ((pts != null) && (i < pts.Length)); i++){
									string strID;
									value[] pVal;
									strID=(pts[i].id);
									pVal=(pts[i].value);
									// Every value of every point is stored, so Name receives
									// values in server order rather than by slot.
									for ( j=0;  (((pVal != null) )&&(j<pVal.Length)); j++){
										string[] tsStr;
										tsStr = new string[2];
										tsStr[0]=(pVal[j].time).ToString("HH:mm:ss");
										tsStr[1]=(pVal[j].Value);
										Encoding enc = Encoding.GetEncoding(932); //932はShift-JISのコードページ
										// Malformed Base64 throws FormatException, which the outer
										// catch absorbs, so the method returns null with Name
										// partly filled.
										byte[] buf = Convert.FromBase64String(tsStr[1]);
										tsStr[1] = enc.GetString(buf); //バイト配列からstringに変換する

										// Writing past the end of Name throws, and the outer catch
										// stops any further filling.
										Name[iTapCount]=(tsStr[1]);
										iTapCount++;
									}
								}
							}
						}
					}
				}catch{
				}finally{
					ServicePointManager.Expect100Continue = defaultEXCT;
				}

				return(null);
			}
		}

		/// <summary>
		/// Requests the STATUS point of every tap number from 0 up to TapCountMax − 1 and writes
		/// each returned value into Status as sent, with no decoding. The return value is null on
		/// every path, and Status must hold every value returned across all pages.
		/// </summary>
		public String RsGetStatus4( string JointName, string [] Status )
		{
			lock( syncObject ){
				bool defaultEXCT=true;

				try {


					bool fFinFlgUd=false;
					int i;
					int j=0;
					int rtComCount=0;
					defaultEXCT = ServicePointManager.Expect100Continue;
					ServicePointManager.Expect100Continue = false;
					query getQuery;
					string sSendMessage;


	//リクエスト作成
					getQuery = new query();
					getQuery.id = Guid.NewGuid().ToString();
					getQuery.type = queryType.storage;
					getQuery.key = new key[TapCountMax];
					int iTapCount;

					iTapCount = 0;
					// Tap numbers start at 0. For example, a TapCountMax of 4 requests taps 0, 1,
					// 2 and 3.
					for(int iTAPNo=0;iTAPNo<TapCountMax;iTAPNo++){	// TAP番号
						getQuery.key[iTapCount]=new key();
						getQuery.key[iTapCount].attrName = attrNameType.time;
						getQuery.key[iTapCount].id="http://telterix.com/SmartMultiTap/SmaJoint/Tap/"+iTAPNo+"/STATUS";
						iTapCount++;
					}
					FIAPServiceSoapClient client = new FIAPServiceSoapClient();
					while(true){
						try{
							client.Endpoint.Address = new System.ServiceModel.EndpointAddress(
								RsEndPointAdrs( JointName ));
							break;
						}catch(UriFormatException){
							rtComCount++;
							if(rtComCount<3){
								continue;
							}
							return(null);
						}
					}
					iTapCount=0;
					fFinFlgUd=false;
					// Uses the same cursor-driven paging as the name query, ending when an OK
					// header returns no cursor.
					while(!fFinFlgUd){
						transport sendTransport = new transport();
						sendTransport.header = new header();
						sendTransport.header.query = getQuery;

						try{
							client.query(ref sendTransport);
						}catch(System.ServiceModel.EndpointNotFoundException){
							return(null);
						}catch(System.ServiceModel.ProtocolException){
							return(null);
						}catch(System.TimeoutException){
							return(null);
						}
						if(sendTransport!=null){
							header recvHeader;
							body recvBody;
							recvHeader=sendTransport.header;
							recvBody=sendTransport.body;
							if(recvHeader!=null){
								if(recvHeader.OK!=null){
									getQuery=recvHeader.query;
									sSendMessage=getQuery.cursor;
									if(sSendMessage==null){
										fFinFlgUd=true;
									}
								}
								if(recvHeader.error!=null){
									return(null);
								}
							}
							if(recvBody!=null){
								pointSet[] pSets = recvBody.pointSet;
								point[] pts = recvBody.point;
								for (i = 0; ((pSets != null) && (i < pSets.Length)); i++){
								}
								i = 0;
								for (i = 0; ((pts != null) && (i < pts.Length)); i++){
									string strID;
									value[] pVal;
									strID=(pts[i].id);
									pVal=(pts[i].value);
									for ( j=0;  (((pVal != null) )&&(j<pVal.Length)); j++){
										string[] tsStr;
										tsStr = new string[2];
										tsStr[0]=(pVal[j].time).ToString("HH:mm:ss");
										tsStr[1]=(pVal[j].Value);
										// Values arrive in server order across pages, indexed by
										// the running iTapCount.
										Status[iTapCount]=(tsStr[1]);
										iTapCount++;
									}
								}
							}
						}
					}
				}catch{
				}finally{
					ServicePointManager.Expect100Continue = defaultEXCT;
				}

				return(null);
			}
		}

		public String RsGetStorageAdrs( string JointName ){
			lock( syncObject ){
				string str;
				bool defaultEXCT=true;

				str="http://";

				try {
					bool fFinFlgUd=false;
					int i;
					int rtComCount=0;
					defaultEXCT = ServicePointManager.Expect100Continue;
					ServicePointManager.Expect100Continue = false;
					query getQuery;
					string sSendMessage;

					//リクエスト作成
					getQuery = new query();
					getQuery.id = Guid.NewGuid().ToString();
					getQuery.type = queryType.storage;
					getQuery.key = new key[2];
					getQuery.key[0]=new key();
					getQuery.key[0].attrName = attrNameType.time;
					getQuery.key[0].id="http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/HOST";
					getQuery.key[1]=new key();
					getQuery.key[1].attrName = attrNameType.time;
					getQuery.key[1].id="http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/PATH";

					FIAPServiceSoapClient client = new FIAPServiceSoapClient();
					while(true){
						try{
							client.Endpoint.Address = new System.ServiceModel.EndpointAddress(
								RsEndPointAdrs( JointName ));
							break;
						}catch(UriFormatException){
							rtComCount++;
							if(rtComCount<3){
								continue;
							}
							return(null);
						}
					}
					fFinFlgUd=false;
					// Pages until an OK header comes back with no cursor, appending values from
					// each page.
					while(!fFinFlgUd){
						transport sendTransport = new transport();
						sendTransport.header = new header();
						sendTransport.header.query = getQuery;

						try{
							client.query(ref sendTransport);
						}catch(System.ServiceModel.EndpointNotFoundException){
							return(null);
						}catch(System.ServiceModel.ProtocolException){
							return(null);
						}catch(System.TimeoutException){
							return(null);
						}

						if(sendTransport!=null){
							header recvHeader;
							body recvBody;
							recvHeader=sendTransport.header;
							recvBody=sendTransport.body;
							if(recvHeader!=null){
								if(recvHeader.OK!=null){
									getQuery=recvHeader.query;
									sSendMessage=getQuery.cursor;
									if(sSendMessage==null){
										fFinFlgUd=true;
									}
								}
								if(recvHeader.error!=null){
									return(null);
								}
							}
							if(recvBody!=null){
								pointSet[] pSets = recvBody.pointSet;
								point[] pts = recvBody.point;
								for (i = 0; ((pSets != null) && (i < pSets.Length)); i++){
								}
								i = 0;
								for (i = 0; ((pts != null) && (i < pts.Length)); i++){
									string strID;
									value[] pVal;
									strID=(pts[i].id);
									pVal=(pts[i].value);

									int iRow;
									iRow = 0;
									string[] tsStr;
									tsStr = new string[2];
									// Only the first value of each point is taken, and a point
									// with no values throws into the outer catch.
									tsStr[0]=(pVal[iRow].time).ToString("HH:mm:ss");
									tsStr[1]=(pVal[iRow].Value);
									str=str+(tsStr[1]);
								}
							}
						}
					}
				}catch{
				}finally{
					ServicePointManager.Expect100Continue = defaultEXCT;
				}
				return(str);
			}
        }

		/// <summary>
		/// Requests the PREFIX point and returns its first value appended to an empty string.
		/// Endpoint and header errors return null, and any other exception returns whatever text
		/// was gathered.
		/// </summary>
		public String RsGetPrefixAdrs( string JointName ){
			lock( syncObject ){
				string str;
				bool defaultEXCT=true;

				str="";

				try {
					bool fFinFlgUd=false;
					int i;
					int rtComCount=0;
					defaultEXCT = ServicePointManager.Expect100Continue;
					ServicePointManager.Expect100Continue = false;
					query getQuery;
					string sSendMessage;

					//リクエスト作成
					getQuery = new query();
					getQuery.id = Guid.NewGuid().ToString();
					getQuery.type = queryType.storage;
					getQuery.key = new key[2];
					getQuery.key[0]=new key();
					getQuery.key[0].attrName = attrNameType.time;
					getQuery.key[0].id="http://telterix.com/SmartMultiTap/SmaJoint/system/IEEE1888/PREFIX";

					FIAPServiceSoapClient client = new FIAPServiceSoapClient();
					while(true){
						try{
							client.Endpoint.Address = new System.ServiceModel.EndpointAddress(
								RsEndPointAdrs( JointName ));
							break;
						}catch(UriFormatException){
							rtComCount++;
							if(rtComCount<3){
								continue;
							}
							return(null);
						}
					}
					fFinFlgUd=false;
					while(!fFinFlgUd){
						transport sendTransport = new transport();
						sendTransport.header = new header();
						sendTransport.header.query = getQuery;

						try{
							client.query(ref sendTransport);
						}catch(System.ServiceModel.EndpointNotFoundException){
							return(null);
						}catch(System.ServiceModel.ProtocolException){
							return(null);
						}catch(System.TimeoutException){
							return(null);
						}

						if(sendTransport!=null){
							header recvHeader;
							body recvBody;
							recvHeader=sendTransport.header;
							recvBody=sendTransport.body;
							if(recvHeader!=null){
								if(recvHeader.OK!=null){
									getQuery=recvHeader.query;
									sSendMessage=getQuery.cursor;
									if(sSendMessage==null){
										fFinFlgUd=true;
									}
								}
								if(recvHeader.error!=null){
									return(null);
								}
							}
							if(recvBody!=null){
								pointSet[] pSets = recvBody.pointSet;
								point[] pts = recvBody.point;
								for (i = 0; ((pSets != null) && (i < pSets.Length)); i++){
								}
								i = 0;
									// Reads only the first point of the body. An empty or absent
									// point list throws into the outer catch, which leaves str as
									// built so far.
									string strID;
									value[] pVal;
									strID=(pts[i].id);
									pVal=(pts[i].value);

									int iRow;
									iRow = 0;
									string[] tsStr;
									tsStr = new string[2];
									tsStr[0]=(pVal[iRow].time).ToString("HH:mm:ss");
									tsStr[1]=(pVal[iRow].Value);
									str=str+(tsStr[1]);
							}
						}
					}
				}catch{
				}finally{
					ServicePointManager.Expect100Continue = defaultEXCT;
				}
				return(str);
			}
        }
        
		/// <summary>
		/// Requests the INTERVAL point and parses the first value of the first point in the first
		/// body as an unsigned number. For example, "30" gives 30. A non-numeric value such as
		/// "abc", or one above uint range, throws and falls to the final return of 1, and so does
		/// any communication or header error.
		/// </summary>
		public uint RsGetInterval( string JointName )
		{
			lock( syncObject ){
				bool defaultEXCT=true;

				try {
					bool fFinFlgUd=false;
					int i;
					int rtComCount=0;
					defaultEXCT = ServicePointManager.Expect100Continue;
					ServicePointManager.Expect100Continue = false;
					query getQuery;
					string sSendMessage;
					// This is the fallback value, and the same 1 is returned directly on every
					// failure path.
					uint SetInterval=1;

					//リクエスト作成
					getQuery = new query();
					getQuery.id = Guid.NewGuid().ToString();
					getQuery.type = queryType.storage;
					getQuery.key = new key[2];
					getQuery.key[0]=new key();
					getQuery.key[0].attrName = attrNameType.time;
					getQuery.key[0].id="http://telterix.com/SmartMultiTap/SmaJoint/system/INTERVAL";

					FIAPServiceSoapClient client = new FIAPServiceSoapClient();
					while(true){
						try{
							client.Endpoint.Address = new System.ServiceModel.EndpointAddress(
								RsEndPointAdrs( JointName ));
							break;
						}catch(UriFormatException){
							rtComCount++;
							if(rtComCount<3){
								continue;
							}
							// The third UriFormatException gives the fallback interval instead of
							// null, because the method returns uint.
							return(1);
						}
					}
					fFinFlgUd=false;
					while(!fFinFlgUd){
						transport sendTransport = new transport();
						sendTransport.header = new header();
						sendTransport.header.query = getQuery;

						try{
							client.query(ref sendTransport);
						}catch(System.ServiceModel.EndpointNotFoundException){
							return( 1 );
						}catch(System.ServiceModel.ProtocolException){
							return( 1 );
						}catch(System.TimeoutException){
							return( 1 );
						}

						if(sendTransport!=null){
							header recvHeader;
							body recvBody;
							recvHeader=sendTransport.header;
							recvBody=sendTransport.body;
							if(recvHeader!=null){
								if(recvHeader.OK!=null){
									getQuery=recvHeader.query;
									sSendMessage=getQuery.cursor;
									if(sSendMessage==null){
										fFinFlgUd=true;
									}
								}
								if(recvHeader.error!=null){
									return( 1 );
								}
							}
							if(recvBody!=null){
								pointSet[] pSets = recvBody.pointSet;
								point[] pts = recvBody.point;
								for (i = 0; ((pSets != null) && (i < pSets.Length)); i++){
								}
								i = 0;
								string strID;
								value[] pVal;
								strID=(pts[i].id);
								pVal=(pts[i].value);

								int iRow;
								iRow = 0;
								string[] tsStr;
								tsStr = new string[2];
								tsStr[0]=(pVal[iRow].time).ToString("HH:mm:ss");
								tsStr[1]=(pVal[iRow].Value);
								SetInterval=UInt32.Parse( tsStr[1] );
								// Returns as soon as a body arrives, without fetching further
								// pages.
								return( SetInterval );
							}
						}
					}
				}catch{
				}finally{
					ServicePointManager.Expect100Continue = defaultEXCT;
				}
				// 取得できなかった場合は、１を返す
				return(1);
			}
		}
		
		/// <summary>
		/// Sends the password as the value of the PASSWORD point, inside a pointSet for the joint,
		/// through the data call. It authenticates with HTTP digest using the DigestUser and
		/// DigestPass fields. It returns 0 after showing a success message, and 1 after showing the
		/// reason for any failure.
		/// </summary>
		public uint RsSetPassword( string JointName, string user, string password ){
			lock( syncObject ){
				bool defaultEXCT;
				int rtComCount=0;

				// Read before the try, so the finally block always has the real earlier value to
				// restore.
				defaultEXCT = ServicePointManager.Expect100Continue;
				ServicePointManager.Expect100Continue = false;

				try {
					//リクエスト作成
					String strPass="http://telterix.com/SmartMultiTap/SmaJoint/system/PASSWORD";
					point[] pts;
					transport sendTransport;
					// Rebuilds the point, transport and client on each pass. Only
					// UriFormatException loops again, up to three attempts in total, and the loop
					// exits on the first successful data call.
					while(true){
						pts = new point[2]; 	
                        pts[0]=new point();
                        pts[0].value = new value[2];
						pts[0].value[0] = new value();
						pts[0].value[0].Value = password;
                        pts[0].id = strPass;
				

						sendTransport = new transport();
						sendTransport.body=new body();
						sendTransport.body.pointSet= new pointSet[1];
						sendTransport.body.pointSet[0]=new pointSet();
						sendTransport.body.pointSet[0].id="http://telterix.com/SmartMultiTap/SmaJoint";
						sendTransport.body.pointSet[0].point=pts;

					
						FIAPServiceSoapClient client = new FIAPServiceSoapClient();
						try{									 
							client.Endpoint.Address=new System.ServiceModel.EndpointAddress(
								RsEndPointAdrs(JointName));
							client.ClientCredentials.HttpDigest.ClientCredential.UserName=DigestUser;
							client.ClientCredentials.HttpDigest.ClientCredential.Password=DigestPass;
							// Lets the digest credentials be used at impersonation level for the
							// call.
							client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = 
									System.Security.Principal.TokenImpersonationLevel.Impersonation;

							// Sent by ref, so afterwards sendTransport holds the server's reply
							// and its header is checked below.
							client.data( ref sendTransport );
							break;
                        }catch(UriFormatException FEx){
							rtComCount++;
							if(rtComCount<3){
								continue;
							}
							string strMsg;
							strMsg=FEx.Message;
							MessageBox.Show(strMsg);
							return(1);
						}catch(System.ServiceModel.EndpointNotFoundException exceptionEndpointNotFoundException){
							string strMsg;
							strMsg=exceptionEndpointNotFoundException.Message;
                            MessageBox.Show(strMsg);
							return(1);
						}catch(System.ServiceModel.ProtocolException exceptionProtocolException){
							string strMsg;
							strMsg=exceptionProtocolException.Message;
                            MessageBox.Show(strMsg);
							return(1);
						}catch(System.TimeoutException exceptionTimeoutException){
							string strMsg;
							strMsg=exceptionTimeoutException.Message;
                            MessageBox.Show(strMsg);
							return(1);
						}
						catch(System.ServiceModel.Security.MessageSecurityException exceptionAuthorizException){
							string strMsg;
							strMsg=exceptionAuthorizException.Message;
							strMsg="パスワードが異なります";
                            MessageBox.Show(strMsg);
							return(1);
						}
					}

					// A call that went through can still carry an error header, whose text is
					// shown before returning 1.
					if(sendTransport!=null){
						header recvHeader;
						recvHeader=sendTransport.header;
						if(recvHeader!=null){
							if(recvHeader.error!=null){
								string strStatus;
								string strResult;
								string errType;
								errType=recvHeader.error.type;
								strStatus=recvHeader.error.Value;
								strResult=strStatus;
                                MessageBox.Show(strResult);
								return(1);
							}
						}
					}
				}catch(Exception ex){
					MessageBox.Show(ex.Message);
					return(1);
				}finally{
					ServicePointManager.Expect100Continue = defaultEXCT;
				}
				// Reached only after a successful data call that returned no error header, and
				// shows a message meaning "registration succeeded".
				MessageBox.Show("登録に成功しました");
				return(0);
			}
		}
		
	}
}
