using System.Text.RegularExpressions;

namespace Activation.Shared
{
    public static class SerialNumber
    {
        // The form that Codes.GenerateActivationNumber reads: five groups of four digits.
        public static bool IsValid(string serialNumber)
        {
            return serialNumber != null && Regex.IsMatch(serialNumber, @"^[0-9]{4}(-[0-9]{4}){4}$");
        }
    }
}
