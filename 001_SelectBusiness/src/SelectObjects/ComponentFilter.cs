/*
 * Plain settable data holder for a manufacturer, component, group and compressor selection, with
 * no validation or logic.
 */
namespace SelectBusiness.SelectObjects
{
    public class ComponentFilter
    {
        public string Manufacturer { get; set; }
        public Component Component { get; set; }
        public string Group { get; set; }
        public string Compressor { get; set; }
    }
}
