using BCAAdapter;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using ZenleRenRPC = ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    /// <summary>
    /// Converts adapter face frames into Thrift RPC frames.
    /// </summary>
    class FrameHelper
    {
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Numeric fields are cast to int, and in the default unchecked context an out-of-range
        /// value wraps instead of throwing. Image is null when processedImage is null, and
        /// Animation is null when the adapter has none.
        /// </summary>
        public static ZenleRenRPC.Frame FaceFrameToRPCFrame(FaceFrame faceFrame, ImageFormat format)
        {
            var zenleRenRPCFrame = new ZenleRenRPC.Frame
            {
                Channels = (int)faceFrame.channels,
                Depth = (int)faceFrame.depth,
                FrameSize = (int)faceFrame.frameSize,
                Height = (int)faceFrame.height,
                Image = getRawPicture(faceFrame.processedImage, format),
                IsProcessed = Convert.ToBoolean(faceFrame.isProcessed),
                Quality = (ZenleRenRPC.FaceQuality)faceFrame.quality,
                Version = (int)faceFrame.version,
                Width = (int)faceFrame.width,
                Animation = faceFrame.animation != null ? GetAnimationData(faceFrame.animation) : null
            };

            return zenleRenRPCFrame;
        }

        /// <summary>
        /// On any failure, such as a null avatar, the error is logged locally and remotely and the
        /// partly filled object is still returned. Motion stays null when the adapter's motion is
        /// null.
        /// </summary>
        private static ZenleRenRPC.AnimationData GetAnimationData(BCAAdapter.AnimationData animationData)
        {
            ZenleRenRPC.AnimationData zenleRenAnimationData = new ZenleRenRPC.AnimationData();
            try
            {
                zenleRenAnimationData.Avatar = new ZenleRenRPC.FP_Location();
                zenleRenAnimationData.Avatar.Rotation = new ZenleRenRPC.FP_float3 { X = floatToDouble(animationData.avatar.rotation.x), Y = floatToDouble(animationData.avatar.rotation.y), Z = floatToDouble(animationData.avatar.rotation.z) };
                zenleRenAnimationData.Avatar.Translation = new ZenleRenRPC.FP_float3 { X = floatToDouble(animationData.avatar.translation.x), Y = floatToDouble(animationData.avatar.translation.y), Z = floatToDouble(animationData.avatar.translation.z) };

                if (animationData.motion != null)
                {
                    zenleRenAnimationData.Motion = new List<ZenleRenRPC.FP_float2>();
                    foreach (BCAAdapter.FP_float2 point in animationData.motion)
                    {
                        zenleRenAnimationData.Motion.Add(new ZenleRenRPC.FP_float2 { X = point.x, Y = point.y });
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = "FrameHelper::GetAnimationData ERROR " + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(
                    string.Empty,
                    errorMessage, "GetAnimationData",
                    ex.StackTrace,
                    ZenleRenRPC.LogDataSeverity.LOG_SEVERITY_ERROR,
                    ZenleRenRPC.LogTarget.LOCAL_AND_REMOTE);
                logger.Error(errorMessage);
            }
            return zenleRenAnimationData;
        }

        /// <summary>
        /// Encodes the image in the caller's format. A null image gives null.
        /// </summary>
        private static byte[] getRawPicture(System.Drawing.Image captureRawImage, ImageFormat format)
        {
            byte[] frame = null;
            if (captureRawImage != null)
            {
                using (MemoryStream imageStream = new MemoryStream())
                {
                    captureRawImage.Save(imageStream, format);
                    frame = imageStream.ToArray();
                }
            }
            return frame;
        }

        /// <summary>
        /// NaN becomes -999999999.0, so receivers must treat that value as missing. This is applied
        /// to rotation and translation only, and motion points are copied unchanged.
        /// </summary>
        private static double floatToDouble(float value) {
            double d;
            if (float.IsNaN(value))
                d = -999999999.0;
            else
                d = Convert.ToDouble(value);
            return d;
        }

        /// <summary>
        /// Encodes frameData as stored and does no JPEG conversion here.
        /// </summary>
        public static string ToJpgBase64(FaceFrame faceFrame)
        {
            return Convert.ToBase64String(faceFrame.frameData);
        }
    }
}
