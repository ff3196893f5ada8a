/// <summary>
/// Serializable set of ten employee kinds, numbered 0 to 9 in order.
/// </summary>
[System.Serializable]
public enum EmployeeType {
    ANALYST,
    CLERK,
    LUCKY_GUY,
    PROFILER,
    ADVERTISER,
    BOUNCER,
    EXPERT,
    RESTORER,
    BRAINWASHER,
    FORGER
}
