/*
 * Describes one user profile, as carried in SyncResponse.Profiles: flags for face, password,
 * out-of-band and fingerprint sign-in, the face template and certificate data, and step and
 * security settings. The methods compare the email and fingerprint SID case-insensitively and
 * switch fingerprint sign-in on or off, and switching it off can also change FirstStep.
 */
using BCAAdapter;
using System;
namespace ZenleRen.YAP.Service.Data
{
    public class RemoteUserInfo
    {
        public int Id { get; set; }
        public string ProfileUId { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string WindowsUser { get; set; }
        public string WebTemplateData { get; set; }
        public bool FaceAvailable { get; set; }
        public bool PasswordAvailable { get; set; }
        public bool OOBAvailable { get; set; }
        public bool EmailVerified { get; set; }
        public FaceTemplate Template { get; set; }
        public int FirstStep { get; set; }
        public int AlternateFirstStep { get; set; }
        public int SecurityLevel { get; set; }
        public int AutoLockTime { get; set; }
        public bool CloudKeyAvailable { get; set; }
        public bool IsTrustedDevice { get; set; }
        public bool IsPremium { get; set; }
        public byte[] FaceCertificateRawData { get; set; }
        public string FacePrivateKey { get; set; }
        public DateTime? FaceTemplateDateTime { get; set; }
        public bool FPEnabled { get; set; }
        public string FingerprintSid { get; set; }
        public byte[] FingerprintCertificateRawData { get; set; }

        /// <summary>
        /// Checks if FingerprintCertificateRawData is set
        /// </summary>
        /// <returns></returns>
        public bool IsSetFingerprintCertificateRawData()
        {
            return FingerprintCertificateRawData != null;
        }
        public string FingerprintPrivateKey { get; set; }
        public string AttributionProperties { get; set; }

        static readonly ServiceLogger Logger = new ServiceLogger();
        public RemoteUserInfo()
        {
            // Starting the SID and key as empty strings lets HasFingerprintSid compare on a fresh
            // object instead of throwing on a null FingerprintSid.
            this.FingerprintSid = string.Empty;
            this.FingerprintCertificateRawData = null;
            this.FingerprintPrivateKey = string.Empty;
        }

        public bool HasEmail(string emailToCompare)
        {
            
            // Email must be set, since a null Email throws NullReferenceException, while a null
            // argument just gives false.
            return Email.Equals(emailToCompare, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool HasFingerprintSid(string sidString)
        {
            Logger.Debug("User: " + this.Email + " sid: " + this.FingerprintSid + " compared with: " + sidString);
            return this.FingerprintSid.Equals(sidString, StringComparison.InvariantCultureIgnoreCase);
        }

        public void DisableFingerprint()
        {
            Logger.Debug("Disabling fingerprint for user: " + this.Email);
            this.FingerprintSid = string.Empty;
            this.FingerprintCertificateRawData = null;
            this.FingerprintPrivateKey = string.Empty;
            this.FPEnabled = false;
            // Only a FirstStep of 15 is replaced, with 8 when a face is available and 7 otherwise;
            // for example FirstStep 15 with FaceAvailable false becomes 7, and any other value is
            // kept.
            if (this.FirstStep.Equals(15))
            {
                this.FirstStep = this.FaceAvailable ? 8 : 7; 
                Logger.Debug("FirstStep was fingerpint (15) changed to: " +this.FirstStep );
            }
            else
            {
                Logger.Debug("FirstStep was NOT fingerpint (15), keeping as is: " + this.FirstStep);
            }
        }

        public void EnableFingerprint(string sid)
        {
            // Sets only the SID and the flag, leaving the certificate data and private key as they
            // were, so IsSetFingerprintCertificateRawData can still be false.
            this.FingerprintSid = sid;
            FPEnabled = true;
        }

        public bool HasTemplate()
        {
            return this.Template != null; 
        }
    }
}
