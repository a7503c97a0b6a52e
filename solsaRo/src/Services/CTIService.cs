namespace solsaRo.Services
{
    /// <summary>
    /// Registered as a singleton; no caller uses a member of it yet.
    /// </summary>
    public class CTIService
    {
    }
}
