using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests that answer dialogs through X or change what lies beside the test program or the working folder:
    /// they run alone, after the others.
    /// </summary>
    [CollectionDefinition("Desktop", DisableParallelization = true)]
    public class DesktopCollection
    {
    }
}
