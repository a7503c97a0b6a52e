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
        private Einstellung _Einstellung;

        public EinstellungService()
        {
            _Dateiname = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "solsaRo", "einstellung.json");
        }

        /// <summary>
        /// Read from the file once; every REST call asks for it.
        /// </summary>
        public Einstellung GetEinstellung()
        {
            if (_Einstellung == null)
                _Einstellung = File.Exists(_Dateiname) ? JsonConvert.DeserializeObject<Einstellung>(File.ReadAllText(_Dateiname)) : new Einstellung();

            return _Einstellung;
        }

        public void SetEinstellung(Einstellung einstellung)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_Dateiname));
            File.WriteAllText(_Dateiname, JsonConvert.SerializeObject(einstellung, Formatting.Indented));
            _Einstellung = einstellung;
        }
    }
}
