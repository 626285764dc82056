/*
 * Client for the activation server. It turns ServerRequestParams into an XML register, validate or
 * update request, posts it as a form field and parses the XML reply into a message, a result code
 * and the returned key. It also stores the last owner, e-mail, key, hardware ID and time in two
 * ini files, the shared one under common application data and Options.OsIni, and reads them back,
 * preferring the shared file. Static helpers classify key formats and map registration states to
 * status text. ServerRequest saves the settings before sending, so the entered values are kept
 * even when the request fails.
 */
using System;
using System.Text;

using BaseEngine;
using static CPC.Loc;

using Tools;
using System.IO;
using CPC;


namespace UIC.PD.WinLicense
{
	public class OnlineActivation
	{
		/// <summary>
		/// Numeric codes matched against the activation-error/code value in processResponse.
		/// </summary>
		private const int AI_XML_EMPTY = 1;
		private const int AI_XML_BAD = 2;
		private const int AI_XML_UNKNOWN_ACTION = 3;
		private const int AI_XML_UNKNOWN_PRODUCT = 4;
		private const int AI_XML_HID_INVALID = 5;
		private const int AI_XML_HID_BLOCKED = 6;
		private const int AI_XML_HID_DUPLICATE = 7;
		private const int AI_XML_UNKNOWN_USER = 8;
		private const int AI_XML_CDCODE_INVALID = 9;
		private const int AI_XML_INNER_ERROR = 10;
		private const int AI_XML_TOO_MANY_ACTIVATIONS = 11;

		/// <summary>
		/// Placeholders: {0} product id, {1} hardware ID, {2} name, {3} e-mail, {4} key. For
		/// validate requests getRequest swaps the action attribute.
		/// </summary>
		private static string		newRequestTpl = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
<register action=""register"">
	<sid>{0}</sid>
	<hid>{1}</hid><username>{2}</username>
	<email>{3}</email>
	<cdkey>{4}</cdkey>
</register>";

		/// <summary>
		/// {1} is the old hardware ID and {2} the new one, even though newhid comes first;
		/// getRequest passes the CDID as {3}.
		/// </summary>
		private static string		updateRequestTplOld = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
<register action=""update"">
	<sid>{0}</sid>
	<newhid>{2}</newhid>
	<oldhid>{1}</oldhid>
	<userid>{3}</userid>
</register>";

		/// <summary>
		/// Update request keyed by the 34-character key; getRequest passes the e-mail as {3}
		/// userid.
		/// </summary>
		private static string updateRequestTplNew = @"<?xml version=""1.0"" encoding=""utf-8"" ?> 
<register action=""update2"">
<cdkey>{0}</cdkey>
<oldhid>{1}</oldhid>
<newhid>{2}</newhid>
<userid>{3}</userid>";

		private static string		activationServerUrl = "http://reg2.licensing.example/direct.php";

		
		public OnlineActivation()
		{
		}

		public class ServerRequestParams
		{
			/// <summary>
			/// Selects the register request; when false, getRequest builds one of the update
			/// requests.
			/// </summary>
			public bool IsFirstActivation;

			/// <summary>
			/// Takes precedence over IsFirstActivation. It sends a validate request, and the reply
			/// code is decoded by CheckIfOnlyCheck.
			/// </summary>
			public bool bOnlyCheck = false;
			public String Owner = "";
			public String Email = "";
			public String CDID = ""; // CDKey
			public String HID = "";
			public String OldHID = "";
			/// <summary>
			/// Outputs filled in by processResponse during ServerRequest.
			/// </summary>
			public String ResultKey = "";
			public EActivationResult ResultCode = EActivationResult.Unknow;			
		}

		/// <summary>
		/// Shared instance used by WinLicenseAppBilling.UiServerRequest.
		/// </summary>
		public static OnlineActivation _m = new OnlineActivation();

		/// <summary>
		/// Created lazily by the first SaveLastSettings or LoadLastSettings call and then reused.
		/// </summary>
		private static NetIniFile g_Ini = null;

		public static string	RegFolder = "MeldaTra";

		/// <summary>
		/// Resolves the ini file in the RegFolder subfolder of common application data. Errors
		/// while creating the folder are ignored.
		/// </summary>
		private static NetIniFile GetSharedIniDetect()
		{
			string sid = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
			string os = sid + System.IO.Path.DirectorySeparatorChar + RegFolder;
			try
			{
				if (!Directory.Exists(os)) Directory.CreateDirectory(os);
			}
			catch
			{
			}
			return new NetIniFile(new NoPCLImp.PclFileImp(Path.Combine(os, "ActivationData.ini")), false, null);
		}

		/// <summary>
		/// Writes the same values to the shared file and to Options.OsIni, saving each one. LastHID
		/// is written only when save_hid is true, so a failed attempt keeps the previous hardware
		/// ID.
		/// </summary>
		public static void SaveLastSettings(ServerRequestParams p, bool save_hid)
		{
			if (g_Ini == null) g_Ini = GetSharedIniDetect();

			var a = new[] { g_Ini, Options.OsIni };

			
			foreach (var ini in a)
			{
				if (save_hid)
				{
					ini.WriteString(@"Registration", @"LastHID", p.HID);
				}

				ini.WriteString("Registration", "LastUserID", p.CDID);
				ini.WriteString("Registration", "LastName", p.Owner);
				ini.WriteString("Registration", "Email", p.Email);

				// Stores the time in 10-second units. ToFileTime counts 100 ns ticks, and one unit
				// is 100,000,000 ticks, so the count fits in an int.
				ini.WriteInt("Registration", @"LastTime", (int)(DateTime.Now.ToFileTime() / System.TimeSpan.FromSeconds(10).Ticks));

				ini.Save();
			}
		}

		/// <summary>
		/// Uses the shared file unless its LastName is empty; in that case every field comes from
		/// Options.OsIni. A missing or zero LastTime yields DateTime.MinValue.
		/// </summary>
		public static void LoadLastSettings(ref ServerRequestParams p, out DateTime lastTime)
		{
			if (g_Ini == null) g_Ini = GetSharedIniDetect();

			NetIniFile ini = g_Ini;

			var name = g_Ini.ReadString(@"Registration", @"LastName", "");
			if (string.IsNullOrEmpty(name))
			{
				name = Options.OsIni.ReadString(@"Registration", @"LastName", "");
				ini = Options.OsIni;
			}

			p.OldHID = ini.ReadString(@"Registration", @"LastHID", "");

			p.CDID = ini.ReadString("Registration", "LastUserID", "");
			p.Owner = name;
			p.Email = ini.ReadString("Registration", "Email", "");

			int lt = ini.ReadInt("Registration", @"LastTime", 0);
			lastTime = DateTime.MinValue;
			if (lt != 0)
			{
				// Reverses the save conversion; the int times long product is computed as a long.
				lastTime = DateTime.FromFileTime(lt * TimeSpan.FromSeconds(10).Ticks );
			}
		}

		/// <summary>
		/// The numeric value is sent as the sid element.
		/// </summary>
		public enum EProductIDs
		{
			MeldaTra = 1,
			ElmeVex = 7,
			NDI = 10,
		}

		/// <summary>
		/// True only for 6 to 9 characters after trimming, all digits or '#' (the upper bound is
		/// the value 10 of AI_XML_INNER_ERROR). Example: "#123456" passes, "12345" fails.
		/// </summary>
		public static bool IsShareit(string s)
		{
			s = s.ToUpper().Trim();
			if (s.Length < AI_XML_INNER_ERROR)
			{
				if (s.Length < 6) return false;
				foreach (var c in s)
				{
					if (!char.IsDigit(c) && c != '#') return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Requires 34 characters with dashes at indexes 6, 13, 20 and 27, which gives five groups
		/// of six, and only letters, digits or dashes otherwise. char.IsLetterOrDigit also accepts
		/// non-ASCII letters.
		/// </summary>
		public static bool IsCDID(string s)
		{
			s = s.ToUpper().Trim();
			if (s.Length != 34) return false;
			if (s[6] != '-' || s[13] != '-' || s[20] != '-' || s[27] != '-') return false;
			foreach (var c in s)
			{
				if (!char.IsLetterOrDigit(c) && c != '-') return false;
			}
			return true;
		}

		public enum EActivationResult
		{
			Unknow = 0,
			OK = 1,
			Blocked = 2,
			NotFoundInBase = 3,
		}

		/// <summary>
		/// Freeware overrides every state. A registered state with isCurrentAppActived false
		/// reports an invalid license, and any unlisted state yields an empty string.
		/// </summary>
		public static string GetRegistrationStatusString(ELicenseType lt, EngineRegistrationState.ELongRegistrationState state, int days, bool isCurrentAppActived)
		{
			if (lt == ELicenseType.AllFreeware)
				return "Freeware version";

			switch (state)
			{
				case EngineRegistrationState.ELongRegistrationState.ETrial:
					return string.Format(g.GetString("Registration_Trial"), days);
				case EngineRegistrationState.ELongRegistrationState.ERegistered:
					if (isCurrentAppActived)
					{
						return g.GetString("Registration_Registered");
					}
					return g.GetString("Registration_InvalidLicense");
				case EngineRegistrationState.ELongRegistrationState.ETrialExpired:
					return g.GetString("Registration_InvalidLicense");
				case EngineRegistrationState.ELongRegistrationState.ETrialExpired2:
					return g.GetString("Registration_InvalidLicense");
				case EngineRegistrationState.ELongRegistrationState.EDeactivated:
					return g.GetString("RegistrationNoMoreHW_IdChangesAllowed");
				case EngineRegistrationState.ELongRegistrationState.Expired:
					return g.GetString("Registration_LicenseKeyExpired");
			}

			return "";
		}

		/// <summary>
		/// Returns an empty string on success, otherwise a message. Any exception becomes
		/// "Exception!" plus its message, and ResultCode then keeps the value it had before the
		/// call.
		/// </summary>
		public string ServerRequest(ServerRequestParams requestParams, EProductIDs id)
		{
			// Saves without the hardware ID but refreshes LastTime, which the two-hour gate in
			// TryAutoupdateKey reads.
			SaveLastSettings(requestParams, false);
			string result = "";

			try
			{
				// create http request
				System.Net.HttpWebRequest	req = System.Net.WebRequest.Create(activationServerUrl) as System.Net.HttpWebRequest;
				string						request = getRequest(requestParams, id);

				System.Text.UTF8Encoding	encoding = new System.Text.UTF8Encoding();
				// The XML is appended to the form field as is.
				string						reqArg = "request=" + request;
				byte []						reqData = encoding.GetBytes(reqArg);

				req.Method = "POST";
				req.ContentLength = reqData.Length;
				req.ContentType = "application/x-www-form-urlencoded";
				// One connection per request, and the body is sent without waiting for a 100
				// Continue reply.
				req.KeepAlive = false;
				req.ServicePoint.Expect100Continue = false;
				req.Proxy = (System.Net.IWebProxy)NoPCLImp.ProxySettings.Get();

				// send request & receive response
				using ( System.IO.Stream write = req.GetRequestStream() )
				{
					write.Write(reqData, 0, reqData.Length);
					write.Close();
				}
				System.Net.HttpWebResponse responce = req.GetResponse() as System.Net.HttpWebResponse;

				string responceString = "";
				using ( System.IO.Stream read = responce.GetResponseStream() )
				{
					using ( System.IO.StreamReader reader = new System.IO.StreamReader(read) )
					{
						responceString = reader.ReadToEnd();
					}
				}
				// process response
				result = processResponse(responceString, out requestParams.ResultKey, out requestParams.ResultCode, requestParams.bOnlyCheck);
			}
			catch (Exception e)
			{
				result = "Exception!\n" + e.Message;
			}

			UILog.Log("regc: " + result + " -- "+ requestParams.ResultCode.ToString());

			return result;
		}

		/// <summary>
		/// Picks one of three requests. A validate request takes precedence, then register for a
		/// first activation, then update. For example, a first activation with product id 1 fills
		/// the register template with sid 1.
		/// </summary>
		private string getRequest(ServerRequestParams p, EProductIDs id)
		{
			int sid = (int)id;			
			string req = "";

			if (p.bOnlyCheck)
			{
				req = string.Format(newRequestTpl.Replace(@"""register""", @"""validate"""),
				   sid, p.HID, p.Owner, p.Email, p.CDID);
			}
			else
				if (p.IsFirstActivation)
				{
					req = string.Format(newRequestTpl,
					   sid, p.HID, p.Owner, p.Email, p.CDID);
				}
				else
				{
					// The newer update needs a 34-character key and an e-mail; otherwise the older
					// update is used, with the CDID sent as userid.
					if (p.CDID.Trim().Length == 34 && !string.IsNullOrEmpty(p.Email))
					{
						req = string.Format(updateRequestTplNew, p.CDID, p.OldHID, p.HID, p.Email);
					}
					else
					{
						req = string.Format(updateRequestTplOld,
							sid, p.OldHID, p.HID, p.CDID);
					}
				}

			return req;
		}


		/// <summary>
		/// Maps the validate reply codes: "0" is OK, "1" is an unknown user, "2" is blocked, and
		/// anything else is Unknow.
		/// </summary>
		private EActivationResult CheckIfOnlyCheck(string value, out string errstr)
		{
			switch (value)
			{
				case "0"://op_Ok
					errstr = "";
					return EActivationResult.OK;

				case "1":
					errstr = g.GetString("Activation_Unknown_User");
					return EActivationResult.NotFoundInBase;

				case "2":
					errstr = g.GetString("Activation_HID_Is_Blocked");
					return EActivationResult.Blocked;

				default:
					errstr = "unknow";
					return EActivationResult.Unknow;
			}
		}

		/// <summary>
		/// Looks first for activation-success/code, then for activation-error/code, and returns ""
		/// on success or a user-facing message otherwise.
		/// </summary>
		private string processResponse(string response, out string key, out EActivationResult result, bool onlyCheck)
		{
			// In check mode the bare reply "Internal Error" counts as an unknown key rather than a
			// parse failure.
			if (onlyCheck && response == "Internal Error")
			{
				key = "";
				result = EActivationResult.NotFoundInBase;
				return "";
			}			

			result = EActivationResult.Unknow;
			string errorString = "";
			key = "";
			try
			{
				System.Xml.XmlDocument			doc = new System.Xml.XmlDocument();
				// Turns off resolution of external DTDs and entities while parsing the reply.
				doc.XmlResolver = null;
				doc.LoadXml(response);

				System.Xml.XPath.XPathNavigator	nav = doc.CreateNavigator();
				System.Xml.XPath.XPathNodeIterator myIter = (System.Xml.XPath.XPathNodeIterator)nav.Evaluate("//activation-success/code");

				if( myIter.MoveNext() )
				{
					result = EActivationResult.OK;

					if (onlyCheck)
					{
						// In check mode the success code is a status value, so the result can
						// still be blocked or not found.
						result = CheckIfOnlyCheck(myIter.Current.InnerXml.Trim(), out errorString);                        
					}
					else key = myIter.Current.InnerXml;

					return "";
				}

				myIter = (System.Xml.XPath.XPathNodeIterator)nav.Evaluate("//activation-error/code");

				if( myIter.MoveNext() )
				{
					if (onlyCheck)
                    {
						result = CheckIfOnlyCheck(myIter.Current.InnerXml.Trim(), out errorString);
                    }
                    else
					{
                        // A non-numeric code throws here and ends up in the catch below as an XML
                        // parsing error.
                        int error = int.Parse(myIter.Current.InnerXml);
                        errorString = "Unknown server answer.";

                        switch (error)
                        {
                            case AI_XML_EMPTY:
                                errorString = "Server has received empty XML.";
                                break;
                            case AI_XML_HID_DUPLICATE:
                                errorString = "Server has received bad XML. Hid Dublicate";
                                break;
                            case AI_XML_BAD:
                                errorString = "Server has received bad XML.";
                                break;
                            case AI_XML_UNKNOWN_ACTION:
                                errorString = "Unknow XML format.";
                                break;
                            case AI_XML_UNKNOWN_PRODUCT:
                                errorString = "Unknow product ID number.";
                                break;
                            case AI_XML_HID_INVALID:
                                errorString = g.GetString("Activation_Invalid_HID_format");
                                break;
                            case AI_XML_HID_BLOCKED:
								// Only codes 6 and 9 change the result; every other error leaves
								// it Unknow.
								result = EActivationResult.Blocked;
                                errorString = g.GetString("Activation_HID_Is_Blocked");
                                break;
                            case AI_XML_UNKNOWN_USER:								
                                errorString = g.GetString("Activation_Unknown_User");
								break;
                            case AI_XML_CDCODE_INVALID:
								result = EActivationResult.NotFoundInBase;
                                errorString = g.GetString("Activation_CDID_not_founded_in_base");
                                break;
                            case AI_XML_INNER_ERROR:
                                errorString = "Internal error of server.";
                                break;
                            case AI_XML_TOO_MANY_ACTIVATIONS:
                                    // The message includes the next-action value sent by the
                                    // server, or falls back to the internal-error text when none
                                    // is present.
                                    myIter = (System.Xml.XPath.XPathNodeIterator)nav.Evaluate("//activation-error/next-action");
                                    if (myIter .MoveNext())
                                    {
                                        string url = myIter.Current.InnerXml;
                                        errorString = string.Format(g.GetString("Activation_The_limit_of_activation_is_exceeded"), url);
                                    }
                                    else
                                    {
                                        errorString = "Internal error of server.";
                                    }
                                 
                                break;
                        }
                    }
                    return errorString;
				}
                // Neither a success nor an error element was found.
                return "Error in answer format";
			}
			catch(Exception exc)
			{
				result = EActivationResult.Unknow;
				return "XML Parsing error: " + exc.Message;
			}		
		}
	}
}
