/*
 * Holds a server address and a client code as settable properties.
 */
namespace solsaRo.Managers.Einstellungen
{
    public class Einstellung
    {
        public string ServerUrl { get; set; }

        public string ClientCode { get; set; }
    }
}
