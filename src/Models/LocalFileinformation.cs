namespace ZaldeVia.Models
{
    /// <summary>
    /// A firmware file found in the download folder: its full path and the name shown in the list.
    /// </summary>
    public class LocalFileinformation
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
    }
}
