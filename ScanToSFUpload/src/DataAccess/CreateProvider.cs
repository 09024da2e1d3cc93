/*
 * Sends a create request for a set of sObjects through the shared SforceProxy and reports the
 * outcome through createCompletedEvent. ExecuteAsync sends the request first and then starts the
 * base timer with GlobalInfo.AddTimeout, so either the proxy's completion or the timer ends the
 * call. OnCreateCompleted detaches its handler and stops the timer. The timeout path detaches the
 * handler, cancels the proxy call and reports a TimeoutException.
 */
using System;
using ScanToSFUpload.sforce;
using ScanToSFUpload.Utilities;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.DataAccess
{
    // Summary
    //   Class for executing creating API.
    internal class CreateProvider : BaseProvider
    {
        // Summary
        //   Create completed event.
        public event createCompletedEventHandler createCompletedEvent;

        // Summary
        //   Object to create.
        private sObject[] objects;



        // Summary
        //   Constructor
        // Parameter
        //   <objects>: objects to create
        public CreateProvider(sObject[] objects)
        {
            this.objects = objects;
        }


        // Summary
        //   Execute Create API.
        public void ExecuteAsync()
        {
            DoRequestAsync();
            StartTimer(GlobalInfo.AddTimeout);
        }


        // Summary
        //   Do actual request to create API.
        protected override void DoRequestAsync()
        {
            // The handler is attached before createAsync is called so the completion cannot arrive
            // before anything is listening. It is removed again on completion or on timeout, and a
            // new delegate over the same method matches the attached one for that removal.
            SforceProxy.GetInstance().createCompleted += new createCompletedEventHandler(OnCreateCompleted);

            string startMessage =
                String.Format(
                "Start:CreateProvider::createAsync time={0:yyyy/MM/dd HH:mm:ss.fff}",
                DateTime.Now);

            STOCSCmn.Utilities.LogManager.GetInstance().Write(
                STOCSCmn.Utilities.LogLevel.DEBUG, startMessage, 0);

            SforceProxy.GetInstance().createAsync(objects);
        }

        // Summary
        //   Invoke failed event.
        protected override void InvokeFailedEvent()
        {
            createCompletedEvent.Invoke(
                null, new createCompletedEventArgs(null, error, false, null));
        }

        //   Invoke timeout event.
        protected override void InvokeTimeoutEvent()
        {

            SforceProxy.GetInstance().createCompleted -= new createCompletedEventHandler(OnCreateCompleted);
            SforceProxy.GetInstance().CancelAsync(null);

            // Listeners receive a TimeoutException, which ErrorHandler maps to RC_CLIENT_TIMEOUT.
            createCompletedEvent.Invoke(
                null,
                new createCompletedEventArgs(
                null, new TimeoutException(), false, null));
            
        }



        // Summary
        //   Create ended event handler.
        private void OnCreateCompleted(object sender, createCompletedEventArgs e)
        {
            string endMessage =
                String.Format(
                "End  :CreateProvider::createAsync time={0:yyyy/MM/dd HH:mm:ss.fff}",
                DateTime.Now);

            STOCSCmn.Utilities.LogManager.GetInstance().Write(
                STOCSCmn.Utilities.LogLevel.DEBUG, endMessage, 0);

            // The handler is detached before the result is handled, so the shared proxy does not
            // call it again for a later create.
            SforceProxy.GetInstance().createCompleted -= new createCompletedEventHandler(OnCreateCompleted);
            StopTimer();

            if (e.Error != null)
            {
                STOCSCmn.Utilities.LogManager.GetInstance().Write(
                    STOCSCmn.Utilities.LogLevel.ERROR,
                        "Error:CreateProvider::OnCreateCompleted: " + e.Error.Message, -1);

                HandleSessionTimeoutAsync(e.Error);
            }
            else
            {
                // On success, the proxy's result becomes the single element of the new arguments'
                // result array, with no error and the original user state.
                createCompletedEvent.Invoke(sender, new createCompletedEventArgs(
                    new object[] { e.Result }, null, false, e.UserState));
            }
        }
    }
}
