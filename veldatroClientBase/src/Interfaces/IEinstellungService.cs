/*
 * Supplies the current Einstellung; VerbindungService reads its ClientCode from it.
 */
using solsaRo.Managers.Einstellungen;

namespace veldatroClientBase.Interfaces
{
    public interface IEinstellungService
    {
        Einstellung GetEinstellung();
    }
}
