/*
 * Runs a query asynchronously through the shared SforceProxy and follows the query locator page by
 * page, then reports one result through queryCompletedEvent. ExecuteAsync subscribes
 * OnQueryCompleted, sends the query and starts the base timer. Each completion stops the timer;
 * while pages remain, OnQueryMoreCompleted sends queryMoreAsync again under a fresh timer. Records
 * from all pages are collected in queryResult and handed over as a single QueryResult. Errors go
 * to HandleSessionTimeoutAsync, and a timeout detaches the pending handler, cancels the proxy and
 * reports a TimeoutException.
 */
using System;
using System.Collections.Generic;
using ScanToSFUpload.sforce;
using ScanToSFUpload.Utilities;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.DataAccess
{
    /// <summary>
    /// 検索処理を行うクラスです。
    /// </summary>
    class QueryProvider : BaseProvider
    {
        #region メンバ変数

        /// <summary>
        /// Callers must assign this before ExecuteAsync, because the completion, failure and
        /// timeout paths all invoke it directly.
        /// </summary>
        public queryCompletedEventHandler queryCompletedEvent;

        private string queryCondition;
        /// <summary>
        /// Used only for queries with more than one page; a new list is created when the first page
        /// arrives not done.
        /// </summary>
        private List<sObject> queryResult;
        /// <summary>
        /// Set to true when the first queryMore is sent and never reset; InvokeTimeoutEvent uses it
        /// to choose which proxy handler to detach.
        /// </summary>
        private bool isQueryMore;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// QueryProviderコンストラクタ
        /// </summary>
        /// <param name="queryCondition">検索条件</param>
        public QueryProvider(string queryCondition)
        {
            this.queryCondition = queryCondition;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 検索要求を実行します。
        /// </summary>
        public void ExecuteAsync()
        {
            // The request is sent first and the timer started second, so the timeout covers the
            // wait for the first page.
            DoRequestAsync();
            StartTimer(GlobalInfo.Timeout);
        }

        /// <summary>
        /// 非同期検索要求を行います。
        /// </summary>
        protected override void DoRequestAsync()
        {
            // The handler is attached to the event on the proxy singleton before the call is made.
            // Because the proxy is shared, the handler is removed again in OnQueryCompleted or on
            // timeout.
            SforceProxy.GetInstance().queryCompleted += new queryCompletedEventHandler(OnQueryCompleted);

            //検索開始
            string message = string.Format("Start:QueryProvider::queryAsync " + "time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);
            LogManager.GetInstance().Write(LogLevel.DEBUG, message);

            SforceProxy.GetInstance().queryAsync(queryCondition);
        }

        /// <summary>
        /// 検索終了時のハンドラ
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void OnQueryCompleted(object sender, queryCompletedEventArgs e)
        {
            //検索終了
            string message = string.Format("End  :QueryProvider::queryAsync " + "time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);
            LogManager.GetInstance().Write(LogLevel.DEBUG, message);

            // A new delegate over the same instance method compares equal to the one that was
            // added, so this removes the earlier subscription. The timer is stopped before any
            // branch runs.
            SforceProxy.GetInstance().queryCompleted -= new queryCompletedEventHandler(OnQueryCompleted);
            StopTimer();
            if (e.Error != null)
            {
                // On this path the base class handles the error, and this method does not raise
                // queryCompletedEvent.
                HandleSessionTimeoutAsync(e.Error);
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:QueryProvider::OnQueryCompleted: " + e.Error.Message, -1);
                return;
            }
            // A single-page result is passed on with the original event args unchanged.
            if (e.Result.done == true)
            {
                queryCompletedEvent(sender, e);
            }
            else
            {
                queryResult = new List<sObject>();
                // The first page may carry no records array, so null is skipped.
                if(e.Result.records != null)
                {
                    queryResult.AddRange(e.Result.records);
                }
                //検索開始
                message = string.Format("Start:QueryProvider::queryMoreAsync " + "time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);
                LogManager.GetInstance().Write(LogLevel.DEBUG, message);

                SforceProxy.GetInstance().queryMoreCompleted += new queryMoreCompletedEventHandler(OnQueryMoreCompleted);
                SforceProxy.GetInstance().queryMoreAsync(e.Result.queryLocator);
                isQueryMore = true;
                StartTimer(GlobalInfo.Timeout);
            }
        }

        /// <summary>
        /// 検索終了時のハンドラ
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void OnQueryMoreCompleted(object sender, queryMoreCompletedEventArgs e)
        {
            //追加検索終了
            string message = string.Format("End  :QueryProvider::queryMoreAsync " + "time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);
            LogManager.GetInstance().Write(LogLevel.DEBUG, message);

            // The timer is stopped for every page, while the queryMore handler stays attached
            // until an error or the last page.
            StopTimer();
            if (e.Error != null)
            {
                SforceProxy.GetInstance().queryMoreCompleted -= new queryMoreCompletedEventHandler(OnQueryMoreCompleted);
                HandleSessionTimeoutAsync(e.Error);
                LogManager.GetInstance().Write(LogLevel.ERROR, "Error:QueryProvider::OnQueryMoreCompleted: " + e.Error.Message, -1);
                return;
            }

            // Example: pages of 2000, 2000 and 500 records leave 4500 in queryResult when done
            // arrives.
            queryResult.AddRange(e.Result.records);
            if (e.Result.done == true)
            {
                SforceProxy.GetInstance().queryMoreCompleted -= new queryMoreCompletedEventHandler(OnQueryMoreCompleted);
                // Only records is filled on the merged QueryResult. It is wrapped in a one-element
                // results array with no error and no cancel flag, and it carries the UserState of
                // the last page.
                QueryResult result = new QueryResult();
                result.records = queryResult.ToArray();
                queryCompletedEvent(sender, new queryCompletedEventArgs(new QueryResult[] { result }, null, false, e.UserState));
            }
            else
            {
                //検索開始
                message = string.Format("Start:QueryProvider::queryMoreAsync " + "time={0:yyyy/MM/dd HH:mm:ss.fff}", DateTime.Now);
                LogManager.GetInstance().Write(LogLevel.DEBUG, message);

                // The queryMore handler stays attached for the next page, which gets its own
                // timeout.
                SforceProxy.GetInstance().queryMoreAsync(e.Result.queryLocator);
                StartTimer(GlobalInfo.Timeout);
            }
        }

        /// <summary>
        /// <see cref="BaseProvider.InvokeFailedEvent()"/>参照
        /// </summary>
        protected override void InvokeFailedEvent()
        {
            // error is the base-class failure and the result is null, so handlers must check Error
            // before reading Result.
            queryCompletedEvent(null, new queryCompletedEventArgs(null, error, false, null));
        }

        /// <summary>
        /// <see cref="BaseProvider.InvokeTimeoutEvent()"/>参照
        /// </summary>
        protected override void InvokeTimeoutEvent()
        {
            // Only one handler is pending at any time: OnQueryCompleted before the first page
            // arrives, and OnQueryMoreCompleted after that.
            if (isQueryMore)
            {
                SforceProxy.GetInstance().queryMoreCompleted -= new queryMoreCompletedEventHandler(OnQueryMoreCompleted);
            }
            else
            {
                SforceProxy.GetInstance().queryCompleted -= new queryCompletedEventHandler(OnQueryCompleted);
            }
            SforceProxy.GetInstance().CancelAsync(null);
            // The caller receives a TimeoutException as Error, with no result.
            queryCompletedEvent(null, new queryCompletedEventArgs(null, new TimeoutException(), false, null));
        }
        #endregion
    }
}
