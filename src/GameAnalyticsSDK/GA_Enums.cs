/*
 * Declares enums for resource flow, progression status, error severity and gender; each starts at
 * Undefined = 0, and the later members count upward from it.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source,
        Sink
    }
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start,
        Complete,
        Fail
    }

    public enum GAErrorSeverity
    {
        Undefined = 0,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    public enum GAGender
    {
        Undefined = 0,
        male,
        female
    }
}
