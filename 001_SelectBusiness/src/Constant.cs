using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    /// <summary>
    /// Shared thresholds: a calculation whose error code is at or above ErrorModelTooSmall holds no
    /// usable result.
    /// </summary>
    public static class Constant
    {
        public const ErrorCode ErrorModelTooSmall = ErrorCode.FirstFatalError;
    }
}
