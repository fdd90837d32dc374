// Stand-in for the webcam capture library (DirectShow video capture, AForge.Video.DirectShow
// shape): the frame of a NewFrame event is an image file of the device's folder.

using System;
using System.Drawing;

namespace com.cyvotro.twelve.Windows.Utility.VideoCapture
{
    /// <summary>
    /// a new frame of a capture device
    /// </summary>
    public class NewFrameEventArgs : EventArgs
    {
        /// <summary>
        /// creates the event data
        /// </summary>
        /// <param name="frame"></param>
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        /// <summary>
        /// the frame; the device disposes it when the handlers return, so a handler that keeps it
        /// clones it
        /// </summary>
        public Bitmap Frame { get; }
    }
}
