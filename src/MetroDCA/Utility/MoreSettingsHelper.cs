/*
 * Hooks a print task configuration's save request. When the system asks to save, it runs the given
 * command on the UI thread with the printer extension context and then saves the request. The
 * handler is attached in the constructor and removed after one save or when the app suspends. A
 * deferral keeps the request open until the dispatched work finishes.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.Utility {
using System;

using Windows.Devices.Printers.Extensions;
using Windows.Graphics.Printing;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.Common.Utility;

using WinRT = System.Runtime.InteropServices.WindowsRuntime;

/// <summary>
/// This is only optional logic.
/// Developers should add new items before original.
/// </summary>
public class MoreSettingsHelper {
    PrintTaskConfiguration _configuration;
    RelayCommand _okCommand;

    public MoreSettingsHelper(PrintTaskConfiguration configuration, RelayCommand okCommand) {
        _configuration = configuration;
        _okCommand = okCommand;

        _configuration.SaveRequested += OnSaveRequested;
        // Suspension also detaches the save handler, so the configuration stops calling back into
        // this object.
        App.Current.Suspending += OnLightDismiss;
    }

    private void OnLightDismiss(object sender, Windows.ApplicationModel.SuspendingEventArgs e) {
        _configuration.SaveRequested -= OnSaveRequested;
    } // OnLightDismiss

    async void OnSaveRequested(PrintTaskConfiguration sender, PrintTaskConfigurationSaveRequestedEventArgs args) {
        var request = args.Request;

        //Notifing the system that request.Save is going to be asynchronous
        var deferral = request.GetDeferral();

        //Calling OnSave on the UI thread
        await Window.Current.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, new DispatchedHandler(() => {
                _okCommand.Execute(new Microsoft.Samples.Printing.PrinterExtension.PrinterExtensionContext(_configuration.PrinterExtensionContext));
                if (request != null)
                    request.Save(_configuration.PrinterExtensionContext);

                if (_configuration != null) {
                    _configuration.SaveRequested -= OnSaveRequested;
                }

                // Completing the deferral inside the dispatched callback tells the system the save
                // is finished only after the command and Save have both run.
                deferral.Complete();
            }
        ));
    }

}
}
