/*
 * Reads a continuous HTTP stream of JPEG frames, either multipart with a boundary between parts or
 * raw JPEGs back to back, and publishes each frame as a Bitmap. ReceiveAsync parses the content
 * type to choose the frame delimiter, then reads into one fixed buffer and runs a two-state
 * scanner over it. State 1 looks for the JPEG start bytes and state 2 looks for the delimiter that
 * ends the frame. Each complete frame is decoded and pushed to subscribers on the UI dispatcher,
 * and the leftover bytes move to the buffer front. Any exception ends reception with OnError.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace VideoImageProvider.SourceProvider
{
    class HttpMjpgProvider : IBitmapProvider
    {
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly Uri _uri;
        /// <summary>
        /// Subject behind VideoStream; every notification to it is raised through _uiDispatcher.
        /// </summary>
        private Subject<Bitmap> _internalStream = new Subject<Bitmap>();
        private readonly NetworkCredential _credentials;
        private readonly Dispatcher _uiDispatcher;

        public IObservable<Bitmap> VideoStream => _internalStream;

        public HttpMjpgProvider(Uri uri, NetworkCredential credentials, Dispatcher uiDispatcher)
        {
            _uri = uri;
            _credentials = credentials;
            _uiDispatcher = uiDispatcher;
        }

        private async Task ReceiveAsync(CancellationToken token)
        {
            Stream stream = null;
            WebResponse resp = null;
            try
            {
                int dataBufferSize = 1 << 19; // 512 KB
                byte[] data = new byte[dataBufferSize];

                byte[] jpegHeader = new byte[] {0xff, 0xd8, 0xff}; // jpeg file header
                int jpegHeaderLen = 3; // length of the header
                ASCIIEncoding encoding = new ASCIIEncoding();
                string boundaryText = null;
                bool boundaryAutoDetected = false;

                // Buffer bookkeeping: bytesLen is how many bytes data holds, startIdx is where the
                // next search begins, and dataLen is how many bytes from startIdx are still
                // unsearched. imageStartIdx marks the current frame's start bytes.
                int dataLen = 0;
                int bytesLen = 0;
                int startIdx = 0;
                int imageStartIdx = 0;
                int boundaryLen = 0;
                byte[] boundary = null;

                int state = 1;

                while (!token.IsCancellationRequested)
                {
                    HttpWebRequest req = (HttpWebRequest) WebRequest.Create(_uri);
                    req.Credentials = _credentials;
                    req.UserAgent = "Mozilla/5.0";
                    req.Proxy = null;
                    req.Timeout = 5000;
                    req.ConnectionGroupName = null;
                    req.PreAuthenticate = true;
                    // start the request
                    resp = await req.GetResponseAsync().ConfigureAwait(false);

                    string contentType = resp.ContentType;
                    // For example, "multipart/x-mixed-replace; boundary=frame" splits into
                    // "multipart" and "x-mixed-replace; boundary=frame" and takes the multipart
                    // branch. Only an exact "application/octet-stream" takes the raw branch.
                    string[] contents = contentType.Split('/');
                    if (contents[0] == "application" && contents[1] == "octet-stream")
                    {
                        // A M-JPEG frame, not multipart
                        boundaryLen = 0;
                        boundary = new byte[0];
                    }
                    else
                    {
                        // we expect server's response to be multipart, which allows server to send several things
                        // including M-JPEG video
                        if ((contents[0] == "multipart") && (contentType.Contains("mixed")))
                        {
                            // get boundary
                            int boundaryIndex = contentType.IndexOf("boundary", 0);
                            if (boundaryIndex != -1)
                            {
                                // Skips the 8 letters of "boundary" and finds the following '='.
                                // The boundary text is everything after it.
                                boundaryIndex = contentType.IndexOf("=", boundaryIndex + 8);
                            }

                            if (boundaryIndex == -1)
                            {
                                // try same scenario as octet-stream, since some IP cameras report
                                // content type as multipart/x-mixed-replace without boundary
                                boundaryLen = 0;
                                boundary = new byte[0];
                            }
                            else
                            {
                                boundaryText = contentType.Substring(boundaryIndex + 1);
                                // remove spaces and double quotes, which may be added by some IP cameras
                                boundaryText = boundaryText.Trim(new char[] {' ', '"'});
                                boundary = encoding.GetBytes(boundaryText);

                                // Setting the length with auto-detection off makes the first
                                // read scan for the boundary and take its full form from the data.
                                boundaryLen = boundary.Length;
                                boundaryAutoDetected = false;
                            }
                        }
                        else
                        {
                            //Invalid content
                            throw new Exception("Invalid content type.");
                        }
                    }

                    stream = resp.GetResponseStream();
                    stream.ReadTimeout = 2000;

                    // loop
                    while (!token.IsCancellationRequested)
                    {
                        // check total read
                        if (bytesLen > dataBufferSize - 1024)
                        {
                            // not found JPEG beginning, shift all buffer
                            dataLen = bytesLen = startIdx = 0;
                        }

                        // read next portion from stream
                        int read;
                        // Each read asks for 1024 bytes at bytesLen. The reset above keeps
                        // bytesLen at or below dataBufferSize - 1024, so the read always fits in
                        // the buffer. A zero-byte read (end of stream) becomes an exception, which
                        // ends reception with OnError through the catch below.
                        if ((read = stream.Read(data, bytesLen, 1024)) == 0)
                            throw new ApplicationException();

                        bytesLen += read;
                        dataLen += read;

                        // if the boundary has not been checked yet
                        if ((boundaryLen != 0) && (!boundaryAutoDetected))
                        {
                            startIdx = ByteArrayUtility.Find(data, boundary, 0, dataLen);
                            if (startIdx == -1)
                                continue;

                            // Walks back from the match to the preceding CR or LF, prepending each
                            // byte. For example, header boundary "frame" with data "\r\n--frame"
                            // yields "--frame", the form then used as the delimiter.
                            for (int i = startIdx - 1; i >= 0; i--)
                            {
                                byte byteValue = data[i];
                                if ((byteValue == 0x0A) || (byteValue == 0x0D))
                                    break;

                                boundaryText = (char) byteValue + boundaryText;
                            }

                            boundary = encoding.GetBytes(boundaryText);
                            boundaryLen = boundary.Length;
                            // From here the boundary stays fixed for the rest of the stream, and
                            // this block does not run again.
                            boundaryAutoDetected = true;
                        }

                        // Multipart formatted response has a copy of Content-Type: image/jpeg that we
                        // need to skip
                        if ((state == 1) && (dataLen >= jpegHeaderLen))
                        {
                            imageStartIdx = ByteArrayUtility.Find(data, jpegHeader, startIdx, dataLen);

                            // we found JPEG beginning
                            if (imageStartIdx != -1)
                            {
                                // The end search starts after the start bytes so that, when the
                                // delimiter is the JPEG header itself, the frame's own header is
                                // not taken as its end.
                                startIdx = imageStartIdx + jpegHeaderLen;
                                dataLen = bytesLen - startIdx;
                                state = 2;
                            }
                            else
                            {
                                // Keeps the last 2 bytes (jpegHeaderLen - 1) as the next search
                                // window, so start bytes split across two reads are still found.
                                dataLen = jpegHeaderLen - 1;
                                startIdx = bytesLen - dataLen;
                            }
                        }

                        // Runs only with at least boundaryLen unsearched bytes, so a boundary can
                        // fit. Without a boundary, the next JPEG start bytes mark the end of the
                        // current frame. After a frame is emitted the state returns to 1 and this
                        // loop ends.
                        while ((state == 2) && (dataLen != 0) && (dataLen >= boundaryLen))
                        {
                            // search for image end
                            int stopIdx = ByteArrayUtility.Find(data,
                                (boundaryLen != 0) ? boundary : jpegHeader,
                                startIdx, dataLen);

                            // we found JPEG end
                            if (stopIdx != -1)
                            {
                                startIdx = stopIdx;
                                dataLen = bytesLen - startIdx;

                                using (MemoryStream ms = new MemoryStream())
                                {
                                    // The frame spans from its start bytes up to, but not
                                    // including, the delimiter.
                                    ms.Write(data, imageStartIdx, stopIdx - imageStartIdx);
                                    Bitmap bmp = new Bitmap(new MemoryStream(ms.GetBuffer()));
                                    // Invoke blocks this reader until subscribers have handled the
                                    // frame on the UI thread.
                                    _uiDispatcher.Invoke(() => _internalStream.OnNext(bmp),
                                        DispatcherPriority.Render);
                                }

                                // shift array
                                startIdx = stopIdx + boundaryLen;
                                dataLen = bytesLen - startIdx;
                                // Moves the bytes after the delimiter to the buffer front. For
                                // example, bytesLen 5000, stopIdx 4000 and boundaryLen 10 copy 990
                                // bytes to index 0, and bytesLen becomes 990. With no boundary,
                                // the next frame's start bytes lead the buffer.
                                Array.Copy(data, startIdx, data, 0, dataLen);
                                bytesLen = dataLen;
                                startIdx = 0;

                                // set the state to searching for the header
                                state = 1;
                            }
                            else
                            {
                                if (boundaryLen != 0)
                                {
                                    // Keeps boundaryLen - 1 trailing bytes, so a boundary split
                                    // across reads is still matched.
                                    dataLen = boundaryLen - 1;
                                    startIdx = bytesLen - dataLen;
                                }
                                else
                                {
                                    // With no boundary, all searched bytes count as done, and the
                                    // next read is searched from where it lands.
                                    dataLen = 0;
                                    startIdx = bytesLen;
                                }
                            }
                        }
                    }

                    // Reached only after cancellation, because the inner loop has no other exit
                    // except an exception.
                    stream.Close();
                    resp.Close();
                }
            }
            catch (Exception ex)
            {
                // Either may still be null if the failure came before the response or its stream
                // was obtained.
                stream?.Close();
                resp?.Close();
                _uiDispatcher.Invoke(() => _internalStream.OnError(ex));
            }
        }

        public void Start()
        {
            // The task ends at the lambda's first await, so it does not track the receive loop.
            Task task = new Task(async p => { await ReceiveAsync(_cancellationTokenSource.Token); },
                _cancellationTokenSource.Token);
            task.Start();
        }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _uiDispatcher.Invoke(() => _internalStream.OnCompleted());
        }
    }
}
