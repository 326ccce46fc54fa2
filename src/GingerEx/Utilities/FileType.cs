namespace GingerEx.Utilities
{
    /// <summary>
    /// The file type of a report sent by mail (SendReportDetails.ReportFileType).
    /// </summary>
    public enum FileType
    {
    }
}
