namespace Interior_View_Generator
{
    /// <summary>Shared helpers of the window; it is imported statically and holds none yet.</summary>
    public static class IVG_Utils
    {
    }
}
