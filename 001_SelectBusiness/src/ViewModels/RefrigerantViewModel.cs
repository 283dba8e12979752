using System;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Index -1 with an empty Name marks a refrigerant not yet filled from a definition.
    /// SearchFilterViewModel copies only Index into its filter.
    /// </summary>
    public class RefrigerantViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public bool IsGlide { get; set; }       //IsZeotrope
        public bool IsCO2 { get; set; }         //IsFluidC02OrCyclo_C3F6
        public bool UseDewForGlide { get; set; }

        public double CritTemp { get; set; }    //RefCritT [C]
        public double CritPress { get; set; }   //RefCritP [Bar a]
        public string Classification { get; set; }
        public int GWP { get; set; }
        public int SortOrder { get; set; }
        public string VersionInfo { get; set; }

        public RefrigerantViewModel()
        {
            Name = string.Empty;
            Index = -1;     //Name and Index are just what is in the definition. Not what the user may actually have set. See the CopyRefFromUserSettings function in Refrigerant.cs
        }
    }
}
