/*
 * Runs the license check and activation flow for one application code, keeping state in the
 * activation record that ServiceObject reads and writes. CheckStatus chooses between an activated
 * record, a serial from the OEM file, and demo mode, showing dialogs for the demo choice and
 * serial entry. Activate derives an activation code from the PC code and serial, saves the record
 * as started, then tries each remote URL before falling back to an offline dialog.
 * ShowActivationSuccess reads IsOemActivation, which only CheckStatus sets, so CheckStatus must
 * run first on the same instance.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Activation.Shared;
using Activation.Controller;
using Mars.Common.Logging;

namespace ActivationLib
{
	public class ActivationManager
	{
	    public enum Status
	    {
	        Failed,
	        Cancel,
	        Demo,
	        Activated,
	        Activation
	        
	    }

	    public bool IsOemActivation { get; private set; }

	    public const string ServiceName = "IDPhotoCaptureActivationService";

	    private readonly ServiceObject serviceObject = new ServiceObject();

		private readonly int appCode;
	    private readonly string appName;

	    /// <summary>
	    /// Setting the thread's UI culture here makes forms and Strings resources created later on
	    /// this thread load in that language; an unknown culture name throws.
	    /// </summary>
	    public ActivationManager(int appCode, string appName, string languageName)
		{
			this.appCode = appCode;
			this.appName = appName;

			// Switch to required culture
		    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(languageName);
		}

        /// <summary>
        /// Only Demo can change here: Cancel on the demo form becomes Cancel, OK leads to serial
        /// entry, and any other dialog result keeps Demo.
        /// </summary>
        public Status CheckStatus(string demoDescription, out ActivationData data, out string pcCode)
        {
            var status = CheckStatus(out data, out pcCode);

            // Check the license status
            if (status == Status.Demo)
            {
                // If demo, show the Demo Form
                DialogResult res = ShowDemoForm(demoDescription);
                if (res == DialogResult.Cancel)
                {
                    return Status.Cancel;
                }
                if (res == DialogResult.OK)
                {
                    // Show SerialNumber Form
                    return ShowSerialNumberForm(data);
                }
            }

            return status;
        }

        /// <summary>
        /// A record already marked activated wins over the OEM file, which is read only otherwise;
        /// pcCode is empty when the service call fails.
        /// </summary>
        public Status CheckStatus(out ActivationData data, out string pcCode)
        {
            serviceObject.ReadActivationData(appCode, out data);
            pcCode = GetPcCode();

            if (data.bIsActivated)
            {
                return Status.Activated;
            }

            if (ReadOemActivationData(data))
            {
                IsOemActivation = true;
                return Status.Activation;
            }

            return Status.Demo;
        }

	    private bool ReadOemActivationData(ActivationData data)
	    {
	        var olf = new OemLicenseReader();
	        if (!olf.Read())
	        {
	            return false;
	        }
	        
            // An OEM file with an invalid serial warns the user and falls back to demo mode
            // instead of failing.
            if (!SerialNumber.IsValid(olf.SerialNumber))
            {
                Log.Warn(Strings.IncorrectOemSerial);
                var caption = GetActivationCaption();
                MessageBox.Show(Strings.IncorrectOemSerial, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

	        data.sSerialNumber = olf.SerialNumber;

	        return true;
	    }

	    private string GetActivationCaption()
	    {
	        using (var sn = new SerialNumberForm())
	            return sn.Text + appName;
	    }

	    private Status ShowSerialNumberForm(ActivationData data)
	    {
			// First show the Serial Number form
		    using (var snumform = new SerialNumberForm())
		    {
		        snumform.Text += appName;

		        // Prefills the serial only when an earlier activation was started, so a resumed
		        // attempt shows the serial it used.
		        if (data.bActivationStarted) snumform.txtSerial.Text = data.sSerialNumber;

		        if (snumform.ShowDialog() == DialogResult.OK)
		        {
		            data.sSerialNumber = snumform.txtSerial.Text;
		            return Status.Activation;
		        }
		        return Status.Cancel;
		    }
		}
	    
	    private DialogResult ShowDemoForm(string demoDescription)
	    {
	        using (var demoForm = new DemoForm())
	        {
	            demoForm.Text += appName;
	            demoForm.labelText.Text = string.Format(demoForm.labelText.Text, appName, demoDescription);
	            demoForm.labelRed.Text = string.Format(demoForm.labelRed.Text, appName);
	            demoForm.btnDemo.Enabled = true;

	            return demoForm.ShowDialog();
	        }
	    }

	    /// <summary>
	    /// Any service exception is swallowed and yields an empty string, which
	    /// GenerateActivationNumber rejects with its length error code.
	    /// </summary>
	    private string GetPcCode()
	    {
	        try
	        {
	            return serviceObject.GetPcCode();
	        }
	        catch
	        {
	        }

	        return string.Empty;
	    }

	    /// <summary>
	    /// The stored activation code is reused when an attempt for the same serial is already
	    /// started, so the code shown to the user stays the same across retries. The record is
	    /// written as started and not activated before any network call, so an interrupted attempt
	    /// is resumed on the next run.
	    /// </summary>
	    public Status Activate(ActivationParams parameters, string serialNumber, out ActivationData data)
	    {
            serviceObject.ReadActivationData(appCode, out data);

            if (!data.bActivationStarted || data.sSerialNumber != serialNumber)
            {
                data.sSerialNumber = serialNumber;
                data.sActivationCode = Codes.GenerateActivationNumber(GetPcCode(), data.sSerialNumber);

                // Inserting from the right keeps earlier positions fixed: a 28-digit code gets
                // hyphens at indexes 24, 20, 16, 12, 8 and 4, giving seven groups of four and 34
                // characters, the layout CheckActivationNumber expects.
                for (int p = 24; p > 0; p -= 4)
                    data.sActivationCode = data.sActivationCode.Insert(p, "-");
            }

	        data.bIsActivated = false;
	        data.bActivationStarted = true;
	        serviceObject.WriteActivationData(appCode, data);

            if (ActivateRemotely(parameters, data))
            {
                return Status.Activated;
            }
            
            return ActivateOffline(parameters.OfflineActivationPage, data);
        }

	    /// <summary>
	    /// Returns Activated when the user confirms the dialog, storing the typed authentication
	    /// code in data; closing it any other way returns Cancel.
	    /// </summary>
	    private Status ActivateOffline(string activationPage, ActivationData data)
	    {
	        using (var offlineForm = new OfflineActivationForm())
	        {
	            offlineForm.Text += appName;
	            offlineForm.txtActivationAddress.Text = activationPage;
	            offlineForm.txtSerial.Text = data.sSerialNumber;
	            offlineForm.txtActivationCode.Text = data.sActivationCode;
	            if (offlineForm.ShowDialog() == DialogResult.OK)
	            {
	                data.sAuthenticationCode = offlineForm.txtAuthenticationCode.Text;
	                return Status.Activated;
	            }
	        }

	        return Status.Cancel;
	    }

	    /// <summary>
	    /// URLs are tried in order until one succeeds; success is judged from
	    /// data.sAuthenticationCode, which each attempt overwrites, so skipped blank URLs leave any
	    /// earlier value in place.
	    /// </summary>
	    private static bool ActivateRemotely(ActivationParams parameters, ActivationData data)
	    {
	        foreach (var activationUrl in parameters.ActivationUrls)
	        {
	            if (ActivateByRemoteUrl(activationUrl, parameters.Login, parameters.Password, data))
	                break;
	        }

	        if (!string.IsNullOrEmpty(data.sAuthenticationCode))
	        {
	            return true;
	        }

	        return false;
	    }

	    /// <summary>
	    /// Each URL gets up to three requests with a one-second pause after each empty answer, so
	    /// an unreachable URL costs about three seconds plus request time.
	    /// </summary>
	    private static bool ActivateByRemoteUrl(string activationUrl, string login, string password, ActivationData data)
	    {
	        if (string.IsNullOrWhiteSpace(activationUrl))
	            return false;

            try
            {
                for (var i = 0; i < 3; i++)
                {
                    data.sAuthenticationCode = CheckActivation(activationUrl, login, password, data.sSerialNumber,
                        data.sActivationCode);
                    if (data.sAuthenticationCode.Length > 0)
                    {
                        return true;
                    }

                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch
            {
            }

            return false;
	    }

	    /// <summary>
	    /// Sends a GET to activate.php under the base URL with serial and activation code as query
	    /// values; the reply must be XML whose root element is answer with a value attribute. Any
	    /// failure, including network errors or malformed XML, returns an empty string. The
	    /// protocol setting is process-wide and affects later ServicePointManager connections.
	    /// </summary>
	    private static string CheckActivation(string activationUrl, string login, string password, string serialNumber, string activationCode)
	    {
	        // сразу установить TLS 1.2 (чтобы была попытка получить ключ аутентификации)
	        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
	        try
	        {
	            using (var client = new WebClient())
	            {
	                client.Credentials = new NetworkCredential(login, password);
	                var uri = new UriBuilder(String.Format(@"{0}/activate.php?product={1}&code={2}", activationUrl, serialNumber,
	                    activationCode));
	                var responseString = client.DownloadString(uri.Uri);
	                var xmlDocument = new XmlDocument();
	                xmlDocument.LoadXml(responseString);
	                var element = xmlDocument["answer"];
	                if (element == null)
	                {
	                    return string.Empty;
	                }

	                var attribute = element.Attributes["value"];
	                return attribute == null ? string.Empty : attribute.Value;
	            }
	        }
	        catch
	        {
	            return string.Empty;
	        }
	    }

        /// <summary>
        /// Saves the record as activated and no longer started before any UI; OEM activations end
        /// here without a dialog.
        /// </summary>
        public void ShowActivationSuccess(ActivationData data)
        {
            data.bIsActivated = true;
            data.bActivationStarted = false;
            serviceObject.WriteActivationData(appCode, data);

            if (IsOemActivation)
                return;

            using (var result = new ResultForm())
            {
                result.Text += appName;
                result.labelHead.Text = Strings.Thank;
                result.labelMessage.Text = Strings.ActivationSucceeded;
                result.labelReason.Text = "";
                result.ShowDialog();
            }
        }

        public void ShowActivationFailure(string sText)
        {
            using (var result = new ResultForm())
            {
                result.Text += appName;
                result.labelHead.Text = Strings.ActivationFailed;
                result.labelMessage.Text = Strings.FaildText;
                result.labelReason.Text = sText;
                result.ShowDialog();
            }
        }

        /// <summary>
        /// Clears only the activated flag; the serial and codes stay in the record.
        /// </summary>
        public void ResetActivation()
        {
            ActivationData data;
            serviceObject.ReadActivationData(appCode, out data);

            data.bIsActivated = false;
            serviceObject.WriteActivationData(appCode, data);
        }
	}
}
