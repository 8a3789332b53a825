// Stand-in for the TLS types of Mono.Security (Mono.Security.Protocol.Tls) that Debian's xsp4.exe references and
// Mono 6 no longer has: the types and the members xsp4 names, so that it loads and serves HTTP; a secure stream cannot
// be made (its HTTPS option fails).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Mono.Security.Protocol.Tls
{
    public enum SecurityProtocolType
    {
        Default = -1073741824,
        Ssl2 = 12,
        Ssl3 = 48,
        Tls = 192
    }

    public delegate AsymmetricAlgorithm PrivateKeySelectionCallback (X509Certificate certificate, string targetHost);

    public delegate bool CertificateValidationCallback (X509Certificate certificate, int[] certificateErrors);

    public class SslStreamBase : Stream
    {
        protected SslStreamBase ()
        {
            throw new NotSupportedException("HTTPS is not available: Mono no longer has Mono.Security's TLS streams.");
        }

        public int CipherStrength => 0;
        public int KeyExchangeStrength => 0;
        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush () => throw new NotSupportedException();
        public override int Read (byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek (long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength (long value) => throw new NotSupportedException();
        public override void Write (byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }

    public class SslServerStream : SslStreamBase
    {
        public SslServerStream (Stream stream, X509Certificate serverCertificate, bool clientCertificateRequired, bool ownsStream)
        {
        }

        public PrivateKeySelectionCallback PrivateKeyCertSelectionDelegate { get; set; }
        public CertificateValidationCallback ClientCertValidationDelegate { get; set; }
    }
}
