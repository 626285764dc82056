/*
 * Sends changed stream settings to the portal and reads its reply. The constructor reports through
 * needUdate whether the source server or the bitrate differs from the session settings. MakeUrl
 * packs whichever of them differ into one set_settings query. ParseResult treats any message
 * element as an error and rolls those values back.
 */
#region

using ElmeVex.Providers.CydanorBase;

#endregion

namespace ElmeVex.Providers.RodinaTV
{
	internal class SetSettingsCommand : SetSettingsBaseCommand
	{
		#region Constructors

		internal SetSettingsCommand(SessionSettings ss, out bool needUdate, bool bUpdateListAfterSettings) :
			base(RodinaTVApiManager._m, ss, bUpdateListAfterSettings)
		{
			needUdate = (NeedUpdateBitrate()) || (NeedUpdateSourceSercer());
		}

		#endregion Constructors

		protected override string MakeUrl()
		{
			var keyCommand = "";
			var valueCommand = "";

			if (NeedUpdateSourceSercer())
			{
				keyCommand = "dc";
				valueCommand = m_Settings.CurrentSourceServer.ID;
			}
			if (NeedUpdateBitrate())
			{
				// When both differ, keys and values are pipe-joined in matching order, giving
				// key=dc|bitrate;value=serverID|bitrateID.
				if (keyCommand != "")
				{
					keyCommand += "|";
					valueCommand += "|";
				}

				keyCommand += "bitrate";
				valueCommand += m_Settings.CurrentBitrate.ID;
			}
			var url = string.Format("{0}?token={1}&query=set_settings&key={2};value={3}", m_Session2.m_Portal,
			                        m_Session2.m_Token, keyCommand, valueCommand);
			return url;
		}

		private bool NeedUpdateSourceSercer()
		{
			return (m_Settings.CurrentSourceServer != null &&
			        m_SessionSettings.m_SourceServer != m_Settings.m_SourceServer);
		}

		private bool NeedUpdateBitrate()
		{
			return (m_Settings.CurrentBitrate != null) && !(m_SessionSettings.m_Bitrate == m_Settings.m_Bitrate);
		}

		#region Methods

		/// <summary>
		/// Разбор ответа
		/// </summary>
		/// <param name="text">Ответ сервера</param>
		/// <returns>null - парсинг отработал успешно, иначе текст ошибки</returns>
		protected override string ParseResult(string text)
		{
			string error = null;
			try
			{
				var stringReader = new System.IO.StringReader(text);

				using (var reader = new System.Xml.XmlTextReader(stringReader))
				{
					// A null resolver stops the reader from fetching external resources that the
					// reply refers to.
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (!reader.IsStartElement()) continue;
						switch (reader.Name.ToLower())
						{
							case "message":
								error = reader.ReadString();
								m_Log.WriteLine(error);
								break;
							default:
								break;
						}
					}
				}
			}
			catch
			{
				// Any exception while parsing is turned into an error, so the rollback below still
				// runs.
				error = "Crash in parser!!!";
				m_Log.WriteLine(error);
			}
			// A message element with empty text counts as success and leaves the new values in
			// place.
			if (!string.IsNullOrEmpty(error))
			{
				m_Settings.m_Bitrate = m_SessionSettings.m_Bitrate;
				m_Settings.m_SourceServer = m_SessionSettings.m_SourceServer;
			}
			return error;
		}

		#endregion
	}
}
