using System;
using System.Drawing;
using BCAAdapter;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    /// <summary>
    /// Turns a camera frame into the preview image sent to clients.
    /// </summary>
    interface IFrameProcessor : IDisposable
    {
        Image ProcessFrame(FaceFrame faceFrame);

        bool IsDotsFrameProcessor();
    }

    interface IColorGenerator
    {
        Color GetColor();
    }
}
