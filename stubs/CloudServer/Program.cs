// Stand-in for the cloud servers the service posts JSON to over HTTPS. A plain HTTP server on
// 127.0.0.1:PORT that the service reaches as its web proxy (the host's proxy setting, which its
// requests use; `http_proxy` under Mono). A CONNECT tunnel is answered here: TLS with a certificate
// for the requested host, issued from the local CA that stubs/seed-cloud.sh made and added to the
// machine's trusted roots, then HTTP inside. Plain requests (origin or absolute form) are answered
// the same way. Routes: Routes.cs and its partial files.
// Usage: mono CloudServer.exe [--port N] [--ca DIR] [--users FILE]
//   (defaults: $CLOUD_PORT or 8480; $CLOUD_DIR or $WINHOST_DIR/cloud; DIR/users.json)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using X509Certificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;
using X509KeyStorageFlags = System.Security.Cryptography.X509Certificates.X509KeyStorageFlags;

namespace CloudServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var opt = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                opt[args[i].TrimStart('-')] = args[i + 1];
            }
            string env(string name, string def) => Environment.GetEnvironmentVariable(name) ?? def;
            string caDir = opt.TryGetValue("ca", out var d) ? d : env("CLOUD_DIR", Path.Combine(env("WINHOST_DIR", "/var/lib/winhost"), "cloud"));
            int port = int.Parse(opt.TryGetValue("port", out var p) ? p : env("CLOUD_PORT", "8480"));
            Routes.UsersFile = opt.TryGetValue("users", out var u) ? u : Path.Combine(caDir, "users.json");
            Certificates.Dir = caDir;

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Cloud stand-in on http://127.0.0.1:" + port + "/ users " + Routes.UsersFile);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Answers requests on one connection until it closes; CONNECT switches it to TLS.</summary>
        private static void Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                string host = "127.0.0.1";
                try
                {
                    string line;
                    while ((line = ReadLine(stream)) != null)
                    {
                        if (line.Length == 0) continue;
                        string[] request = line.Split(' ');
                        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string header;
                        while (!string.IsNullOrEmpty(header = ReadLine(stream)))
                        {
                            int colon = header.IndexOf(':');
                            if (colon > 0) headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
                        }

                        if (request[0] == "CONNECT")
                        {
                            host = request[1].Split(':')[0];
                            Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                            var tls = new SslStream(stream);
                            tls.AuthenticateAsServer(Certificates.For(host));
                            stream = tls;
                            continue;
                        }

                        if (headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        {
                            Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                        }
                        byte[] body = new byte[headers.TryGetValue("Content-Length", out var length) ? int.Parse(length) : 0];
                        for (int read = 0, n; read < body.Length; read += n)
                        {
                            if ((n = stream.Read(body, read, body.Length - read)) == 0) throw new EndOfStreamException();
                        }

                        var url = new Uri(request[1].StartsWith("/") ? "http://" + host + request[1] : request[1]);
                        string path = url.AbsolutePath;
                        int status;
                        byte[] answer = Encoding.UTF8.GetBytes(Routes.Answer(request[0], path, url.Query, headers, Encoding.UTF8.GetString(body), out status));
                        Console.WriteLine(request[0] + " " + (stream is SslStream ? "https://" : "http://") + (headers.TryGetValue("Host", out var h) ? h : host) + path + " -> " + status);
                        Write(stream, "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request") +
                            "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + answer.Length + "\r\n\r\n");
                        stream.Write(answer, 0, answer.Length);
                        stream.Flush();
                        if (headers.TryGetValue("Connection", out var connection) && connection.Equals("close", StringComparison.OrdinalIgnoreCase)) break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("connection for " + host + " ended: " + ex.Message);
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r') line.Append((char)b);
            }
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }
    }

    /// <summary>Server certificates per host name, signed by the CA in Dir (ca.pem, ca.key).</summary>
    internal static class Certificates
    {
        internal static string Dir;
        private static readonly SecureRandom random = new SecureRandom();
        private static readonly Dictionary<string, X509Certificate2> issued = new Dictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);
        private static X509Certificate ca;
        private static AsymmetricKeyParameter caKey;
        private static AsymmetricCipherKeyPair keys;

        internal static X509Certificate2 For(string host)
        {
            lock (issued)
            {
                if (issued.TryGetValue(host, out var known)) return known;
                if (ca == null)
                {
                    using (var reader = File.OpenText(Path.Combine(Dir, "ca.pem"))) ca = (X509Certificate)new PemReader(reader).ReadObject();
                    using (var reader = File.OpenText(Path.Combine(Dir, "ca.key")))
                    {
                        object key = new PemReader(reader).ReadObject();
                        caKey = key as AsymmetricKeyParameter ?? ((AsymmetricCipherKeyPair)key).Private;
                    }
                    var generator = new RsaKeyPairGenerator();
                    generator.Init(new KeyGenerationParameters(random, 2048));
                    keys = generator.GenerateKeyPair();
                }

                var builder = new X509V3CertificateGenerator();
                builder.SetSerialNumber(new BigInteger(1, Guid.NewGuid().ToByteArray()));
                builder.SetIssuerDN(ca.SubjectDN);
                builder.SetSubjectDN(new X509Name("CN=" + host));
                builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                builder.SetNotAfter(DateTime.UtcNow.AddYears(1));
                builder.SetPublicKey(keys.Public);
                builder.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new GeneralName(GeneralName.DnsName, host)));
                builder.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.IdKPServerAuth));
                X509Certificate certificate = builder.Generate(new Asn1SignatureFactory("SHA256WITHRSA", caKey, random));

                Pkcs12Store store = new Pkcs12StoreBuilder().Build();
                store.SetKeyEntry(host, new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(certificate) });
                using (var pfx = new MemoryStream())
                {
                    store.Save(pfx, new char[0], random);
                    return issued[host] = new X509Certificate2(pfx.ToArray(), "", X509KeyStorageFlags.Exportable);
                }
            }
        }
    }
}
