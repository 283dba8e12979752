/*
 * Runs the base SEPR sequence with isLt true: -35 evaporating, 0.8/0.2 load line.
 */
namespace SelectBusiness.SelectObjects
{
    public class SeprCalculationLt : SeprCalculation
    {
        public SeprCalculationLt(CondensingUnit condUnit) : base(condUnit) { }

        public double CalcSEPR() => CalcSEPR(true);
    }
}
