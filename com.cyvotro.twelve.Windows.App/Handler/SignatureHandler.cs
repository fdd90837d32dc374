/*
 * Signs PDF data for pdftron by collecting the bytes it is handed and turning them into a detached
 * CMS signature with a lazily loaded certificate. The caller feeds data through AppendData, then
 * calls CreateSignature, and Reset empties the buffer for a new run. Which certificate source is
 * used depends on the constructor called. A successful signature raises the Signed event.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Handler {
    public class SignatureHandler : pdftron.SDF.SignatureHandler {
        /// <summary>
        /// Buffer of every byte passed to AppendData since construction or the last Reset.
        /// </summary>
        private readonly List<byte> _data;
        private readonly string _certificatesubject;
        private readonly string _certificatepath;
        private readonly byte[] _certificatedata;
        private readonly string _certificatepassword;
        private X509Certificate2 _certificate;

        public SignatureHandler(string certificatesubject) {
            _certificatesubject = certificatesubject;
            _data = new List<byte>();
        }

        public SignatureHandler(string certificatepath, string certificatepassword) {
            _certificatepath = certificatepath;
            _certificatepassword = certificatepassword;
            _data = new List<byte>();
        }

        public SignatureHandler(byte[] certificatedata, string certificatepassword) {
            _certificatedata = certificatedata;
            _certificatepassword = certificatepassword;
            _data = new List<byte>();
        }

        /// <summary>
        /// Resolved once and cached. A non-empty subject wins and is looked up in the current
        /// user's personal store; otherwise a non-empty path is loaded from file; otherwise the raw
        /// bytes are used.
        /// </summary>
        public X509Certificate2 Certificate {
            get {
                if (_certificate != null) {
                    return _certificate;
                }

                if (!string.IsNullOrEmpty(_certificatesubject)) {
                    var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    try {
                        store.Open(OpenFlags.ReadOnly);
                        // Passing false allows expired or untrusted certificates to match, and
                        // only the first match is taken.
                        _certificate = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName,
                            _certificatesubject, false)[0];
                    } finally {
                        store.Close();
                    }
                } else if (!string.IsNullOrEmpty(_certificatepath)) {
                    _certificate = new X509Certificate2(_certificatepath, _certificatepassword);
                } else {
                    _certificate = new X509Certificate2(_certificatedata, _certificatepassword);
                }

                return _certificate;
            }
        }

        public event EventHandler Signed;

        public override string GetName() {
            // Filter name written into the PDF signature dictionary.
            return "Adobe.PPKLite";
        }

        public override void AppendData(byte[] data) {
            _data.AddRange(data);
        }

        public override bool Reset() {
            _data.Clear();
            return true;
        }

        public override byte[] CreateSignature() {
            try {
                // Detached (true): the encoded result holds only the signature over the buffer,
                // not the data itself.
                var signedCms = new SignedCms(new ContentInfo(_data.ToArray()), true);
                signedCms.ComputeSignature(new CmsSigner() { Certificate = Certificate });
                var signature = signedCms.Encode();
                // Raised only after encoding succeeds.
                OnSigned();
                return signature;
            } catch (Exception e) {
                // Any failure, including a missing certificate, is logged and turned into a null
                // result without raising Signed.
                Logger.Instance.Log(Level.Warning, "SignatureHandler.CreateSignature", e, "Error by creating signature.");
            }

            return null;
        }

        protected virtual void OnSigned() {
            if (Signed != null) {
                Signed(this, new EventArgs());
            }
        }
    }
}
