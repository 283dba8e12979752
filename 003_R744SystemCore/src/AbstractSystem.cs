using SelectBusiness.SelectObjects;
using System.Collections.Generic;

namespace R744SystemCore
{
  /// <summary>
  ///   Abstract layer supporting all multistep components in the R744 line up
  /// </summary>
  public abstract class AbstractSystem
  {
    /// <summary>
    ///   Goal is to enable the individual sides to compute their requirements and deliverance
    /// </summary>
    /// <param name="side">Targeted computation side</param>
    /// <param name="conditions">Operational points used in the calculation.</param>

    public abstract void calculateSide(Side side, OpConditions conditions);

    /// <summary>
    ///   Goal is to assign the side pack items data
    /// </summary>
    /// <param name="side">targeted computation side</param>
    /// <param name="pack">List of pack use for the calculation</param>
    public abstract void AssignSidePack(Side side, List<PackItem> pack);

    /// <summary>
    ///   compute overall results
    /// </summary>
    public abstract void calculateOverAllSystem();

    /// <summary>
    ///   Return the result requested
    /// </summary>
    /// <param name="param">Requested value param</param>
    /// <param name="side">Requested side param</param>
    /// <returns>double</returns>
    public abstract double Value(OutputParameters param, Side side);

    /// <summary>
    ///   Allow the system not to calculated the on side
    /// </summary>
    /// <param name="side">Side to be ignored</param>
    /// <param name="value">False for not ignoring, True for ignoring</param>
    public abstract void ignoreSide(Side side, bool value);

    /// <summary>
    ///   Find out if the side is ignored.
    /// </summary>
    /// <param name="side">Side in context</param>
    /// <returns></returns>
    public abstract bool isSideIgnored(Side side);

    /// <summary>
    ///   Goal is to adjust the individual pack item of a side (low or medium temp.) for a given requirements
    /// </summary>
    /// <param name="pack">Pack item</param>
    /// <param name="cond">Input condition</param>
    /// <param name="requirements">target value</param>
    /// <param name="basis">Basis of adjustement</param>
    public abstract void AdjustPackItemToRequirement(PackItem pack, OpConditions cond, double requirements, ComputationBasis basis);
  }
}
