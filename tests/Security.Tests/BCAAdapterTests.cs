using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using BCAAdapter;
using Xunit;

namespace Security.Tests
{
    /// The adapter as the service drives it, on the engine stand-in (synthetic camera, BCA_* settings).
    public class BCAAdapterTests : IDisposable
    {
        readonly FactorManager manager;

        public BCAAdapterTests()
        {
            Environment.SetEnvironmentVariable("BCA_DATA_DIR", Path.Combine(Path.GetTempPath(), "bca-adapter-tests"));
            Environment.SetEnvironmentVariable("BCA_SUBJECT", "1");
            BCAMain.Init(AppDomain.CurrentDomain.BaseDirectory, IntPtr.Zero);
            manager = new FactorManager();
        }

        public void Dispose()
        {
            // Clears only the subject this class set, so it does not carry into other classes in
            // the same process. BCA_DATA_DIR stays set.
            Environment.SetEnvironmentVariable("BCA_SUBJECT", null);
            manager.Dispose();
        }

        [Fact]
        public void PreviewRaisesGradedFrames()
        {
            var frames = new List<FaceFrame>();
            using (var done = new ManualResetEventSlim())
            using (FaceProvider face = manager.GetDefaultFaceProvider())
            {
                // Frames are added under a lock because they arrive from the provider. Waiting for
                // a second frame shows that preview keeps raising frames rather than stopping
                // after one.
                face.OnPreviewFrame += f => { lock (frames) frames.Add(f); if (frames.Count == 2) done.Set(); };
                face.StartPreview();
                Assert.True(done.Wait(5000));
                face.StopPreview();
            }
            FaceFrame frame = frames[0];
            Assert.Equal(FaceQuality.FACE_QUALITY_GOOD, frame.quality);
            // The frame's hash must be the SHA-256 of its own bytes.
            Assert.Equal(SHA256.Create().ComputeHash(frame.frameData), frame.hash);
            Assert.Equal((int)frame.width, frame.ToImage().Width);
        }

        [Fact]
        public void TemplateMatchesItsFaceOnlyAndIsNotEnrolledTwice()
        {
            using (FaceProvider face = manager.GetDefaultFaceProvider())
            {
                face.SetPeriod(2000);
                FaceTemplate template = face.CreateTemplate();
                // Enrolling a copy that went through ToBytes/FromBytes shows the serialized form
                // matches the same face as the original.
                FaceTemplate copy = FaceTemplate.FromBytes(template.ToBytes());
                face.AddTemplate(copy);
                Assert.Equal(template.TemplateId, face.MatchTemplates().Template.TemplateId);
                // Capturing the same face again is refused as a duplicate, and the exception
                // carries the already enrolled template.
                Assert.Equal(template.TemplateId, Assert.Throws<PabeDuplicateEnrollmentException>(() => face.CreateTemplate()).Template.TemplateId);
                // Re-adding the original, whose id is already enrolled through the copy, fails
                // with this code instead of replacing it.
                Assert.Equal(0x16A2u, Assert.Throws<PabeWrapperException>(() => face.AddTemplate(template)).GetError());

                // With a different face in front of the camera, 5677 is the engine's no-match
                // error (the same code FaceLoginTests gets as the match error event).
                Environment.SetEnvironmentVariable("BCA_SUBJECT", "2");
                face.SetPeriod(500);
                Assert.Equal(5677u, Assert.Throws<PabeWrapperException>(() => face.MatchTemplatesByIds(new List<FaceTemplate> { copy })).GetError());
            }
        }

        [Fact]
        public void DeviceIdVerifiesOnlyItsChallenge()
        {
            using (DeviceIDProvider provider = manager.GetDefaultDeviceIDProvider())
            {
                // A challenge-bound id verifies only against the exact challenge bytes; changing
                // the last byte from 3 to 4 must fail.
                string id = provider.GetDeviceId(new byte[] { 1, 2, 3 }, DeviceIdType.DIT_WITH_CHALLENGE);
                Assert.True(provider.VerifyDeviceId(new byte[] { 1, 2, 3 }, id));
                Assert.False(provider.VerifyDeviceId(new byte[] { 1, 2, 4 }, id));
            }
        }

        [Fact]
        public void PolicyEngineAcceptsOnlyEngineTokens()
        {
            using (var engine = new PolicyEngine(manager, "user@example.com"))
            {
                AUTH_CONFIDENCE_LEVEL raised = AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_INVALID;
                engine.OnAuthUpdate += (user, factor, level) => raised = level;
                byte[] token = PolicyEngine.CreateToken(FACTOR_ID_UAS.FACTOR_ID_EMAIL_BASED, AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_MEDIUM, 1700000000);
                // A token altered after CreateToken, here with its level raised, must be rejected
                // and leave the state unchanged.
                token[1] = (byte)AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_HIGH;
                Assert.Throws<PabeWrapperException>(() => engine.SetAuthenticationState(token));
                Assert.Equal(AUTH_STATE.AUTH_REQUIRED_AT_HIGH_CONFIDENCE, engine.GetCurrentAuthenticationState());

                // The same token left unaltered is accepted, raises OnAuthUpdate with its level
                // and lowers the requirement.
                engine.SetAuthenticationState(PolicyEngine.CreateToken(FACTOR_ID_UAS.FACTOR_ID_EMAIL_BASED, AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_MEDIUM, 1700000000));
                Assert.Equal(AUTH_CONFIDENCE_LEVEL.AUTH_CONFIDENCE_LEVEL_MEDIUM, raised);
                Assert.Equal(AUTH_STATE.AUTH_STATE_MED_HIGH_CONFIDENCE, engine.GetCurrentAuthenticationState());
            }
        }
    }
}
