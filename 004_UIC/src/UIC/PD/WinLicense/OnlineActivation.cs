/*
 * Client for online activation. It saves the last registration inputs to two INI stores, checks
 * key formats, turns license states into status text, and POSTs an XML request to the activation
 * server as a form field before parsing the XML reply. ServerRequest first saves the settings
 * (without the hardware ID), then getRequest picks a template by mode: check-only, first
 * activation or update. processResponse writes the result key and code back into the same
 * ServerRequestParams object. The shared INI handle g_Ini is created lazily by the first save or
 * load and then reused.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using CPC.Loc;
using Tools;
using NoPCL;
using NoPCLImp;


namespace UIC.PD.WinLicense
{
	public class OnlineActivation
	{
		/// <summary>
		/// Codes read from the activation-error element in the server reply; processResponse turns
		/// each one into a message.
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
		/// Register request template. Its placeholders are product ID, hardware ID, user name,
		/// e-mail and key, and getRequest reuses it for validation by changing the action value.
		/// </summary>
		private static string newRequestTpl =
			"<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n" +
			"<register action=\"register\">\n" +
			"\t<sid>{0}</sid>\n" +
			"\t<hid>{1}</hid>" +
			"<username>{2}</username>\n" +
			"\t<email>{3}</email>\n" +
			"\t<cdkey>{4}</cdkey>\n" +
			"</register>";

		/// <summary>
		/// Older update request template, used when the key or e-mail does not fit the newer form.
		/// getRequest fills placeholders 0 to 3.
		/// </summary>
		private static string updateRequestTplOld =
		   "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n" +
		   "<register action=\"update\">\n" +
		   "\t<sid>{0}</sid>\n" +
		   "\t<newhid>{2}</newhid>\n" +
		   "\t<oldhid>{1}</oldhid>\n" +
		   "\t<userid>{3}</userid>\n" + // cd ключ
		   "</register>";

		/// <summary>
		/// Newer update request template, used for a 34-character key with an e-mail present. The
		/// userid element receives the e-mail.
		/// </summary>
		private static string updateRequestTplNew =
			"<?xml version=\"1.0\" encoding=\"utf-8\" ?> \n" +
			"<register action=\"update2\">\n" +
			"<cdkey>{0}</cdkey>\n" +  // cd ключ
			"<oldhid>{1}</oldhid>\n" +
			"<newhid>{2}</newhid>\n" + 
			"<userid>{3}</userid>";

		private static string activationServerUrl = "http://reg.example/direct.php";
		public static OnlineActivation _m = new OnlineActivation();

		/// <summary>
		/// Product IDs sent as the sid element of register and validate requests.
		/// </summary>
		public enum EProductIDs
		{
			ProgDVB = 1,
			ProgDVBNet = 7,
			NDI = 10,
		}

	    /// <summary>
	    /// Outcome stored in ServerRequestParams.ResultCode by processResponse.
	    /// </summary>
	    public enum EActivationResult
	    {
	        Unknow,
	        OK,
	        Blocked,
	        NotFoundInBase
	    }

		static Tools.NetIniFile GetSharedIniDetect()
		{
			// The folder is the common application data folder plus RegFolder. Errors while
			// creating it are swallowed and the INI object is still built.
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + System.IO.Path.DirectorySeparatorChar + RegFolder;
            try
            {
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
            }
            catch { }

			Tools.NetIniFile ini = new NetIniFile(new PclFileImp(Path.Combine(folder, "ActivationData.ini")), false, null);

			return ini;
		}

		static NetIniFile g_Ini = null;

		/// <summary>
		/// Subfolder name for the shared INI. It is read only when g_Ini is first created, so
		/// changing it later has no effect.
		/// </summary>
		static public string RegFolder = "ProgDVB";

		public static void SaveLastSettings(ServerRequestParams p, bool save_hid)
		{
			if (g_Ini == null)
			{
				g_Ini = GetSharedIniDetect();
			}

			// The same values are written to the shared INI and to the options INI, and each file
			// is saved right away.
			var iniFiles = new Tools.NetIniFile[] { g_Ini, Options.OsIni };
			
			foreach(var ini in iniFiles)
			{
				// The hardware ID goes into LastHID only on request; ServerRequest passes false.
				if (save_hid)
					ini.WriteString("Registration", "LastHID", p.HID); 

				ini.WriteString("Registration", "LastUserID", p.CDID);
				ini.WriteString("Registration", "LastName", p.Owner);
				ini.WriteString("Registration", "Email", p.Email);
				// The time is stored in 10-second units of file time so it fits an int, since each
				// unit is 100,000,000 ticks. LoadLastSettings multiplies it back.
				ini.WriteInt("Registration", "LastTime", (int)(System.DateTime.Now.ToFileTime() / TimeSpan.FromSeconds(10).Ticks));
				ini.Save();
			}
		}

		public static void LoadLastSettings(ref ServerRequestParams p, out DateTime lastTime)
		{
			if (g_Ini == null)
			{
				g_Ini = GetSharedIniDetect();
			}

			Tools.NetIniFile ini = g_Ini;

			// The shared INI is used when it holds a saved name. Otherwise every field, including
			// the name, is read from the options INI.
			string sLastName =  g_Ini.ReadString("Registration", "LastName", "");

			if (string.IsNullOrEmpty(sLastName))
			{
				sLastName = Options.OsIni.ReadString("Registration", "LastName", "");
				ini = Options.OsIni;
			}


            p.OldHID  = ini.ReadString("Registration", "LastHID", "");
            p.CDID    = ini.ReadString("Registration", "LastUserID", "");
			p.Owner = sLastName;
			p.Email = ini.ReadString("Registration", "Email", "");

            int t = ini.ReadInt("Registration", "LastTime", 0);
            // DateTime.MinValue means no time was stored (a stored value of 0).
            lastTime = DateTime.MinValue;
            if (t != 0)
                lastTime = DateTime.FromFileTime(t * TimeSpan.FromSeconds(10).Ticks);
		}

		/// <summary>
		/// Accepts 6 to 9 characters made only of digits or '#'. For example, "123456" passes,
		/// while "12345" and "1234567890" fail.
		/// </summary>
		public static bool IsShareit(string s)
		{
			s = s.ToUpper().Trim();
			if (s.Length >= 10)
				return false;
			if (s.Length < 6)
				return false;
			foreach (char c in s)
			{
				if (!Char.IsDigit(c) && c != '#')
					return false;
			}
			return true;
		}

		/// <summary>
		/// Key form: exactly 34 characters, with dashes at indexes 6, 13, 20 and 27 and letters or
		/// digits in the five six-character groups between them.
		/// </summary>
		public static bool IsCDID(string s)
		{
			s = s.ToUpper().Trim();
			if (s.Length != 34)
				return false;
			if (s[6] != '-')
				return false;
			if (s[13] != '-')
				return false;
			if (s[20] != '-')
				return false;
			if (s[27] != '-')
				return false;
			foreach (char c in s)
				if (!(Char.IsLetterOrDigit(c) || (c == '-')))
					return false;
			return true;
		}

        public static string GetRegistrationStatusString(BaseEngine.ELicenseType lt, BaseEngine.EngineRegistrationState.ELongRegistrationState state, int days, bool isCurrentAppActived)
        {
            // The free license type always reports a freeware status, whatever the registration
            // state.
            if (lt == BaseEngine.ELicenseType.PD)
                return "Freeware version";

            switch (state)
            {
                case BaseEngine.EngineRegistrationState.ELongRegistrationState.NonRegistred:
                    return String.Format(g.GetString("Registration_Trial"), days);
                case BaseEngine.EngineRegistrationState.ELongRegistrationState.Registered:
                    // A registered state where this app is not activated is shown as an invalid
                    // license.
                    return isCurrentAppActived ? g.GetString("Registration_Registered") : g.GetString("Registration_InvalidLicense");
                case BaseEngine.EngineRegistrationState.ELongRegistrationState.Invalid:
                    return g.GetString("Registration_InvalidLicense");
                case BaseEngine.EngineRegistrationState.ELongRegistrationState.NotValidInCurrentMachine:
                    return g.GetString("Registration_InvalidLicense");
                case BaseEngine.EngineRegistrationState.ELongRegistrationState.NoMoreHW_IdChangesAllowed:
                    return g.GetString("RegistrationNoMoreHW_IdChangesAllowed");
                case BaseEngine.EngineRegistrationState.ELongRegistrationState.Expired:
                    return g.GetString("Registration_LicenseKeyExpired");
                default:
                    return "";
            }

        }

		public string ServerRequest(ServerRequestParams requestParams, EProductIDs id)
		{
			// The inputs are saved before sending, without the hardware ID.
			SaveLastSettings(requestParams, false);
			string RequestResult = "";

			try
			{
				//create a request object for activation request
				HttpWebRequest activationRequest =
					WebRequest.Create(activationServerUrl) as HttpWebRequest;

				//create a data buffer for activation_request
				string _requestStr = getRequest(requestParams, id);
				UTF8Encoding enc = new UTF8Encoding();
				// The XML is sent as the value of a single "request" form field, encoded as UTF-8.
				string reqeust = "request=" + _requestStr;
				Byte[] _requestBytes = enc.GetBytes(reqeust);

				//prepare all the information for activation request
				activationRequest.Method = "POST";
				activationRequest.ContentLength = _requestBytes.Length;
				activationRequest.ContentType = "application/x-www-form-urlencoded";
				// Keep-alive and 100-continue are turned off, and the proxy comes from the app's
				// proxy settings.
				activationRequest.KeepAlive = false;
				activationRequest.ServicePoint.Expect100Continue = false;
                activationRequest.Proxy = ProxySettings.Get();

				//send activation_request to activation_server
				using (Stream postStream = activationRequest.GetRequestStream())
				{
					postStream.Write(_requestBytes, 0, _requestBytes.Length);
					postStream.Close();
				}

				//get response from activation_server
				HttpWebResponse hs =
					activationRequest.GetResponse() as HttpWebResponse;

				string responseXml = "";
				using (Stream responseStream = hs.GetResponseStream())
				{
					using (StreamReader readStream =
						new StreamReader(responseStream))
					{
						responseXml = (readStream.ReadToEnd());
					}
				}

				//process xml content to abstract useful information, such as status code, or server response
				RequestResult = processResponse(responseXml,
                    out requestParams.ResultKey,
                    out requestParams.ResultCode,
                    requestParams.bOnlyCheck);


			}
			catch (Exception e)
			{
				// Any network or response exception becomes the returned text, and ResultCode
				// keeps its previous value.
				RequestResult = "Exception!\n" + e.Message;
			}
            CPC.UILog.Log("regc: " + RequestResult + " -- " + requestParams.ResultCode.ToString());
			return RequestResult;
		}

		string getRequest(ServerRequestParams p, EProductIDs id)
		{
            int pid = (int)id;

            string request = "";
            // Precedence: check-only first, then first activation, otherwise an update request.
            if (p.bOnlyCheck)
            {
                // Validation reuses the register template with the quoted action value "register"
                // replaced by "validate".
                request = string.Format(newRequestTpl.Replace("\"register\"", "\"validate\""), 
                    pid, p.HID, p.Owner, p.Email, p.CDID);
            }
            else if (p.IsFirstActivation)
				request = string.Format(newRequestTpl, pid, p.HID, p.Owner, p.Email, p.CDID);
			else
			{
				// The newer update form is used only for a 34-character trimmed key with a
				// non-empty e-mail.
				if (p.CDID.Trim().Length == 34 && !string.IsNullOrEmpty(p.Email))
					request = string.Format(updateRequestTplNew, p.CDID, p.OldHID, p.HID, p.Email);
				else
					request = string.Format(updateRequestTplOld, pid, p.HID, p.OldHID, p.CDID);
			}

			return request;
		}

        /// <summary>
        /// Maps validation codes: "0" is OK, "1" is not found, "2" is blocked, and anything else is
        /// unknown with the text "unknow".
        /// </summary>
        EActivationResult CheckIfOnlyCheck(string value, out string errstr)
        {
			switch (value)
			{
				case "0":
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
        /// Returns an empty string on success and error text otherwise. The key is filled only on a
        /// success outside check mode.
        /// </summary>
        string processResponse(string response, out string key, out EActivationResult result, bool onlyCheck)
		{
            // In check mode, a plain "Internal Error" body counts as not found and returns no
            // error text.
            if (onlyCheck && response == "Internal Error")
            {
                key = "";
                result = EActivationResult.NotFoundInBase;
                return "";
            }
            result = EActivationResult.Unknow;
            string errstr = "";
			key = "";
			try
			{
				//loading response xml content
				XmlDocument xmlDoc = new XmlDocument();
				// With a null resolver, LoadXml resolves no external resources.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(response);
				XPathNavigator navEvaluator = xmlDoc.CreateNavigator();
				// Success is a code element under activation-success anywhere in the reply.
				XPathNodeIterator XPathNodeIt = navEvaluator.Evaluate("//activation-success/code") as XPathNodeIterator;

				//find out the result code to determine if the activation is succesful...
				if (XPathNodeIt.MoveNext())
				{
					result = EActivationResult.OK;
                    if (onlyCheck)
                    {
                        result = CheckIfOnlyCheck(XPathNodeIt.Current.InnerXml.Trim(), out errstr);
                    }
                    else
    					key = XPathNodeIt.Current.InnerXml;

					return "";
				}
				else
				{
					XPathNodeIt = navEvaluator.Evaluate("//activation-error/code") as XPathNodeIterator;
					//unsuccessful case, check the reason.
					if (XPathNodeIt.MoveNext())
                    {
						if (onlyCheck)
						{
                            result = CheckIfOnlyCheck(XPathNodeIt.Current.InnerXml.Trim(), out errstr);
						}
						else
						{
							// A non-numeric code throws and is caught below as an XML parsing
							// error.
							int errorCode = int.Parse(XPathNodeIt.Current.InnerXml);

							// Default text for codes that have no case below.
							errstr = "Unknown server answer.";

							switch (errorCode)
							{
								case OnlineActivation.AI_XML_EMPTY:
									errstr = "Server has received empty XML.";
									break;
								case OnlineActivation.AI_XML_HID_DUPLICATE:
									errstr = "Server has received bad XML. Hid Dublicate";
									break;
								case OnlineActivation.AI_XML_BAD:
									errstr = "Server has received bad XML.";
									break;
								case OnlineActivation.AI_XML_UNKNOWN_ACTION:
									errstr = "Unknow XML format.";
									break;
								case OnlineActivation.AI_XML_UNKNOWN_PRODUCT:
									errstr = "Unknow product ID number.";
									break;
								case OnlineActivation.AI_XML_HID_INVALID:
									errstr = g.GetString("Activation_Invalid_HID_format");
									break;
								case OnlineActivation.AI_XML_HID_BLOCKED:
                                    // Only the blocked and key-not-found codes set a specific
                                    // result; other error codes leave it as Unknow.
                                    result = EActivationResult.Blocked;
									errstr = g.GetString("Activation_HID_Is_Blocked");
									break;
								case OnlineActivation.AI_XML_UNKNOWN_USER:
									errstr = g.GetString("Activation_Unknown_User");
									break;
								case OnlineActivation.AI_XML_CDCODE_INVALID:
                                    result = EActivationResult.NotFoundInBase;
									errstr = g.GetString("Activation_CDID_not_founded_in_base");
									break;
								case OnlineActivation.AI_XML_INNER_ERROR:
									errstr = "Internal error of server.";
									break;
								case OnlineActivation.AI_XML_TOO_MANY_ACTIVATIONS:
									// For too many activations, the next-action text from the
									// reply is inserted into the localized message.
									XPathNodeIt = navEvaluator.Evaluate("//activation-error/next-action") as XPathNodeIterator;
									if (XPathNodeIt.MoveNext())
									{
										string today = XPathNodeIt.Current.InnerXml;
										errstr = String.Format(g.GetString("Activation_The_limit_of_activation_is_exceeded"), today);
									}
									else
									{
										errstr = "Internal error of server.";
									}
									break;
							}
						}
						return errstr;
					}
					// Reached when the reply has neither a success code nor an error code.
					return "Error in answer format";
				}
			}
			catch (Exception ex)
			{
                result = EActivationResult.Unknow;
				errstr = "XML Parsing error: " + ex.Message;
				return errstr;
			}
		}

		/// <summary>
		/// Holds the request inputs and, after ServerRequest, its ResultKey and ResultCode.
		/// </summary>
		public class ServerRequestParams
		{
			public string Owner = "";
			public string Email = "";
			public string CDID = "";
			public string HID = "";
			public string OldHID = "";
			public string ResultKey = "";
			public bool bOnlyCheck = false;
            public bool IsFirstActivation = false;
            public EActivationResult ResultCode = EActivationResult.Unknow;
		}
	}
}
