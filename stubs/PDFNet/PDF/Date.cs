// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

using System;

namespace pdftron.PDF
{
    /// <summary>
    /// a date of a PDF object, in parts
    /// </summary>
    public class Date
    {
        /// <summary>year; 1 when the object has no readable date</summary>
        public int year;

        /// <summary>month 1-12</summary>
        public int month;

        /// <summary>day 1-31</summary>
        public int day;

        /// <summary>hour 0-23</summary>
        public int hour;

        /// <summary>minute 0-59</summary>
        public int minute;

        /// <summary>second 0-59</summary>
        public int second;

        /// <summary>made by the stand-in only</summary>
        internal Date(DateTime value)
        {
            year = value.Year;
            month = value.Month;
            day = value.Day;
            hour = value.Hour;
            minute = value.Minute;
            second = value.Second;
        }
    }
}
