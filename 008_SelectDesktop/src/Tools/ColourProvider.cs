/*
 * Two lookup tables map fixed string keys to colour strings in WPF hex notation: one for error and
 * condition states, one for table text by quantity. Each call builds a fresh dictionary, so a
 * caller can add, change or remove entries without affecting later calls or other callers. Keys
 * use the default comparer, which is ordinal and case-sensitive, so "noerror" does not find
 * "NoError".
 */
using System.Collections.Generic;

namespace SelectDesktop.Tools
{
    public static class ColourProvider
    {
        /// <summary>
        /// Several keys share one colour string, for example HighSuperheat and FirstFatalError, or
        /// LoadRatio30to100 and LoadRatio5to100. Values may repeat but keys may not: the collection
        /// initializer calls Add, which throws ArgumentException on a repeated key each time this
        /// runs.
        /// </summary>
        public static Dictionary<string, string> GetErrorColours()
        {
            // Reading a key not in the table with the indexer throws KeyNotFoundException, so
            // callers wanting a fallback need TryGetValue.
            return new Dictionary<string, string>()
            {
                {"NoError", "#ffffffff"},
                {"NeedsFan", "#fffdD5FB"},
                {"LowSuperheatRiskZone", "#fff5deb7"},
                {"Engineering", "#ffffff00"},
                {"NeedsMaxSup", "#ffAFD2E7"},
                {"HighSuperheat", "#ffBAFCD8"},
                {"FirstFatalError", "#ffBAFCD8"},
                {"LowSuperheat", "#ffF7FBBB"},
                {"HighCond", "#ffAFD2E7"},
                {"LowCond", "#ffff0000"},
                {"HighEvap", "#ffF8D6BE"},
                {"LowEvap", "#ffF8D6BE"},
                {"HighSubcooling", "#ffD5FCBA"},
                {"LowLiquidTemp", "#ffAFD2E7"},
                {"HighLiquidTemp", "#ffAFD2E7"},
                {"HighDischargeTemp", "#ffd6d6FF"},
                {"LowDischargePressure", "#ffd7e6FF"},
                {"HighPower", "#ff00FFFF"},
                {"LowCondRating","#ffD0EFC7"},
                {"LowPressureDiff", "#ffBBC8FB"},
                {"HighPressureDiff", "#fffbbbc0"},
                {"HighUsefulSht","#ffFF00FF"},
                {"NoApplication", "#ffc0ffff"},
                {"NoEnvelope", "#ff800080"},
                {"HighIterations","#ffC1F4CA"},
                {"NoData","#ff99DDFF"},
                {"LowAmbient","#ffff0000"},
                {"PreliminaryData","#ffffffff"},
                {"HighSpeed","#ffF5D4AD"},
                {"LowSpeed","#ffDBADF5"},
                {"LowLoading","#ffAFEAF5"},
                {"LowCapacity","#ffffc0c0"},
                {"WetInjection","#ffD7D5FF"},
                {"UnofficialModel","#ffffCC"},
                {"AreaWithHours","#FFB366"},
                {"IntermediatePressSupCrit","#ffcc99" },
                {"IntermediatePressValueNotAllowed","#ffcc99" },
                {"IntermediatePressValueNotAllowedInjMf","#ffcc99" },
                {"LoadRatio0to100","#ff66ff66"},
                {"LoadRatio30to100","#ff66ff66"},
                {"LoadRatio100to120","#ffffc266"},
                {"LoadRatio100to130","#ffffc266"},
                {"LoadRatioOutOfRange","#ffff6666"},
                {"LoadRatio10to80","#ff66ff66"},
                {"LoadRatio80to100","#ffffc266"},
                {"LoadRatio5to100","#ff66ff66"},
                {"LoadRatio10to100","#ff66ff66"},
                {"LoadRatio15to100","#ff66ff66"},
                {"LoadRatio20to100","#ff66ff66"},
                {"LowPressureDiffOverValve","#ffd6eaf8"},
                {"HighPressureDiffOverValve","#ff138d75"},
                {"MaximumSpeedLimitReached","#b3cbff" },
                {"HighAmbient","#db1fa0" }
            };
        }

        /// <summary>
        /// Holds a Default key alongside the named quantities; Capacity, EvaporatorCapacity and
        /// HeatRejection share one value, as do COP and EER.
        /// </summary>
        public static Dictionary<string, string> GetTableTextColours()
        {
            return new Dictionary<string, string>()
            {
                {"Default","#ff000000"},
                {"Capacity","#ff800000"},
                {"EvaporatorCapacity", "#ff800000" },
                {"Power","#ff800080"},
                {"COP","#ff008000"},
                {"EER","#ff008000"},
                {"Current","#ff000080"},
                {"HeatRejection","#ff800000"},
                {"DischargeTemp","#ffff0000"},
                {"Pfactor","#ff0000bb"}

            };
        }
    }
}
