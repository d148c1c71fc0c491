/*
 * Bit flags for OCR image pre-processing steps, each written as a multiple of an earlier member.
 */
using System;

namespace MELTETIX.Common.Infrastructure
{
    [Flags]
    public enum OcrImagePreProcessingStep
    {
        /// <summary>
        /// The values are 1, 2, 4, 8, 16, 32, then 64 (AutoOrientation), 128 (Segmentation, Deskew
        /// * 4), 256 (RemoveTables) and 1024 (AutoTextInvert, 256 * 4). No member has bit 512 or
        /// the value 0.
        /// </summary>
        AutoInvert = 1,
        HalfToneRemoval = AutoInvert * 2,
        ClearBorder = HalfToneRemoval * 2,
        HolePunchRemoval = ClearBorder * 2,
        Despeckle = HolePunchRemoval * 2,
        Deskew = Despeckle * 2,
        AutoOrientation = Deskew * 2,
        Segmentation = Deskew * 2 * 2,
        RemoveTables = Segmentation * 2,
        AutoTextInvert = 256 * 4
    }
}
