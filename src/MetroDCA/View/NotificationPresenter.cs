/*
 * Collects message strings and later shows them one after another as dialogs, each with a single
 * OK button whose caption is loaded from the TextResources resources.
 */
using System;
using System.Collections.Generic;
using Windows.ApplicationModel.Resources;
using Windows.UI.Popups;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    class NotificationPresenter
    {
        List<string> errorMessages = new List<string>();
        public NotificationPresenter()
        {
        }

       public void AddNotification(string notification)
       {
           errorMessages.Add(notification);
       }
        /// <summary>
        /// Each dialog is awaited, so the next appears only after the previous is dismissed; being
        /// async void, callers cannot await the whole sequence.
        /// </summary>
        public async void DisplayCurrentNotifications()
        {

            for (int i = 0; i < errorMessages.Count; i++)
            {
                var dialog = new MessageDialog(errorMessages[i]);

                var resourceLoader = new ResourceLoader("TextResources");
                string strResourceText = resourceLoader.GetString("IDS_OK");

                var okButton = new UICommand(strResourceText);
                dialog.Commands.Add(okButton);
                await dialog.ShowAsync();
            }
            // The list is emptied only after every dialog has been dismissed.
            errorMessages.Clear();
        }
    }
}
