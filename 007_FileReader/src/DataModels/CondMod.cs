/*
 * Plain record of one CondMod row for an IdUra: equation code, max and min limits, and
 * non-variable equation terms.
 */
namespace FileReader.DataModels
{
    public class CondMod
    {
        public int IdUra { get; set; }
        public int EquationCode { get; set; }
        public double FctMaxLimit { get; set; }
        public double FctMinLimit { get; set; }
        public double[] EquTermsNotVariable { get; set; }
    }
}
