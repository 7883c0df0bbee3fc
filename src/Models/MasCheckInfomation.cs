namespace ZaldeVia.Models
{
    /// <summary>
    /// What one master-station port offers: IoLink, Input and OutPut are 1 when the port has that
    /// function and 0 when not.
    /// </summary>
    public class MasCheckInfomation
    {
        public int Port { get; set; }
        public int IoLink { get; set; }
        public int Input { get; set; }
        public int OutPut { get; set; }
    }
}
