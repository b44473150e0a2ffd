/*
 * Chooses a frame provider from the URL scheme and the codec value.
 */
using System;
using System.Net;
using System.Windows.Threading;
using VideoImageProvider.SourceProvider;

namespace VideoImageProvider
{
    public static class SourceProviderFactory
    {
        public static IBitmapProvider CreateBitmapProvider(
            string url,
            string username,
            string password,
            Dispatcher uiDispatcher,
            int codec,
            string videoArguments)
        {
            Uri uri = new Uri(url);
            NetworkCredential credentials = null;

            // Credentials are created only for a non-empty username; otherwise the providers
            // connect without them.
            if (!string.IsNullOrEmpty(username))
                credentials = new NetworkCredential(username, password);

            // This is a prefix test, so https URLs also take this branch.
            if (uri.AbsoluteUri.StartsWith("http"))
            {
                // codec 0 selects single-image polling; any other value selects the continuous
                // MJPEG reader.
                if (codec == 0)
                    return new HttpJpgProvider(uri, credentials, uiDispatcher);
                return new HttpMjpgProvider(uri, credentials, uiDispatcher);
            }
                
            if (uri.AbsoluteUri.StartsWith("rtsp"))
                return new RtspProvider(uri, credentials, uiDispatcher, videoArguments);
            // Schemes other than http, https and rtsp are rejected.
            throw new Exception("Invalid url");
        }
    }
}
