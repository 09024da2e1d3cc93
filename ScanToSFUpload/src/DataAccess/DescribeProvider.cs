/*
 * Runs a two-stage describe through the shared SforceProxy and passes the final result to
 * describeCompletedEvent. The first stage is a global describe that lists the org's objects. That
 * list is filtered to the object names found in GlobalInfo.ColumnInfo, and the second stage
 * describes only those objects. The presence of FeedPost in the list sets IsChatterEnabled along
 * the way. Each stage attaches its own handler on the proxy, detaches it on completion, and runs
 * under a timer started with GlobalInfo.Timeout, while isDescribeSObjects records which stage is
 * active. An error at either stage is logged and handed to HandleSessionTimeoutAsync instead of
 * continuing.
 */
using System;
using System.Collections.Generic;
using ScanToSFUpload.sforce;
using ScanToSFUpload.Utilities;
using STOCSCmn.Utilities;
using ScanToSFUpload.Data;

namespace ScanToSFUpload.DataAccess
{
    // Summary
    //   Class for exexuting describe API.
    internal class DescribeProvider : BaseProvider
    {
        // Summary
        //   Describe completed event.
        public describeSObjectsCompletedEventHandler describeCompletedEvent;


        // Summary
        //   true  : with describe SObjects
        //   false : with describe Global
        private bool isDescribeSObjects;

        /// <summary>
        /// Set to true only during the global describe stage, when an object named FeedPost is
        /// listed; it stays false until then.
        /// </summary>
        private bool isChatterEnabled;
        private const string OBJECT_FEED_POST = "FeedPost";

        public bool IsChatterEnabled
        {
            get {
                    return isChatterEnabled;
                }
        }


        // Summary
        //   Constructor
        public DescribeProvider()
        {
        }


        // Summary
        //   Execute describe API.
        public void ExecuteAsync()
        {
            DoRequestAsync();
            StartTimer(GlobalInfo.Timeout);
        }

        // Summary
        //   Do actual request to describe API.
        //   This function Describe AIP is called only when the request of first describeSObjects. 
        //   The second describeSObjects which is done in OnGlobalDescribeCompleted function
        //   does not use this method.
        protected override void DoRequestAsync()
        {
            SforceProxy.GetInstance().describeGlobalCompleted +=
                new describeGlobalCompletedEventHandler(OnDescribeGlobalCompleted);

            string startMessage =
                String.Format(
                "Start:DescribeProvider::describeGlobalAsync time={0:yyyy/MM/dd HH:mm:ss.fff}",
                DateTime.Now);

            STOCSCmn.Utilities.LogManager.GetInstance().Write(
                STOCSCmn.Utilities.LogLevel.DEBUG, startMessage, 0);
                
            SforceProxy.GetInstance().describeGlobalAsync();

        }

        //   Invoke failed event.
        protected override void InvokeFailedEvent()
        {
            describeCompletedEvent.Invoke(
                null, new describeSObjectsCompletedEventArgs(null, error, false, null));
        }

        //   Invoke timeout event.
        protected override void InvokeTimeoutEvent()
        {
            // Before the second stage starts, the flag is false and the global handler is the one
            // attached; after that, the object-describe handler is the one attached.
            if (isDescribeSObjects)
            {
                SforceProxy.GetInstance().describeSObjectsCompleted -=
                    new describeSObjectsCompletedEventHandler(OnDescribeSObjectsCompleted);
            }
            else
            {
                SforceProxy.GetInstance().describeGlobalCompleted -=
                    new describeGlobalCompletedEventHandler(OnDescribeGlobalCompleted);
            }

            SforceProxy.GetInstance().CancelAsync(null);


            // A timeout at either stage is reported in the same describeSObjects argument type,
            // carrying a TimeoutException.
            describeCompletedEvent.Invoke(null,
                new describeSObjectsCompletedEventArgs(
                null, new TimeoutException(), false, null));
        }



        // Summary
        //   Global Describe ended event handler.
        private void OnDescribeGlobalCompleted(object sender, describeGlobalCompletedEventArgs e)
        {
            string endMessage =
                String.Format(
                "End  :DescribeProvider::describeGlobalAsync time={0:yyyy/MM/dd HH:mm:ss.fff}",
                DateTime.Now);

            STOCSCmn.Utilities.LogManager.GetInstance().Write(
                STOCSCmn.Utilities.LogLevel.DEBUG, endMessage, 0);


            SforceProxy.GetInstance().describeGlobalCompleted -=
                new describeGlobalCompletedEventHandler(OnDescribeGlobalCompleted);
            StopTimer();

            if (e.Error != null)
            {
                STOCSCmn.Utilities.LogManager.GetInstance().Write(
                    STOCSCmn.Utilities.LogLevel.ERROR,
                        "Error:DescribeProvider::OnDescribeGlobalCompleted: " + e.Error.Message, -1);
                // The return skips the second stage, so no object describe is requested after a
                // failed global describe.
                HandleSessionTimeoutAsync(e.Error);
                return;
            }


            // Prepare the list for describeSObjectsAsync.
            List<string> objects = new List<string>();
            // Each listed name is checked against FeedPost and then against every column setting.
            // A match is added once, and the break stops later settings from adding it again, so
            // two settings for Account still add Account only once.
            foreach (DescribeGlobalSObjectResult result in e.Result.sobjects)
            {
                if (result.name.Equals(OBJECT_FEED_POST))
                {
                    isChatterEnabled = true;
                }

                foreach (ColumnSettings setting in GlobalInfo.ColumnInfo)
                {
                    if (result.name.Equals(setting.ObjectName))
                    {
                        objects.Add(result.name);
                        break;
                    }
                }
            }


            // The second-stage handler is attached before that request is sent. The timer is
            // started again after the request, so the second call gets its own GlobalInfo.Timeout.
            SforceProxy.GetInstance().describeSObjectsCompleted +=
                new describeSObjectsCompletedEventHandler(OnDescribeSObjectsCompleted);

            string startMessage =
                String.Format(
                "Start:DescribeProvider::describeSObjectsAsync time={0:yyyy/MM/dd HH:mm:ss.fff}",
                DateTime.Now);

            STOCSCmn.Utilities.LogManager.GetInstance().Write(
                STOCSCmn.Utilities.LogLevel.DEBUG, startMessage, 0);

            SforceProxy.GetInstance().describeSObjectsAsync(objects.ToArray());
            // From here on, a timeout detaches the object-describe handler instead of the global
            // one.
            isDescribeSObjects = true;

            StartTimer(GlobalInfo.Timeout);

        }

        // Summary
        //   SObjects Describe ended event handler.
        private void OnDescribeSObjectsCompleted(object sender, describeSObjectsCompletedEventArgs e)
        {
            string endMessage =
                String.Format(
                "End  :DescribeProvider::describeSObjectsAsync time={0:yyyy/MM/dd HH:mm:ss.fff}",
                DateTime.Now);

            STOCSCmn.Utilities.LogManager.GetInstance().Write(
                STOCSCmn.Utilities.LogLevel.DEBUG, endMessage, 0);

            SforceProxy.GetInstance().describeSObjectsCompleted -=
                new describeSObjectsCompletedEventHandler(OnDescribeSObjectsCompleted);
            StopTimer();

            if (e.Error != null)
            {
                STOCSCmn.Utilities.LogManager.GetInstance().Write(
                    STOCSCmn.Utilities.LogLevel.ERROR,
                        "Error:DescribeProvider::OnDescribeSObjectsCompleted: " + e.Error.Message, -1);
                HandleSessionTimeoutAsync(e.Error);
                return;
            }

            // The proxy's arguments are passed through unchanged, with this provider as the
            // sender. The failure and timeout paths pass a null sender instead.
            describeCompletedEvent(this, e);
        }


    }
}
