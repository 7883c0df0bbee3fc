namespace ZaldeVia.ViewModel
{
    /// <summary>
    /// Passes the selected port number to subscribers.
    /// </summary>
    public delegate void SentPortNumber(int PortNUmber);
    
}
