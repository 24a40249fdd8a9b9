/*
 * Runs ActivationLib's licence flow from the console. The argument reset clears the stored
 * activation and stops. Otherwise it asks for the status, and only when that is Activation does it
 * activate the serial number CheckStatus returned against the server given as first argument. It
 * then shows the success or failure dialog and prints the final status and PC code.
 */
using System;
using Activation.Shared;
using ActivationLib;

namespace Example
{
    // What a program that uses ActivationLib does: check the licence, activate it, or reset it.
    // Usage: Example.exe ACTIVATION_SERVER_URL | Example.exe reset
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var manager = new ActivationManager(1, "Example", "en-US");
            if (args.Length > 0 && args[0] == "reset")
            {
                manager.ResetActivation();
                Console.WriteLine("Activation reset");
                return;
            }

            ActivationData data;
            string pcCode;
            var status = manager.CheckStatus("The demo version saves no files.", out data, out pcCode);
            if (status == ActivationManager.Status.Activation)
            {
                // With no argument the server list holds one empty address and the offline page
                // becomes "/offline.php".
                var url = args.Length > 0 ? args[0] : "";
                var parameters = new ActivationParams(new[] { url }, url + "/offline.php", "example", "secret");
                status = manager.Activate(parameters, data.sSerialNumber, out data);
                if (status == ActivationManager.Status.Activated)
                    manager.ShowActivationSuccess(data);
                else
                    manager.ShowActivationFailure("Activation ended with status " + status);
            }
            Console.WriteLine("Status: {0}, PC code: {1}", status, pcCode);
        }
    }
}
