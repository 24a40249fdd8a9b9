/*
 * Read-only inputs for ActivationManager.Activate: base URLs tried in order for remote activation,
 * the page shown in the offline dialog, and credentials attached to every remote request.
 */
namespace ActivationLib
{
    public class ActivationParams
    {
        public ActivationParams(string[] activationUrls, string offlineActivationPage, string login, string password)
        {
            ActivationUrls = activationUrls;
            OfflineActivationPage = offlineActivationPage;
            Login = login;
            Password = password;
        }

        public string[] ActivationUrls { get; private set; }

        public string OfflineActivationPage { get; private set; }

        public string Login { get; private set; }

        public string Password { get; private set; }
    }
}
