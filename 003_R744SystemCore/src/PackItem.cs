using SelectBusiness.SelectObjects;
namespace R744SystemCore
{

    /// <summary>
    /// Wrapper Class of each Pack Item
    /// This includes all Operating Conditions, Type and Common properties
    /// </summary>
    public class PackItem
    {

        /// <summary>
        /// Constructor, also calls the private init method
        /// </summary>
        /// <param name="cmp"></param>
        /// <param name="type"></param>
        /// <param name="ctype"></param>
        public PackItem(Compressor cmp, PackType type, CompressorFam ctype)
        {
            init(cmp, type, ctype);
        }
        /// <summary>
        /// Constructor, also calls the private init method
        /// </summary>
        /// <param name="cmp"></param>
        /// <param name="type"></param>
        public PackItem(Compressor cmp, PackType type)
        {
            init(cmp, type);
        }
        /// <summary>
        /// Constructor, also calls the private init method
        /// </summary>
        /// <param name="cmp"></param>
        public PackItem(Compressor cmp)
        {
            init(cmp);
        }
        /// <summary>
        /// Copy Constructor, also calls the private init method
        /// </summary>
        /// <param name="copy"></param>
        public PackItem(PackItem copy)
        {
            // The copy constructor shares the same Compressor reference and does not clone it.
            // init resets speedload from the compressor type, and speedload is then overwritten
            // from the copy.
            init(copy.comp, copy.packType, copy.compType);
            capacity = copy.capacity;
            chosenNumber = copy.chosenNumber;
            chosenNumbermf = copy.chosenNumbermf;
            speedload = copy.speedload;
            maxCapacity = copy.maxCapacity;
            minCapacity = copy.minCapacity;
            maxSpeed = copy.maxSpeed;
            minSpeed = copy.minSpeed;
            heatRejection = copy.heatRejection;
            power = copy.power;
            massFlow = copy.massFlow;
            dischargeTemp = copy.dischargeTemp;
            maxHeatRejection = copy.maxHeatRejection;
            maxMassflow = copy.maxMassflow;
            maxPower = copy.maxPower;
            maxDischTemp = copy.maxDischTemp;
            isSelected = copy.isSelected;
            ErrorCode = copy.ErrorCode;
            chosenNumbermf = copy.chosenNumbermf;
        }


        /// <summary>
        /// Initialize an object of the PackItem class
        /// </summary>
        /// <param name="cmp"></param>
        /// <param name="pt"></param>
        /// <param name="ct"></param>
        private void init(Compressor cmp, PackType pt = PackType.Unknown, CompressorFam ct = CompressorFam.Scroll)
        {
            comp = cmp;
            chosenNumber = 0;
            capacity = 0;
            // The starting speedload depends on the compressor type: RPM compressors start at 50,
            // digital at 100, and the others at 0.
            if (cmp.isRPM())
            { speedload = 50; }
            else if (cmp.isDigital())
            {
                speedload = 100;
            }
            else
            {
                speedload = 0;
            }
            packType = pt;
            compType = ct;
        }

        /// <summary>
        /// Property to return and assign the Compressor Class
        /// </summary>
        public Compressor comp
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the number of chosen compressors
        /// </summary>
        public int chosenNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the capacity of compressor to display
        /// </summary>
        public double capacity
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the speed of compressor to display
        /// </summary>
        public double speedload
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the maximum capacity of compressor to display
        /// </summary>
        public double maxCapacity
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the minimum capacity of compressor to display
        /// </summary>
        public double minCapacity
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the maximum speed of compressor to display
        /// </summary>
        public double maxSpeed
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the minimum speed of compressor to display
        /// </summary>
        public double minSpeed
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the heat rejection of compressor
        /// </summary>
        public double heatRejection
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the chosen number of compressors if its chosen based on massflow
        /// </summary>
        public int chosenNumbermf
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the power input of compressor
        /// </summary>
        public double power
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the massflow of compressor to display
        /// </summary>
        public double massFlow
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the dischargetemp of compressor
        /// </summary>
        public double dischargeTemp
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the maximum heat rejection of compressor
        /// </summary>
        public double maxHeatRejection
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the maximum massflow of compressor
        /// </summary>
        public double maxMassflow
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the maximum power of compressor
        /// </summary>
        public double maxPower
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the maximum temperature of compressor
        /// </summary>
        public double maxDischTemp
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the error code from compressor calcs
        /// </summary>
        public ErrorCode ErrorCode
        {
            get;
            set;
        }
        /// <summary>
        /// Property to return and assign the typeof the compressor
        /// </summary>
        public PackType packType { get; set; }
        /// <summary>
        /// Property to return and assign the compressor type
        /// </summary>
        public CompressorFam compType { get; set; }
        /// <summary>
        /// Property to return and assign if the compressor is selected
        /// </summary>
        public bool isSelected { get; set; }


        /// <summary>
        /// Method to default the compressor
        /// </summary>
        public void clear()
        {
            capacity = 0;
            power = 0;
            massFlow = 0;
            chosenNumber = 0;
            // clear keeps speedload, power limits and discharge values; only capacity, power,
            // flow, counts, max capacity and error state are reset.
            maxCapacity = 0;
            ErrorCode = ErrorCode.NoError;
            chosenNumbermf = 0;
        }


        /// <summary>
        /// Return model name for the Compressor
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (comp != null)
            {
                return comp.modelName;
            }

            return "";
        }

        /// <summary>
        /// Get the capacity of Compressor multipled by the number of Compressors
        /// </summary>
        /// <returns></returns>
        public double getCapacityByQuantity()
        {
            // Per-unit values are multiplied by chosenNumber; variable packs usually keep
            // chosenNumber at 0, so this gives 0 for them.
            return (capacity * chosenNumber);
        }

        /// <summary>
        /// Get the Power of Compressor multipled by the number of Compressors
        /// </summary>
        /// <returns></returns>
        public double getPowerByQuantity()
        {
            return (power * chosenNumber);
        }

        /// <summary>
        /// Get the Massflow of Compressor multipled by the number of Compressors
        /// </summary>
        /// <returns></returns>
        public double getMassFlowByQuantity()
        {
            return (massFlow * chosenNumber);
        }
    }
}
