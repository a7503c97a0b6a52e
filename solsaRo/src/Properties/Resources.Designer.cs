namespace solsaRo.Properties
{
    /// <summary>
    /// Stark typisierte Ressourcenklasse für die Bilder des Tray-Menüs.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("solsaRo.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap form_yellow => (global::System.Drawing.Bitmap)ResourceManager.GetObject("form_yellow");

        internal static global::System.Drawing.Bitmap wrench => (global::System.Drawing.Bitmap)ResourceManager.GetObject("wrench");

        internal static global::System.Drawing.Bitmap exit => (global::System.Drawing.Bitmap)ResourceManager.GetObject("exit");
    }
}
