namespace GingerEx.Utilities
{
    /// <summary>
    /// The scheduled tasks of GingerEx; a task is named Constants.ELREVAN_GingerEx_Task_ and the member name.
    /// </summary>
    public enum GETask
    {
        DataSync
    }
}
