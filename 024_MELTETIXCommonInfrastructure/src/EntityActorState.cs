namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Values 3 and 4 are not used, so Failed is 5.
    /// </summary>
    public enum EntityActorState
    {
        Unitialized = 0,
        Initialized = 1,
        Loaded = 2,
        // Is flushed from cache is not expicitly defined since it depends of number and specific mixture of actors

        Failed = 5
    }
}
