namespace BCAAdapter
{
    public partial class FaceMatchResults
    {
        internal FaceMatchResults(FaceTemplate template, FaceFrame frame, bool updated)
        {
            Template = template;
            Frame = frame;
            Updated = updated;
            // The frame must not be null; the attestation is read from it here.
            Attestation = frame.b64Attestation;
        }
    }
}
