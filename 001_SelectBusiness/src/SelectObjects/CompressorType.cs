/*
 * Compressor construction kinds numbered 1 to 10; no member is 0, so a default value matches none.
 */
namespace SelectBusiness.SelectObjects
{
    public enum CompressorType
    {
        OPEN = 1,
        SCROLL = 2,
        SCREW = 3,
        HERMETIC = 4,
        SEMIHERMETIC = 5,
        TWOSTAGE = 6,
        EVI = 7,
        VIMF = 8,
        IDEAL = 9,
        TL = 10
    }
}
