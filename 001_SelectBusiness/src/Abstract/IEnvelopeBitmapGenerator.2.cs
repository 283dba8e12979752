/*
 * Declares how operating-envelope images are produced as System.Drawing Bitmaps for a user's
 * project. Each method takes a pixel size, a background colour and a font. The basic method adds
 * an icon, a flag for plotting the operating point and per-envelope visibility. The data-sheet
 * method adds a StandardCondition instead, and the keyed method adds a key, a frequency range and
 * a translation source.
 */
namespace SelectBusiness.Abstract
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using SelectBusiness.SelectObjects;
    using SelectBusiness.ViewModels;

    public interface IEnvelopeBitmapGenerator
    {
        Bitmap GetEnvelopeImageForCurrentProject(Guid userId, 
            int width, 
            int height, 
            Color backgroundColour, 
            Font envelopeFont, 
            Bitmap refTypeIcon,
            bool showOpCondsPoint,
            Dictionary<int, bool> envelopeVisibility);

        Bitmap GetDataSheetEnvelopeImageForCurrentProject(Guid userId, 
            int width, 
            int height, 
            Color backgroundColour,
            Font envelopeFont,
            StandardCondition cond);

        /// <summary>
        /// Takes an ILanguageProvider together with an explicit language string, which matches the
        /// provider's translation methods that take the language as their first argument.
        /// </summary>
        Bitmap GetEnvelopeImageForCurrentProjectWithKey(Guid userId,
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
