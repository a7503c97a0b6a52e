/*
 * Connection states that VerbindungService sets and turns into display text.
 */
namespace veldatroClientBase.Enumerations
{
    public enum VerbindungStatusEnum
    {
        NichtInitialisiert,
        FehlendeKonfiguration,
        Verbindungsaufbau,
        VerbindungHergestellt,
        VerbindungNichtHergestellt,
        UngueltigerCode
    }
}
