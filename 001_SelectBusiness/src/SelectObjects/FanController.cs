/*
 * Gives relative fan speed for an ambient temperature and load by interpolating over a table.
 * FanControllerSettings holds a controller's maximum speed and switch-point temperature and
 * forwards each speed query to its ControllerSettingsTable. The table hands its axis arrays and
 * grid to ToolBox.interpolateXY.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class FanControllerSettings
    {
        #region private members
        #endregion

        #region properties
        public double MaxRelativeFanSpeed { get; internal set; }
        private ControllerSettingsTable SettingsTable
        {
            get;
        }
        public double SwitchPointTemperature { get; set; }
        #endregion

        #region ctors
        /// <summary>
        /// Rejecting a null table here lets getRelativeFanSpeed use it without a check.
        /// SettingsTable has no setter, so the table cannot be replaced after construction.
        /// </summary>
        public FanControllerSettings(double maxRelativeFanSpeed, double switchPointTemp, ControllerSettingsTable table)
        {
            MaxRelativeFanSpeed = maxRelativeFanSpeed;
            SwitchPointTemperature = switchPointTemp;
            if (table == null)
                throw new Exception("ControllerSettingsTable cannot be null");
            SettingsTable = table;
        }
        #endregion

        #region public methods
        public double getRelativeFanSpeed(double ambient, double load)
        {
            return SettingsTable.getRelativeFanSpeed(ambient, load);
        }
        #endregion

        #region private methods
        #endregion
    }

    public class ControllerSettingsTable
    {
        #region properties
        public double[] Ambients { get; set; }
        public double[] RelativeCompSpeed { get; set; }
        public double[][] Data { get; set; }
        #endregion

        #region ctors
        /// <summary>
        /// Leaves all three arrays null; they must be assigned before getRelativeFanSpeed is
        /// called.
        /// </summary>
        public ControllerSettingsTable()
        {
        }

        public ControllerSettingsTable(double[] ambients, double[] relativeCompSpeed, double[][] data)
        {
            Ambients = ambients;
            RelativeCompSpeed = relativeCompSpeed;
            Data = data;
        }
        #endregion

        #region public methods
        #endregion

        #region private methods
        /// <summary>
        /// Passes load, then ambient, then the Ambients and RelativeCompSpeed arrays and the Data
        /// grid. Any exception from the interpolation reaches the caller unchanged.
        /// </summary>
        internal double getRelativeFanSpeed(double ambient, double load)
        {
            try
            {
                return ToolBox.interpolateXY(load, ambient, Ambients, RelativeCompSpeed, Data);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
