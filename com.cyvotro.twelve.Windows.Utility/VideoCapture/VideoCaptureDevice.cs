// Stand-in for the webcam capture library (DirectShow video capture, AForge.Video.DirectShow
// shape): the device plays the image files of a folder as frames.

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace com.cyvotro.twelve.Windows.Utility.VideoCapture
{
    /// <summary>
    /// a capture device that raises <see cref="NewFrame"/> with each image file of its folder in
    /// turn (by name, read anew each round, so files added later are played too), one about every
    /// 200 ms, on a background thread, until <see cref="SignalToStop"/>
    /// </summary>
    public class VideoCaptureDevice
    {
        /// <summary>
        /// time between two frames
        /// </summary>
        const int FrameInterval = 200;

        /// <summary>
        /// extensions of the files played
        /// </summary>
        static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpeg", ".jpg", ".png", ".tif", ".tiff" };

        /// <summary>
        /// folder of the images
        /// </summary>
        readonly string _folder;

        /// <summary>
        /// thread of the running capture; null before Start
        /// </summary>
        Thread _thread;

        /// <summary>
        /// set to stop the running capture
        /// </summary>
        ManualResetEvent _stop;

        /// <summary>
        /// creates the device
        /// </summary>
        /// <param name="moniker"><see cref="FilterInfo.MonikerString"/>: the folder of the images</param>
        public VideoCaptureDevice(string moniker)
        {
            _folder = moniker;
        }

        /// <summary>
        /// raised on the capture thread with each frame
        /// </summary>
        public event EventHandler<NewFrameEventArgs> NewFrame;

        /// <summary>
        /// starts the capture; does nothing while a capture thread still runs
        /// </summary>
        public void Start()
        {
            if (_thread != null && _thread.IsAlive)
            {
                return;
            }

            var stop = new ManualResetEvent(false);
            _stop = stop;
            _thread = new Thread(() => Run(stop)) { IsBackground = true, Name = "VideoCaptureDevice" };
            _thread.Start();
        }

        /// <summary>
        /// asks the capture to stop and returns without waiting; no frame is raised after the
        /// current one
        /// </summary>
        public void SignalToStop()
        {
            _stop?.Set();
        }

        /// <summary>
        /// plays the folder's images until stopped
        /// </summary>
        /// <param name="stop"></param>
        void Run(ManualResetEvent stop)
        {
            while (!stop.WaitOne(0))
            {
                // A round without any frame (no image, or none readable) waits once, so that an
                // empty folder is not read again at once.
                var raised = false;
                foreach (var file in ListImages())
                {
                    if (stop.WaitOne(0))
                    {
                        return;
                    }

                    var frame = Load(file);
                    if (frame == null)
                    {
                        continue;
                    }

                    using (frame)
                    {
                        NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
                    }
                    raised = true;

                    if (stop.WaitOne(FrameInterval))
                    {
                        return;
                    }
                }

                if (!raised)
                {
                    stop.WaitOne(FrameInterval);
                }
            }
        }

        /// <summary>
        /// image files of the folder, by name; none when the folder cannot be read
        /// </summary>
        /// <returns></returns>
        string[] ListImages()
        {
            try
            {
                return Directory.GetFiles(_folder)
                    .Where(f => ImageExtensions.Contains(System.IO.Path.GetExtension(f).ToLowerInvariant()))
                    .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                    .ToArray();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                return new string[0];
            }
        }

        /// <summary>
        /// loads an image file as bitmap without keeping the file open
        /// </summary>
        /// <param name="file"></param>
        /// <returns>null when the file cannot be read or is no image</returns>
        static Bitmap Load(string file)
        {
            try
            {
                using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                using (var image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is OutOfMemoryException || ex is System.Runtime.InteropServices.ExternalException)
            {
                return null;
            }
        }
    }
}
