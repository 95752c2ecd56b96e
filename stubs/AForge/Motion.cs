// Stand-in for AForge.Vision motion detection (AForge.NET is not served by NuGet here): the share
// of pixels whose grey value changed between two frames.
using System;
using AForge.Imaging;

namespace AForge.Vision
{
    /// <summary>
    /// Masks of changed pixels between two grey frames of the same size.
    /// </summary>
    internal static class DifferenceMask
    {
        public static bool[] Changed(UnmanagedImage previous, UnmanagedImage current, int threshold)
        {
            bool[] mask = new bool[current.Grey.Length];
            for (int i = 0; i < mask.Length; i++)
                mask[i] = Math.Abs(current.Grey[i] - previous.Grey[i]) > threshold;
            return mask;
        }

        /// <summary>
        /// 3x3 erosion: a pixel stays changed only when its neighbours inside the image are changed
        /// too, so isolated changed pixels (noise) drop out.
        /// </summary>
        public static bool[] Erode(bool[] mask, int width, int height)
        {
            bool[] result = new bool[mask.Length];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    bool kept = mask[y * width + x];
                    for (int dy = -1; dy <= 1 && kept; dy++)
                        for (int dx = -1; dx <= 1 && kept; dx++)
                        {
                            int nx = x + dx, ny = y + dy;
                            if (nx >= 0 && nx < width && ny >= 0 && ny < height)
                                kept = mask[ny * width + nx];
                        }
                    result[y * width + x] = kept;
                }
            return result;
        }
    }
}

namespace AForge.Vision.Motion
{
    /// <summary>
    /// Compares each frame with the one before it.
    /// </summary>
    public class TwoFramesDifferenceDetector
    {
        /// <summary>
        /// Grey values must differ by more than this for a pixel to count as changed.
        /// </summary>
        private const int DifferenceThreshold = 15;
        private readonly bool suppressNoise;
        private UnmanagedImage previousFrame;
        private double motionLevel;

        public TwoFramesDifferenceDetector(bool suppressNoise)
        {
            this.suppressNoise = suppressNoise;
        }

        /// <summary>
        /// Share (0..1) of the pixels that changed in the last processed frame.
        /// </summary>
        public double MotionLevel
        {
            get { return motionLevel; }
        }

        public void Reset()
        {
            previousFrame = null;
            motionLevel = 0;
        }

        /// <summary>
        /// The first frame, or one of another size, only becomes the reference.
        /// </summary>
        public void ProcessFrame(UnmanagedImage videoFrame)
        {
            if (previousFrame != null && previousFrame.Width == videoFrame.Width && previousFrame.Height == videoFrame.Height)
            {
                bool[] mask = DifferenceMask.Changed(previousFrame, videoFrame, DifferenceThreshold);
                if (suppressNoise)
                    mask = DifferenceMask.Erode(mask, videoFrame.Width, videoFrame.Height);
                int changed = 0;
                foreach (bool isChanged in mask)
                    if (isChanged)
                        changed++;
                motionLevel = (double)changed / mask.Length;
            }
            else
            {
                motionLevel = 0;
            }
            previousFrame = videoFrame.Clone();
        }
    }
}
