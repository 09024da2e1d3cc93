using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using STOAccountInfo.Controller;
using ScanToSFUpload.Controller;
using ScanToSFUpload.Data;

namespace ScanToOffice.Example
{
    /// <summary>
    /// The host application's part: Example.exe user password token [object word file1 file2]
    /// saves the account with STOAccountInfo and reads it back; with the rest it logs in to Salesforce
    /// (the endpoint is the setting in Example.exe.config), describes the objects of STOCS\addressMaster.xml,
    /// searches the object for the word, uploads file1 as a FeedPost and file2 as an Attachment to the
    /// first record found, and logs out.
    /// </summary>
    internal static class Example
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // Started as a Windows Forms host starts (as ScanToMobile and ScanToMobileTrans do), with the
            // context of its UI thread: the SOAP client's Completed events come back on this thread.
            // Under Mono, EnableVisualStyles also opens the display before System.Drawing first opens and
            // closes its own, which a fresh Xvfb would answer with a reset ("Could not open display").
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            if (args.Length < 3)
            {
                Console.WriteLine("usage: Example.exe user password token [object word file1 file2]");
                return 1;
            }
            int code = AccountController.Save(args[0], args[1], args[2]);
            Console.WriteLine("Save: Code {0}", code);

            string user, password, token;
            code = AccountController.Get(out user, out password, out token);
            Console.WriteLine("Get: Code {0} user {1} password {2} token {3}", code, user, password, token);
            if (args.Length < 7)
            {
                return code;
            }

            ResponseParam response = Run("Login", "Username", user, "Password", password, "SecurityToken", token);
            if (Code(response) != 0) return Code(response);

            response = Run("Describe");
            if (Code(response) != 0) return Code(response);
            Console.WriteLine("  ChatterEnabled {0}", response.ParamTable["ChatterEnabled"]);
            foreach (ColumnSettings columns in (List<ColumnSettings>)response.ParamTable["LabelList"] ?? new List<ColumnSettings>())
            {
                Console.WriteLine("  {0} ({1}):", columns.ObjectName, columns.ObjectLabel);
                for (int i = 0; i < columns.ColumList.Count; i++)
                    Console.WriteLine("    {0}{1} \"{2}\" {3}", string.IsNullOrEmpty(columns.FromObjectList[i]) ? "" : columns.FromObjectList[i] + ".",
                        columns.ColumList[i], columns.LabelList[i], columns.TypeList[i]);
            }

            response = Run("Search", "ObjName", args[3], "StrSearch", args[4], "SearchNum", 50u);
            var ids = (List<string>)response.ParamTable["SearchIds"] ?? new List<string>();
            var rows = (List<List<string>>)response.ParamTable["SearchResult"] ?? new List<List<string>>();
            for (int i = 0; i < rows.Count; i++)
                Console.WriteLine("  {0} | {1}", ids[i], string.Join(" | ", rows[i]));
            if (ids.Count == 0) return 2;

            var chatter = new List<ChatterInfo>
            {
                new ChatterInfo { AddressID = ids[0], FilePath = args[5], SaveName = Path.GetFileName(args[5]), Message = "Scanned document", Description = "", Method = 0 },
                new ChatterInfo { AddressID = ids[0], FilePath = args[6], SaveName = Path.GetFileName(args[6]), Message = "", Description = "", Method = 1 },
            };
            Run("Upload", "ChatterInfo", chatter, "StartIndex", 0u);
            Run("Logout");
            return 0;
        }

        private static ResponseParam Run(string type, params object[] keysAndValues)
        {
            var request = new RequestParam();
            request.ParamTable["Type"] = type;
            for (int i = 0; i < keysAndValues.Length; i += 2)
                request.ParamTable[keysAndValues[i]] = keysAndValues[i + 1];
            ResponseParam response = BaseController.Create(request).Run();
            Console.Write("{0}: Code {1}", type, Code(response));
            foreach (DictionaryEntry e in response.ParamTable)
                if (e.Value is string || e.Value is uint)
                    Console.Write(" {0} {1}", e.Key, e.Value);
            Console.WriteLine();
            return response;
        }

        private static int Code(ResponseParam response)
        {
            return (int)response.ParamTable["Code"];
        }
    }
}
