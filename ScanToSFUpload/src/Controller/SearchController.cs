/*
 * Builds a query string from a search request, runs it asynchronously, and returns the matching
 * records as rows of display strings. Run validates the request, finds the ColumnSettings entry
 * for the requested object in GlobalInfo.ColumnInfo, and assembles the select list, the word
 * filter and the limit. It then starts a QueryProvider and pumps the message loop until
 * OnQueryCompleted sets isDone. OnQueryCompleted reads each record's columns by reflection,
 * formats them with ConvertObjToString, and stores the rows, Ids and result code in the shared
 * response. Search words pass through ConvertSpecialChar before they go into quoted literals.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using STOCSCmn.Utilities;
using ScanToSFUpload.Data;
using ScanToSFUpload.Utilities;
using ScanToSFUpload.DataAccess;
using ScanToSFUpload.sforce;

namespace ScanToSFUpload.Controller
{
    /// <summary>
    /// Takes ObjName, SearchNum and optional StrSearch from the request, and fills SearchResult,
    /// SearchIds, Code and, on failure, ErrorMsg in the response.
    /// </summary>
    internal class SearchController : BaseController
    {
        #region Private Consts
        private const string SELECT = "Select ";
        private const string FROM = " From ";
        private const string WHERE = " Where ";
        private const string LIKE = " Like ";
        private const string AND = " And ";
        private const string OR = " Or ";
        private const string LEFT_BRACKET = "(";
        private const string RIGHT_BRACKET = ")";
        private const string LIMIT = " Limit ";

        private const string COMMA = ",";
        private const string DOT = ".";
        private const string QUOTE = "'";

        private const string PERCENT = "%";
        private const char SPACE = ' ';

        private const string EQUAL = "=";
        private const string ID = "Id";

        private const string TYPE_PICKLIST = "picklist";
        private const string TYPE_DATE = "date";
        #endregion

        #region Private Properties
        /// <summary>
        /// Set only by OnQueryCompleted, on every one of its paths, and polled by Run's wait loop;
        /// nothing resets it to false.
        /// </summary>
        private bool isDone;
        #endregion

        #region Constructor
        /// <summary>
        /// Keeps the caller's request and starts with an empty response, which both Run and the
        /// callback write into.
        /// </summary>
        public SearchController(RequestParam request)
        {
            this.request = request;
            response = new ResponseParam();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Every exit returns the same response object, with Code always set: an error code from
        /// validation or the catch block, or the value the callback wrote.
        /// </summary>
        public override ResponseParam Run()
        {
            try
            {
                LogManager.GetInstance().Write(LogLevel.DEBUG, "Start:SearchController::Run");

                // Validate request
                if (request == null || request.ParamTable["ObjName"] == null || request.ParamTable["SearchNum"] == null)
                {
                    // Each validation failure stores ERR_WITHOUT_LOGIN, logs it and returns
                    // without sending a query.
                    response.ParamTable["Code"] = ErrorHandler.SystemErrors.ERR_WITHOUT_LOGIN;
                    LogManager.GetInstance().Write(LogLevel.ERROR, "Error:SearchController::Run: Param request is invalid.",
                        ErrorHandler.SystemErrors.ERR_WITHOUT_LOGIN);
                    LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :SearchController::Run");
                    return response;
                }

                string objName = request.ParamTable["ObjName"].ToString();
                // The value must be a boxed uint, because unboxing any other type throws
                // InvalidCastException, which the catch block below turns into an error code.
                uint searchNum = (uint)request.ParamTable["SearchNum"];
                string strSearch = string.Empty;
                if (request.ParamTable["StrSearch"] != null)
                {
                    // Trimming makes an all-space search empty, so no Where clause is added for
                    // it.
                    strSearch = request.ParamTable["StrSearch"].ToString().Trim();
                }

                // Validate column setting
                if (GlobalInfo.ColumnInfo == null)
                {
                    response.ParamTable["Code"] = ErrorHandler.SystemErrors.ERR_WITHOUT_LOGIN;
                    LogManager.GetInstance().Write(LogLevel.ERROR, "Error:SearchController::Run: Column setting is null.",
                        ErrorHandler.SystemErrors.ERR_WITHOUT_LOGIN);
                    LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :SearchController::Run");
                    return response;
                }
                ColumnSettings col = null;
                // Takes the first entry whose ObjectName equals objName exactly, with a
                // case-sensitive match.
                foreach (ColumnSettings thisCol in GlobalInfo.ColumnInfo)
                {
                    if (thisCol.ObjectName.Equals(objName))
                    {
                        col = thisCol;
                        break;
                    }
                }
                if (col == null)
                {
                    response.ParamTable["Code"] = ErrorHandler.SystemErrors.ERR_WITHOUT_LOGIN;
                    LogManager.GetInstance().Write(LogLevel.ERROR, "Error:SearchController::Run: Invalid object name.",
                        ErrorHandler.SystemErrors.ERR_WITHOUT_LOGIN);
                    LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :SearchController::Run");
                    return response;
                }

                // Craft query string
                StringBuilder query = new StringBuilder();
                // With ObjectName "Obj", column A with no from-object and column B from "Rel",
                // this builds "Select Obj.Id,Obj.A,Obj.Rel.B".
                query.Append(SELECT);
                query.Append(col.ObjectName);
                query.Append(DOT);
                query.Append(ID);
                query.Append(COMMA);
                // ColumList, FromObjectList, TypeList and SearchabeList are read with the same
                // index, so they are treated as parallel lists at least as long as ColumList.
                for (int i = 0; i < col.ColumList.Count; i++)
                {
                    query.Append(col.ObjectName);
                    query.Append(DOT);

                    // A non-empty from-object inserts a relationship name between the object and
                    // the column.
                    if (!string.IsNullOrEmpty(col.FromObjectList[i]))
                    {
                        query.Append(col.FromObjectList[i]);
                        query.Append(DOT);
                    }

                    query.Append(col.ColumList[i]);
                    query.Append(COMMA);
                }
                // Drops the comma left after the last column.
                query.Remove(query.Length - COMMA.Length, COMMA.Length);
                query.Append(FROM);
                query.Append(col.ObjectName);

                #region Search string handling
                if (!string.IsNullOrEmpty(strSearch))
                {
                    query.Append(WHERE);
                    query.Append(LEFT_BRACKET);
                    // Splitting on single spaces yields empty strings for runs of spaces; these
                    // are skipped below.
                    string[] words = strSearch.Split(SPACE);
                    foreach (string word in words)
                    {
                        if (!string.IsNullOrEmpty(word))
                        {
                            // Each word gets a bracketed group of Or conditions over the
                            // searchable columns, and the groups are joined with And, so a record
                            // must match every word in at least one column.
                            query.Append(LEFT_BRACKET);
                            for (int i = 0; i < col.ColumList.Count; i++)
                            {
                                if (col.SearchabeList[i])
                                {
                                    query.Append(col.ObjectName);
                                    query.Append(DOT);

                                    if (!string.IsNullOrEmpty(col.FromObjectList[i]))
                                    {
                                        query.Append(col.FromObjectList[i]);
                                        query.Append(DOT);
                                    }

                                    query.Append(col.ColumList[i]);
                                    // Picklist columns need an exact match on the word; other
                                    // types match it as a substring through Like with % on both
                                    // sides.
                                    if (TYPE_PICKLIST.Equals(col.TypeList[i]))
                                    {
                                        query.Append(EQUAL);
                                        query.Append(QUOTE);
                                        query.Append(ConvertSpecialChar(word));
                                        query.Append(QUOTE);
                                    }
                                    else
                                    {
                                        query.Append(LIKE);
                                        query.Append(QUOTE);
                                        query.Append(PERCENT);
                                        query.Append(ConvertSpecialChar(word));
                                        query.Append(PERCENT);
                                        query.Append(QUOTE);
                                    }
                                    query.Append(OR);
                                }
                            }
                            // Removes the trailing " Or " before the group is closed.
                            query.Remove(query.Length - OR.Length, OR.Length);
                            query.Append(RIGHT_BRACKET);
                            query.Append(AND);
                        }
                    }
                    // Removes the trailing " And " and closes the outer bracket that groups all
                    // the words.
                    query.Remove(query.Length - AND.Length, AND.Length);
                    query.Append(RIGHT_BRACKET);
                    // Each searchable picklist column is also Or-ed, outside the word groups, with
                    // the whole search string, so a multi-word picklist value can match. For "New
                    // York" this adds " Or Obj.P='New York'", while the word groups only test
                    // 'New' and 'York' separately.
                    for (int i = 0; i < col.ColumList.Count; i++)
                    {
                        if (TYPE_PICKLIST.Equals(col.TypeList[i]) && col.SearchabeList[i])
                        {
                            query.Append(OR);
                            query.Append(col.ObjectName);
                            query.Append(DOT);

                            if (!string.IsNullOrEmpty(col.FromObjectList[i]))
                            {
                                query.Append(col.FromObjectList[i]);
                                query.Append(DOT);
                            }

                            query.Append(col.ColumList[i]);
                            query.Append(EQUAL);
                            query.Append(QUOTE);
                            query.Append(ConvertSpecialChar(strSearch));
                            query.Append(QUOTE);
                        }
                    }
                }
                #endregion

                // searchNum caps how many records the query returns.
                query.Append(LIMIT);
                query.Append(searchNum);

                // The callback is attached before the call starts, so its completion is always
                // handled by OnQueryCompleted.
                QueryProvider provider = new QueryProvider(query.ToString());
                provider.queryCompletedEvent += OnQueryCompleted;
                provider.ExecuteAsync();
                // Application.DoEvents keeps window messages flowing while Run waits, and the loop
                // polls every CommonConst.WAIT_INTERVAL milliseconds until the callback sets
                // isDone.
                while (!isDone)
                {
                    Application.DoEvents();
                    Thread.Sleep(CommonConst.WAIT_INTERVAL);
                }

                LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :SearchController::Run");
                return response;
            }
            catch (Exception e)
            {
                // Any exception from building or starting the query, including a bad cast, is
                // mapped to a code and message under the same keys that the callback uses.
                int code = ErrorHandler.HandleException(e);
                response.ParamTable["Code"] = code;
                response.ParamTable["ErrorMsg"] = e.Message;

                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:SearchController::Run: " + e.Message,
                    code);
                LogManager.GetInstance().Write(LogLevel.DEBUG, "End  :SearchController::Run");
                return response;
            }
        }
        #endregion

        #region Callback Methods
        /// <summary>
        /// Writes the outcome into response and sets isDone, which ends Run's wait loop.
        /// </summary>
        private void OnQueryCompleted(object sender, queryCompletedEventArgs e)
        {
            try
            {
                // On a query error only Code and ErrorMsg are set; SearchResult and SearchIds are
                // not written.
                if (e.Error != null)
                {
                    int code = ErrorHandler.HandleException(e.Error);
                    response.ParamTable["Code"] = code;
                    response.ParamTable["ErrorMsg"] = e.Error.Message;

                    LogManager.GetInstance().Write(LogLevel.ERROR,
                        "Error:SearchController::OnQueryCompleted: " + e.Error.Message, code);
                    isDone = true;
                    return;
                }

                // searchResult holds one list of column strings per record, in ColumList order,
                // and searchIds holds each record's Id in the same order.
                List<List<string>> searchResult = new List<List<string>>();
                List<string> searchIds = new List<string>();

                if (e.Result.records != null)
                {
                    foreach (sObject record in e.Result.records)
                    {
                        List<string> row = new List<string>();

                        searchIds.Add(record.Id);

                        // Records come back as typed objects, so the matching settings entry is
                        // the one whose ObjectName equals the runtime class name.
                        foreach (ColumnSettings col in GlobalInfo.ColumnInfo)
                        {
                            Type recordType = record.GetType();
                            if (recordType.Name.Equals(col.ObjectName))
                            {
                                for (int i = 0; i < col.ColumList.Count; i++)
                                {
                                    if (!string.IsNullOrEmpty(col.FromObjectList[i]))
                                    {
                                        // Reads the relationship property by its name and then the
                                        // column property on the related object. A null
                                        // relationship adds an empty string, so the row keeps one
                                        // cell per column.
                                        object objFrom = recordType.InvokeMember(col.FromObjectList[i], BindingFlags.GetProperty, null, record, null);
                                        if (objFrom != null)
                                        {
                                            Type objFromType = objFrom.GetType();
                                            object objCol = objFromType.InvokeMember(col.ColumList[i], BindingFlags.GetProperty, null, objFrom, null);
                                            row.Add(ConvertObjToString(objCol, col.TypeList[i]));
                                        }
                                        else
                                        {
                                            row.Add(string.Empty);
                                        }
                                    }
                                    else
                                    {
                                        object obj = recordType.InvokeMember(col.ColumList[i], BindingFlags.GetProperty, null, record, null);
                                        row.Add(ConvertObjToString(obj, col.TypeList[i]));
                                    }
                                }
                                searchResult.Add(row);
                                break;
                            }
                        }
                    }
                }

                response.ParamTable["SearchResult"] = searchResult;
                response.ParamTable["SearchIds"] = searchIds;
                // The success code is written only after both lists are stored.
                response.ParamTable["Code"] = CommonConst.RC_NORMAL;
                isDone = true;
            }
            catch (Exception exp)
            {
                int code = ErrorHandler.HandleException(exp);
                response.ParamTable["Code"] = code;
                response.ParamTable["ErrorMsg"] = exp.Message;

                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:SearchController::OnQueryCompleted: " + exp.Message,
                    code);
                // isDone is also set when an exception occurs, so Run never keeps waiting after a
                // failure in here.
                isDone = true;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Null gives an empty string, and strings, ints and bools are returned or converted
        /// directly. DateTime values are formatted with resource patterns: date columns use
        /// MSG00008 on the value as it is, and other columns use MSG00007 on the value converted to
        /// local time.
        /// </summary>
        private string ConvertObjToString(object obj, string objType)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            else if (obj is string)
            {
                return (string)obj;
            }
            else if (obj is int || obj is bool)
            {
                return obj.ToString();
            }
            else if (obj is DateTime)
            {
                if (TYPE_DATE.Equals(objType))
                {
                    return string.Format(Properties.Resource.MSG00008, obj);
                }
                else
                {
                    return string.Format(Properties.Resource.MSG00007, ((DateTime)obj).ToLocalTime());
                }
            }
            else
            {
                return obj.ToString();
            }
        }

        /// <summary>
        /// Escapes each single quote and backslash with a backslash so a word stays inside its
        /// quoted literal; for example O'Brien becomes O\'Brien. Null or empty input is returned
        /// unchanged.
        /// </summary>
        private string ConvertSpecialChar(string filterStr)
        {
            if (string.IsNullOrEmpty(filterStr))
            {
                return filterStr;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                
                foreach (char ch in filterStr)
                {
                    if (ch.Equals('\''))
                    {
                        sb.Append("\\'");
                    }
                    else if (ch.Equals('\\'))
                    {
                        sb.Append("\\\\");
                    }
                    else
                    {
                        sb.Append(ch);
                    }
                }
                return sb.ToString();
            }
        }
        #endregion
    }
}
