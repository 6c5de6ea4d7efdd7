/*
 * Returns each frame converted to an image without drawing anything, reports itself as not a dots
 * processor, and holds nothing to dispose.
 */
using System.Drawing;
using BCAAdapter;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    /// <summary>
    /// Does not add anything to the frame.
    /// </summary>
    class TrivialFrameProcessor : IFrameProcessor
    {
        public Image ProcessFrame(FaceFrame faceFrame)
        {
            return faceFrame.ToImage();
        }

        public bool IsDotsFrameProcessor()
        {
            return false;
        }

        public void Dispose()
        {
            
        }
    }
}
