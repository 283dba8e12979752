/*
 * Stores one envelope corner as a cond and evap pair with its kind, speed and numbering. It also
 * keeps alternate cond and evap values, which getCond and getEvap return when asked for a glide
 * other than 'N' or kind.
 */
namespace SelectBusiness.SelectObjects
{
    public class EnvPoint
    {
        private double Fcond;
        private double Fevap;
        private double FaltCond;
        private double FaltEvap;

        public bool isMin { get; set; }
        public char kind { get; set; }
        public double speed { get; set; }
        public int perfID;
        public int number;

        public double cond { get { return Fcond; } }
        public double evap { get { return Fevap; } }



        public EnvPoint(double ct, double et, bool min, char glide, int num, double aSpeed)
        {
            this.Fcond = ct;
            this.Fevap = et;
            this.kind = glide;
            this.speed = aSpeed;
            this.isMin = min;
            // The alternates start equal to the primary values, so within this class both getters
            // give the same number whichever glide is passed.
            this.FaltCond = ct;
            this.FaltEvap = et;
            this.number = num;
        }
        public double getCond(char glide)
        {
            if (glide == 'N' || glide == this.kind)
                return this.Fcond;
            else
                return this.FaltCond;
        }
        public double getEvap(char glide)
        {
            if (glide == 'N' || glide == this.kind)
                return this.Fevap;
            else
                return this.FaltEvap;
        }
    }
}
