/*
 * Contract for service types carrying the common document fields. T ties an implementation to a
 * DocumentBase entity, though no member here uses T.
 */
using System;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.Sync
{
    public interface IDocumentBaseType<T> where T : DocumentBase
    {
        // Structure....
        int Id { get; }
        string Operation { get; set; }
        // Document Base data
        string Title { get; set; }
        string PhysicalType { get; set; }
        string DocumentBlob { get; set; }
        string AnnotationBlob { get; set; }
        string Content { get; set; }
        DateTime ViewDate { get; set; }
        string ChecksumMD5 { get; set; }        
    }
}
