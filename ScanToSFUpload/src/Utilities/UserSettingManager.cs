/*
 * Keeps three user settings (addTimeOut, timeOut and autoCloseAfterUpload) in an XML file under
 * the user's ApplicationData folder and moves them between that file and GlobalInfo. Create makes
 * the folder when it is absent and, only if the file is missing, calls Save to write the current
 * GlobalInfo values. Save rewrites the whole file, and Get reads it back into GlobalInfo. Save
 * depends on the folder existing, so on a fresh machine Create must run before it. Create, Save
 * and Get log the failures they catch and return a CommonConst code.
 */
using System;
using System.IO;
using System.Xml;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.Utilities
{
	class UserSettingManager
	{
		#region Constant

		public const string SETTING_FILE_NAME = "UserSetting.xml";

		/// <summary>
		/// {0} is the ApplicationData folder; with C:\AppData the file is
		/// C:\AppData\TELDANEX\ScanToOffice\ScanToSF\UserSetting.xml.
		/// </summary>
		private const string SETTING_FILE_PATH = "{0}\\TELDANEX\\ScanToOffice\\ScanToSF";

		/// <summary>
		/// The file has the shape configuration &gt; connect &gt; add(key=addTimeOut),
		/// add(key=timeOut), and configuration &gt; uploadView &gt; add(key=autoCloseAfterUpload),
		/// with each add holding its setting in a value attribute.
		/// </summary>
		private const string NODE_CONF              = "configuration";
		private const string NODE_CONNECT           = "connect";
		private const string NODE_UPLOADVIEW        = "uploadView";
		private const string NODE_ADD               = "add";
		private const string ATT_KEY                = "key";
		private const string ATT_VALUE              = "value";
		private const string ATT_ADDTIMEOUT         = "addTimeOut";
		private const string ATT_TIMEOUT            = "timeOut";
		private const string ATT_AUTO_CLOSE         = "autoCloseAfterUpload";
		/// <summary>
		/// Auto-close is stored as "1" for true and "0" for false. For any other text, Get leaves
		/// the flag unchanged.
		/// </summary>
		private const string AUTO_CLOSE_UNCHECKED   = "0";
		private const string AUTO_CLOSE_CHECKED     = "1";
		/// <summary>
		/// Timeouts read from the file must be strictly greater than this, so 0 and negative values
		/// are rejected.
		/// </summary>
		private const int    MINI_TIME_OUT          = 0;
		private const string INDENT_CHARS = "  ";
		#endregion

		#region Processing About File

		public static bool Exist()
		{
			string filepath = String.Format( SETTING_FILE_PATH, Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) );
			filepath        = filepath + Path.DirectorySeparatorChar + SETTING_FILE_NAME;
			// Only the file's presence is checked, so an unreadable or malformed file still counts
			// as existing.
			return File.Exists( filepath );
		}

		/// <summary>
		/// ApplicationDataフォルダ配下に設定ファイル(UserSetting.xml)を生成する
		/// </summary>
		public static int Create()
		{
			string directoryPath = String.Format( SETTING_FILE_PATH, Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) );

			if ( !Directory.Exists( directoryPath ) )
			{
				try
				{
					// CreateDirectory also creates any missing parent folders, so TELDANEX and
					// ScanToOffice need not exist beforehand.
					Directory.CreateDirectory( directoryPath );
				}
				catch ( UnauthorizedAccessException uae)
				{
					LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Create: " + uae.Message, CommonConst.RC_USER_SETTING_NOAUTH );
					return CommonConst.RC_USER_SETTING_NOAUTH;
				}
				catch ( System.Exception exc )
				{
					LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Create: " + exc.Message, CommonConst.RC_USER_SETTING_OTHER );
					return CommonConst.RC_USER_SETTING_OTHER;
				}
			}

			string fullpath = directoryPath + System.IO.Path.DirectorySeparatorChar + SETTING_FILE_NAME;
			// An existing file is left as it is, so Create never overwrites saved settings, and it
			// returns RC_NORMAL without reading them.
			if( !File.Exists( fullpath ) )
			{
				// Save's code is passed through, so a write failure reports NOAUTH or OTHER just
				// as a folder failure does.
				int code = Save();
				return code;
			}

			return CommonConst.RC_NORMAL;
		}
		
		/// <summary>
		/// 設定ファイルに設定値を保存する
		/// </summary>
		public static int Save()
		{
			try
			{
				string fullPath = String.Format( SETTING_FILE_PATH, Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) );
				fullPath = fullPath + Path.DirectorySeparatorChar + SETTING_FILE_NAME;

				// FileMode.Create truncates an existing file, so each Save replaces every setting
				// with the current GlobalInfo values. If the folder is missing, the open fails and
				// the catch-all returns RC_USER_SETTING_OTHER.
				using ( FileStream fs = new FileStream( fullPath, FileMode.Create, FileAccess.Write ) )
				{
					XmlWriterSettings settings = new XmlWriterSettings();
					settings.Indent       = true;
					settings.IndentChars  = INDENT_CHARS;

					using ( XmlWriter writer = XmlWriter.Create( fs, settings ) )
					{
						writer.WriteStartElement( NODE_CONF );
						
						writer.WriteStartElement( NODE_CONNECT );

						writer.WriteStartElement( NODE_ADD );
						writer.WriteAttributeString ( ATT_KEY, ATT_ADDTIMEOUT );
						writer.WriteAttributeString ( ATT_VALUE, GlobalInfo.AddTimeout.ToString() );
						writer.WriteEndElement();

						writer.WriteStartElement( NODE_ADD );
						writer.WriteAttributeString ( ATT_KEY, ATT_TIMEOUT );
						writer.WriteAttributeString ( ATT_VALUE, GlobalInfo.Timeout.ToString() );
						writer.WriteEndElement();

						// Closes connect so that uploadView becomes its sibling under
						// configuration.
						writer.WriteEndElement();

						writer.WriteStartElement( NODE_UPLOADVIEW );

						writer.WriteStartElement( NODE_ADD );
						writer.WriteAttributeString ( ATT_KEY, ATT_AUTO_CLOSE );
						if ( GlobalInfo.AutoCloseAfterUpload )
						{
							writer.WriteAttributeString ( ATT_VALUE, AUTO_CLOSE_CHECKED );
						}
						else
						{
							writer.WriteAttributeString ( ATT_VALUE, AUTO_CLOSE_UNCHECKED );
						}
						writer.WriteEndElement();

						writer.WriteEndElement();
						writer.Flush();
					}
				}
				return CommonConst.RC_NORMAL;
			}
			catch ( UnauthorizedAccessException uae )
			{
				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Save: " + uae.Message, CommonConst.RC_USER_SETTING_NOAUTH );
				return CommonConst.RC_USER_SETTING_NOAUTH;
			}
			catch ( System.Security.SecurityException se )
			{
				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Save: " + se.Message, CommonConst.RC_USER_SETTING_NOAUTH );
				return CommonConst.RC_USER_SETTING_NOAUTH;
			}
			catch ( System.Exception exc )
			{
				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Save: " + exc.Message, CommonConst.RC_USER_SETTING_OTHER );
				return CommonConst.RC_USER_SETTING_OTHER;
			}
		}
		
		/// <summary>
		/// 設定ファイルから設定値を取得し静的クラス(GlobalInfo)に格納する
		/// </summary>
		public static int Get()
		{
			string fullPath = String.Format( SETTING_FILE_PATH, Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) );
			fullPath = fullPath + Path.DirectorySeparatorChar + SETTING_FILE_NAME;

			try
			{
				using ( XmlTextReader reader = new XmlTextReader( fullPath ) )
				{
					// With no resolver, external entities and DTDs referenced by the file are not
					// fetched while reading.
					reader.XmlResolver = null;
					// Elements are matched by name and key attribute only, not by parent, so an
					// add in either section is accepted. If a key appears twice, the later valid
					// value wins.
					while( reader.Read() )
					{
						if ( reader.NodeType == XmlNodeType.Element )
						{
							if ( reader.LocalName.Equals( NODE_ADD ) && reader.GetAttribute ( ATT_KEY ) == ATT_ADDTIMEOUT )
							{
								int value;
								// TryParse fails on a missing value attribute or on non-integer
								// text. GlobalInfo then keeps its current value and loading
								// continues with only a warning.
								if ( !int.TryParse( reader.GetAttribute( ATT_VALUE ), out value ) )
								{
									LogManager.GetInstance().Write( LogLevel.WARN, "Warn :UserSettingManager::Get: Invalid addTimeout value.", CommonConst.RC_NORMAL  );
								}
								else
								{
									// For example, value="30000" is stored, while "0" or "-5" only
									// logs a warning.
									if ( value > MINI_TIME_OUT )
									{
										GlobalInfo.AddTimeout = value;
									}
									else
									{
										LogManager.GetInstance().Write( LogLevel.WARN, "Warn :UserSettingManager::Get: addTimeout value is too small.", CommonConst.RC_NORMAL );
									}
								}
							}
							else if ( reader.LocalName.Equals( NODE_ADD ) && reader.GetAttribute ( ATT_KEY ) == ATT_TIMEOUT )
							{
								int value;
								// Same rules as addTimeOut: an unparsable or non-positive value
								// leaves GlobalInfo.Timeout unchanged.
								if ( !int.TryParse( reader.GetAttribute( ATT_VALUE ), out value ) )
								{
									LogManager.GetInstance().Write( LogLevel.WARN, "Warn :UserSettingManager::Get: Invalid timeout value.", CommonConst.RC_NORMAL  );
								}
								else
								{
									if ( value > MINI_TIME_OUT )
									{
										GlobalInfo.Timeout = value;
									}
									else
									{
										LogManager.GetInstance().Write( LogLevel.WARN, "Warn :UserSettingManager::Get: timeout value is too small.", CommonConst.RC_NORMAL  );
									}
								}
							}
							else if ( reader.LocalName.Equals( NODE_ADD ) && reader.GetAttribute ( ATT_KEY ) == ATT_AUTO_CLOSE )
							{
								string value = reader.GetAttribute( ATT_VALUE );
								// Matching is exact, so "true" or " 1" falls to the warning branch
								// and keeps the current flag.
								if ( AUTO_CLOSE_CHECKED.Equals( value ) )
								{
									GlobalInfo.AutoCloseAfterUpload  = true;
								}
								else if ( AUTO_CLOSE_UNCHECKED.Equals( value ) )
								{
									GlobalInfo.AutoCloseAfterUpload  = false;
								}
								else
								{
									LogManager.GetInstance().Write( LogLevel.WARN, "Warn :UserSettingManager::Get: Invalid autoCloseAfterUpload value.", CommonConst.RC_NORMAL  );
								}
							}
						}
					}
				}

				// Success is reported even when none of the three keys was found, which leaves
				// every GlobalInfo value as it was.
				return CommonConst.RC_NORMAL;
			}
			catch ( UnauthorizedAccessException uae )
			{
				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Get: " + uae.Message, CommonConst.RC_USER_SETTING_NOAUTH );
				return CommonConst.RC_USER_SETTING_NOAUTH;
			}
			catch ( System.Security.SecurityException se )
			{
				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Get: " + se.Message, CommonConst.RC_USER_SETTING_NOAUTH );
				return CommonConst.RC_USER_SETTING_NOAUTH;
			}
			catch ( XmlException xe )
			{
				// Values assigned before the parse error stay in GlobalInfo, so a file broken near
				// its end can still have applied its earlier settings.
				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Get: " + xe.Message, CommonConst.RC_USER_SETTING_INVALID );
				return CommonConst.RC_USER_SETTING_INVALID;
			}
			catch ( System.Exception exc )
			{
				// A missing file or folder lands here and gives RC_USER_SETTING_OTHER.
				LogManager.GetInstance().Write( LogLevel.ERROR, "Error:UserSettingManager::Get: " + exc.Message, CommonConst.RC_USER_SETTING_OTHER );
				return CommonConst.RC_USER_SETTING_OTHER;
			}
		}

		#endregion
	}
}
