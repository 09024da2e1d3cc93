/*
 * Reads an XML column-settings file into one ColumnSettings per complexType and stores the list in
 * GlobalInfo.ColumnInfo. It then starts an asynchronous describe through DescribeProvider and
 * pumps the Windows message loop until OnDescribeCompleted sets isDone. The completion handler
 * merges the describe result into those settings. It drops objects and columns that the result
 * lacks, fills in labels, feed and attachment flags, and copies labels for columns taken from
 * another configured object. Run and the handler share isDone and response. All outcomes are
 * reported through response.ParamTable under Code, ErrorMsg, ErrorFile, LabelList and
 * ChatterEnabled.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Threading;

using SCCmn = STOCSCmn.Utilities;
using ScanToSFUpload.Data;
using ScanToSFUpload.Utilities;
using ScanToSFUpload.DataAccess;
using ScanToSFUpload.sforce;

namespace ScanToSFUpload.Controller
{
    /// <summary>
    /// Reads the column settings and describes the configured objects
    /// </summary>
    internal class DescribeController : BaseController
    {
        #region Constants

        /// <summary>
        /// Relative folder under Application.StartupPath, joined with ADDRESS_MASTER_NAME when the
        /// file path is built in ReadAddressMaster.
        /// </summary>
        private const string ADDRESS_MASTER_PATH = @"STOCS\";
        private const string ADDRESS_MASTER_NAME = "addressMaster.xml";
        private const string NODE_COMPLEX_TYPE = "complexType";
        private const string NODE_ELEMENT = "element";
        private const string ATT_NAME = "name";
        private const string ATT_WIDTH = "width";
        private const string ATT_FROM_OBJ = "fromObject";
        private const string ATT_SEARCHABLE = "searchable";
        private const string ATT_TYPE = "type";
        /// <summary>
        /// The searchable attribute must be exactly "0" or "1". Any other text, or a missing
        /// attribute, makes ReadAddressMaster return RC_ADDRESS_MASTER_INVALID.
        /// </summary>
        private const string ATT_FALSE = "0";
        private const string ATT_TRUE = "1";
        /// <summary>
        /// An object counts as accepting attachments when one of its child relationships is to
        /// Attachment through ParentId. Both names are compared case-insensitively.
        /// </summary>
        private const string OBJ_ATTACHMENT = "Attachment";
        private const string FIELD_PARENT_ID = "ParentId";

        #endregion

        #region Variables

        /// <summary>
        /// Polled by Run and set to true by OnDescribeCompleted on each of its exit paths,
        /// including its catch block. Without that, Run's wait loop would never end.
        /// </summary>
        private bool isDone = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the request and creates an empty response. Nothing is read or described
        /// until Run is called.
        /// </summary>
        public DescribeController(RequestParam request)
        {
            this.request = request;
            this.response = new ResponseParam();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Every path returns this.response, with Code set either here or by OnDescribeCompleted.
        /// ErrorFile is added only when the settings file fails.
        /// </summary>
        public override ResponseParam Run()
        {
            try
            {
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.DEBUG, "Start:DescribeController::Run", 0);

                List<ColumnSettings> addressMaster;
                // On any non-normal code the partly read list is discarded, and the file name is
                // reported so the caller can say which file failed.
                int code = this.ReadAddressMaster(out addressMaster);
                if (code != CommonConst.RC_NORMAL)
                {
                    this.response.ParamTable["Code"] = code;
                    this.response.ParamTable["ErrorFile"] = ADDRESS_MASTER_NAME;
                    SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::Run: Error occurred when reading " + ADDRESS_MASTER_NAME + ".", code);
                    SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.DEBUG, "End  :DescribeController::Run", 0);
                    return this.response;
                }
                // This must be assigned before ExecuteAsync, because OnDescribeCompleted reads and
                // prunes GlobalInfo.ColumnInfo directly rather than a local copy.
                GlobalInfo.ColumnInfo = addressMaster;

                DescribeProvider provider = new DescribeProvider();
                // The handler is attached before the call starts, so the completion event has a
                // listener whenever it is raised.
                provider.describeCompletedEvent += new describeSObjectsCompletedEventHandler(OnDescribeCompleted);
                provider.ExecuteAsync();

                // Application.DoEvents keeps processing window messages while waiting, and
                // Thread.Sleep spaces the checks by CommonConst.WAIT_INTERVAL. The loop has no
                // timeout and ends only when the handler sets isDone.
                while (!this.isDone)
                {
                    Application.DoEvents();
                    Thread.Sleep(CommonConst.WAIT_INTERVAL);
                }

                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.DEBUG, "End  :DescribeController::Run", 0);

                return this.response;
            }
            catch (Exception ex)
            {
                // ErrorHandler.HandleException turns the exception into the result code that is
                // stored under Code.
                int code = ErrorHandler.HandleException(ex);
                this.response.ParamTable["Code"] = code;
                this.response.ParamTable["ErrorMsg"] = ex.Message;
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::Run: " + ex.Message, code);
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.DEBUG, "End  :DescribeController::Run", 0);

                return this.response;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns RC_NORMAL on success or one of the RC_ADDRESS_MASTER_ codes. settings is never
        /// null, but it may be partial on failure.
        /// </summary>
        private int ReadAddressMaster(out List<ColumnSettings> settings)
        {
            // Assigned first so that the out parameter is set on every return path, including the
            // early ones below.
            settings = new List<ColumnSettings>();

            string xmlPath = Path.Combine(Application.StartupPath, ADDRESS_MASTER_PATH + ADDRESS_MASTER_NAME);
            // Opening and immediately closing the file only probes it, so each failure maps to its
            // own code. A missing file or folder gives NOFILE, access or security errors give
            // NOAUTH, and anything else gives OTHER.
            try
            {
                FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.Read);
                fs.Close();
            }
            catch (FileNotFoundException ex)
            {
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: " + ex.Message, CommonConst.RC_ADDRESS_MASTER_NOFILE);
                return CommonConst.RC_ADDRESS_MASTER_NOFILE;
            }
            catch (DirectoryNotFoundException ex)
            {
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: " + ex.Message, CommonConst.RC_ADDRESS_MASTER_NOFILE);
                return CommonConst.RC_ADDRESS_MASTER_NOFILE;
            }
            catch (UnauthorizedAccessException ex)
            {
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: " + ex.Message, CommonConst.RC_ADDRESS_MASTER_NOAUTH);
                return CommonConst.RC_ADDRESS_MASTER_NOAUTH;
            }
            catch (System.Security.SecurityException ex)
            {
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: " + ex.Message, CommonConst.RC_ADDRESS_MASTER_NOAUTH);
                return CommonConst.RC_ADDRESS_MASTER_NOAUTH;
            }
            catch (Exception ex)
            {
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: " + ex.Message, CommonConst.RC_ADDRESS_MASTER_OTHER);
                return CommonConst.RC_ADDRESS_MASTER_OTHER;
            }

            try
            {
                using (XmlTextReader xr = new XmlTextReader(xmlPath))
                {
                    // With no resolver, the reader does not fetch external resources such as DTDs
                    // or entities referenced by the file.
                    xr.XmlResolver = null;
                    ColumnSettings setting = null;

                    // The file is parsed as a stream. A complexType start tag begins a new
                    // ColumnSettings with the object name from its name attribute, each element
                    // tag appends one column, and the complexType end tag adds the finished
                    // settings to the list. ColumList, ColumSizeList, FromObjectList,
                    // SearchabeList and TypeList are parallel lists indexed by column, while
                    // LabelList stays empty until OnDescribeCompleted fills it.
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (xr.LocalName.Equals(NODE_COMPLEX_TYPE))
                            {
                                setting = new ColumnSettings();
                                setting.ColumList = new List<string>();
                                setting.LabelList = new List<string>();
                                setting.ColumSizeList = new List<int>();
                                setting.FromObjectList = new List<string>();
                                setting.SearchabeList = new List<bool>();
                                setting.TypeList = new List<string>();
                                setting.ObjectName = xr.GetAttribute(ATT_NAME);
                            }
                            else if (xr.LocalName.Equals(NODE_ELEMENT))
                            {
                                // This node must be in "complexType" element
                                // If not, consider as error

                                setting.ColumList.Add(xr.GetAttribute(ATT_NAME));
                                // The width must parse as an int, so "120" gives 120 while an
                                // empty or missing value returns INVALID. The column name has
                                // already been appended by then, which is why the caller ignores
                                // the list on failure.
                                string widthText = xr.GetAttribute(ATT_WIDTH);
                                int width;
                                if (!int.TryParse(widthText, out width))
                                {
                                    return CommonConst.RC_ADDRESS_MASTER_INVALID;
                                }
                                setting.ColumSizeList.Add(width);
                                setting.FromObjectList.Add(xr.GetAttribute(ATT_FROM_OBJ));
                                string searchable = xr.GetAttribute(ATT_SEARCHABLE);
                                if (ATT_FALSE.Equals(searchable))
                                {
                                    setting.SearchabeList.Add(false);
                                }
                                else if (ATT_TRUE.Equals(searchable))
                                {
                                    setting.SearchabeList.Add(true);
                                }
                                else
                                {
                                    return CommonConst.RC_ADDRESS_MASTER_INVALID;
                                }
                                // The type attribute is stored exactly as read and is null when
                                // the attribute is absent.
                                setting.TypeList.Add(xr.GetAttribute(ATT_TYPE));
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            // Only the closing complexType adds the settings. The list therefore
                            // gains one entry per complexType, holding every element read since
                            // its start tag.
                            if (xr.LocalName.Equals(NODE_COMPLEX_TYPE))
                            {
                                // Needed for add to settings only one time
                                settings.Add(setting);
                            }
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                // Any malformed XML is reported as INVALID rather than OTHER.
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: " + ex.Message, CommonConst.RC_ADDRESS_MASTER_INVALID);
                return CommonConst.RC_ADDRESS_MASTER_INVALID;
            }
            catch (Exception ex)
            {
                // This branch also catches an element tag that appears before any complexType. In
                // that case setting is still null, so adding the column throws.
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: " + ex.Message, CommonConst.RC_ADDRESS_MASTER_OTHER);
                return CommonConst.RC_ADDRESS_MASTER_OTHER;
            }

            // A well-formed file with no complexType at all is also treated as invalid.
            if (settings.Count == 0)
            {
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::ReadAddressMaster: Column info is null.", CommonConst.RC_ADDRESS_MASTER_INVALID);
                return CommonConst.RC_ADDRESS_MASTER_INVALID;
            }

            return CommonConst.RC_NORMAL;
        }

        private void OnDescribeCompleted(object sender, describeSObjectsCompletedEventArgs e)
        {
            try
            {
                // On a service error, the code and message are recorded and isDone is set so that
                // Run stops waiting. ChatterEnabled is not set on this path.
                if (e.Error != null)
                {
                    int code = ErrorHandler.HandleException(e.Error);
                    this.response.ParamTable["Code"] = code;
                    this.response.ParamTable["ErrorMsg"] = e.Error.Message;
                    SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::OnDescribeCompleted: " + e.Error.Message, code);
                    this.isDone = true;
                    return;
                }

                DescribeProvider provider = (DescribeProvider)sender;
                // ChatterEnabled is recorded before the result is checked, so it is present for
                // both empty and non-empty results.
                this.response.ParamTable["ChatterEnabled"] = provider.IsChatterEnabled;

                // An empty or null result is still a success, returning an empty LabelList.
                // GlobalInfo.ColumnInfo is left unpruned in this case.
                if (e.Result == null || e.Result.Length == 0)
                {
                    this.response.ParamTable["LabelList"] = new List<ColumnSettings>();
                    this.response.ParamTable["Code"] = CommonConst.RC_NORMAL;
                    this.isDone = true;
                    return;
                }

                // Remove object from Dictionary when the object of key doesn't exit in describe result.
                for (int i = GlobalInfo.ColumnInfo.Count - 1; i >= 0; i--)
                {
                    // Objects are walked from the last index down, so RemoveAt(i) only shifts
                    // entries already checked. Names are matched case-sensitively, and only the
                    // first matching result is used because of the break below.
                    ColumnSettings config = GlobalInfo.ColumnInfo[i];
                    bool isFind = false;
                    foreach (DescribeSObjectResult r in e.Result)
                    {
                        // Check whether the object name exits in addressMaster.xml
                        if (r.name.Equals(config.ObjectName))
                        {
                            isFind = true;
                            config.ObjectLabel = r.label;
                            config.IsFeedEnabled = r.feedEnabled;
                            // The flag is reset to false first and becomes true only for an
                            // updateable object with a non-null childRelationships list containing
                            // the Attachment/ParentId relationship.
                            config.IsAttachmentEnabled = false;
                            if (r.updateable && r.childRelationships != null)
                            {
                                // Check if object accept attachment
                                foreach (ChildRelationship cr in r.childRelationships)
                                {
                                    if (string.Compare(cr.childSObject, OBJ_ATTACHMENT, true) == 0 && string.Compare(cr.field, FIELD_PARENT_ID, true) == 0)
                                    {
                                        config.IsAttachmentEnabled = true;
                                        break;
                                    }
                                }
                            }
                            // Get the corresponding label of the property from desrcibe result
                            for (int j = config.ColumList.Count - 1; j >= 0; j--)
                            {
                                // Remove key - value from Dictionary when the key doesn't exist in describe result
                                if (!string.IsNullOrEmpty(config.FromObjectList[j]))
                                {
                                    // This property comes from another object; its label is taken from there
                                    config.LabelList.Insert(0, string.Empty);
                                    // Columns taken from another object are never checked against
                                    // this object's fields. They get an empty placeholder label
                                    // that the second pass below replaces. Because j counts down
                                    // and labels are inserted at index 0, LabelList ends in the
                                    // same order as ColumList.
                                    continue;
                                }

                                bool isFindInField = false;
                                // Field names are compared case-sensitively, and the first match
                                // supplies the label.
                                foreach (Field f in r.fields)
                                {
                                    if (config.ColumList[j].Equals(f.name))
                                    {
                                        isFindInField = true;
                                        config.LabelList.Insert(0, f.label);
                                        break;
                                    }
                                }
                                if (!isFindInField)
                                {
                                    // A column missing from the fields is removed from all five
                                    // parallel lists at the same index, keeping them aligned. For
                                    // example, with columns [Name, Phone, Owner] where only Phone
                                    // is missing: j=2 gives labels [OwnerLabel], j=1 removes
                                    // Phone, and j=0 gives labels [NameLabel, OwnerLabel] for
                                    // columns [Name, Owner].
                                    config.ColumList.RemoveAt(j);
                                    config.ColumSizeList.RemoveAt(j);
                                    config.FromObjectList.RemoveAt(j);
                                    config.SearchabeList.RemoveAt(j);
                                    config.TypeList.RemoveAt(j);
                                }
                            }

                            break;
                        }
                    }

                    if (!isFind)
                    {
                        // Remove key - value from Dictionary when the key doesn't exist in describe result
                        GlobalInfo.ColumnInfo.RemoveAt(i);
                    }
                }

                // Get label from parent object when property doesn't have label
                foreach (ColumnSettings target in GlobalInfo.ColumnInfo)
                {
                    // The second pass runs only over objects that survived pruning. For each
                    // column with a fromObject, it finds the first configured object of that name
                    // and copies the label of that object's first column with the same name. If no
                    // such object or column exists, the label stays an empty string.
                    for (int i = 0; i < target.FromObjectList.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(target.FromObjectList[i]))
                        {
                            foreach (ColumnSettings parent in GlobalInfo.ColumnInfo)
                            {
                                if (parent.ObjectName.Equals(target.FromObjectList[i]))
                                {
                                    for (int j = 0; j < parent.ColumList.Count; j++)
                                    {
                                        if (parent.ColumList[j].Equals(target.ColumList[i]))
                                        {
                                            target.LabelList[i] = parent.LabelList[j];
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }

                // LabelList holds the very list stored in GlobalInfo.ColumnInfo, now pruned and
                // labelled, not a copy of it.
                this.response.ParamTable["LabelList"] = GlobalInfo.ColumnInfo;
                this.response.ParamTable["Code"] = CommonConst.RC_NORMAL;
                this.isDone = true;
            }
            catch (Exception ex)
            {
                // Any exception during the merge is still reported through Code and ErrorMsg.
                // isDone is set so that Run returns instead of waiting forever.
                int code = ErrorHandler.HandleException(ex);
                this.response.ParamTable["Code"] = code;
                this.response.ParamTable["ErrorMsg"] = ex.Message;
                SCCmn.LogManager.GetInstance().Write(SCCmn.LogLevel.ERROR, "Error:DescribeController::OnDescribeCompleted: " + ex.Message, code);
                this.isDone = true;
            }
        }

        #endregion
    }
}
