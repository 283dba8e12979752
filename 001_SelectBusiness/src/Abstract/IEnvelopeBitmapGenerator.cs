/*
 * Declares how envelope images for a user's current project are produced as bitmaps at a given
 * size, background colour and font. There are three variants: an on-screen image, a datasheet
 * image for one standard condition, and an image with a key. The key variant also takes
 * translation inputs.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
	public interface IEnvelopeBitmapGenerator
    {        
        /// <summary>
        /// envelopeVisibility maps int keys to bools. showOpCondsPoint is a separate flag for the
        /// operating-conditions point, and refTypeIcon is passed in as a ready bitmap.
        /// </summary>
        Bitmap GetEnvelopeImageForCurrentProject(
            Guid userId,
            int width,
            int height,
            Color backgroundColour,
            Font envelopeFont,
            Bitmap refTypeIcon,
            bool showOpCondsPoint,
            Dictionary<int, bool> envelopeVisibility);

        /// <summary>
        /// Builds an image for inclusion with datasheets.
        /// </summary>
        /// <param name="width">Bitmap width</param>
        /// <param name="height">Bitmap height</param>
        /// <param name="backgroundColour">Color of background</param>
        /// <param name="envelopeFont">Envelope font.</param>
        Bitmap GetDataSheetEnvelopeImageForCurrentProject(
             Guid userId,
             int width,
             int height,
             Color backgroundColour,
             Font envelopeFont,
             StandardCondition cond);

        /// <summary>
        /// Extends the plain image inputs with a key view model, an isForVS flag, a frequency-range
        /// string, and a language provider together with a language string.
        /// </summary>
        Bitmap GetEnvelopeImageForCurrentProjectWithKey(
            Guid userId,
            int width,
            int height,
            Color backgroundColour,
            Font envelopeFont,
            Bitmap refTypeIcon,
            bool showOpCondsPoint,
            Dictionary<int, bool> envelopeVisibility,
            EnvelopeKeyViewModel envelopeKey,
            bool isForVS,
            string freqRange,
            ILanguageProvider languageTranslator,
            string language);
    }
}
