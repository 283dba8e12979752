/*
 * Holds a power supply's name, index, phase count, nominal voltage and frequency, and ToString
 * returns the name, so the object shows as its name wherever it is turned into text.
 */
namespace SelectBusiness.SelectObjects
{
    public class PowerSupply
    {
        public string name;
        public int index;
        public int phases;
        public int nominalVoltage;
        public int frequency;

        public PowerSupply(string aName, int anID, int numPhases, 
            int nomVoltage, int aFrequency)
        {
            name = aName;
            index = anID;
            nominalVoltage = nomVoltage;
            frequency = aFrequency;
            phases = numPhases;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
