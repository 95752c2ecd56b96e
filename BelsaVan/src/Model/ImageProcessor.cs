/*
 * Measures how much two frames differ using AForge's two-frame difference detector. The first
 * processed frame becomes the reference, and the second yields MotionLevel, the share of changed
 * pixels from 0 to 1. DifferenceRaw builds the detector without noise suppression, Difference
 * builds it with noise suppression, and hasMotion compares the suppressed level with a fixed
 * threshold.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using AForge;
using AForge.Imaging;
using AForge.Vision;
using AForge.Vision.Motion;

namespace BelsaVan.Model
{
    class ImageProcessor
    {
        /// <summary>
        /// A level of 0.02 means 2% of the pixels changed between the frames.
        /// </summary>
        private const Double MOTION_THRESHOLD = 0.02; //This is fixed, because Sceye was calibrated for this
        private UnmanagedImage previousValue = null;
        private UnmanagedImage currentValue = null;

        #region Properties

    	public UnmanagedImage Previous
        	{
    		get { return this.previousValue; }
    		set { this.previousValue = value; }
    	}

    	public UnmanagedImage Current
        	{
    		get { return this.currentValue; }
    		set { this.currentValue = value; }
    	}

        #endregion

        #region Constructors
        public ImageProcessor(UnmanagedImage prv, UnmanagedImage curr)
        {
            this.Previous = prv;
            this.Current = curr;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public ImageProcessor(Bitmap prv, Bitmap curr)
        {
            // FromManagedImage copies each bitmap into unmanaged memory, so later changes to the
            // Bitmaps do not affect the comparison.
            this.Previous = UnmanagedImage.FromManagedImage(prv);
            this.Current = UnmanagedImage.FromManagedImage(curr);
        }
        #endregion

        #region Use cases

        public double DifferenceRaw()
        {
            TwoFramesDifferenceDetector tfd = new TwoFramesDifferenceDetector(false);
            // A fresh detector holds no frame, so the first ProcessFrame only stores Previous, and
            // the second measures Current against it.
            tfd.Reset();
            tfd.ProcessFrame(Previous); //Create the difference image
            tfd.ProcessFrame(Current);
            return tfd.MotionLevel;
        }

        public double Difference()
        {
            TwoFramesDifferenceDetector tfd = new TwoFramesDifferenceDetector(true);
            tfd.Reset();
            tfd.ProcessFrame(Previous); //Create the difference image
            tfd.ProcessFrame(Current);
            return tfd.MotionLevel;
        }

        /// <summary>
        /// Determines whether it differs much from last image
        /// </summary>
        /// <returns></returns>
        public bool hasMotion()
        {
            // The comparison is strict: a level of exactly 0.02 counts as no motion.
            if (Difference() > MOTION_THRESHOLD)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
