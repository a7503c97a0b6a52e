using System;
using System.IO;
using Newtonsoft.Json;
using solsaRo.Managers.Einstellungen;
using veldatroClientBase.Interfaces;

namespace solsaRo.Services
{
    /// <summary>
    /// Keeps the settings as JSON in the user's local application data, folder solsaRo. Without a
    /// file the settings are empty.
    /// </summary>
    public class EinstellungService : IEinstellungService
    {
        private readonly string _Dateiname;

        public EinstellungService()
        {
            _Dateiname = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "solsaRo", "einstellung.json");
        }

        public Einstellung GetEinstellung()
        {
            if (!File.Exists(_Dateiname))
                return new Einstellung();

            return JsonConvert.DeserializeObject<Einstellung>(File.ReadAllText(_Dateiname));
        }

        public void SetEinstellung(Einstellung einstellung)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_Dateiname));
            File.WriteAllText(_Dateiname, JsonConvert.SerializeObject(einstellung, Formatting.Indented));
        }
    }
}
