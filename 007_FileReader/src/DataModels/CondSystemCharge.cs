/*
 * Holds one IdCun's minimum charge together with the LPS and HPS free volumes and the condenser,
 * condensing line, receiver and liquid line volumes.
 */
namespace FileReader.DataModels
{
    public class CondSystemCharge
    {

        public int IdCun { get; set; }
        public double MinCharge { get; set; }
        public double FreeVolumeLPS { get; set; }
        public double FreeVolumeHPS { get; set; }
        public double CondenserVolume { get; set; }
        public double CondensingLineVolume { get; set; }
        public double ReceiverVolume { get; set; }
        public double LiquidLineVolume { get; set; }

    }
}
