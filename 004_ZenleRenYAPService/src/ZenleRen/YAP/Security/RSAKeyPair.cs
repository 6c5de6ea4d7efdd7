/*
 * Builds a self-signed client certificate around a fresh 2048-bit RSA key using BouncyCastle, then
 * turns it into a .NET X509Certificate2 whose private key lives in a new CSP key container. The
 * key and certificate come from BouncyCastle generators. The private key is then re-read as PKCS#1
 * CRT parameters, converted to an RSACryptoServiceProvider and copied into a named container, and
 * attached to the certificate. The method throws a CryptographicException when the private key
 * cannot be attached.
 */
using System;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.X509;

namespace ZenleRen.YAP.Security
{
    class RSAKeyPair
    {
        public static X509Certificate2 GenerateClientRSACert(string clientID)
        {
            const int PROV_RSA_FULL = 1;
            const string NAME = "Microsoft Strong Cryptographic Provider";

            // One CryptoAPI-backed random source feeds the serial number, key generation and
            // signing.
            CryptoApiRandomGenerator randomGenerator = new CryptoApiRandomGenerator();
            SecureRandom secureRandom = new SecureRandom(randomGenerator);

            // Certificate Cert details
            string name = "CN=" + "Intel_Security_TrueKey_Client_" + clientID;
            // The issuer name equals the subject name, so the certificate is self-signed with its
            // own private key when it is generated.
            X509Name certName = new X509Name(name);

            string subjectName = "CN=" + "Intel_Security_TrueKey_Client_" + clientID;
            X509Name certSubjectName = new X509Name(subjectName);

            // The serial number is drawn from [1, Int64.MaxValue], so it is always positive and
            // fits in 8 bytes.
            BigInteger serialNumber = BigIntegers.CreateRandomInRange(BigInteger.One, BigInteger.ValueOf(Int64.MaxValue), secureRandom);
            // Validity starts at 00:00 UTC of the current day, not at the moment of creation, and
            // ends five calendar years later.
            DateTime StartDate = DateTime.UtcNow.Date;
            DateTime EndDate = StartDate.AddYears(5);

            X509V3CertificateGenerator x509V3CertificateGenerator = new X509V3CertificateGenerator();
            x509V3CertificateGenerator.SetSerialNumber(serialNumber);
            x509V3CertificateGenerator.SetSignatureAlgorithm("SHA256WithRSA");
            x509V3CertificateGenerator.SetIssuerDN(certName);
            x509V3CertificateGenerator.SetSubjectDN(certSubjectName);
            x509V3CertificateGenerator.SetNotBefore(StartDate);
            x509V3CertificateGenerator.SetNotAfter(EndDate);

            KeyGenerationParameters keyGenerationParameters = new KeyGenerationParameters(secureRandom, 2048);
            RsaKeyPairGenerator rsaKeyPairGenerator = new RsaKeyPairGenerator();
            rsaKeyPairGenerator.Init(keyGenerationParameters);
            AsymmetricCipherKeyPair asymmetricCipherKeyPair = rsaKeyPairGenerator.GenerateKeyPair();
            x509V3CertificateGenerator.SetPublicKey(asymmetricCipherKeyPair.Public);
            Org.BouncyCastle.X509.X509Certificate X509Cert = x509V3CertificateGenerator.Generate(asymmetricCipherKeyPair.Private, secureRandom);
            X509Certificate2 cert = new X509Certificate2(X509Cert.GetEncoded());
            PrivateKeyInfo privateInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(asymmetricCipherKeyPair.Private);
            // The private key info's DER is parsed as an RSA private key structure to recover all
            // eight CRT components that ToRSA needs.
            var structure = new RsaPrivateKeyStructure((Asn1Sequence)Asn1Object.FromByteArray(privateInfo.PrivateKey.GetDerEncoded()));
            RsaPrivateCrtKeyParameters rsaPrivateCrtKeyParameters =
                new RsaPrivateCrtKeyParameters(structure.Modulus, structure.PublicExponent, structure.PrivateExponent,
                structure.Prime1, structure.Prime2, structure.Exponent1, structure.Exponent2, structure.Coefficient);

            RSACryptoServiceProvider newKey = (RSACryptoServiceProvider)DotNetUtilities.ToRSA(rsaPrivateCrtKeyParameters);
            // Each call uses a new container named by a random Guid, so repeated calls never share
            // or overwrite a key container.
            CspParameters cp = new CspParameters(PROV_RSA_FULL, NAME, Guid.NewGuid().ToString(), new CryptoKeySecurity(), null);
            RSACryptoServiceProvider newK = new RSACryptoServiceProvider(cp);
            // The exported blob includes private parameters, which moves the full key from the
            // temporary provider into the named container.
            newK.ImportCspBlob(newKey.ExportCspBlob(true));

            // With the CSP-backed key attached, the returned certificate can sign with its private
            // key. CopyWithPrivateKey attaches it where the PrivateKey setter is not supported; a key
            // the platform could not attach fails the call, as the setter does, so callers retry.
            cert = cert.CopyWithPrivateKey(newK);
            if (!cert.HasPrivateKey) throw new CryptographicException("The private key could not be attached");

            return cert;
        }
    }
}
