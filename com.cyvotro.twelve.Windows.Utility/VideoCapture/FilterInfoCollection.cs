// Stand-in for the webcam capture library (DirectShow video capture, AForge.Video.DirectShow
// shape): the devices are the folders named by the appSettings key "VideoCaptureFolder".

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;

namespace com.cyvotro.twelve.Windows.Utility.VideoCapture
{
    /// <summary>
    /// the capture devices of a category
    /// </summary>
    /// <remarks>
    /// Video input devices (CLSID_VideoInputDeviceCategory) are the folders listed, separated by
    /// ';', in the appSettings key "VideoCaptureFolder" of the program's configuration; a relative
    /// folder is taken from the program's folder. Only folders that exist count; none when the key
    /// is unset or empty. Other categories have no devices.
    /// </remarks>
    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        /// <summary>
        /// appSettings key naming the folders
        /// </summary>
        const string FolderSetting = "VideoCaptureFolder";

        /// <summary>
        /// CLSID_VideoInputDeviceCategory
        /// </summary>
        static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");

        /// <summary>
        /// lists the devices of a category
        /// </summary>
        /// <param name="category">device category (DirectShow CLSID)</param>
        public FilterInfoCollection(Guid category) : base(Find(category))
        {
        }

        /// <summary>
        /// reads the configured folders that exist
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        static IList<FilterInfo> Find(Guid category)
        {
            var devices = new List<FilterInfo>();
            var setting = category == VideoInputDevice ? ConfigurationManager.AppSettings[FolderSetting] : null;
            if (string.IsNullOrWhiteSpace(setting))
            {
                return devices;
            }

            foreach (var entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrWhiteSpace(entry))
                {
                    continue;
                }
                var folder = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, entry.Trim()));
                if (Directory.Exists(folder) && !devices.Exists(d => string.Equals(d.MonikerString, folder, StringComparison.OrdinalIgnoreCase)))
                {
                    devices.Add(new FilterInfo(folder, "Image folder " + folder));
                }
            }
            return devices;
        }
    }
}
