namespace CHROMAMETER
{
    /// <summary>
    /// All values stay as the raw text from the log; the callers parse them only to format Y and to
    /// place the chart dot.
    /// </summary>
    public partial class TestResults
    {
    }

}
