/*
 * Holds the details of a synced document whose MD5 checksum failed or could not be checked, so
 * callers can read both checksum values and the document's id, title and type.
 */
using System;

namespace com.cyvotro.twelve.Windows.Sync {
    [Serializable()]
    public class ChecksumCheckException : Exception {
        public int Id { get; set; }
        public string Title { get; set; }
        public string PhysicalType { get; set; }
        public string ReceivedChecksum { get; set; }
        public string CalculatedChecksum { get; set; }
        /// <summary>
        /// The message joins id, title and type as 'id:titletype' and leaves out both checksums.
        /// </summary>
        public ChecksumCheckException(int id, string title, string physicaltype, string receivedchecksum, string calculatedchecksum) : base(string.Format("Checksum invalid on document '{0}:{1}{2}'. Please contact your system administrator.", id, title, physicaltype)) {
            this.Id = id;
            this.Title = title;
            this.PhysicalType = physicaltype;
            this.ReceivedChecksum = receivedchecksum;
            this.CalculatedChecksum = calculatedchecksum;
        }
    }
}
