namespace BrinoTra.Main.Options
{
    /// <summary>
    /// The result of saving one options page.
    /// </summary>
    public enum OptionsSaveResult
    {
        Ok
    }
}
