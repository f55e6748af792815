/*
 * Carries a printer status snapshot: a summary text, an overall alert status and a list of
 * per-alert items, each with its own text, alert status and priority. All fields are public and
 * can be changed.
 */
using System.Collections.Generic;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    public class PrinterStatusData
    {
        #region Public Definitions

        /// <summary> indicates alert value </summary>
        public class StatusItem
        {
            public string Status;
            public AlertStatus eStatus;
            public PrinterStatusPriority Priority;

            /// <summary>
            /// Alert if priority is provided
            /// </summary>
            /// <param name="alertStatus"></param>
            /// <param name="status"></param>
            /// <param name="priority"></param>
            public StatusItem(AlertStatus alertStatus, string status, PrinterStatusPriority priority)
            {
                this.eStatus = alertStatus;
                this.Status = status;
                this.Priority = priority;
            }

            /// <summary>
            /// Notification status if priority is default
            /// </summary>
            /// <param name="alertStatus"></param>
            /// <param name="status"></param>
            public StatusItem(AlertStatus alertStatus, string status)
            {
                // Priority stays at its default of 0, which matches none of the named
                // PrinterStatusPriority values.
                this.eStatus = alertStatus;
                this.Status = status;
            }
        }

        /// <summary> Printer alert status value </summary>
        public enum AlertStatus
        {
            OK,
            WARNING,
            FAULT,
            UNKNOWN,
            PERMISSIONS_REQUIRED,
            ACTIVE,
        }

        /// <summary>
        /// Explicit values 1 to 4, so an unset Priority of zero can be told apart from a set one.
        /// </summary>
        public enum PrinterStatusPriority
        {
            ERROR = 1,
            PRINTING = 2,
            READY = 3,
            WARNING = 4,
        };
        #endregion

        #region Public Members
        public string SummaryStatus;
        public AlertStatus eOverallStatus;
        public List<StatusItem> StatusList;
        #endregion

        #region Construction
        /// <summary>
        /// Leaves every field at its default, with StatusList null until it is assigned.
        /// </summary>
        public PrinterStatusData()
        {
        }

        public PrinterStatusData(string summaryStatus, AlertStatus overallStatus, List<StatusItem> statusList)
        {
            this.SummaryStatus = summaryStatus;
            this.eOverallStatus = overallStatus;
            // Stores the caller's list reference, so later changes to that list show here.
            this.StatusList = statusList;
        }
        #endregion
    }
}
