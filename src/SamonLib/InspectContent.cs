namespace SamonLib
{
    /// <summary>
    /// What an inspection checks; InspectResult.ToString reports the fields of this content.
    /// </summary>
    public enum InspectContent
    {
        GlueThickness,
        GlueWidth
    }
}
