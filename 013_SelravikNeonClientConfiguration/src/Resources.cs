/*
 * Supplies the fixed German UI texts and message templates used by the form and the controller.
 */
namespace Selravik.Neon.Client.Configuration
{
    internal static class Resources
    {
        public static string MessageBoxTitle
        {
            get { return "Konfiguration Selravik Argon® Client"; }
        }

        public static string UseSystemCulture
        {
            // Serves both as the first item in the culture box and as the value GetModel compares
            // against, so one change here updates both.
            get { return "Systemeinstellung"; }
        }

        public static string CultureLabel => "Sprache:";

        public static string Title => "Einstellungen Selravik Argon® Client";

        public static string SaveButton => "Speichern und Client starten";

        public static string CheckConnectionButton => "Verbindung prüfen";

        public static string StartArgonDeviceLabel => "Selravik Argon® Device danach starten";

        public static string ApiKeyInvalid => "Der API-Key ist ungültig.";

        public static string ServerUrlInvalid => "Die Server-URL ist ungültig.";

        public static string ApiKeyLabel => "API-Key:";

        public static string ServerUrlLabel => "Server-URL:";

        public static string ExitWithoutSaving =>
            "Alle Konfigurationsänderungen gehen verloren, wenn Sie diese Anwendung schliessen. Wollen Sie wirklich schliessen?";

        /// <summary>
        /// A format template; {0} receives the server URL.
        /// </summary>
        public static string ConnectionCheckSucceeded =>
            "Die Netzwerkverbindung zum Server '{0}' konnte erfolgreich hergestellt werden.";

        /// <summary>
        /// Takes the server URL as {0} and the error message from the connection check as {1}.
        /// </summary>
        public static string ConnectionCheckFailed =>
            "Die Netzwerkverbindung zum Server '{0}' konnte nicht hergestellt werden. Genauere Informationen finden Sie im Detail-Block.\n\n{1}.";
    }
}
