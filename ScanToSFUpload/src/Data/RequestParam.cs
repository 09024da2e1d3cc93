/*
 * Carries a controller's named input values in a Hashtable.
 */
using System.Collections;

namespace ScanToSFUpload.Data
{
    /// <summary>
    /// Controller's request parameter.
    /// </summary>
    public class RequestParam
    {
        #region Fields
        private Hashtable paramTable;
        #endregion

        #region Properties
        public Hashtable ParamTable
        {
            get { return paramTable; }
            set { paramTable = value; }
        }
        #endregion

        #region Constructor
        public RequestParam()
        {
            // Starts out empty; a key that was never added reads back as null, which Run checks
            // for.
            paramTable = new Hashtable();
        }
        #endregion
    }
}
