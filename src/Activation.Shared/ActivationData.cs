/*
 * One app's activation state, the object ServiceObject encrypts into that app's data file.
 */
using System;

namespace Activation.Shared
{
    [Serializable]
    public class ActivationData
    {
        public bool bIsActivated;
        public bool bActivationStarted;
        public string sSerialNumber;
        public string sActivationCode;
        public string sAuthenticationCode;
    }
}
