// Stand-in for PlasticGui.EmailAddressValidator of the host program's GUI assembly.
using System.Net.Mail;

namespace PlasticGui
{
    public static class EmailAddressValidator
    {
        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) &&
                MailAddress.TryCreate(email, out MailAddress address) &&
                address.Address == email;
        }
    }
}
