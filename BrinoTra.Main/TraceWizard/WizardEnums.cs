namespace BrinoTra.Main.TraceWizard
{
    /// <summary>
    /// The pages of the trace creation wizard, in the order they are shown.
    /// </summary>
    public enum CreateTracePage
    {
        Associate,
        Crop,
        Calibrate,
        Tracer,
        Deciduous,
        Distance
    }

    /// <summary>
    /// The direction in which a wizard page is entered.
    /// </summary>
    public enum PageDirection
    {
        Next,
        Previous
    }

    /// <summary>
    /// The buttons a wizard page can show.
    /// </summary>
    public enum WizardButton
    {
        Previous,
        Next,
        Cancel,
        Ok
    }
}
