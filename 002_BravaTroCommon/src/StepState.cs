namespace BravaTro.Common
{
    /// <summary>
    /// Undefined: not reached yet. Started: a step inside it has run. Finished: its last step has
    /// run (for a question group: its answer was recorded).
    /// </summary>
    public enum StepState
    {
        Undefined,
        Started,
        Finished
    }
}
