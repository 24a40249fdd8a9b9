/*
 * Drives ActivationManager through its modal dialogs: a WinForms timer finds each expected form
 * and presses its buttons while the manager's call waits, then the test checks status and stored
 * data. Each test points the static AppInfo.CommonDataDir at its own temporary folder, which is
 * why the assembly turns off parallel runs. Exceptions inside dialog handlers are kept and
 * rethrown after the call returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Activation.Shared;
using ActivationLib;
using Mars.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActivationLib.Tests
{
    public class ActivationManagerTests : IDisposable
    {
        private const string Serial = "1234-5678-9012-3456-7890";
        private const string OfflinePage = "http://localhost/offline";
        private const string OemPassword = "{6C388455-4841-4A69-9AAD-F62E1FADCF92}"; // the one OemLicenseReader reads with
        /// <summary>
        /// New for each test, as xUnit builds one instance per test; Dispose deletes it with every
        /// file written there.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Keeps the first handler exception; later ones never replace it.
        /// </summary>
        private Exception failure;

        public ActivationManagerTests()
        {
            Directory.CreateDirectory(dir);
            AppInfo.CommonDataDir = dir;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static ActivationManager NewManager()
        {
            // By ServiceObject's naming, app code 7 means the data file ~act7.dat.
            return new ActivationManager(7, "TestApp", "en-US");
        }

        // Runs the action on the next modal form of type T once it is open.
        private Timer OnDialog<T>(Action<T> action) where T : Form
        {
            // A WinForms timer ticks on the UI thread, so it keeps firing inside the message loop
            // of a modal dialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Dispose();
                // Closing the form on failure ends its modal loop, so the manager's call returns
                // and the test does not hang.
                try { action(form); }
                catch (Exception ex) { failure = failure ?? ex; form.Close(); }
            };
            timer.Start();
            // Returned so a caller can dispose it when no matching form should appear.
            return timer;
        }

        private void CheckDialogs()
        {
            if (failure != null) throw failure;
        }

        private ActivationManager.Status ActivateOffline(ActivationManager manager, string authenticationCode, out ActivationData data)
        {
            // Armed before Activate, which blocks inside the offline dialog.
            OnDialog<OfflineActivationForm>(f =>
            {
                Assert.Equal(OfflinePage, f.txtActivationAddress.Text);
                Assert.Equal(Serial, f.txtSerial.Text);
                // Seven four-digit groups, two more than the serial.
                Assert.Matches("^[0-9]{4}(-[0-9]{4}){6}$", f.txtActivationCode.Text);
                Assert.True(Codes.CheckActivationNumber(f.txtActivationCode.Text));
                Assert.False(f.btnOK.Enabled);
                // Null leaves the field empty and presses Cancel instead of OK.
                f.txtAuthenticationCode.Text = authenticationCode;
                (authenticationCode == null ? f.btnCancel : f.btnOK).PerformClick();
            });
            // With an empty server address the test expects the offline dialog at OfflinePage.
            var status = manager.Activate(new ActivationParams(new[] { "" }, OfflinePage, "user", "pass"), Serial, out data);
            CheckDialogs();
            return status;
        }

        [Fact]
        public void StatusFollowsActivationAndReset()
        {
            ActivationData data;
            string pcCode;
            var manager = NewManager();
            Assert.Equal(ActivationManager.Status.Demo, manager.CheckStatus(out data, out pcCode));
            Assert.Matches("^[0-9A-F]{8}$", pcCode);

            Assert.Equal(ActivationManager.Status.Activated, ActivateOffline(manager, "AUTH-1", out data));
            // Armed first because ShowActivationSuccess blocks until the dialog closes.
            OnDialog<ResultForm>(f =>
            {
                Assert.Equal(Strings.Thank, f.labelHead.Text);
                f.btnClose.PerformClick();
            });
            manager.ShowActivationSuccess(data);
            CheckDialogs();

            // New managers read the stored state, so activation outlives the instance that made
            // it.
            Assert.Equal(ActivationManager.Status.Activated, NewManager().CheckStatus(out data, out pcCode));
            NewManager().ResetActivation();
            Assert.Equal(ActivationManager.Status.Demo, NewManager().CheckStatus(out data, out pcCode));
        }

        [Fact]
        public void DemoDialogLeadsToSerialCancelOrDemo()
        {
            ActivationData data;
            string pcCode;
            OnDialog<DemoForm>(f =>
            {
                Assert.Contains("TestApp", f.labelText.Text);
                Assert.Contains("Try it for 30 days.", f.labelText.Text);
                Assert.Contains("TestApp", f.labelRed.Text);
                // Armed before Activate is clicked, so it is waiting when the serial dialog opens.
                OnDialog<SerialNumberForm>(s =>
                {
                    // Twenty characters end in a dash and fail the serial pattern.
                    s.txtSerial.Text = Serial.Substring(0, 20);
                    Assert.False(s.btnOK.Enabled);
                    s.txtSerial.Text = Serial;
                    s.btnOK.PerformClick();
                });
                f.btnActivate.PerformClick();
            });
            // Entering a serial returns Activation with that serial; the actual activation is left
            // to the caller.
            var status = NewManager().CheckStatus("Try it for 30 days.", out data, out pcCode);
            CheckDialogs();
            Assert.Equal(ActivationManager.Status.Activation, status);
            Assert.Equal(Serial, data.sSerialNumber);

            OnDialog<DemoForm>(f => f.btnCancel.PerformClick());
            Assert.Equal(ActivationManager.Status.Cancel, NewManager().CheckStatus("", out data, out pcCode));
            OnDialog<DemoForm>(f => f.btnDemo.PerformClick());
            Assert.Equal(ActivationManager.Status.Demo, NewManager().CheckStatus("", out data, out pcCode));
            CheckDialogs();
        }

        [Fact]
        public void OemLicenceFileActivatesWithoutDialogOrWarnsWhenInvalid()
        {
            ActivationData data;
            string pcCode;
            var file = Path.Combine(dir, "~olf.conf");
            Cryptography.EncryptToFile(file, OemPassword, Serial);
            var manager = NewManager();
            Assert.Equal(ActivationManager.Status.Activation, manager.CheckStatus("", out data, out pcCode));
            Assert.True(manager.IsOemActivation);
            Assert.Equal(Serial, data.sSerialNumber);
            // Any form shown fails the test; disposing the timer afterwards stops it catching
            // later forms.
            using (OnDialog<Form>(f => { f.Close(); Assert.Fail("a dialog was shown"); }))
                manager.ShowActivationSuccess(data);
            CheckDialogs();

            // Lets the second part start with no stored state.
            File.Delete(Path.Combine(dir, "~act7.dat"));
            Cryptography.EncryptToFile(file, OemPassword, "1234-5678");
            string caption = null;
            OnDialog<Form>(f => { caption = f.Text; f.Close(); });
            Assert.Equal(ActivationManager.Status.Demo, NewManager().CheckStatus(out data, out pcCode));
            CheckDialogs();
            Assert.Equal(new SerialNumberForm().Text + "TestApp", caption);
        }

        [Fact]
        public void ActivateWithoutServerGoesOffline()
        {
            ActivationData data;
            Assert.Equal(ActivationManager.Status.Activated, ActivateOffline(NewManager(), "AUTH-2", out data));
            Assert.Equal("AUTH-2", data.sAuthenticationCode);
            // Flips the lowest bit of the first character, e.g. '1' becomes '0'.
            var changed = (char)(data.sActivationCode[0] ^ 1) + data.sActivationCode.Substring(1);
            Assert.False(Codes.CheckActivationNumber(changed));
            Assert.Equal(ActivationManager.Status.Cancel, ActivateOffline(NewManager(), null, out data));
        }

        [Fact]
        public void FailureDialogShowsTheReason()
        {
            OnDialog<ResultForm>(f =>
            {
                Assert.Equal("No connection", f.labelReason.Text);
                f.btnClose.PerformClick();
            });
            NewManager().ShowActivationFailure("No connection");
            CheckDialogs();
        }

        [Fact]
        public void CodesAndSerialRules()
        {
            Assert.Equal("E_LENGHT", Codes.GenerateActivationNumber("ABC", Serial));
            Assert.Equal("E_CODESIMBOLS", Codes.GenerateActivationNumber("ABCDEFGH", "1234-5678-9012-3456-789X"));
            Assert.True(SerialNumber.IsValid(Serial));
            Assert.False(SerialNumber.IsValid("1234-5678-9012-3456-789X"));
        }
    }
}
