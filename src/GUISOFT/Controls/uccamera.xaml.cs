/*
 * Shows a network camera feed as the mImage background, fetched over HTTP with the stored
 * credentials on a single worker thread. setUCCamera stores the URL, user, password and codec, and
 * Start picks a worker by codec. Codec 0 polls single JPEG images one request at a time, codec 1
 * reads a continuous MJPEG stream and cuts it into frames, and other values start nothing. Each
 * decoded frame is frozen and handed to the UI thread with a blocking Dispatcher.Invoke; errors
 * are written to mError and retried after 2.5 seconds. Stop clears mRunning, the flag both sides
 * share, then interrupts the worker and blanks the image.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Net;
using System.IO;
using System.Windows.Threading;
using be.cyladex.logger;
using System.Drawing;
using System.Threading;
using System.Windows.Interop;
using GUISOFT.converters;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

namespace GUISOFT.Controls
{
    public partial class UcCamera : UserControl
    {
        private long counter;
        /// <summary>
        /// True from Start until Stop; the workers check it around each blocking step and exit on
        /// an interrupt only when it is false.
        /// </summary>
        private bool mRunning = false;
        private Thread mThread = null;

        protected string mUserName;
        protected string mPasswoord;
        protected int mVideoCodec;
        protected string mUrl;
        /// <summary>
        /// Frees the GDI bitmap handle made by Bitmap.GetHbitmap, which the garbage collector does
        /// not release.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr handle);


        public UcCamera()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores settings. A running worker reads mUrl and the credentials again for each new
        /// request, so changes apply on its next request or reconnect.
        /// </summary>
        public void setUCCamera(string target, string user, string pass, int codec)
        {
            mUserName = user;
            mPasswoord = pass;
            mUrl = target;
            mVideoCodec = codec;
        }

        /// <summary>
        /// False for a null, empty or whitespace-only URL.
        /// </summary>
        public bool HasCamera()
        {
            if (mUrl == null || mUrl.Trim().Equals(""))
                return false;
            return true;
        }

        /// <summary>
        /// Codec 0 selects the single-image poller and 1 the MJPEG stream reader; calling Start
        /// while mRunning is already true does nothing.
        /// </summary>
        public void Start()
        {
            if (mVideoCodec == 0)
            {
                TTLogger.Log("Starting camera URL = " + mUrl);
                if (!mRunning) StartJPEGThread();
            }
            else if (mVideoCodec == 1)
            {
                TTLogger.Log("Starting camera URL = " + mUrl);
                if (!mRunning) StartMJPEGThread();
            }
            else
            {
                //default is mpeg4 also no camera
            }

        }


        /// <summary>
        /// mRunning is set before the thread starts, so the worker's first check sees it true.
        /// </summary>
        private void StartJPEGThread()
        {
            if (!mRunning)
            {
                mRunning = true;
                mThread = new Thread(new ThreadStart(JPEGWorkerThread));
                mThread.Name = "JPEG Camera Thread";
                mThread.Start();
            }
        }

        private void StartMJPEGThread()
        {
            if (!mRunning)
            {
                mRunning = true;
                mThread = new Thread(new ThreadStart(MJPEGWorkerThread));
                mThread.Name = "MJPEG Camera Thread";
                mThread.Start();
            }
        }

        /// <summary>
        /// Interrupt wakes the worker only from Sleep, Join or a blocking Invoke, not from a
        /// network read, so a worker inside GetResponse or Read notices the cleared flag only when
        /// that call returns or times out. With waitforJoin set, it waits up to 10 seconds and then
        /// only logs. setImageTransparant touches mImage directly, so Stop must run on the UI
        /// thread.
        /// </summary>
        public void Stop(bool waitforJoin)
        {

            mRunning = false;
            if (mThread != null && mThread.IsAlive)
            {
                mThread.Interrupt();
                if (waitforJoin)
                {
                    mThread.Join(10000);
                    if (mThread.IsAlive)
                    {
                        if (mVideoCodec == 0)
                            TTLogger.Log("failed to end JPEG thread");
                        else
                            TTLogger.Log("failed to end MJPEG thread");
                    }
                }
            }

            //just set back the image so it's closed
            setImageTransparant();
        }


        /// <summary>
        /// Each pass makes one HTTP request, reads the whole body as one JPEG, shows it, waits 20
        /// ms and repeats. Failures are shown in mError and retried after 2.5 seconds.
        /// </summary>
        private void JPEGWorkerThread()
        {

            try
            {
                if (string.IsNullOrEmpty(mUrl))
                    return;
                // A malformed URL throws here, outside the per-request try, and ends the thread
                // through the outer catch.
                Uri uri = new Uri(mUrl);
                while (mRunning)
                {
                    try
                    {
                        HttpWebRequest request;
                        // The type lock orders request setup across all UcCamera instances,
                        // including their MJPEG readers; _syncRoot adds a per-instance lock inside
                        // it.
                        lock (typeof(UcCamera))
                        {
                            lock (_syncRoot)
                            {
                                request = (HttpWebRequest)WebRequest.Create(new Uri(mUrl));
                                request.Credentials = new NetworkCredential(mUserName, mPasswoord);
                                request.UserAgent = "Mozilla/5.0";
                                request.Proxy = null;
                                // GetResponse gives up after 10 seconds with a WebException, which
                                // takes the 2.5-second retry path.
                                request.Timeout = 10000;
                                request.ConnectionGroupName = null;
                                // Each poll uses its own connection, which closes after the
                                // response.
                                request.KeepAlive = false;
                            }
                        }

                        if (!mRunning) return;
                        using (WebResponse response = request.GetResponse())
                        {
                            using (var responseStream = response.GetResponseStream())
                            {
                                if (!mRunning) return;
                                byte[] buffer2 = null;
                                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                                {
                                    var buffer = new byte[1024];
                                    // Reads in 1024-byte chunks until the server ends the body, so
                                    // each response must hold one complete image.
                                    while (true)
                                    {
                                        var read = responseStream.Read(buffer, 0, 1024);
                                        if (read == 0)
                                        {
                                            break;
                                        }
                                        ms.Write(buffer, 0, read);
                                    }
                                    // GetBuffer hands back the stream's backing array, which can
                                    // be longer than the bytes written; the decoder receives that
                                    // whole array.
                                    buffer2 = ms.GetBuffer();
                                }

                                // Decodes with System.Drawing and goes through an HBITMAP to build
                                // a WPF BitmapSource. The HBITMAP and the Bitmap are then released
                                // once the BitmapSource exists.
                                System.Drawing.Bitmap bmpJPG = new System.Drawing.Bitmap(new MemoryStream(buffer2));
                                IntPtr ptrJPG = bmpJPG.GetHbitmap();
                                ImageBrush imgCurrentBrush = new ImageBrush(Imaging.CreateBitmapSourceFromHBitmap(ptrJPG, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()));
                                DeleteObject(ptrJPG);
                                bmpJPG.Dispose();

                                // Freezing lets the brush be used on the UI thread even though it
                                // was built on this worker thread.
                                imgCurrentBrush.Freeze();
                                try
                                {
                                    // Invoke blocks this thread until the UI has applied the
                                    // frame, so frames never pile up faster than the UI takes
                                    // them.
                                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => mImage.Background = imgCurrentBrush));
                                }
                                catch (ThreadInterruptedException)
                                {
                                    // An interrupt while waiting on the UI ends the thread only
                                    // after Stop; otherwise the loop carries on with the next
                                    // request.
                                    if (!mRunning)  //enkel te exiten bij stop dit komt opt wanneer je apps live en connection job veranderd
                                        return;
                                }
                                catch (System.Exception)
                                {
                                    TTLogger.Log("JPEG Unable to show image " + mUrl);
                                }
                                try
                                {
                                    Thread.Sleep(20);
                                    // The 20 ms pause caps polling at about 50 frames a second,
                                    // fewer once request time is added. A forced collection runs
                                    // when private memory passes 512 × 1024 × 1024 bytes.
                                    if (Process.GetCurrentProcess().PrivateMemorySize64 > 512L * 1024 * 1024) GC.Collect();
                                }
                                catch (ThreadInterruptedException)
                                {
                                    TTLogger.Log("JPEG interrupting screen " + mUrl);
                                    if (!mRunning) return;
                                }
                            }
                        }
                    }

                    catch (ThreadInterruptedException)
                    {
                        TTLogger.Log("JPEG interrupting " + mUrl);
                        if (!mRunning) return;
                    }
                    catch (WebException wex)
                    {
                        // Aborted-request errors are neither logged nor shown, but they still wait
                        // 2.5 seconds before the next try.
                        if (!(wex.Message.Contains("The request was aborted")))
                        {
                            TTLogger.Log(wex.Message + Environment.NewLine + wex.StackTrace);
                            if (mRunning)
                            {
                                StringBuilder error = new StringBuilder();
                                if (wex.Message != null) error.Append(wex.Message.ToString() + " ");
                                // Blocks until the UI thread has written the message to mError.
                                InvokeGUIThread(delegate()
                                {
                                    mError.Text = error.ToString();
                                });
                            }
                        }

                        //try to reset camera when lost
                        try
                        {
                            // Pause before the next request; Stop's interrupt cuts it short and
                            // ends the thread.
                            Thread.Sleep(2500);
                        }
                        catch (ThreadInterruptedException)
                        {
                            if (!mRunning)  //enkel te exiten bij stop dit komt opt wanneer je apps live en connection job veranderd
                                return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, such as image data that cannot be decoded, is logged,
                        // shown and retried after the same 2.5-second wait.
                        TTLogger.Log("JPEG " + ex.Message + Environment.NewLine);
                        if (mRunning)
                        {
                            StringBuilder error = new StringBuilder();
                            if (ex.Message != null) error.Append(ex.Message.ToString() + " ");
                            InvokeGUIThread(delegate()
                            {
                                mError.Text = error.ToString();
                            });
                        }
                        try
                        {
                            Thread.Sleep(2500);
                        }
                        catch (ThreadInterruptedException)
                        {
                            if (!mRunning)  //enkel te exiten bij stop dit komt opt wanneer je apps live en connection job veranderd
                                return;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // ignored
            }
            catch (Exception ex)
            {
                // Reached only for errors outside the per-request try, such as a bad URL; the
                // thread then ends.
                TTLogger.Log(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Keeps one HTTP response open and cuts frames out of it in two steps. Step 1 looks for a
        /// JPEG start marker; step 2 looks for the frame's end, which is the next multipart
        /// boundary or, when there is none, the next start marker. The outer loop reconnects after
        /// end of stream or an error, and every state variable is reset at its top, so each
        /// connection is parsed from scratch.
        /// </summary>
        private void MJPEGWorkerThread()
        {
            // The response from the server is MJPEG
            byte[] bgData = new byte[1280 * 720 * 9];

            // The JPEG data preamble
            // JPEG格式固定的报头
            byte[] jpgHeader = new byte[] { 0xFF, 0xD8, 0xFF };
            // headerLength matches jpgHeader's three bytes. A failed search keeps headerLength - 1
            // trailing bytes, so a marker split across two reads is still found.
            int headerLength = 3;
            ASCIIEncoding encoding = new ASCIIEncoding();
            WebResponse resp = null;
            Stream stream = null;
            String subboundary = null;
            bool hasSubboundary = false;
            // index is the write position in bgData, while startjpg and total are the start and
            // length of the window still to search. start is where the current frame's marker
            // begins. step is 1 while seeking a frame start and 2 while seeking its end.
            int total = 0;
            int index = 0;
            int start = 0;
            int step = 1;
            int startjpg = 0;
            while (true)
            {
                if (!mRunning) return;
                resp = null;
                stream = null;
                subboundary = null;
                hasSubboundary = false;
                total = 0;
                index = 0;
                start = 0;
                step = 1;
                startjpg = 0;
                try
                {
                    HttpWebRequest request;
                    // Same type lock as the single-image poller, so request setup never overlaps
                    // between instances.
                    lock (typeof(UcCamera))
                    {
                        request = (HttpWebRequest)WebRequest.Create(new Uri(mUrl));
                        request.UserAgent = "Mozilla/5.0";
                        request.Proxy = null;
                        // GetResponse may wait 30 seconds; reads use the 10-second ReadTimeout set
                        // below.
                        request.Timeout = 30000;
                        request.Credentials = new NetworkCredential(mUserName, mPasswoord);
                        request.ConnectionGroupName = null;
                        request.KeepAlive = false;
                    }
                    resp = request.GetResponse();
                    string contenttype = resp.ContentType;
                    // The content type decides the framing. application/octet-stream means no
                    // boundary, so frames are split at start markers. Any other type must be
                    // multipart and contain mixed, or the connection fails with Invalid content
                    // type.
                    string[] t = contenttype.Split('/');
                    int boundaryLength;
                    byte[] boundary;
                    if (t[0] == "application" && t[1] == "octet-stream")
                    {
                        hasSubboundary = false;
                        subboundary = string.Empty;
                        boundaryLength = 0;
                        boundary = new byte[0];
                    }
                    else
                    {
                        //the mime format is not valid or is incorrect
                        if (!(t[0] == "multipart" && contenttype.Contains("mixed")))
                        {
                            throw new Exception("Invalid content type.");
                        }
                        //boundary is total part
                        int boundaryCount = contenttype.IndexOf("boundary", 0);
                        if (boundaryCount != -1)
                        {
                            boundaryCount = contenttype.IndexOf("=", boundaryCount + 8);
                        }
                        if (boundaryCount == -1)
                        {
                            hasSubboundary = false;
                            subboundary = string.Empty;
                            boundaryLength = 0;
                            boundary = new byte[0];
                        }
                        else
                        {
                            subboundary = contenttype.Substring(boundaryCount + 1);
                            subboundary = subboundary.Trim(new char[] { ' ', '"' });

                            boundary = encoding.GetBytes(subboundary);
                            boundaryLength = boundary.Length;
                            // false here means the boundary text must still be widened from the
                            // body when it first appears.
                            hasSubboundary = false;
                        }
                    }
                    stream = resp.GetResponseStream();
                    // A stalled Read throws after 10 seconds; that reaches one of the catches and
                    // leads to a reconnect.
                    stream.ReadTimeout = 10000;
                    //read the camera
                    while (mRunning)
                    {
                        //reset buffer bgData
                        if (index > 1280 * 720 * 9 - 1024)
                        {
                            // bgData holds 1280 × 720 × 9 = 8,294,400 bytes. Once index passes
                            // 8,293,376, another 1024-byte read might not fit, so all buffered
                            // data is dropped and writing restarts at offset 0.
                            startjpg = 0;
                            index = startjpg;
                            total = startjpg;
                        }
                        // Zero bytes means the server closed the stream. After a 2.5-second pause
                        // the read loop is left and the outer loop reconnects.
                        int bytesRead;
                        //no connection 
                        if ((bytesRead = stream.Read(bgData, index, 1024)) == 0)
                        {
                            TTLogger.Log("MJPEG Nothing received from " + mUrl);
                            Thread.Sleep(2500);
                            stream.Close();
                            stream.Dispose();
                            resp.Close();
                            break;
                        }
                        index += bytesRead;
                        total += bytesRead;
                        //determine the type of response
                        if (boundaryLength != 0 && !hasSubboundary)
                        {
                            // Runs once per connection, the first time the boundary text shows up
                            // anywhere in the data received so far; until then the read loop just
                            // continues. The characters before it, back to the previous CR or LF,
                            // are then prepended, so a body line --frame turns the boundary frame
                            // into --frame.
                            startjpg = ByteArrayUtility.Find(bgData, boundary, 0, total);
                            if (startjpg == -1)
                            {
                                // The data arrived doesn't contain whole boundary, continues reading. 
                                continue;
                            }
                            for (int i = startjpg - 1; i >= 0; i--)
                            {
                                byte sn = bgData[i];
                                if (sn == 10 || sn == 13)
                                {
                                    break;
                                }
                                // Each byte is taken as one ASCII character and prepended while
                                // walking backwards.
                                subboundary = ((char)sn).ToString() + subboundary;
                            }
                            boundary = encoding.GetBytes(subboundary);
                            boundaryLength = boundary.Length;

                            hasSubboundary = true;
                        }
                        //zoek de eerste jpeg
                        if (step == 1 && total >= headerLength)
                        {
                            // Step 1 searches the window for a start marker. On a hit, start marks
                            // the frame's first byte, the window moves just past the marker, and
                            // step 2 begins.
                            start = ByteArrayUtility.Find(bgData, jpgHeader, startjpg, total);
                            if (start != -1)//jpeg is gevonden
                            {
                                startjpg = start + headerLength;
                                total = index - startjpg;
                                step = 2;
                            }
                            else//nog niet volledig jpeg ontvangen
                            {
                                // No marker yet: only the last two bytes are kept, since they
                                // could be the first part of a marker whose third byte arrives in
                                // the next read.
                                total = headerLength - 1;
                                startjpg = index - total;
                            }
                        }
                        // Step 2 runs while the window holds at least a boundary's length of
                        // bytes, so one read can yield more than one frame.
                        while (step == 2 && total != 0 && total >= boundaryLength)
                        {
                            if (!mRunning) return;
                            //zoek boundary
                            int end = ByteArrayUtility.Find(bgData, (boundaryLength != 0) ? boundary : jpgHeader, startjpg, total);
                            // end is where the boundary starts or, with no boundary, where the
                            // next start marker begins.
                            if (end != -1)
                            {
                                //nieuwe jpeg gevonden;
                                startjpg = end;
                                total = index - startjpg;
                                using (System.IO.MemoryStream tempBuf = new System.IO.MemoryStream())
                                {
                                    // The frame runs from its start marker up to end. Any bytes
                                    // between the JPEG data and the boundary, such as line breaks,
                                    // go to the decoder as well.
                                    tempBuf.Write(bgData, start, end - start);
                                    Bitmap bmpJPG = new Bitmap(tempBuf);
                                    IntPtr ptrJPG = bmpJPG.GetHbitmap();
                                    ImageBrush imgCurrentBrush = new ImageBrush(Imaging.CreateBitmapSourceFromHBitmap(ptrJPG, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()));
                                    imgCurrentBrush.Freeze();
                                    DeleteObject(ptrJPG);
                                    bmpJPG.Dispose();
                                    try
                                    {
                                        // Blocking Invoke, as in the single-image poller: the UI
                                        // thread applies each frame before the next one is cut.
                                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => mImage.Background = imgCurrentBrush));
                                    }
                                    catch (ThreadInterruptedException)
                                    {
                                        if (!mRunning)  //enkel te exiten bij stop dit komt opt wanneer je apps live en connection job veranderd
                                            return;
                                    }
                                    catch (System.Exception)
                                    {
                                        TTLogger.Log("MJPEG Unable to show image " + mUrl);
                                    }
                                    try
                                    {
                                        Thread.Sleep(20);
                                        // Same 20 ms pause and memory check as the single-image
                                        // poller.
                                        if (Process.GetCurrentProcess().PrivateMemorySize64 > 512L * 1024 * 1024) GC.Collect();
                                    }
                                    catch (ThreadInterruptedException)
                                    {
                                        if (!mRunning)  //enkel te exiten bij stop dit komt opt wanneer je apps live en connection job veranderd
                                            return;
                                    }
                                }
                                // Skips the boundary itself, moves the unread tail to the front of
                                // bgData and searches again from offset 0. For example, index
                                // 5000, end 4000 and an 8-byte boundary move 992 bytes to the
                                // front and set index to 992. Without a boundary, boundaryLength
                                // is 0, so the next start marker lands at byte 0 and step 1 finds
                                // it at once.
                                startjpg += boundaryLength;
                                total = index - startjpg;
                                Array.Copy(bgData, startjpg, bgData, 0, total);
                                index = total;
                                startjpg = 0;
                                step = 1;
                            }
                            else
                            {
                                // No end yet: with a boundary, boundaryLength - 1 trailing bytes
                                // are kept so a boundary split across reads still matches. Without
                                // one, the window empties and only the next read's bytes are
                                // searched. Either way total drops below the loop condition, and
                                // reading resumes.
                                if (boundaryLength != 0)
                                {
                                    total = boundaryLength - 1;
                                    startjpg = index - total;
                                }
                                else
                                {
                                    total = 0;
                                    startjpg = index;
                                }
                            }
                        }
                    }
                }


                catch (WebException ex)
                {
                    {
                        // A web error after Stop ends the thread without logging; otherwise it is
                        // logged, shown in mError and retried after 2.5 seconds.
                        if (!mRunning) return;
                        TTLogger.Log("MJPEG WebException (" + mUrl + "): " + ex.Message);
                        StringBuilder error = new StringBuilder();
                        if (ex.Message != null) error.Append(ex.Message.ToString() + " ");
                        InvokeGUIThread(delegate()
                        {
                            mError.Text = error.ToString();
                        });
                    }
                    try
                    {
                        Thread.Sleep(2500);
                    }
                    catch (ThreadInterruptedException)
                    {
                        if (!mRunning)  //enkel te exiten bij stop dit komt opt wanneer je apps live en connection job veranderd
                            return;
                    }
                }
                catch (ThreadInterruptedException)
                {
                    // An interrupt outside a guarded sleep exits only after Stop; otherwise the
                    // finally closes the connection and the loop reconnects at once.
                    TTLogger.Log("MJPEG interrupting " + mUrl);
                    if (!mRunning) return;
                }
                catch (Exception ex)
                {
                    {
                        if (!mRunning) return;
                        TTLogger.Log("MJPEG Exception:  (" + mUrl + "): " + ex.Message + Environment.NewLine + ex.StackTrace);
                        StringBuilder error = new StringBuilder();
                        if (ex.Message != null) error.Append(ex.Message.ToString() + " ");
                        InvokeGUIThread(delegate()
                        {
                            mError.Text = error.ToString();
                        });
                    }
                    try
                    {
                        Thread.Sleep(2500);
                    }
                    catch (ThreadInterruptedException)
                    {
                        if (!mRunning)  //enkel te exiten bij stop dit komt opt wanneer je apps live en connection job veranderd
                            return;
                    }
                }
                finally
                {
                    // Runs on every exit from the try, including return and break, so each
                    // reconnect starts with a fresh response.
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                    if (resp != null)
                    {
                        resp.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Sets mImage directly, so it must be called on the UI thread.
        /// </summary>
        public void setImageTransparant()
        {
            mImage.Background = null;
        }

        /// <summary>
        /// Can be called from worker threads, because the text is set through the UI dispatcher.
        /// </summary>
        public void setText(string text)
        {
            InvokeGUIThread(delegate()
            {
                mError.Text = text;
            });
        }

        /// <summary>
        /// Synchronous Dispatcher.Invoke: a worker waits until the UI thread has run the action,
        /// and on the UI thread the action runs directly.
        /// </summary>
        private void InvokeGUIThread(Action action)
        {
            this.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Per-instance lock used only around request setup in the single-image poller, nested
        /// inside the type lock.
        /// </summary>
        private object _syncRoot = new object();
    }
}
