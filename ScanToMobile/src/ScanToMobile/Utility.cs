/*
 * Static helpers for the ScanToMobile application. They read and write registry values, encode and
 * decode passwords as digit strings, turn the user's Windows language into a locale code and a UI
 * culture, find localized CHM help files, send a Win32 message to a manager window, check UDP
 * ports and guest accounts, and write the application log. The only shared state is the static log
 * handle set by startLog, and every write*Log call does nothing until startLog has succeeded. On
 * the locale side, getLocale (through chgLangToLcid) produces a four-digit hex LCID, setUICulture
 * (through chgLcidToLang) turns that code back into a CultureInfo, and the help-path methods
 * combine these codes with folder names. Most methods catch exceptions, log them and return null,
 * false or a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO;
using System.Runtime.InteropServices;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile
{
    class Utility
    {
        #region 定数

        /// <summary>Sso Managerのレジストリキー</summary>
        public const string REGKEY_SSM = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\TeldanexSsMon.exe";
        /// <summary>FIM Managerのレジストリキー</summary>
        public const string REGKEY_FIM = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\TeldanexSdpSsM.exe";
        /// <summary>SsOrgのレジストリキー</summary>
        public const string REGKEY_SSO = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\TeldanexSsOrg.exe";
        /// <summary>CHMファイル拡張子</summary>
        public const string EXP_CHM = ".chm";
        /// <summary>HTMLヘルプ起動元</summary>
        public const int HELP_SSO = 0x01;
        /// <summary>
        /// The help-source codes are compared as whole values, not tested as bits: HELP_FIM (0x05)
        /// shares bits with HELP_SSO (0x01) and HELP_RK2 (0x04).
        /// </summary>
        public const int HELP_SSM = 0x02;
        public const int HELP_RK2 = 0x04;
        public const int HELP_FIM = 0x05;
        public const int HELP_OTH = 0x00;

        /// <summary>
        /// Primary-language values, matched against the low byte of a Windows language ID in
        /// chgLangToLcid and returned by chgLcidToLang as neutral culture IDs.
        /// </summary>
        public const UInt16 LANG_JA = 0x0011;
        public const UInt16 LANG_EN = 0x0009;
        public const UInt16 LANG_DE = 0x0007;
        public const UInt16 LANG_FR = 0x000C;
        public const UInt16 LANG_IT = 0x0010;
        public const UInt16 LANG_ES = 0x000A;
        public const UInt16 LANG_KO = 0x0012;
        public const UInt16 LANG_ZH = 0x0004;

        /// <summary>
        /// LANG_ZHS and LANG_ZHT are compared with the high byte (langId &gt;&gt; 8) of a Chinese
        /// language ID, so 0x0804 gives 0x08 and 0x0404 gives 0x04; LANG_ZHT has the same value as
        /// LANG_ZH but plays that other role.
        /// </summary>
        public const UInt16 LANG_ZHS = 0x0008;
        public const UInt16 LANG_ZHT = 0x0004;
        public const UInt16 LANG_PT = 0x0016;
        public const UInt16 LANG_RU = 0x0019;

        /// <summary>
        /// Full LCIDs that getLocale returns as four hex digits; the help paths and setUICulture
        /// depend on these exact values.
        /// </summary>
        public const UInt16 LCID_JA = 0x0411;
        public const UInt16 LCID_EN = 0x0409;
        public const UInt16 LCID_DE = 0x0407;
        public const UInt16 LCID_FR = 0x040C;
        public const UInt16 LCID_IT = 0x0410;
        public const UInt16 LCID_ES = 0x040A;
        public const UInt16 LCID_KO = 0x0412;
        public const UInt16 LCID_ZHS = 0x0804;
        public const UInt16 LCID_ZHT = 0x0404;
        public const UInt16 LCID_PT = 0x0416;
        public const UInt16 LCID_RU = 0x0419;

        /// <summary>ファイルパスのバッファサイズ</summary>
        public const int MAXPATH = 260;

        /// <summary>
        /// Characters of this key are paired by index with password characters, so a password may
        /// be no longer than this key.
        /// </summary>
        private const string SCANTOMOBILE_COMMONKEY = "COMMON_KEY_PLACEHOLDER";
        /// <summary>
        /// Added to every character sum in PasswordEncryption and subtracted again in
        /// PasswordDecryption.
        /// </summary>
        private const int PASSWORD_SHIFT = 11;

        //Ssmngに送信するメッセージID

        /// <summary>Ssmngに送信する、メッセージフリーにする物</summary>
        private const int SSMNG_SENDMSG_FREE = 0x1388;
        //メッセージの値定義

        /// <summary>SUCCESS</summary>
        private const int SUCCESS = 0;

        //iniファイルの情報
        /// <summary>iniファイルのセクション名</summary>
        private const string NAME_INFO = "INFO";
        //INIファイルのキー
        /// <summary>INIファイルのキー終了通知は、wndclassname</summary>
        private const string KEYNAME_ENDNOTIFY = "WndClassName";
        /// <summary>INIファイルのキー終了通知デフォルト値</summary>
        private const string DEF_WNDCLASSNAME = "ScanSnap Manager MainWndClass";

        /// <summary>XMLキー LOG_NAME</summary>
        private const string LOG_NAME = "Log_Name";
        /// <summary>XMLキー APP_NAME</summary>
        private const string APP_NAME = "App_Name";
        /// <summary>XMLキー LOG_SIZE</summary>
        private const string LOG_SIZE = "Log_Size";
        /// <summary>XMLキー LOG_LEVEL</summary>
        private const string LOG_LEVEL = "Log_Level";
        /// <summary>XMLキー LOG_INTVL</summary>
        private const string LOG_INTVL = "Log_Intvl";

        //文字列
        /// <summary>タブ文字列</summary>
        private const string CHA_TAB = "\t";
        /// <summary>￥記号</summary>
        private const string CHA_YEN = "\\";
        /// <summary>コロン</summary>
        private const string COLON = ":";
        /// <summary>HELPファイル名</summary>
        private const string HELP_NAME = "scantomobile.chm";
        /// <summary>
        /// File name of the viewer help, used only by getRaku2HelpPath.
        /// </summary>
        private const string HELP_NAME_RK2 = "viewer-help.chm";
        /// <summary>
        /// Language folder used when the localized help file does not exist.
        /// </summary>
        private const string HELP_EN = "en";
        /// <summary>レジストリ指定用</summary>
        private const string REGNAME_PATH = "Path";

        /// <summary>ロケール識別子(中国)</summary>
        private const string STR_ZHS = "0804";
        /// <summary>
        /// STR_ZHS and STR_ZHT are compared case-insensitively with the output of getLocale to
        /// choose the simplified or traditional Chinese help folder.
        /// </summary>
        private const string STR_ZHT = "0404";

        /// <summary>HTMLヘルプ-特別の付加文字列(簡体)</summary>
        private const string HELP_zhCHS = "-CHS";
        /// <summary>HTMLヘルプ-特別の付加文字列(繁体)</summary>
        private const string HELP_zhCHT = "-CHT";
        /// <summary>
        /// Compared case-insensitively with the two-letter ISO language name of the current UI
        /// culture.
        /// </summary>
        private const string HELP_ZH = "zh";

        //ビットマスク
        /// <summary>下位1バイトマスク</summary>
        private const ushort MSK_LO = 0x00ff;
        /// <summary>上位ビットシフト数</summary>
        private const ushort BIT_HI = 8;

        #endregion 定数

        #region 変数

        //--- アプリケーションログ
        /// <summary>アプリケーションログハンドル</summary>
        private static Log.LOG hLog = null;

        #endregion 変数

        #region ScanToMobileアプリケーション特有の処理

        /// <summary>
        /// sendMessageToManager uses this to read the window class name; the API writes the default
        /// into the buffer when the key or the file is missing, and a file name without a path is
        /// looked up in the Windows directory.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder ReturnedString, uint nSize, string lpFileName);
        [DllImport("kernel32.dll")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
        [DllImport("kernel32.dll")]
        public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
        /// <summary>
        /// Synchronous send: the call returns only after the target window has processed the
        /// message.
        /// </summary>
        [DllImport("USER32.DLL")]
        public static extern uint SendMessage(IntPtr WndHandle, int msg, int wp, int lp);
        /// <summary>
        /// Finds a top-level window by class name alone, because the window title is passed as
        /// null.
        /// </summary>
        [DllImport("USER32.DLL")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("User32.Dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)] 
        public static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder s, int nMaxCount);
        /// <summary>
        /// Source language ID for getLocale; the low byte holds the primary language, the high bits
        /// the sublanguage.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern UInt16 GetUserDefaultLangID();
        [DllImport("User32.dll")]
        public static extern bool IsWindow(IntPtr hwnd);
        [DllImport("user32.dll")] //SetForegroundWindow用
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// ポート番号がNetstatに表示されないものならtrue
        /// </summary>
        /// <param name="inPortNo"></param>
        /// <returns></returns>
        public static bool isEmptyPortNo(string inPortNo)
        {
            // NetStatの情報を取得する
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

            // lening情報(UDPポート値)を取得
            IPEndPoint[] listeners = properties.GetActiveUdpListeners();

            // Only active UDP listeners are checked; TCP ports are not looked at.
            foreach (IPEndPoint listener in listeners)
            {
                // The port is compared as decimal text, so inPortNo must have no leading zeros or
                // spaces: "8080" matches a listener on 8080, but "08080" does not and returns
                // true.
                string port = listener.Port.ToString();
                if (port.CompareTo(inPortNo) == 0)
                {
                    return false;
                }
            }
            // No listener had that port, including when there are no UDP listeners at all.
            return true;
        }

        #endregion

        #region レジストリ操作

        /// <summary>
        /// レジストリデータの取得(Current User(HKEY_CURRENT_USER))
        /// </summary>
        /// <param name="inRegKey">レジストリキー</param>
        /// <param name="inRegName">情報を取得するキーの名前</param>
        /// <returns>string…値が取得できなかった場合 null</returns>
        public static string getUserRegKeyValueString(string inRegKey, string inRegName)
        {
            //戻り値
            string strValue = null;

            try
            {
                // Opened read-only; a missing key gives null and the method returns null without
                // logging.
                Microsoft.Win32.RegistryKey hKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(inRegKey, false);
                if (hKey != null)
                {
                    // A missing value gives null; a value that is not a string throws
                    // InvalidCastException, which the catch logs and turns into null.
                    strValue = (string)hKey.GetValue(inRegName);
                    hKey.Close();
                }
                return strValue;
            }
            catch (Exception e)
            {
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeErrorLog("", strERR);
                return null;
            }
        }

        /// <summary>
        /// レジストリデータの取得(Current User(HKEY_CURRENT_USER))
        /// </summary>
        /// <param name="inRegKey">レジストリキー</param>
        /// <param name="inRegName">情報を取得するキーの名前</param>
        /// <param name="defValue">値が取得できなかった場合 0</param>
        /// <returns>int</returns>
        public static int getUserRegKeyValueInt(string inRegKey, string inRegName, int defValue)
        {
            //戻り値
            int intValue = defValue;

            try
            {
                // Read-only open; when the key is missing, defValue comes back unchanged.
                Microsoft.Win32.RegistryKey hKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(inRegKey, false);
                if (hKey != null)
                {
                    // defValue is returned when the value is absent, but a value stored as a
                    // string or another non-DWORD type makes the cast throw, and the catch returns
                    // defValue after a warning.
                    intValue = (int)hKey.GetValue(inRegName, defValue);
                    hKey.Close();
                }
                return intValue;
            }
            catch (Exception e)
            {
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeWarningLog("", strERR);
                return defValue;
            }
        }

        /// <summary>
        /// レジストリデータの設定(Current User(HKEY_CURRENT_USER))
        /// </summary>
        /// <param name="inRegKey">レジストリキー</param>
        /// <param name="inRegName">情報を取得するキーの名前</param>
        /// <param name="inValue">設定する値</param>
        /// <returns>true=成功、false=失敗</returns>
        public static bool setUserRegKeyValue(string inRegKey, string inRegName, string inValue)
        {
            try
            {
                // CreateSubKey opens the key for writing and creates any missing part of the path,
                // so the method works on a first run.
                Microsoft.Win32.RegistryKey hKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(inRegKey);
                if (hKey != null)
                {
                    hKey.SetValue(inRegName,
                                    inValue,
                                    Microsoft.Win32.RegistryValueKind.String);
                    hKey.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeErrorLog("", strERR);
                return false;
            }
        }

        /// <summary>
        /// レジストリデータの設定(Current User(HKEY_CURRENT_USER))
        /// </summary>
        /// <param name="inRegKey">レジストリキー</param>
        /// <param name="inRegName">情報を取得するキーの名前</param>
        /// <param name="inValue">設定する値</param>
        /// <returns>true=成功、false=失敗</returns>
        public static bool setUserRegKeyValue(string inRegKey, string inRegName, uint inValue)
        {
            try
            {
                // Same as the string overload, but the value is stored as REG_DWORD; a uint above
                // int.MaxValue may be rejected by SetValue, which the catch reports as false.
                Microsoft.Win32.RegistryKey hKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(inRegKey);
                if (hKey != null)
                {
                    hKey.SetValue(inRegName,
                                    inValue,
                                    Microsoft.Win32.RegistryValueKind.DWord);
                    hKey.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeErrorLog("", strERR);
                return false;
            }
        }

        /// <summary>
        /// レジストリの削除(Current User(HKEY_CURRENT_USER))
        /// </summary>
        /// <param name="inRegKey">レジストリキー</param>
        /// <param name="inRegName">情報を取得するキーの名前</param>
        /// <returns>true=成功、false=失敗</returns>
        public static bool delUserRegKeyValue(string inRegKey, string inRegName)
        {
            try
            {
                // Opened writable because a value is deleted; a missing key counts as success.
                Microsoft.Win32.RegistryKey hKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(inRegKey, true);
                if (hKey != null)
                {
                    // With false, a value that does not exist raises no exception, so deleting
                    // twice still returns true.
                    hKey.DeleteValue(inRegName, false);
                    hKey.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeErrorLog("", strERR);
                return false;
            }
        }

        /// <summary>
        /// レジストリデータの取得(Local Machine(HKEY_LOCAL_MACHINE))
        /// </summary>
        /// <param name="inRegKey">レジストリキー</param>
        /// <param name="inRegName">情報を取得するキーの名前</param>
        /// <returns>string…値が取得できなかった場合 null</returns>
        public static string getLocalRegKeyValue(string inRegKey, string inRegName)
        {
            //戻り値
            string strValue = null;
            try
            {
                // Reads HKEY_LOCAL_MACHINE read-only; an empty inRegName reads the key's default
                // value, as getHtmlHelpPath(string) relies on.
                Microsoft.Win32.RegistryKey hKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(inRegKey, false);
                if (hKey != null)
                {
                    // Null when the value is absent, which callers take to mean "not installed".
                    strValue = (string)hKey.GetValue(inRegName);
                    hKey.Close();
                }
                return strValue;
            }
            catch (Exception e)
            {
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeWarningLog("", strERR);
                return null;
            }
        }
        #endregion

        #region パスワード暗号化/復号

        /// <summary>
        /// パスワード暗号化
        /// </summary>
        /// <param name="szOrig">暗号かする前の文字列</param>
        /// <param name="szChange">暗号かした後の文字列</param>
        public static void PasswordEncryption(string szOrig, ref string szChange)
        {
            //共通キーを取得する
            string szKeyWord = SCANTOMOBILE_COMMONKEY;
            //Passwordのチェック
            if (0 == szOrig.Length)
            {
                // An empty password gives null, not an empty string.
                szChange = null;
                return;
            }

            // Each password character becomes three decimal digits: its code plus the key
            // character at the same index plus PASSWORD_SHIFT.
            int iChr = 0;

            // szChange is built by appending to its incoming value, so callers pass it in as null
            // or empty.
            for (int i = 0; i < szOrig.Length; i++)
            {
                if (null == szOrig.Substring(i, 1))
                {
                    szChange = null;
                    return;
                }
                
                // Example: for 'A' (code 65) and a key character with code k, the sum is 65 + k +
                // 11.
                iChr = Convert.ToChar(szOrig.Substring(i, 1)) + Convert.ToChar(szKeyWord.Substring(i, 1)) + PASSWORD_SHIFT;

                // "d03" pads to three digits, so sums below 100 keep a fixed width;
                // PasswordDecryption depends on exactly three digits per character.
                szChange = szChange + iChr.ToString("d03"); 
            }
        }

        /// <summary>
        /// パスワード復号
        /// </summary>
        /// <param name="szOrig">復号かする前の文字列</param>
        /// <param name="szChange">復号かした後の文字列</param>
        public static void PasswordDecryption(string szOrig, ref string szChange)
        {
            //パスワードのチェック条件を作る。
            System.Text.RegularExpressions.Regex asciiPattern = new System.Text.RegularExpressions.Regex("^[!-~]+$");
            //共通キーを取得する
            string szKeyWord = SCANTOMOBILE_COMMONKEY;

            // Reverses PasswordEncryption: each three-digit group, minus the key character at the
            // same index and PASSWORD_SHIFT, gives one character.
            int iChr = 0;

            // Integer division ignores any trailing one or two digits that do not make a full
            // group, so "150151" decodes two characters and "1501" decodes one.
            for (int i = 0; i < (szOrig.Length / 3); i++)
            {
                // Substring returns a string or throws and never returns null, so these checks
                // cannot take this branch.
                if (null == szOrig.Substring(i * 3, 1) || null == szOrig.Substring(i * 3 + 1, 1) || null == szOrig.Substring(i * 3 + 2, 1))
                {
                    szChange = null;
                    return;
                }
                //数字文字列をint型に変更して計算を行う
                iChr = Convert.ToInt32(szOrig.Substring(i * 3, 3)) - Convert.ToChar(szKeyWord.Substring(i, 1)) - PASSWORD_SHIFT;

                // Example: group "150" with key character code k gives the character with code 150
                // - k - 11.
                szChange = szChange + Convert.ToChar(iChr).ToString();
            }

            //計算してできた値をチェックして、ASCII文字列以外の値の場合エラーにする
            if (!asciiPattern.IsMatch(szChange))
            {
                // The regex [!-~] allows only printable ASCII from '!' to '~' and needs at least
                // one character, so a space, a control character or a non-ASCII result rejects the
                // whole password.
                szChange = null;
            }
        }
        #endregion

        #region システムで使用しているロケールに関する関数(ロケール、UICulture、ヘルプパスの取得)

        /// <summary>
        /// 使用しているのロケールを16進数形式で取得、適切なロケールに変換するメソッド
        /// </summary>
        /// <returns>合わないときはLCID-en-US形式で取得</returns>
        public static string getLocale()
        {
            // Turns the raw user language ID into one of the supported full LCIDs, or into 0x0409
            // for any other language.
            UInt16 langId = GetUserDefaultLangID();
            langId = chgLangToLcid(langId);

            // Lowercase hex padded to four digits: 0x0411 gives "0411", 0x0804 gives "0804" and
            // 0x040C gives "040c".
            string locale = Convert.ToString(langId, 16).PadLeft(4, '0');

            return locale;
        }

        /// <summary>
        /// UICultureの設定
        /// </summary>
        /// <param name="strLocale">文字列(LocaleID)</param>
        /// <returns>true=成功、false=失敗</returns>
        public static bool setUICulture(string strLocale)
        {
            // strLocale must be hex text as produced by getLocale; other text throws
            // FormatException, which is logged and returns false. Example: "0411" gives 0x0411,
            // chgLcidToLang gives 0x0011, and the neutral Japanese culture is applied. Only the
            // calling thread's CurrentUICulture changes, so other threads keep their own culture.
            try
            {
                //ロケールを文字列から変換
                UInt16 langId = Convert.ToUInt16(strLocale, 16);
                //言語ごとにロケールID(LCID)を決める。
                langId = chgLcidToLang(langId);
                //ロケール情報を取得するためのインスタンスを取得する。
                System.Globalization.CultureInfo culInfo = new System.Globalization.CultureInfo(langId, false);
                //カレントスレッド内での、UIのロケールを変更する。
                //  (ただし、Formクラスのプロパティとして登録されている文字列や
                //  　リソース以外はUICultureに沿ったものには変更されない。）(ScanToMobile.csに該当したところ作成)
                System.Threading.Thread.CurrentThread.CurrentUICulture = culInfo;

                return true;
            }
            catch (Exception e)
            {
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeWarningLog("", strERR);
                return false;
            }
        }

        /// <summary>
        /// 言語名取得
        /// </summary>
        /// <returns>システムの言語名(2文字)</returns>
        public static string getLanguageName()
        {
            //現在のUICultureの取得
            System.Globalization.CultureInfo info = System.Threading.Thread.CurrentThread.CurrentUICulture;
            //日本語版はja、アメリカ(英語)はenを返す。
            return info.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// HTMLヘルプパスのロケールによる変更をする処理
        /// </summary>
        /// <returns>ロケール付きパス</returns>
        public static string getHtmlHelpPath()
        {
            //オリジナルのヘルプファイルパスを取得
            string strPath = System.Windows.Forms.Application.ExecutablePath;
            // Help folders sit under the executable's directory and are named by language, such as
            // dir\ja\scantomobile.chm.
            string strDrv = System.IO.Path.GetDirectoryName(strPath);
            
            //言語ごとにファイル名の拡張文字を変更する。
            string lang = getLanguageName();

            //言語が中国のとき、簡体字と繁体字でファイルを変更する。
            if (0 == string.Compare(lang, HELP_ZH, true))
            {
                // For Chinese, the variant comes from the OS user language through getLocale, not
                // from the UI culture.
                string strLocale = getLocale();

                // Example: getLocale "0804" gives folder "zh-CHS" and "0404" gives "zh-CHT"; any
                // other Chinese locale code leaves the folder name as "zh".
                if (0 == string.Compare(strLocale, STR_ZHS, true))
                {
                    lang += HELP_zhCHS;
                }
                else if (0 == string.Compare(strLocale, STR_ZHT, true))
                {
                    lang += HELP_zhCHT;
                }
            }
            //このパスとディレクトリ名から言語ごとのヘルプファイルパスを取得する。
            string strLocalePath = strDrv + "\\" + lang + "\\" + HELP_NAME;
            //もし、ヘルプファイルがない場合はENのヘルプファイルを探す。
            if (false == System.IO.File.Exists(strLocalePath))
            {
                // The English fallback path is returned without checking that it exists.
                strLocalePath = strDrv + "\\" + HELP_EN + "\\" + HELP_NAME;
            }

            // The result is always a path, never null; the file may not exist.
            return strLocalePath;
        }
        /// <summary>
        /// HTMLヘルプパスのロケールによる変更をする処理
        /// </summary>
        /// <param name="inRegKey">レジストリキー</param>
        /// <returns>ロケールパス</returns>
        public static string getHtmlHelpPath(string inRegKey)
        {
            // The empty name reads the key's default value. Null means the key or value is
            // missing, and the method returns null, which getMngHelpPath uses to try the next
            // program.
            string strPath = getLocalRegKeyValue(inRegKey, "");
            if (strPath == null)
            {
                return strPath;
            }
            // When the default value is empty, the "Path" value is used instead.
            if (strPath == string.Empty)
            {
                strPath = getLocalRegKeyValue(inRegKey, REGNAME_PATH);
                if (strPath == null)
                {
                    return strPath;
                }
            }
            // The help name comes from the stored file name minus its extension. Example:
            // dir\Mon.exe with locale "0411" gives dir\0411\Mon.chm, or dir\Mon.chm when that file
            // is missing.
            string strDrv = System.IO.Path.GetDirectoryName(strPath);
            string strFname = System.IO.Path.GetFileNameWithoutExtension(strPath);

            string strLocale = getLocale();

            //このパスとディレクトリ名から言語ごとのヘルプファイルパスを取得する。
            string strLocalePath = strDrv + "\\" + strLocale + "\\" + strFname + EXP_CHM;
            //もし、ヘルプファイルがない場合はENのヘルプファイルを探す。
            if (false == System.IO.File.Exists(strLocalePath))
            {
                // The fallback sits directly in the program folder with no locale subfolder, and
                // its existence is not checked.
                strLocalePath = strDrv + "\\" + strFname + EXP_CHM;
            }

            return strLocalePath;
        }
        /// <summary>
        /// Mngのヘルプも加味
        /// </summary>
        /// <returns>ロケールパス</returns>
        public static string getMngHelpPath(out int otype)
        {
            // The REGKEY_SSM program is tried first, then REGKEY_FIM; otype reports which one gave
            // the path.
            string strPath = getHtmlHelpPath(REGKEY_SSM);
            if (null == strPath)
            {
                strPath = getHtmlHelpPath(REGKEY_FIM);
                if (null == strPath)
                {
                    // Neither program is registered: the path is null and otype is HELP_OTH.
                    otype = HELP_OTH;
                }
                else
                {
                    otype = HELP_FIM;
                }
            }
            else
            {
                otype = HELP_SSM;
            }
            // A non-null result means the matching App Paths entry existed, not that the CHM file
            // exists.
            return strPath;
        }

        /// <summary>
        /// Viewer(RAKUROKU2)ヘルプパスの取得
        /// </summary>
        /// <returns>ロケールパス</returns>
        public static string getRaku2HelpPath()
        {
            // The help path is built from the viewer's install folder, found by going up from this
            // executable's directory.
            string strLocale = null;
            string strPath = null;
            string strHelpFilePath = null;

            //言語を取得
            strLocale = getLocale();

            //Viewerのインストールフォルダの取得
            strPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            //ScanToOffice\STOCSの削除
            strPath = strPath.Remove(strPath.Length - @"\ScanToOffice\STOCS".Length);

            //ヘルプパスの生成
            if (strLocale.Equals("0409"))
            {
                // Precondition: the executable directory ends with \ScanToOffice\STOCS; that many
                // characters are cut off by count alone, and a shorter path throws. English
                // (locale "0409") uses the help at the root of that folder.
                strHelpFilePath = strPath + @"\" + HELP_NAME_RK2;
            }
            else
            {
                // Every other locale uses a subfolder named after the four-digit code, such as
                // \0411\viewer-help.chm; a code with hex letters such as "040c" stays lowercase.
                strHelpFilePath = strPath + @"\" + strLocale + @"\" + HELP_NAME_RK2;
            }

            return strHelpFilePath;
        }

        #endregion

        #region マネージャへプロセス間通信で送信する処理

        /// <summary>
        /// マネージャへプロセス間通信で送信する処理
        /// </summary>
        /// <param name="ssMsg">メッセージID</param>
        public static void sendMessageToManager(int ssMsg, string inFilePath)
        {
            IntPtr hWnd = IntPtr.Zero;
            // The buffer holds MAXPATH characters, and the same size is passed to
            // GetPrivateProfileString, so longer class names are cut off.
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(MAXPATH);

            //マネージャフォアグランドウィンドウ情報を取得(レジストリに登録されているクラス名のウィンドウを探して、フォアグランドにする処理)
            GetPrivateProfileString(NAME_INFO,   //セクション名
                                    KEYNAME_ENDNOTIFY,    //キー
                                    DEF_WNDCLASSNAME, buffer, MAXPATH, inFilePath);

            //ウィンドウハンドル取得
            hWnd = FindWindow(buffer.ToString(), null);

            //見つかったら、ウィンドウハンドルがあるなら
            if (hWnd != IntPtr.Zero)
            {
                //マネージャーに登録メッセージを送信
                uint ret;
                // The custom message SSMNG_SENDMSG_FREE carries ssMsg as wParam and 0 as lParam;
                // this call blocks until the manager window has handled it.
                ret = SendMessage(hWnd, SSMNG_SENDMSG_FREE, ssMsg, 0);

                // The return value is only logged and not otherwise checked.
                writeTraceLog("", String.Format("sendMessageToManager:ret={0}", ret.ToString()));
            }
            else
            {
                //見つからなかったらその旨のログを書く
                writeTraceLog("", String.Format("Manager is not found"));
            }
        }

        #endregion

        //----------------------------------------------------------------
        // アプリケーションログ
        //----------------------------------------------------------------

        /// <summary>
        /// アプリケーションログ出力を初期化する。
        /// </summary>
        /// <returns>true=成功、false=失敗</returns>
        public static bool startLog()
        {
            // Must run before any write*Log call produces output, because all of them do nothing
            // while hLog is null.
            try
            {
                // コンフィグから情報を取得します。
                string strLoc = System.Configuration.ConfigurationSettings.AppSettings[LOG_NAME];
                string strApp = System.Configuration.ConfigurationSettings.AppSettings[APP_NAME];
                // int.Parse throws when a setting is missing or not numeric. The catch then writes
                // a warning, but because hLog is still null on a first call, that warning is
                // dropped silently.
                int iSiz = int.Parse(System.Configuration.ConfigurationSettings.AppSettings[LOG_SIZE]);
                int iLev = int.Parse(System.Configuration.ConfigurationSettings.AppSettings[LOG_LEVEL]);
                // The five settings are read from the application's appSettings section by the key
                // names defined in the constants.
                int iIvl = int.Parse(System.Configuration.ConfigurationSettings.AppSettings[LOG_INTVL]);

                //アプリケーションログの初期化
                hLog = new Log.LOG(strLoc, strApp, iSiz);
                //ログ出力のログレベルを指定する
                //7	DEBUG、問題解析用の情報を出力する。
                //6	INFORMATIONAL、正常であるが重要なイベントを出力する。
                //4	WARNING、潜在的なエラーを出力する。
                //3	ERR、回復可能なエラーを出力する。
                hLog.setLevel(iLev);
                //ログファイルのチェック周期を指定する。単位は1回
                hLog.setCheckInterval(iIvl);

                // A second successful call replaces hLog with a new logger built from the current
                // settings.
                return true;
            }
            catch (Exception e)
            {
                // Failure leaves hLog as it was, so logging stays off if it was never started.
                string strERR = e.GetType().FullName + ":" + e.Message;
                writeWarningLog("", strERR);
                return false;
            }
        }

        /// <summary>
        /// ログ出力("Error"レベルの情報を)
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public static void writeErrorLog(string col, string msg)
        {
            if (null != hLog)
            {
                // Each log line is col, a tab, then msg; callers in this class pass an empty col,
                // so their lines begin with a tab.
                hLog.writeError(col + CHA_TAB + msg);
            }
        }

        /// <summary>
        /// ログ出力("Warning"レベルの情報を)
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public static void writeWarningLog(string col, string msg)
        {
            // As with writeErrorLog, nothing is written until startLog has set hLog.
            if (null != hLog)
            {
                hLog.writeWarning(col + CHA_TAB + msg);
            }
        }

        /// <summary>
        /// ログ出力("Information"レベルの情報を)
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public static void writeInformationLog(string col, string msg)
        {
            // Written at the information level; whether it appears depends on the level set in
            // startLog.
            if (null != hLog)
            {
                hLog.writeInformation(col + CHA_TAB + msg);
            }
        }

        /// <summary>
        /// ログ出力("Trace"レベルの情報を)
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public static void writeTraceLog(string col, string msg)
        {
            // Used by sendMessageToManager to record the result of each call.
            if (null != hLog)
            {
                hLog.writeTrace(col + CHA_TAB + msg);
            }
        }

        //----------------------------------------------------------------
        // ロケールID変換
        //----------------------------------------------------------------
        //大概OSの言語コードも変更する場合が多いので、
        //Utilityクラスに追加
        /// <summary>
        /// ロケールIDから各国語用に指定された値へ
        /// </summary>
        /// <param name="langId">ロケールID</param>
        /// <returns>システム用に取得したロケールID</returns>
        private static UInt16 chgLangToLcid(UInt16 langId)
        {
            // The low byte is the primary language. Example: 0x0411 gives 0x11, Japanese, which
            // maps to 0x0411.
            UInt16 langLo = (UInt16)(langId & MSK_LO);
            // The high byte is compared only for Chinese: 0x0804 gives 0x08 and 0x0404 gives 0x04.
            UInt16 langHi = (UInt16)(langId >> BIT_HI);

            switch (langLo)
            {
                case LANG_JA:
                    {
                        langId = LCID_JA;
                    }
                    break;
                case LANG_EN:
                    {
                        langId = LCID_EN;
                    }
                    break;
                case LANG_DE:
                    {
                        langId = LCID_DE;
                    }
                    break;
                case LANG_FR:
                    {
                        langId = LCID_FR;
                    }
                    break;
                case LANG_IT:
                    {
                        langId = LCID_IT;
                    }
                    break;
                case LANG_ES:
                    {
                        langId = LCID_ES;
                    }
                    break;
                case LANG_KO:
                    {
                        langId = LCID_KO;
                    }
                    break;
                case LANG_ZH:
                    {
                        // Other Chinese IDs, such as 0x0C04 (high byte 0x0C), fall to the default
                        // and become 0x0404.
                        switch (langHi)
                        {
                            case LANG_ZHT:
                                {
                                    langId = LCID_ZHT;
                                }
                                break;
                            case LANG_ZHS:
                                {
                                    langId = LCID_ZHS;
                                }
                                break;
                            default:
                                {
                                    langId = LCID_ZHT;
                                }
                                break;
                        }
                    }
                    break;
                case LANG_PT:
                    {
                        langId = LCID_PT;
                    }
                    break;
                case LANG_RU:
                    {
                        langId = LCID_RU;
                    }
                    break;
                // Unsupported languages map to 0x0409, so getLocale always returns one of the LCID
                // constants. Example: 0x0413 has low byte 0x13, which is not listed, so the result
                // is "0409".
                default:
                    {
                        langId = LCID_EN;
                    }
                    break;
            }

            return langId;
        }

        /// <summary>
        /// システムに設定する言語コードから、ローカライズドリソース用の言語コードに変更
        /// </summary>
        /// <param name="langId">システム用に取得したロケールID</param>
        /// <returns>指定値未定義はDefaultで返す</returns>
        private static UInt16 chgLcidToLang(UInt16 langId)
        {
            // The reverse of chgLangToLcid: most LCIDs become their neutral primary-language ID
            // for CultureInfo.
            switch (langId)
            {
                case LCID_JA:
                    {
                        langId = LANG_JA;
                    }
                    break;
                case LCID_EN:
                    {
                        langId = LANG_EN;
                    }
                    break;
                case LCID_DE:
                    {
                        langId = LANG_DE;
                    }
                    break;
                case LCID_FR:
                    {
                        langId = LANG_FR;
                    }
                    break;
                case LCID_IT:
                    {
                        langId = LANG_IT;
                    }
                    break;
                case LCID_ES:
                    {
                        langId = LANG_ES;
                    }
                    break;
                case LCID_KO:
                    {
                        langId = LANG_KO;
                    }
                    break;
                // Both Chinese LCIDs are kept whole rather than reduced to 0x0004, so CultureInfo
                // still tells simplified from traditional Chinese.
                case LCID_ZHS:
                    {
                        langId = LCID_ZHS;
                    }
                    break;
                case LCID_ZHT:
                    {
                        langId = LCID_ZHT;
                    }
                    break;
                case LCID_PT:
                    {
                        langId = LANG_PT;
                    }
                    break;
                case LCID_RU:
                    {
                        langId = LANG_RU;
                    }
                    break;
                // Any unknown code becomes neutral English (0x0009).
                default:
                    {
                        langId = LANG_EN;
                    }
                    break;
            }

            return langId;
        }

        /// <summary>
        /// ゲストアカウントかを調べる
        /// </summary>
        /// <returns></returns>
        public static bool IsGuestAccount()
        {
            try
            {
                // Builds the Guest account SID in the current user's account domain and compares
                // it with the current user's SID.
                System.Security.Principal.WindowsIdentity id =
                    System.Security.Principal.WindowsIdentity.GetCurrent();
                System.Security.Principal.SecurityIdentifier account_sid =
                    id.User.AccountDomainSid;
                System.Security.Principal.SecurityIdentifier guest_sid =
                    new System.Security.Principal.SecurityIdentifier(
                    System.Security.Principal.WellKnownSidType.AccountGuestSid,
                    account_sid);
                // True only when the current user is that domain's built-in Guest account.
                if (guest_sid.Equals(id.User))
                {
                    return true;
                }
            }
            catch
            {
            }
            // Any exception, for example when the account has no account domain SID, is swallowed
            // and reported as not a guest.
            return false;
        }
    }
}
