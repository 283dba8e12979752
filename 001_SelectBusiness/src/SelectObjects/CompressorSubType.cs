/*
 * Compressor variants as bit flags; each value is a distinct power of two, so variants combine,
 * e.g. AIR_COOLED | ECO gives 5.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    [Flags]
    public enum CompressorSubType
    {
        AIR_COOLED = 1,
        SINGLE_PHASE = 2,
        ECO = 4,
        ECO3K = 8,
        DEMAND_COOLING = 16,
        TWO_STAGE = 32,
        DIGITAL = 64,
        BIG_STREAM_TL_VSS = 128,
        TANDEM = 256,
        VARIABLE_SPEED = 512,
        BOOSTER_CYCLE = 1024
    }
}
