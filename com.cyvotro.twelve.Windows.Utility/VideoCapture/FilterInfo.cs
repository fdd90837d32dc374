// Stand-in for the webcam capture library (DirectShow video capture, AForge.Video.DirectShow
// shape): a "device" is a folder of image files, see FilterInfoCollection.

namespace com.cyvotro.twelve.Windows.Utility.VideoCapture
{
    /// <summary>
    /// a capture device: here a folder of image files
    /// </summary>
    public class FilterInfo
    {
        /// <summary>
        /// creates the device information
        /// </summary>
        /// <param name="monikerString"></param>
        /// <param name="name"></param>
        internal FilterInfo(string monikerString, string name)
        {
            MonikerString = monikerString;
            Name = name;
        }

        /// <summary>
        /// identifies the device for <see cref="VideoCaptureDevice"/>: the full path of the folder
        /// </summary>
        public string MonikerString { get; }

        /// <summary>
        /// name to show: "Image folder " and the full path of the folder
        /// </summary>
        public string Name { get; }
    }
}
