/*
 * Runs the base SEPR sequence with isLt false: -10 evaporating, 0.6/0.4 load line.
 */
namespace SelectBusiness.SelectObjects
{
    public class SeprCalculationMt : SeprCalculation
    {
        public SeprCalculationMt(CondensingUnit condUnit) : base(condUnit) { }

        public double CalcSEPR() => CalcSEPR(false);
    }
}
