// Stand-in for PlasticGui.GetAvatarInitial of the host program's GUI assembly: the upper-case
// first letter or digit of a user name, or of its part before the "@" of an email.
namespace PlasticGui
{
    public static class GetAvatarInitial
    {
        public static string ForUserName(string userName)
        {
            foreach (char c in userName)
            {
                if (char.IsLetterOrDigit(c))
                    return char.ToUpperInvariant(c).ToString();
            }

            return userName.Length > 0 ? userName.Substring(0, 1) : string.Empty;
        }
    }
}
