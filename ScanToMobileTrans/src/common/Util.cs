using System;
using System.Text;
using System.Security.Cryptography;
using TELDANEX.DORBETRA.Image.ScanToOffice.Log;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Windows.Forms;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common
{
	public class	Util
	{
		#region privateフィールド
		/// <summary>
		///  ヘルフキーワード メインフォーム
		/// 一時的にリソースを使わない
		/// </summary>
		private const string HLPKEY_MAIN = "2044";
		/// <summary>
		///  ヘルフキーワード エラーリスト
		/// 一時的にリソースを使わない
		/// </summary>
		private const string HLPKEY_ERRLIST = "2045";
		/// <summary>
		///  ヘルフキーワード コンテキストメニュー
		/// 一時的にリソースを使わない
		/// </summary>
		private const string HLPKEY_CONTEXTMENU = "2044";
		/// <summary>
		/// ユーザレジストリのキー
		/// </summary>
		private	const	string	REGKEY					= @"Software\TELDANEX\ScanToOffice\ScanToMobile";
		/// <summary>
		/// 待ち受け接続
		/// </summary>
		private	const	string	WAITCONNECT				= "WAITCONNECT";
		/// <summary>
		/// パスワード
		/// </summary>
		private	const	string	PASSWORD				= "PASSWORD";
		/// <summary>
		/// パスワードの要求状態
		/// </summary>
		private	const	string	REQUEST					= "REQUEST";
		/// <summary>
		/// ポート番号
		/// </summary>
		private	const	string	PORT					= "PORT";
		/// <summary>
		/// 有効
		/// </summary>
		private	const	string	REG_ON					= "1";
		/// <summary>
		/// ファイルサイズ表示のフォーマット
		/// </summary>
		private	const	string	MB_FORMAT				= "{0:D}.{1:D2}";
		/// <summary>
		/// KBytes -> MBytes
		/// </summary>
		private	const	int		CONVKBYTETOBYTE			= 1024;
		/// <summary>
		/// 文字コードとカルチャー
		/// </summary>
		private	const	string	CharacterCode			= "utf-8";
		#endregion

		#region privateメソッド
		/// <summary>
		/// ユーザ環境の言語区分を16進数4文字の文字列から数値に変換、英数小文字は不可
		/// 上位12BITが大分類、下位10BITが中分類
		/// https://msdn.microsoft.com/ja-jp/vstudio/dd374077.aspx?_ga=1.238240996.2080820241.1469663733
		/// letter is 16y
		/// LANG_DE 		7
		/// LANG_JA(日本語)					17
		/// LANG_EN(英語 米国)				9
		/// LANG_DE(ドイツ語標準)			7
		/// LANG_FR(フランス語標準)			12
		/// LANG_IT(イタリア語標準)			16
		/// LANG_ES(スペイン語 カスティリア)10	3生きたスペイン語
		/// LANG_KO(韓国語)					18
		/// LANG_ZHS(中国語 簡体字)			4
		/// LANG_ZHT(中国語 繁体字)			4中国語（台湾）
		/// LANG_PT(ポルトガル語標準)		22
		/// LANG_RU(ロシア語)				25
		/// </summary>
		/// <param name="strLocale">	ロケール文字列</param>
		/// <returns>	言語区分</returns>
		/// SUBLANG_JAPANESE_JAPAN
		/// LANG_JAPANESE 17 0x0011
		/// LANG_ENGLISH 9 0x0009
		/// LANG_GERMAN 7 0x0007
		/// LANG_FRENCH 12 0x000c
		/// LANG_ITALIAN 16 0x0010
		/// LANG_SPANISH 10 0x000a
		/// LANG_KOREAN 18 0x0012
		/// LANG_CHINESE 4 0x0004
		/// SUBLANG_CHINESE_TRADITIONAL 0x02
		/// SUBLANG_CHINESE_SIMPLIFIED 0x02
		/// LANG_PORTUGUESE 22 0x0016
		/// LANG_RUSSIAN 25 0x0019
		/// 日本語1048はGuiで使っているので。
		private const ushort BIT_HI			= 0x8;
		private const ushort LANG_JA		= 0x11;
		private const ushort LANG_EN		= 0x09;
		private const ushort LANG_DE		= 0x07;
		private const ushort LANG_FR		= 0x0c;
		private const ushort LANG_IT		= 0x10;
		private const ushort LANG_ES		= 0x0a;
		private const ushort LANG_KO		= 0x12;
		private const ushort LANG_ZH		= 0x04;
		private const ushort LANG_ZHS		= BIT_HI * 0x1;
		private const ushort LANG_ZHT		= 0x04;
		private const ushort LANG_PT		= 0x16;
		private const ushort LANG_RU		= 0x19;
		//language code id .net	https://msdn.microsoft.com/ja-jp/library/windows/desktop/dd318693(v=vs.85).aspx
		private const ushort LCID_JA		= 0x0411;
		private const ushort LCID_EN		= 0x0409;
		private const ushort LCID_DE		= 0x0407;
		private const ushort LCID_FR		= 0x040c;
		private const ushort LCID_IT		= 0x0410;
		public const ushort LCID_ES		= 0x040a;
		private const ushort LCID_KO		= 0x0412;
		private const ushort LCID_ZHS		= 0x0800 + 0x0004;
		private const ushort LCID_ZHT		= 0x0400 + 0x0004;
		private const ushort LCID_PT		= 0x0416;
		private const ushort LCID_RU		= 0x0400 + 0x0019;
		//設定書き込みキー
		private const string LOG_NAME				= "Log_Name";
		private const string APP_NAME				= "App_Name";
		private const string LOG_SIZE				= "Log_Size";
		private const string LOG_LEVEL				= "Log_Level";
		private const string LOG_INTVL				= "Log_Intvl";
		//os version
		private const int MAJOR_5		= 5;
		private const int MAJOR_6		= 6;
		private const int MINOR_0		= 0;
		private const int MINOR_1		= 1;
		#endregion
		/// <summary>
		/// logを使う宣言
		/// </summary>
		private static LOG hLog;

		/// <summary>
		/// エンコード文字コードを取得する
		/// </summary>
		static public	System.Text.Encoding EncodeCharCode
		{
			get
			{
				System.Text.Encoding enc = System.Text.Encoding.GetEncoding( CharacterCode );
				return	enc;
			}
		}
		#region scuperPublic

		#region ユーザ設定メソッド
		/// <summary>
		/// ユーザレジストリから設定情報を取得する。
		/// </summary>
		/// <param name="outFlgWaitingConnect">	待ち受けに対する設定　false/off　true/on</param>
		/// <param name="outPassword">	パスワードに対する設定</param>
		/// <param name="outFlgPassRequest">	パスワード要求に対する設定　1/have　2/not-have</param>
		/// <param name="outPort">	ポート番号</param>
		/// <returns>	結果　true：成功　false：失敗</returns>
		public static bool	GetRegValue( ref bool outFlgWaitingConnect, ref byte[] outPassword, ref int outFlgPassRequest, ref int outPort )
		{
			string strValue;																// レジストリの値

			strValue = Util.GetUserRegKeyValue( REGKEY, WAITCONNECT );
			// Each value is read in order and the first missing or empty one returns false at
			// once, so the out values set before it stay changed while later ones keep their old
			// contents.
			if( strValue == null || strValue == "" )	return	false;
			// Only the exact string "1" counts as on; any other non-empty value, such as "true",
			// reads as off.
			if( strValue.CompareTo( REG_ON ) == 0 )	outFlgWaitingConnect = true;
			else	outFlgWaitingConnect = false;

			strValue = Util.GetUserRegKeyValue( REGKEY, PASSWORD );
			if( strValue == null || strValue == "" )	return	false;
			outPassword = Util.GetPassword( strValue );

			strValue = Util.GetUserRegKeyValue( REGKEY, REQUEST );
			if( strValue == null || strValue == "" )	return	false;
			// Request state is returned as 1 for "1" and 2 for anything else, never 0.
			if( strValue.CompareTo( REG_ON ) == 0 )	outFlgPassRequest = 1;
			else	outFlgPassRequest = 2;

			strValue = Util.GetUserRegKeyValue( REGKEY, PORT );
			if( strValue == null || strValue == "" )	return	false;
			// int.Parse throws on a non-numeric value and nothing here catches it, so a bad PORT
			// entry raises out of this method instead of returning false.
			outPort = int.Parse( strValue );

			return	true;
		}

		/// <summary>
		/// ユーザレジストリから、設定情報を取得する。
		/// </summary>
		/// <param name="inRegKey">	レジストリのキー</param>
		/// <param name="inRegName">	レジストリの名前</param>
		/// <returns>	値</returns>
		private static string GetUserRegKeyValue( string inRegKey, string inRegName )
		{
			string	strValue;										// レジストリの値

			try
			{
				RegistryKey	regKeyCurrentUser = Registry.CurrentUser;
				RegistryKey	regKey = regKeyCurrentUser.OpenSubKey( inRegKey, false );

				// A missing key leaves regKey null and a missing value makes GetValue return null;
				// both throw here and end up as a null result, the same as an unreadable entry. The
				// key is closed before the value is read out, so a missing value leaves it closed too.
				object	regValue = regKey.GetValue( inRegName );
				regKey.Close();
				strValue = regValue.ToString();

				return	strValue;
			}
			catch( Exception )
			{
				return	null;
			}
		}
		/// <summary>
		/// ファイル送信における送信バッファを算出
		/// </summary>
		/// <param name="KBsize">	File Size</param>
		/// <returns>	Buffer Size</returns>
		public static int	GetBuffsizeAtSendFile( int KBsize )
		{
			// checked makes a size above about 2 GB (in KB) throw OverflowException instead of
			// wrapping to a negative buffer size.
			int	buffSize = checked( KBsize * CONVKBYTETOBYTE );
			// The buffer is clamped to 10240 bytes to 4 MB; for example 3 KB gives 3072 and is
			// raised to 10240, while 5000 KB gives 5120000 and is cut to 4194304.
			if( buffSize > Def.BuffsizeUpperLimitSendFile )	return	Def.BuffsizeUpperLimitSendFile;
			if( buffSize < Def.BuffsizeLowerLimitSendFile )	return	Def.BuffsizeLowerLimitSendFile;
			return	buffSize;
		}

		/// <summary>
		/// YYYY.M.0X[MB]表記のファイルサイズ文字列を作成する。
		/// </summary>
		/// <param name="liFileSize">	バイト数</param>
		/// <returns>	「YYYY.M.0X[MB]」表記</returns>
		public static string	getMBFileSize( long liFileSize )
		{
			// The megabyte value is rounded up to two decimals, never down: 1572865 bytes is
			// 1.50000095 MB and shows as "1.51".
			double	dTempData = liFileSize / ( 1024.0 * 1024.0 );
			int	ilFront = (int)dTempData;
			dTempData *= 100;
			int	ilBack = (int)dTempData;
			int	ilDiff = ilBack - ( ilFront * 100 );
			if( dTempData - ilBack > 0 )
			{
				ilDiff++;
				// When rounding up pushes the hundredths to 100 the whole part is carried, so
				// 1.999 MB shows as "2.00" rather than "1.100".
				if( ilDiff > 99 )
				{
					ilFront++;
					ilDiff = 0;
				}
			}
			string	strMB = string.Format( MB_FORMAT, ilFront, ilDiff );
			return	strMB;
		}

		/// <summary>
		/// MD5ハッシュ値を算出する。
		/// </summary>
		/// <param name="strPassword">	パスワード文字列</param>
		/// <returns>	算出値</returns>
		public static byte[] GetPassword( string strPassword )
		{
			byte[]	inputPassword = new byte[Def.ByteSizePassWord];					// ハッシュ化用バッファ
			// An empty password gives sixteen zero bytes, the same length as an MD5 hash, without
			// hashing; a null string is not caught here and fails in GetBytes.
			if( strPassword == "" )	return	inputPassword;

			// Non-ASCII characters become '?' under ASCII encoding, so passwords differing only in
			// such characters hash the same.
			byte[]	passwordBytes = System.Text.Encoding.ASCII.GetBytes( strPassword );
			MD5CryptoServiceProvider	encryptMD5 = new MD5CryptoServiceProvider();
			inputPassword = encryptMD5.ComputeHash( passwordBytes );	// ハッシュ化

			return	inputPassword;
		}		
		/// <summary>
		/// アプリケーションの状態の文字列を取得
		/// </summary>
		/// <param name="inStatus">	アプリケーションの状態</param>
		/// <returns>	アプリケーションの状態の文字列</returns>
		public static	string	GetStringAppStatus( Util.AppStatus inStatus )
		{
			string strAppStatus = "";
			// Only the sent and failed states have a label; every other state returns an empty
			// string.
			switch( inStatus )
			{
				case AppStatus.STS_SENT:
					strAppStatus = Properties.Resources.AppStatusLabelSent;
					break;
				case AppStatus.STS_FAILED_SENDING :
					strAppStatus = Properties.Resources.AppStatusLabelFailSending;
					break;
				default:
					break;
			}
			return	strAppStatus;
		}

		/// <summary>
		/// 機器の状態の文字列を取得
		/// </summary>
		/// <param name="inStatus">	機器の状態</param>
		/// <returns>	機器の状態の文字列</returns>
		public static	string		GetStringDeviceStatus( Util.DeviceStatus inStatus )
		{
			string		strDevStatus = "";
			// The normal device state has no label and yields an empty string, as do values
			// outside the enum.
			switch( inStatus )
			{
				case DeviceStatus.STS_CONNECTED:
					strDevStatus = Properties.Resources.DeviceStatusLabelConnected;
					break;
				case DeviceStatus.STS_SENT:
					strDevStatus = Properties.Resources.DeviceStatusLabelSent;
					break;
				case DeviceStatus.STS_SENDING:
					strDevStatus = Properties.Resources.DeviceStatusLabelSending;
					break;
				case DeviceStatus.STS_FAILED_SENDING :
					strDevStatus = Properties.Resources.DeviceStatusLabelFailSending;
					break;
				default:
					break;
			}
			return	strDevStatus;
		}

		/// <summary>
		/// キーワードをクエリアサポートから判定して返却する
		/// </summary>
		/// <param name="formCode">	画面種別コード</param>
		/// <returns>	キーワード</returns>
		public static	string GetHelpKeyword( int formCode  )
		{
			string keyword	= "";
			// The main form and the context menu share one keyword; any other code returns an empty string.
			switch( formCode ) {
				case Def.HLP_FORMCODE_MAIN:
					//メインキーワード
					keyword = HLPKEY_MAIN;
					break;
				case Def.HLP_FORMCODE_ERRLIST:
					//エラー一覧キーワード
					keyword = HLPKEY_ERRLIST;
					break;
				case Def.HLP_CONTEXTMENU:
					//コンテキストメニューキーワード
					keyword = HLPKEY_CONTEXTMENU;
					break;
				default:
					break;
			}
			return	keyword;
		}

		/// <summary>
		/// スレッドカルチャーのセット
		/// </summary>
		/// <param name="strLocale">	ロケール</param>
		/// <returns>	true;成功,false:失敗</returns>
		public static bool setUICulture( string strLocale ) {
			try {
				// The locale is read as hexadecimal, so "0411" becomes 0x0411; a non-hex or
				// over-long string throws and the method returns false with the culture unchanged.
				ushort langId = Convert.ToUInt16( strLocale, 16 );
				langId = chgLcidToLang( langId );
				// The value passed is the converted language id, so for example Japanese 0x0411
				// becomes neutral culture 0x11 and user overrides are ignored through the false
				// argument.
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo( langId, false );
				System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
				return	true;
				
			} catch ( Exception ) {
				return	false;
			}
		}
		#endregion

		#region LOG制御
		/// <summary>
		/// 初期化
		/// Log_Name=Image
		/// App_Name=Scantomobiletrnans
		/// Log_Size=1
		/// Log_Level=31
		/// Log_Intvl=30
		/// </summary>
		/// <returns>	false:例外発生 true:成功</returns>
		public static bool startLog()
		{
			try
			{
				string LOGNAME		= System.Configuration.ConfigurationSettings.AppSettings[LOG_NAME];
				string APPNAME		= System.Configuration.ConfigurationSettings.AppSettings[APP_NAME];
				// Missing or non-numeric size, level or interval settings throw in int.Parse, so
				// the log is not created and the write methods stay silent.
				int LOGSIZE		= int.Parse( System.Configuration.ConfigurationSettings.AppSettings[LOG_SIZE] );
				int	LOGLEVEL		= int.Parse( System.Configuration.ConfigurationSettings.AppSettings[LOG_LEVEL] );
				int	LOGINTERVAL		= int.Parse( System.Configuration.ConfigurationSettings.AppSettings[LOG_INTVL] );


				//ログファイル出力
				hLog = new LOG( LOGNAME, APPNAME, LOGSIZE );
				//levelセット
				hLog.setLevel( LOGLEVEL );
				//書き込みチェック
				hLog.setCheckInterval( LOGINTERVAL );
				return	true;
			}
			catch( Exception )
			{
				return	false;
			}
		}
		/// <summary>
		/// Errログファイルを書き込む メソードの種類がす
		/// </summary>
		/// <param name="col">	ログ記述場所</param>
		/// <param name="msg">	message</param>
		public static void writeErrorLog( string col, string msg )
		{
			// Until startLog succeeds hLog is null, and every write is silently dropped.
			if( hLog != null )
			{
				// An empty message writes only the location; otherwise location and message are
				// joined by a tab.
				if( msg == "" )	hLog.writeError( col );
				else	hLog.writeError( col + "\t" + msg );
			}
		}
		/// <summary>
		/// Warningログファイルを書き込む	メソードの種類が無いので
		/// </summary>
		/// <param name="col">	ログ記述場所</param>
		/// <param name="msg">	message</param>
		public static void writeWarningLog( string col, string msg )
		{
			if( hLog != null )
			{
				if( msg == "" )	hLog.writeWarning( col );
				else	hLog.writeWarning( col + "\t" + msg );
			}
		}
		/// <summary>
		/// Informationログファイルを書き込む
		/// </summary>
		/// <param name="col">	ログ記述場所</param>
		/// <param name="msg">	message</param>
		public static void writeInformationLog( string col, string msg )
		{
			if( hLog != null )
			{
				if( msg == "" )	hLog.writeInformation( col );
				else	hLog.writeInformation( col + "\t" + msg );
			}
		}
		/// <summary>
		/// Traceログファイルを書き込む
		/// </summary>
		/// <param name="col">	ログ記述場所</param>
		/// <param name="msg">	message</param>
		public static void writeTraceLog( string col, string msg )
		{
			if( hLog != null )
			{
				if( msg == "" )	hLog.writeTrace( col );
				else	hLog.writeTrace( col + "\t" + msg );
			}
		}
		#endregion

		/// <summary>
		/// ユーザ環境の言語区分を16進数4文字の文字列から数値に変換
		/// 上位12BITが大分類、下位10BITが中分類
		/// </summary>
		/// <param name="langId">	ロケール文字列</param>
		/// <returns>	言語区分</returns>
		private static ushort chgLcidToLang( ushort langId ) {
			switch ( langId ) {
				case	LCID_JA:
					//日本語
					langId = LANG_JA;
					break;
				case LCID_EN:
					//英語
					langId = LANG_EN;
					break;
				case LCID_DE:
					//ドイツ語
					langId = LANG_DE;
					break;
				case LCID_FR:
					//フランス語
					langId = LANG_FR;
					break;
				case LCID_IT:
					//イタリア語
					langId = LANG_IT;
					break;
				case LCID_ES:
					//スペイン語
					langId = LANG_ES;
					break;
				case LCID_KO:
					//朝鮮語
					langId = LANG_KO;
					break;
				// The two Chinese cases keep the full LCID instead of a bare language id, since
				// the neutral value 0x04 would not tell simplified from traditional.
				case LCID_ZHS:
					//中国語簡体
					langId = LCID_ZHS;
					break;
				case LCID_ZHT:
					//中国語繁体
					langId = LCID_ZHT;
					break;
				case LCID_PT:
					//ポルトガル語
					langId = LANG_PT;
					break;
				case LCID_RU:
					//ロシア語
					langId = LANG_RU;
					break;
				// Any language not listed, including other regional variants such as 0x0809, falls
				// back to English.
				default:
					//other
					langId = LANG_EN;
					break;
			}

			return langId;
		}
		#region os version
		/// <summary>
		/// サポートしているOSかチェック。WIN7はRC版(6.1.7100) のチェックにしか
		/// 対応していないので(6.1.7600)は未サポート判定になってしまう
		/// </summary>
		/// <returns>	OSタイプ</returns>
		public static OsType getOsType()
		{
			OsType osType = OsType.Other;
			OperatingSystem os = Environment.OSVersion;
			switch ( os.Platform )
			{
				case PlatformID.Win32NT:
					// Only NT 5.1 and 6.0/6.1 are recognised; 5.0, 5.2, 6.2 and later, and any
					// other major version all report Other.
					switch ( os.Version.Major )
					{
						case MAJOR_5:
							if( os.Version.Minor == MINOR_1 )
							{
								osType = OsType.Xp;
							}
							break;
						case MAJOR_6:
							switch ( os.Version.Minor )
							{
								case MINOR_0 :
									osType = OsType.Vista;
									break;
								case MINOR_1:
									osType = OsType.Seven;
									break;
								default:
									break;
							}
							break;
						default:
							break;
					}
					break;
				default:
					break;
			}
			return	osType;
		}
		#endregion
		#endregion

		public	Util()
		{
		}

		#region Private変数
		#endregion

		#region 列挙体
		/// <summary>
		/// アプリケーションの状態
		/// </summary>
		public enum	AppStatus : int
		{
			/// <summary>
			/// 機能設定完了
			/// </summary>
			STS_PREPARE_ACCEPT = 0,
			/// <summary>
			/// 機能設定ファイル異常
			/// </summary>
			STS_CANNOT_ACCEPT,
			/// <summary>
			/// 機器検索中
			/// </summary>
			STS_NORMAL,
			/// <summary>
			/// Mobile端末にランチャーが接続中＝＞待機画面に表示
			/// </summary>
			STS_CONNECTED,
			/// <summary>
			/// 送信済み    ： 送信が最後まで完了にエラー無し
			/// </summary>
			STS_SENT,
			/// <summary>
			/// 送信中      ： 送信中(+ デバイス名、送信ファイル名、送信ファイルパー)
			/// </summary>
			STS_SENDING,
			/// <summary>
			/// 送信エラー      ： 送信中にエラーが発生
			/// </summary>
			STS_FAILED_SENDING,
		}

		/// <summary>
		/// 機器の状態
		/// </summary>
		public enum	DeviceStatus : int
		{
			/// <summary>
			/// 待機中
			/// </summary>
			STS_NORMAL = 0,
			/// <summary>
			/// 接続中
			/// </summary>
			STS_CONNECTED,
			/// <summary>
			/// 送信済み    ： 送信が最後まで完了にエラー無し
			/// </summary>
			STS_SENT,
			/// <summary>
			/// 送信中      ： 送信中(+ デバイス名、送信ファイル名、送信ファイルパー)
			/// </summary>
			STS_SENDING,
			/// <summary>
			/// 送信エラー      ： 送信中にエラーが発生
			/// </summary>
			STS_FAILED_SENDING,
		}
		/// <summary>
		/// OS列挙
		/// </summary>
		public enum OsType : int
		{
			Xp = 1,
			Vista,
			Seven,
			/// <summary>
			/// Other is 0 so a default-initialised OsType reads as unsupported.
			/// </summary>
			Other = 0,
		}
		#endregion

		/// <summary>
		/// machine-readable progress bar status update
		///
		/// </summary>
		public class SendStatusProgressBar {
			/// <summary>
			/// 送信終了ファイル番号
			/// </summary>
			public int				totalFileNum { get; set; }
			/// <summary>
			/// 送信終了ファイル進捗
			/// </summary>
			public double			totalFilePer { get; set; }
			/// <summary>
			/// 送信中ファイル番号
			/// </summary>
			public int				sendNowFileNum { get; set; }
			/// <summary>
			/// 送信中ファイル進捗報告用
			/// </summary>
			public double			sendNowFilePer { get; set; }
			/// <summary>
			///  送信終了ファイルサイズ(バイト)
			/// </summary>
			public long				perSendFileSize { get; set; }
			/// <summary>
			/// 送信ファイルトータルファイルサイズ(バイト)
			/// </summary>
			public long				totalsendFileSize { get; set; }
			/// <summary>
			/// コンストラクタ
			/// </summary>
			public SendStatusProgressBar() {
				totalFileNum = 0;	//送信終了ファイル番号
				totalFilePer = 0;
				sendNowFileNum = 0;	//送信中ファイル番号
				sendNowFilePer = 0;	//送信中ファイル進捗報告用
				perSendFileSize = 0;	//送信終了ファイルサイズ(バイト)
				totalsendFileSize = 0;	//送信ファイルトータルファイルサイズ(バイト)
			}
		}
	}
}
