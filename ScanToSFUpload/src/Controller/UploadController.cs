/*
 * Runs one upload request. It checks that the request holds a ChatterInfo list and a StartIndex
 * that falls inside that list, then tries to open every listed file for reading. Only then does it
 * show UploadView modally from that index and copy the form's outcome into the response. Every
 * exit, including an exception, writes Code, ErrorMsg and ReturnIdx into the one ResponseParam
 * built by the constructor. ReturnIdx tells the caller where processing stopped: the start index
 * after a failed pre-check, the position of the file the form reports, or the list length when no
 * error file comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Security;
using System.Globalization;
using ScanToSFUpload.Data;
using ScanToSFUpload.Utilities;
using ScanToSFUpload.View;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.Controller
{
    /// <summary>
    ///ファイルのアップロードを行うクラス
    /// </summary>
    class UploadController : BaseController
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="request"><see cref="ScanToSFUpload.Connector"/>参照</param>
        public UploadController(RequestParam request)
        {
            // The request may be null at this point; Run checks for that before any use.
            this.request = request;
            // The response is created once per controller, so Run only fills its table; a second
            // Run on the same instance overwrites keys written earlier.
            response = new ResponseParam();
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 各処理を実行します。
        /// </summary>
        /// <returns>各処理の実行結果</returns>
        public override ResponseParam Run()
        {
            try
            {
                LogManager.GetInstance().Write(LogLevel.DEBUG, "Start:UploadController::Run");

                //パラメータチェック
                if (request == null || request.ParamTable["ChatterInfo"] == null || request.ParamTable["StartIndex"] == null)
                {
                    // The keys tested above are the same strings as
                    // CommonConst.REQUEST_KEY_CHATTER_INFO and REQUEST_KEY_START_INDEX. All four
                    // response keys are filled even on this early exit, and ReturnIdx is 0 because
                    // no file was reached.
                    response.ParamTable["Code"] = CommonConst.RC_PARAM_ERROR;
                    response.ParamTable["ErrorMsg"] = "";
                    response.ParamTable["ErrorFile"] = "";
                    response.ParamTable["ReturnIdx"] = Convert.ToUInt32(0);
                    LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::Run: Param request is invalid.", CommonConst.RC_PARAM_ERROR);
                    LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :UploadController::Run");
                    return response;
                }

                // This cast throws InvalidCastException unless the entry is a List<ChatterInfo>,
                // and the catch below turns that into an error code.
                List<ChatterInfo> chatterInfoList = (List<ChatterInfo>)request.ParamTable["ChatterInfo"];
                // The stored value must be a boxed uint, because unboxing any other type, even
                // int, throws. Convert.ToInt32 throws OverflowException for values above
                // int.MaxValue, and both errors reach the catch.
                int index = Convert.ToInt32((uint)request.ParamTable["StartIndex"]);
                // Example: with three entries and StartIndex 3, the test 3 >= 3 gives a parameter
                // error. An empty list always fails here, since no index is below a count of 0.
                if (index >= chatterInfoList.Count)
                {
                    response.ParamTable["Code"] = CommonConst.RC_PARAM_ERROR;
                    response.ParamTable["ErrorMsg"] = "";
                    response.ParamTable["ErrorFile"] = "";
                    response.ParamTable["ReturnIdx"] = Convert.ToUInt32(0);
                    LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::Run: Param request is invalid. Invalid start index.", CommonConst.RC_PARAM_ERROR);
                    LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :UploadController::Run");
                    return response;
                }

                // ファイルアクセスチェック
                foreach (ChatterInfo info in chatterInfoList)
                {
                    string errorMsg;
                    // The whole list is checked, including entries before the start index, and the
                    // first file that cannot be opened ends the run.
                    int ret = CheckFile(info.FilePath, out errorMsg);
                    if (ret != CommonConst.RC_NORMAL)
                    {
                        response.ParamTable["Code"] = ret;
                        response.ParamTable["ErrorFile"] = Path.GetFileName(info.FilePath);
                        response.ParamTable["ErrorMsg"] = errorMsg;
                        // Here ReturnIdx is the requested start index, not the position of the
                        // failing file; ErrorFile names the file.
                        response.ParamTable["ReturnIdx"] = Convert.ToUInt32(index);
                        LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::Run: Upload file access error.", ret);
                        LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :UploadController::Run");
                        return response;
                    }
                }

                // Sets the UI culture to the current culture before the form is built, so the
                // form's resource lookups follow the same culture as formatting.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
                UploadView upload = new UploadView();
                // フォームを初期化
                upload.Init(chatterInfoList, index);

                upload.ShowInTaskbar = false;//タスクバーに表示しない
                // ShowDialog blocks until the form closes, which is why GetResult is called only
                // afterwards.
                upload.ShowDialog();

                int code;
                string errorMessage;
                string errFile;
                // フォームの結果を取得
                upload.GetResult(out code, out errFile, out errorMessage);

                response.ParamTable["Code"] = code;
                // Path.GetFileName drops the directory, so ErrorFile carries only the file name; a
                // null errFile stays null.
                response.ParamTable["ErrorFile"] = Path.GetFileName(errFile);
                response.ParamTable["ErrorMsg"] = errorMessage;

                // Example: with four paths and the third reported as the error file, ReturnIdx is
                // 2; with an empty errFile, ReturnIdx is 4. The match uses String.Equals, which is
                // exact and case-sensitive, so the form has to return the path exactly as it is
                // stored in FilePath.
                if(!string.IsNullOrEmpty(errFile))
                {
                    for (int i = 0; i < chatterInfoList.Count; i++)
                    {
                        if (chatterInfoList[i].FilePath.Equals(errFile))
                        {
                            response.ParamTable["ReturnIdx"] = Convert.ToUInt32(i);
                            break;
                        }
                    }
                }
                else
                {
                    response.ParamTable["ReturnIdx"] = Convert.ToUInt32(chatterInfoList.Count);
                }
                        
                LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :UploadController::Run");

                return response;
            }
            catch (Exception ex)
            {
                // ErrorHandler.HandleException chooses the code, and ErrorFile keeps whatever an
                // earlier step wrote.
                int errCode = ErrorHandler.HandleException(ex);
                response.ParamTable["Code"] = errCode;
                response.ParamTable["ErrorMsg"] = ex.Message;
                // A ReturnIdx that is already set, for example by the form result before a later
                // failure, is kept; otherwise 0 is reported.
                if (!response.ParamTable.ContainsKey("ReturnIdx"))
                {
                    response.ParamTable["ReturnIdx"] = Convert.ToUInt32(0);
                }
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::Run: " + ex.Message, errCode);
                LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :UploadController::Run");
                return response;
            }
        }

        /// <summary>
        /// ファイルアクセスをチェックします。
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="errorMsg">エラーメッセージ</param>
        /// <returns>エラーコード</returns>
        private int CheckFile(string filePath, out string errorMsg)
        {
            try
            {
                // Opening with FileMode.Open and read access, then disposing at once, proves the
                // file exists and can be read without reading any of it. This FileStream
                // constructor shares the file for reading only, so a file that another process
                // holds open for writing fails with an IOException.
                using (FileStream check = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                { }
                errorMsg = string.Empty;
                return CommonConst.RC_NORMAL;
            }
            catch (FileNotFoundException ex)
            {
                // A missing file and a missing directory both map to RC_UPLOAD_NOFILE.
                errorMsg = ex.Message;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::CheckFile: " + ex.Message, CommonConst.RC_UPLOAD_NOFILE);
                return CommonConst.RC_UPLOAD_NOFILE;
            }
            catch (DirectoryNotFoundException ex)
            {
                errorMsg = ex.Message;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::CheckFile: " + ex.Message, CommonConst.RC_UPLOAD_NOFILE);
                return CommonConst.RC_UPLOAD_NOFILE;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access-denied and security exceptions both map to RC_UPLOAD_NOAUTH.
                errorMsg = ex.Message;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::CheckFile: " + ex.Message, CommonConst.RC_UPLOAD_NOAUTH);
                return CommonConst.RC_UPLOAD_NOAUTH;
            }
            catch (SecurityException ex)
            {
                errorMsg = ex.Message;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::CheckFile: " + ex.Message, CommonConst.RC_UPLOAD_NOAUTH);
                return CommonConst.RC_UPLOAD_NOAUTH;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a sharing conflict or a null or empty path, gives
                // RC_UPLOAD_OTHER_ERROR. In every failing case the exception message becomes
                // errorMsg.
                errorMsg = ex.Message;
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:UploadController::CheckFile: " + ex.Message, CommonConst.RC_UPLOAD_OTHER_ERROR);
                return CommonConst.RC_UPLOAD_OTHER_ERROR;
            }
        }
        #endregion
    }
}
