using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;

using Codice.LogWrapper;

namespace AppUiFramework
{
    /// <summary>
    /// Fetches the gravatar picture of an email. The result, null when there is none or the fetch
    /// fails, is handed back on the interface thread with the email and size it was asked for.
    /// </summary>
    internal static class GravatarImageSource
    {
        internal static async void SetAsync(
            string email,
            double size,
            Action<IImage, string, double> done)
        {
            IImage result = await Task.Run(() => Fetch(email, size));
            Dispatcher.UIThread.Post(() => done(result, email, size));
        }

        static async Task<IImage> Fetch(string email, double size)
        {
            try
            {
                string hash = Convert.ToHexStringLower(MD5.HashData(
                    Encoding.UTF8.GetBytes(email.Trim().ToLowerInvariant())));

                byte[] picture = await mClient.GetByteArrayAsync(string.Format(
                    GRAVATAR_URL, hash, (int)Math.Ceiling(size)));

                return new Bitmap(new MemoryStream(picture));
            }
            catch (Exception ex)
            {
                mLog.DebugFormat("No gravatar for {0}: {1}", email, ex.Message);
                return null;
            }
        }

        const string GRAVATAR_URL = "https://www.gravatar.com/avatar/{0}?s={1}&d=404";

        static readonly HttpClient mClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly ILog mLog = LogManager.GetLogger("GravatarImageSource");
    }
}
