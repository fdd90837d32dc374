/*
 * Copies one received document record onto a local entity: title, view date, file type, document
 * bytes, annotations and text content. Base64 blobs are decoded first. From version 3.4.6 on,
 * unless forced, a received MD5 checksum must match the decoded bytes. Otherwise
 * ChecksumCheckException is thrown, after the title and view date have been written but before any
 * content is stored.
 */
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;
using com.cyvotro.twelve.Windows.Utility;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace com.cyvotro.twelve.Windows.Sync {

    public static class DocumentBaseTypeExtensions {

		public static void Update<T>(this IDocumentBaseType<T> data, T item, Version version, bool force = false) where T : DocumentBase {
			item.Title = data.Title;
			// MinValue stands for no view date. The stored date is filled when empty, and
			// otherwise it only moves forward.
			var viewDate = (data.ViewDate == DateTime.MinValue) ? (DateTime?)null : data.ViewDate;
			if (!item.ViewDate.HasValue || (viewDate.HasValue && viewDate.Value > item.ViewDate)) item.ViewDate = viewDate;
			byte[] documentData = string.IsNullOrEmpty(data.DocumentBlob) ? null : Convert.FromBase64String(data.DocumentBlob);
			byte[] annotationData = string.IsNullOrEmpty(data.AnnotationBlob) ? null : Convert.FromBase64String(data.AnnotationBlob);
			// Keeps the second colon-separated part, so 'x:.pdf' gives '.pdf'. Null becomes empty.
			string physicaltype = data.PhysicalType == null ? string.Empty : (data.PhysicalType.Contains(':') ? data.PhysicalType.Split(':')[1] : data.PhysicalType);
			// A checksum without document bytes cannot be verified, so it fails with an empty
			// calculated value.
			if (!force && documentData == null && version >= new Version("3.4.6") && !string.IsNullOrEmpty(data.ChecksumMD5)) {
				throw new ChecksumCheckException(data.Id, data.Title, physicaltype, data.ChecksumMD5, string.Empty);
			}
			if (documentData != null) {
				if (!force && version >= new Version("3.4.6") && !string.IsNullOrEmpty(data.ChecksumMD5)) {
					// The received checksum is compared as Base64 of the raw MD5 digest.
					var calculatedChecksum = Convert.ToBase64String((HashAlgorithm.Create("MD5") as MD5 ?? MD5.Create()).ComputeHash(documentData));
					if (calculatedChecksum != data.ChecksumMD5) {
						throw new ChecksumCheckException(data.Id, data.Title, physicaltype, data.ChecksumMD5, calculatedChecksum);
					}
				}
				// An insert with a view date keeps that date as the sync date. Any other case uses
				// local time.
				item.SyncDate = (data.Operation == "insert" && viewDate.HasValue) ? viewDate.Value : DateTime.Now;
				item.PhysicalType = physicaltype;

				// Received annotations are merged into the PDF and then re-extracted as the
				// current set. Without them, the PDF's own annotations become the initial set. The
				// stored blob has its annotations removed, so its checksum is recomputed.
				if (item.PhysicalType.ToLower() == ".pdf" && TwelveServiceLayer.Instance.ExtractInitialAnnotations) {
					try {
						var pdf = new PdfNetHelper();
						using var pdfdoc = pdf.GetPdfDoc(documentData);
						if (annotationData != null) {
							pdf.MergeFdf(pdfdoc, annotationData);
							item.BaseDocumentContent.AnnotationChanged = false;
							item.BaseDocumentContent.InitialAnnotationData = null;
							item.BaseDocumentContent.AnnotationData = pdf.ExtractFdf(pdfdoc);
						} else {
							item.BaseDocumentContent.InitialAnnotationData = pdf.ExtractFdf(pdfdoc);
							item.BaseDocumentContent.AnnotationData = null;
						}
						item.BaseDocumentContent.DocumentBlob = pdf.SaveWithoutAnnotations(pdfdoc);
						item.BaseDocumentContent.ChecksumMd5 = Convert.ToBase64String((HashAlgorithm.Create("MD5") as MD5 ?? MD5.Create()).ComputeHash(item.BaseDocumentContent.DocumentBlob));
					} catch (Exception ex) {
						Logger.Instance.Log(Level.Warning, "Error while extracting initial annotations", ex);
						PdfNetHelper.Terminate();
						item.BaseDocumentContent.DocumentBlob = documentData;
						item.BaseDocumentContent.ChecksumMd5 = data.ChecksumMD5;
						item.BaseDocumentContent.InitialAnnotationData = null;
						item.BaseDocumentContent.AnnotationData = annotationData;
						item.BaseDocumentContent.AnnotationChanged = false;
					}
				} else {
					// Existing annotations are kept unless new ones arrived.
					item.BaseDocumentContent.DocumentBlob = documentData;
					item.BaseDocumentContent.ChecksumMd5 = data.ChecksumMD5;
					item.BaseDocumentContent.InitialAnnotationData = null;
					if (annotationData != null) {
						item.BaseDocumentContent.AnnotationData = annotationData;
						item.BaseDocumentContent.AnnotationChanged = false;
					}
				}
				// Content is Base64 of UTF-8 text and is left unchanged when empty.
				if (!string.IsNullOrEmpty(data.Content)) {
					item.BaseDocumentContent.Content = Encoding.UTF8.GetString(Convert.FromBase64String(data.Content));
				}
			} else if (annotationData != null) {
				item.BaseDocumentContent.InitialAnnotationData = null;
				item.BaseDocumentContent.AnnotationData = annotationData;
				item.BaseDocumentContent.AnnotationChanged = false;
			}
		}
	}
}
