/*
 * Stores and loads an account's username, password and security token as an encrypted XML settings
 * file under the user's ApplicationData folder. Save encrypts the three values with CryptoManager
 * and creates the folder if needed. It then moves any non-empty existing file to a single backup
 * and writes a configuration/account element holding three add elements. Get probes the same path
 * and returns success with empty strings when the file or folder is missing. Otherwise it streams
 * the XML and decrypts each add whose key it recognizes. Both methods are static, log Start/End at
 * debug level, and report failures through CommonConst return codes.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using STOCSCmn.Utilities;
using STOAccountInfo.Utilities;

namespace STOAccountInfo.Controller
{
    public class AccountController
    {
        //設定ファイルパス
        private const string SETTING_FILE_PATH = "{0}\\TELDANEX\\Raku2Personal";

        //設定ファイル名
        private const string SETTING_FILE_NAME = "SendToSalesforceSetting.xml";

        //設定ファイルのバックアップファイル名
        private const string BACKUP_FILE_NAME = "SendToSalesforceSetting.bak";

        //インデント文字列
        private const string INDENT_CHARS = "  ";

        //ノード名(XML)
        private const string NODE_CONF = "configuration";   //設定ファイルルートのノード名
        /// <summary>
        /// The written layout is configuration &gt; account &gt; add elements, but Get matches add
        /// elements by local name alone, wherever they sit in the document.
        /// </summary>
        private const string NODE_ACCOUNT = "account";      //アカウント情報をまとめるノード名
        private const string NODE_ADD = "add";              //アカウント情報項目のノード名

        //属性名(XML)
        private const string ATT_KEY = "key";
        /// <summary>
        /// Each add element carries a key naming the field (username, password or securitytoken)
        /// and a value holding the Base64 ciphertext produced by CryptoManager.Encryption.
        /// </summary>
        private const string ATT_VALUE = "value";
        private const string ATT_USERNAME = "username";
        private const string ATT_PASSWORD = "password";
        private const string ATT_SECURITY_TOKEN = "securitytoken";

        //ログ出力レベル、メッセージID
        private const int LOGERROR = 1;
        /// <summary>
        /// LOGDEBUG marks the Start/End trace entries; LOGERROR entries pass the return code being
        /// reported as their message id, while every other entry passes NOMSGID.
        /// </summary>
        private const int LOGDEBUG = 3;
        private const int NOMSGID = 0;

        ///<summary>
        ///設定情報登録
        ///<param name="username">ユーザID</param>
        ///<param name="password">パスワード</param>
        ///<param name="securityToken">セキュリティトークン</param>
        ///<returns>リターンコード</returns>
        ///</summary>
        public static int Save(string username, string password, string securityToken)
        {
            // Any exception thrown inside this block is caught below and turned into a return
            // code; reaching the end returns RC_CFG_NORMAL.
            try
            {
                LogManager.GetInstance().Write(LOGDEBUG, "Start:AccountController::Save", NOMSGID);

                //アカウント情報を暗号化
                string encryptedUsername = CryptoManager.Encryption(username);
                // Encryption runs before any file is touched, so a failure here leaves the current
                // file and backup as they were; a null or empty argument becomes an empty string
                // and is written as value="".
                string encryptedPassword = CryptoManager.Encryption(password);
                string encryptedToken = CryptoManager.Encryption(securityToken);

                //設定ファイルのフォルダの存在チェック
                string settingFolder = String.Format(
                    SETTING_FILE_PATH,
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

                // DirectoryInfo.Create also creates any missing parent folders, so the whole
                // folder chain under ApplicationData is built on first save.
                DirectoryInfo settingDirInfo = new DirectoryInfo(settingFolder);
                //フォルダが存在しない場合は作成
                if (!settingDirInfo.Exists)
                {
                    settingDirInfo.Create();
                }

                //設定ファイルのバックアップを作る
                string settingFile = settingFolder + Path.DirectorySeparatorChar + SETTING_FILE_NAME;

                //設定ファイルが存在していた際には特別な処理を行う
                if (File.Exists(settingFile))
                {
                    // Only a file with content is backed up; a zero-length file gets no backup and
                    // is truncated by FileMode.Create below.
                    FileInfo settingFileInfo = new FileInfo(settingFile);

                    //設定ファイルのサイズが0以上の場合はバックアップを作成する
                    if (settingFileInfo.Length > 0)
                    {
                        // The old file is moved rather than copied, so until the new file is
                        // written no setting file exists; if writing then fails, the previous
                        // contents survive only in the backup.
                        string backFile = settingFolder + Path.DirectorySeparatorChar + BACKUP_FILE_NAME;
                        //バックアップファイルが存在する場合は削除する
                        if (File.Exists(backFile))
                        {
                            // File.Move throws if the destination already exists, so the old
                            // backup is deleted first; as a result only one backup generation is
                            // ever kept.
                            File.Delete(backFile);
                            LogManager.GetInstance().Write(
                                LOGDEBUG,
                                "AccountController::Save Delete bak",
                                NOMSGID);
                        }
                        //古い設定ファイルをバックアップファイルに変更
                        File.Move(settingFile, backFile);
                        LogManager.GetInstance().Write(
                            LOGDEBUG,
                            "AccountController::Save Rename",
                            NOMSGID);
                    }
                }

                //設定ファイルにアカウント情報を渡す
                using (FileStream fs = new FileStream(settingFile, FileMode.Create, FileAccess.Write))
                {
                    XmlWriterSettings xws = new XmlWriterSettings();
                    xws.Indent = true;
                    xws.IndentChars = INDENT_CHARS;

                    // The writer emits configuration, then account, then three add elements, each
                    // closed by its own WriteEndElement before the next one starts.
                    using (XmlWriter writer = XmlWriter.Create(fs, xws))
                    {
                        //XML開始タグ
                        writer.WriteStartElement(NODE_CONF);

                        //アカウント情報開始タグ
                        writer.WriteStartElement(NODE_ACCOUNT);

                        //ユーザID開始、終了タグ
                        writer.WriteStartElement(NODE_ADD);
                        // Produces an element of the form <add key="username"
                        // value="...ciphertext..."/>; password and token follow in the same form
                        // and order, although Get does not depend on that order.
                        writer.WriteAttributeString(ATT_KEY, ATT_USERNAME);
                        writer.WriteAttributeString(ATT_VALUE, encryptedUsername);
                        writer.WriteEndElement();

                        //パスワード開始、終了タグ
                        writer.WriteStartElement(NODE_ADD);
                        writer.WriteAttributeString(ATT_KEY, ATT_PASSWORD);
                        writer.WriteAttributeString(ATT_VALUE, encryptedPassword);
                        writer.WriteEndElement();

                        //セキュリティトークン開始、終了タグ
                        writer.WriteStartElement(NODE_ADD);
                        writer.WriteAttributeString(ATT_KEY, ATT_SECURITY_TOKEN);
                        writer.WriteAttributeString(ATT_VALUE, encryptedToken);
                        writer.WriteEndElement();

                        //アカウント情報終了タグ
                        writer.WriteEndElement();

                        //XML終了タグ
                        writer.WriteEndElement();

                        // Pushes any buffered XML into fs before the inner using disposes the
                        // writer and the outer one closes the stream.
                        writer.Flush();
                    }
                }

                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Save", NOMSGID);
                return CommonConst.RC_CFG_NORMAL;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Raised, for example, when the folder or file cannot be written due to
                // permissions or a read-only file; it is reported as a permission failure.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Save: " + ex.Message,
                    CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Save", NOMSGID);
                return CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH;
            }
            catch (System.Security.SecurityException ex)
            {
                // A security exception is treated the same as missing permissions and returns the
                // same code.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Save: " + ex.Message,
                    CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Save", NOMSGID);
                return CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH;
            }
            catch (OutOfMemoryException ex)
            {
                // Memory exhaustion gets its own return code, separate from the generic error.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Save: " + ex.Message,
                    CommonConst.RC_CFG_ERROR_MEMORY);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Save", NOMSGID);
                return CommonConst.RC_CFG_ERROR_MEMORY;
            }
            catch (Exception ex)
            {
                // Everything else, such as an IOException or a CryptographicException from
                // encryption, is reported as the generic account-setting error.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Save: " + ex.Message,
                    CommonConst.RC_CFG_ACCOUNT_SETTING_OTHER_ERROR);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Save", NOMSGID);
                return CommonConst.RC_CFG_ACCOUNT_SETTING_OTHER_ERROR;
            }
        }

        ///<summary>
        ///アカウント情報の取得
        ///<param name="username">ユーザID</param>
        ///<param name="password">パスワード</param>
        ///<param name="securityToken">セキュリティトークン</param>
        ///<returns>リターンコード</returns>
        ///</summary>
        public static int Get(out string username, out string password, out string securityToken)
        {
            // Get first opens the file only to learn whether it exists and can be opened, then
            // reads it in a second pass; each out parameter is filled only by the matching add
            // element.
            LogManager.GetInstance().Write(LOGDEBUG, "Start:AccountController::Get", NOMSGID);

            // The outs are set before any early return, so every return path leaves them defined;
            // on a missing file they stay empty.
            username = string.Empty;
            password = string.Empty;
            securityToken = string.Empty;

            // Built from the same constants as in Save, so both methods resolve the identical
            // path.
            string settingFile = String.Format(
                SETTING_FILE_PATH,
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                + Path.DirectorySeparatorChar + SETTING_FILE_NAME;

            //設定ファイルの存在チェック
            try
            {
                // This open-and-close probe tells a missing file or folder, which counts as
                // success, apart from access failures, which return an error before any parsing
                // starts.
                using (FileStream fs = new FileStream(settingFile, FileMode.Open, FileAccess.Read))
                {
                }
            }
            //設定ファイルまたはフォルダが存在しない場合は処理終了
            catch (FileNotFoundException)
            {
                // A missing file returns RC_CFG_NORMAL with three empty strings, which the caller
                // sees the same way as a file whose stored values are empty.
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                return CommonConst.RC_CFG_NORMAL;
            }
            catch (DirectoryNotFoundException)
            {
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                return CommonConst.RC_CFG_NORMAL;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Reported with the same permission code that Save uses.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Get: " + ex.Message,
                    CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                return CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH;
            }
            catch (System.Security.SecurityException ex)
            {
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Get: " + ex.Message,
                    CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                return CommonConst.RC_CFG_ACCOUNT_SETTING_NOAUTH;
            }
            catch (Exception ex)
            {
                // Other failures when opening, for example an IOException from a sharing
                // violation, map to the generic error.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Get: " + ex.Message,
                    CommonConst.RC_CFG_ACCOUNT_SETTING_OTHER_ERROR);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                return CommonConst.RC_CFG_ACCOUNT_SETTING_OTHER_ERROR;
            }
            // In this second block only OutOfMemoryException is singled out; an access or security
            // exception here falls into the generic handler and returns
            // RC_CFG_ACCOUNT_SETTING_OTHER_ERROR, not the permission code.
            try
            {
                //設定ファイルからアカウント情報を取得する
                using (XmlTextReader reader = new XmlTextReader(settingFile))
                {
                    //DTD・外部エンティティは処理しない
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    // With DTDs prohibited and no resolver, a document that contains a DTD throws
                    // XmlException, which becomes the generic error code.
                    reader.XmlResolver = null;

                    // Reads every node in document order; only element nodes are examined, so
                    // text, comments and end tags are skipped.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Unknown keys are ignored. If the same key appears twice, the later
                            // element overwrites the earlier value. A missing value attribute
                            // gives null, which Decryption turns into an empty string.
                            if (reader.LocalName.Equals(NODE_ADD) && reader.GetAttribute(ATT_KEY) == ATT_USERNAME)
                            {
                                // Decryption can throw on bad Base64 or bad ciphertext; values
                                // already assigned to earlier outs remain in place even though an
                                // error code is then returned.
                                username = CryptoManager.Decryption(reader.GetAttribute(ATT_VALUE));
                            }
                            else if (reader.LocalName.Equals(NODE_ADD) && reader.GetAttribute(ATT_KEY) == ATT_PASSWORD)
                            {
                                password = CryptoManager.Decryption(reader.GetAttribute(ATT_VALUE));
                            }
                            else if (reader.LocalName.Equals(NODE_ADD) && reader.GetAttribute(ATT_KEY) == ATT_SECURITY_TOKEN)
                            {
                                securityToken = CryptoManager.Decryption(reader.GetAttribute(ATT_VALUE));
                            }
                        }
                    }
                }

                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                // Success is returned even when no matching add elements are found; the outs then
                // stay empty.
                return CommonConst.RC_CFG_NORMAL;
            }
            catch (OutOfMemoryException ex)
            {
                // Memory exhaustion while parsing or decrypting gets its own code.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Get: " + ex.Message,
                    CommonConst.RC_CFG_ERROR_MEMORY);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                return CommonConst.RC_CFG_ERROR_MEMORY;
            }
            catch (Exception ex)
            {
                // Covers XmlException, FormatException and CryptographicException among others,
                // all mapped to the generic error.
                LogManager.GetInstance().Write(
                    LOGERROR,
                    "Error:AccountController::Get: " + ex.Message,
                    CommonConst.RC_CFG_ACCOUNT_SETTING_OTHER_ERROR);
                LogManager.GetInstance().Write(LOGDEBUG, "End  :AccountController::Get", NOMSGID);
                return CommonConst.RC_CFG_ACCOUNT_SETTING_OTHER_ERROR;
            }
        }

    }
}
