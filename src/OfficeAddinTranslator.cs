/*
 * Serves user-facing texts by alias, in German, French, Dutch or English chosen from the parent of
 * the current thread's UI culture. LoadTranslations fills one static, case-insensitive dictionary
 * on first use: a shared base set of entries, then one language branch. Later calls reuse it until
 * a reload is requested. GetTranslation and HasTranslation both call LoadTranslations(false)
 * before looking anything up. GetTranslation applies string.Format only when arguments are passed,
 * and returns the alias itself, with a debug trace, when no entry exists. The dictionary is the
 * only shared state, so the thread that triggers the first load fixes the language until
 * LoadTranslations(true) runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Returns a text based on the current Language of the active thread
    /// </summary>
    internal static class OfficeAddinTranslator
    {
        /// <summary>
        /// Contains all the translations, key=alias, value=translation
        /// </summary>
        private static Dictionary<string, string> _translations;

        /// <summary>
        /// Should be added to shown the message.
        /// </summary>
        public const string MessageBoxCaption = "galvato";

        /// <summary>
        /// Translate the alias to the the translation of the current language.
        /// </summary>
        /// <param name="alias">alias of the translated text</param>
        /// <param name="args">Arguments to be replaced any occurance of {0}, {1}, {2} and so on...</param>
        /// <returns>The translated text</returns>
        public static string GetTranslation(string alias, params object[] args)
        {
            // Builds the table if no earlier call has done so; otherwise it returns at once. The
            // culture is read on the thread that makes the first call to any member, so a later
            // change of UI culture has no effect here until LoadTranslations(true) is called.
            LoadTranslations(false);

            // Every branch below assigns result, so the method returns either the stored text, raw
            // or formatted, or the alias itself. A null alias makes ContainsKey throw
            // ArgumentNullException. Once the alias is found, a null args array passed explicitly
            // would fail at args.Length.
            string result;

            // Lookup alias in dictionary
            if (_translations.ContainsKey(alias))
            {
                // If no parameters, return init value
                if (args.Length == 0)
                {
                    // With no arguments the template comes back untouched, so placeholders stay
                    // literal: GetTranslation("System.WarningRestartRequired") returns text still
                    // containing {0} and {1}. Skipping string.Format here also means stray braces
                    // in a template cannot raise FormatException.
                    result = _translations[alias];
                }
                else
                {
                    // string.Format replaces each {n} with args[n]. Extra arguments are ignored,
                    // but an index with no matching argument throws FormatException. Example:
                    // "System.ExceptionSavingFile" with ("a.txt", "denied") gives the English
                    // "Error Saving file 'a.txt': denied", while passing only "a.txt" throws
                    // because {1} has nothing to fill it.
                    result = string.Format(_translations[alias], args);
                }
            }
            else
            {
                // An unknown alias becomes the result itself and args are not applied, so
                // GetTranslation("Some.Key", 5) yields "Some.Key". The comparer ignores case, so
                // "system.buttonok" still finds System.ButtonOK and does not reach this branch.
                // Debug.WriteLine logs the miss under the "Translation" category, and only builds
                // compiled with DEBUG defined emit it.
                result = alias;

                // No alias was found
                Debug.WriteLine(String.Format("Translation missing: \"{0}\".", alias), "Translation");
            }

            // Return translation
            return result;
        }

        /// <summary>
        /// Indicates if a specific alias has a translation registered in the translation table.
        /// </summary>
        /// <param name="alias">The alias to check</param>
        /// <returns>True if there is a translation available, otherwise False</returns>
        public static bool HasTranslation(string alias)
        {
            // Loads the table exactly as GetTranslation does, so calling this first also fixes the
            // language for every later lookup.
            LoadTranslations(false);
            // Checks presence only, with the same case-insensitive comparer, so a registered alias
            // counts as present whatever text it stores. Because the language branches do not
            // register identical key sets, the answer for some aliases depends on the culture in
            // force at load time.
            return _translations.ContainsKey(alias);
        }

        /// <summary>
        /// Ensures all translations are loaded if they are yet to be loaded.
        /// </summary>
        /// <param name="reload">Force a refresh of translations</param>
        internal static void LoadTranslations(bool reload)
        {
            // Increase performance by storing information about translations
            // (it is very unlikely that the culture changes once it has been determined)
            if (reload)
            {
                // Dropping the reference forces the full rebuild below. That rebuild reads the UI
                // culture again and re-reads the settings values embedded in the
                // System.ExceptionConnection texts.
                _translations = null;
            }
            // Any non-null dictionary is treated as complete, and this guard alone makes loading
            // happen once. _translations is assigned before the language entries are added. If an
            // Add below threw, the table would be left partly filled, and this guard would keep
            // returning it.
            if (_translations != null)
            {
                // Past this point the table is built fresh. The language is taken from the parent
                // of the current UI culture: de-DE, de-AT and de-CH all have the parent "de" and
                // get the German branch. A neutral culture such as "de" has the invariant culture
                // as its parent, whose name matches none of the three codes. That case, like every
                // other language, falls through to the English branch.
                return;
            }

            // Base translations (fallback)
            _translations = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
                {
                    // Debug
                    {"Debug.ExceptionLogonSingleSignOn", "Single Sign On login failed."},
                    {"Debug.ExceptionLogonToken", "Token login failed."},
                    {"Debug.ExceptionLogonCertify", "Certify login failed for user '{0}' with certificate '{1}'."},
                    {"Debug.InformationGeneric", "{0}"},

                    // System
                    {"System.ErrorClientMessage", string.Empty},
                    {"System.ErrorServerMessage", string.Empty},
                    {"System.WarningServerMessage", string.Empty},

                    // Dynamic Toolbar
                    {"DynamicToolbar.ErrorDuplicateSystemAction", "Duplicate SystemAction registrations detected:\n{0}"},
                    {"DynamicToolbar.ExceptionCreatingSystemAction", "A SystemAction with type '{0}' could not be created."},
                    {"DynamicToolbar.InformationDefinitionUpdated", "Dynamic Toolbar definition was updated."},

                    // Office
                    {"Office.Word.WarningRunMacroExceptionResolvedByReloadAddins", "A RunMacro issue was resolved by reloading the add-ins."},
                    {"System.ExceptionExecutingCommand", "Error executing command '{0}'."},
                    {"System.ExceptionLoadingRepository", "The repository file '{0}' is corrupt and can not be loaded."},
                    {"System.ExceptionPlatformGeneric", ""},
                    {"System.ErrorReceivedFileByteArrayHashMismatch", "The data received for '{0}' does not match the expected hash."},
                    {"System.ErrorReceivedFileDiskHashMismatch", "The data read from disk for '{0}' does not match the expected hash."},
                    {"System.ErrorSavedRepositoryIsZeroedOut", "The saved repository '{0}' did not contain actual data."},
                    {"System.WarningReceivedFileByteArrayEmpty", "The data received for '{0}' is empty."},
                    {"System.WarningReceivedFileByteArrayZeroedOut", "The data received for '{0}' contains no actual data."},
                };

            // Get culture
            string culture = Thread.CurrentThread.CurrentUICulture.Parent.Name;

            // German
            if (culture == "de")
            {
                // Dynamic Toolbar
                _translations.Add("DynamicToolbar.ErrorDuplicateAction", "Eine Aktion mit dem Namen '{0}' wurde bereits registriert.");
                // Each language entry uses Add, which throws ArgumentException on a duplicate key.
                // Because the comparer ignores case, a new key must differ from every base key and
                // from every other key in its branch by more than letter case. This entry uses two
                // arguments, {0} and {1}, in all four branches.
                _translations.Add("DynamicToolbar.ErrorInvalidControlAction", "Action '{0}' kann nicht als '{1}' verwendet werden.");
                _translations.Add("DynamicToolbar.ErrorInvalidParameter", "Ungültiger Parameter: {0}");
                _translations.Add("DynamicToolbar.ErrorInvalidShorthandAction", "Ungültige abgekürzte Aktion: '{0}'");
                // Has no placeholders, so any arguments passed with this alias are ignored. The
                // same holds in the French, Dutch and English versions.
                _translations.Add("DynamicToolbar.ErrorMissingAddinVersionDependentAction", "Die installierte Version von galvato ist veraltet und unterstützt diese Funktion nicht. Bitte wenden Sie sich an Ihren Systemadministrator, um ein Update durchzuführen.");
                _translations.Add("DynamicToolbar.ErrorRunMacroMissingParameters", "Die Anzahl der Parameter für Makro '{0}' entspricht nicht der erwarteten Anzahl.");
                _translations.Add("DynamicToolbar.ErrorRunMacroNotFound", "Makro '{0}' konnte nicht gefunden werden.");
                _translations.Add("DynamicToolbar.ErrorUnknownAction", "Aktion '{0}' konnte nicht gefunden werden.");
                // The whole list of action names arrives as the single {0} argument after the line
                // break. German and Dutch wrap it in quotes, English does not, and French places
                // it inside the sentence.
                _translations.Add("DynamicToolbar.ErrorUnknownActions", "Die folgenden Aktionen existieren nicht:\n'{0}'");
                _translations.Add("DynamicToolbar.ErrorUnknownEvent", "Ereignis '{0}' konnte nicht gefunden werden.");
                _translations.Add("DynamicToolbar.ErrorUnknownSystemAction", "Systemaktion '{0}' konnte nicht gefunden werden.");
                // Takes two arguments: {0} for the action and {1} for the detail text. The French,
                // Dutch and English versions use the same two indexes, so callers can pass the
                // same arguments whatever the language.
                _translations.Add("DynamicToolbar.ExceptionExecuteAction", "Beim Ausführen der Aktion ist ein Fehler aufgetreten '{0}':\n\n{1}\n\nDiese Aktion wurde für die aktuelle Sitzung deaktiviert.");
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandled", "Während der Ausführung der Aktion ist ein unbekannter Fehler aufgetreten '{0}'.");
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandledUpdateControls", "Während der Ausführung der Aktion ist ein unbekannter Fehler aufgetreten '{0}'.\n\nDiese Aktion wurde für die aktuelle Sitzung deaktiviert.");
                _translations.Add("DynamicToolbar.ExceptionForceUpdate", "DynamicToolbar konnte nicht aktualisiert werden.");
                _translations.Add("DynamicToolbar.ExceptionLoadConfig", "Beim Laden der dynamischen Symbolleiste ist ein Fehler aufgetreten.");
                _translations.Add("DynamicToolbar.ExceptionRunMacro", "Beim Versuch, das Makro auszuführen, ist ein Fehler aufgetreten '{0}'.");

                // First Run
                _translations.Add("FirstRun.LabelHeading", "Willkommen");
                // {0} appears twice and both occurrences are filled from the single first
                // argument. With "App", both mentions read App.
                _translations.Add("FirstRun.LabelText", "Um alle Funktionen in {0} zu verwenden ist es erforderlich, die neuesten Definitionen vom Server herunterzuladen. Nach dem Drücken von OK, wird versucht, mit dem Server zu verbinden. Je nach Konfiguration müssen Sie möglicherweise die bereitgestellten Anmeldeinformationen eingeben.\n\nWenn das Update abgeschlossen ist, werden Sie aufgefordert, {0} neu zu starten.");
                _translations.Add("FirstRun.WarningConnection", "Eine Verbindung mit dem Server konnte nicht hergestellt werden. Ein weiterer Versuch wird gemacht, wenn {0} neu gestartet wurde.");

                // Image Selection
                _translations.Add("ImageSelection.OpenDialogFilter", "Bilder (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png");
                _translations.Add("ImageSelection.OpenDialogTitle", "Bild auswählen");
                // Filter strings are pipe-separated pairs of label and file patterns. Only the
                // labels differ between languages, and the patterns are identical across branches.
                // Keeping every pipe in place keeps labels and patterns paired.
                _translations.Add("ImageSelection.SaveDialogFilter", "Bilder (*.jpg)|*.jpg");
                _translations.Add("ImageSelection.SaveDialogFilterPng", "Bilder (*.png)|*.png");
                _translations.Add("ImageSelection.SaveDialogTitle", "Bild speichern");
                _translations.Add("ImageSelection.Title", "Region auswählen");
                // Needs two arguments for width and height. With (800, 600) the German text reads
                // "...den Anforderungen von 800 x 600 Pixel...", and passing only one argument
                // throws FormatException.
                _translations.Add("ImageSelection.WarningLowQualityWarning", "Das ausgewählte Bild entspricht nicht den Anforderungen von {0} x {1} Pixel. Möchten Sie dennoch dieses Bild verwenden?");

                // Offline Templates
                _translations.Add("OfflineTemplates.LabelExecute", "Ausführen");
                _translations.Add("OfflineTemplates.LabelNoItems", "Es wurden keine Elemente gefunden die den Suchkriterien entsprechen.");
                _translations.Add("OfflineTemplates.LabelStatusOffline", "Offline");

                // Office
                _translations.Add("Office.Outlook.ExceptionGetSmtpAddress", "Beim Abrufen der SMTP-Adresse ist ein Fehler aufgetreten.");
                _translations.Add("Office.Outlook.WarningOfflineMode", "Outlook ist derzeit im Offline-Modus. Einige Funktionen funktionieren möglicherweise nicht wie erwartet. Bitte stellen Sie sicher, dass Outlook im Online-Modus ist, um die volle Funktionalität zu gewährleisten.");
                _translations.Add("Office.PowerPoint.ExceptionPresentationCannotBeModified", "Die Präsentation kann nicht geändert werden.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsModifyDocument", "Ein unbekannter Fehler ist während der Vorbereitung des Dokuments für die Option 'Dokument bearbeiten' aufgetreten.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsPrint", "Ein unbekannter Fehler ist während der Vorbereitung des Dokuments für den Print aufgetreten. Das Dokument wird nun mit der Standard-Printmethode von Word ausgedruckt werden.");

                // Remote Image Selection
                _translations.Add("RemoteDialog.OpenDialogFilter", "Bilder (*.bmp;*.jpg;*.gif;*.png;*.emf)|*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.emf|Alle Dateien (*.*)|*.*");
                _translations.Add("RemoteDialog.OpenDialogTitle", "Bild auswählen");
                // The text supplies no unit of its own, so whatever value {0} receives is shown
                // exactly as given.
                _translations.Add("RemoteDialog.WarningFileSizeExceeded", "Dateigröße darf nicht größer sein als {0}.");

                // System
                _translations.Add("System.ButtonCancel", "Abbrechen");
                _translations.Add("System.ButtonDetails", "Details");
                _translations.Add("System.ButtonException", "Ausnahme");
                _translations.Add("System.ButtonOK", "OK");
                _translations.Add("System.ButtonSaveAs", "Speichern unter…");
                _translations.Add("System.ErrorInvalidCertificate", "Es gibt ein Problem mit dem Sicherheitszertifikat ({0}). Möchten Sie trotzdem fortfahren?");
                _translations.Add("System.ErrorProtectedDocument", "Dieser Befehl ist nicht verfügbar, da es sich bei dem Dokument um ein geschütztes Dokument handelt.");
                // The server and subscription values are formatted in once, when the table is
                // built, so the stored text has no placeholders left. A changed setting shows up
                // only after LoadTranslations(true). GetTranslation still runs string.Format on
                // this text whenever args are passed, so any brace inside those values would then
                // be read as format syntax.
                _translations.Add("System.ExceptionConnection", string.Format("Es konnte keine Verbindung zum Server hergestellt werden.\n\nServer: {0}\nSubscription: {1}", OfficeAddinSettings.SettingDefaultServer, OfficeAddinSettings.SubscriptionDisplayValue));
                _translations.Add("System.ExceptionSavingFile", "Fehler beim Speichern der Datei '{0}': {1}");
                _translations.Add("System.ExceptionTimeout", "Der Vorgang wurde nicht innerhalb des vorgegebenen Timeouts abgeschlossen.");
                _translations.Add("System.ExceptionUnknown", "Ein unbekannter Fehler ist aufgetreten.");
                _translations.Add("System.InformationNewDocument", "Neues Dokument erstellt: {0}");
                _translations.Add("System.InformationInsertDocument", "Dokument eingefügt: {0}");
                _translations.Add("System.WarningFeatureUnavailable", "Diese Funktion ist zurzeit nicht verfügbar.");
                // {0} appears twice and {1} once, so at least two arguments are needed or
                // string.Format throws. The first argument fills both {0} positions.
                _translations.Add("System.WarningRestartRequired", "Einstellungen haben sich geändert, die bedingen, dass {0} neu gestartet werden muss. Möchten Sie {0} jetzt schließen?\n\nCode={1}");
            }
            // French
            else if (culture == "fr")
            {
                // Dynamic Toolbar
                _translations.Add("DynamicToolbar.ErrorDuplicateAction", "Le fichier '{0}' existe déjà.");
                _translations.Add("DynamicToolbar.ErrorInvalidControlAction", "Action '{0}' ne peut pas être utilisé comme '{1}'.");
                _translations.Add("DynamicToolbar.ErrorInvalidParameter", "Paramètre non valide: {0}");
                _translations.Add("DynamicToolbar.ErrorInvalidShorthandAction", "Action abrégée invalide: '{0}'");
                _translations.Add("DynamicToolbar.ErrorMissingAddinVersionDependentAction", "La version installée de galvato est obsolète et ne prend pas en charge cette fonctionnalité. Veuillez contacter votre administrateur système pour effectuer une mise à jour.");
                _translations.Add("DynamicToolbar.ErrorRunMacroMissingParameters", "Attention: Le nombre '{0}' de paramètres pour cette macro ne correspond pas au nombre attendu.");
                _translations.Add("DynamicToolbar.ErrorRunMacroNotFound", "Désolé: La macro '{0}' n'existe pas.");
                _translations.Add("DynamicToolbar.ErrorUnknownAction", "Désolé: La commande '{0}' n'existe pas.");
                _translations.Add("DynamicToolbar.ErrorUnknownActions", "Désolé: L'action \n{0} n'existe pas.");
                _translations.Add("DynamicToolbar.ErrorUnknownEvent", "Désolé: L'événement '{0}' n'existe pas.");
                _translations.Add("DynamicToolbar.ErrorUnknownSystemAction", "Désolé : L'action système '{0}' n'a pas pu être trouvée.");
                _translations.Add("DynamicToolbar.ExceptionExecuteAction", "Une erreur est survenue lors de l'exécution de l'action '{0}':\n\n{1}\n\nCette option sera désactivée pour la session en cours.");
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandled", "Une erreur est survenue lors de l'exécution de l'action '{0}'.");
                // Uses only {0}. The run of line breaks before the last sentence is part of the
                // stored text and is shown as is.
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandledUpdateControls", "Une erreur est survenue lors de l'exécution de l'action '{0}'.\n\n\n\nCette option sera désactivée pour la session en cours.");
                _translations.Add("DynamicToolbar.ExceptionForceUpdate", "DynamicToolbar n'a pas pu être mis à jour.");
                _translations.Add("DynamicToolbar.ExceptionLoadConfig", "Désolé: Une erreur est survenue lors du chargement de la barre d'outils dynamique.");
                _translations.Add("DynamicToolbar.ExceptionRunMacro", "Une erreur est survenue lors de l'exécution de la macro '{0}'.");

                // First Run
                _translations.Add("FirstRun.LabelHeading", "Bienvenue");
                // {0} is used twice here as well, both times filled from the single first
                // argument.
                _translations.Add("FirstRun.LabelText", "Pour utiliser toutes les fonctionnalités de {0}, il est nécessaire de télécharger la dernière version à jour. Cliquez sur OK pour vous connecter au serveur. Selon votre configuration, vous pourriez avoir besoin d'entrer vos informations d'identification.\n\nLorsque la mise à jour sera terminée, vous serez invité à redémarrer votre ordinateur {0}.");
                // This French text has no placeholder, so an argument passed for this alias is
                // ignored in French. The German, Dutch and English versions insert it through {0}.
                _translations.Add("FirstRun.WarningConnection", "Désolé: La connexion avec le serveur n'a pas pu être établie. Veuillez relancer la page.");

                // Image Selection
                _translations.Add("ImageSelection.OpenDialogFilter", "Images (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png");
                _translations.Add("ImageSelection.OpenDialogTitle", "Sélectionnez l'image");
                _translations.Add("ImageSelection.SaveDialogFilter", "Images (*.jpg)|*.jpg");
                _translations.Add("ImageSelection.SaveDialogFilterPng", "Images (*.png)|*.png");
                _translations.Add("ImageSelection.SaveDialogTitle", "Sauvegarder l'image");
                _translations.Add("ImageSelection.Title", "Sélectionnez la zone");
                _translations.Add("ImageSelection.WarningLowQualityWarning", "L'image sélectionnée ne répond pas aux exigences de {0} x {1} pixels. Voulez-vous quand même utiliser cette image? (l'image pourra être tronquée)");

                // Offline Templates
                _translations.Add("OfflineTemplates.LabelExecute", "Exécuter");
                _translations.Add("OfflineTemplates.LabelNoItems", "Nous n'avons trouvé aucun élément correspondant aux critères de recherche.");
                _translations.Add("OfflineTemplates.LabelStatusOffline", "Hors connexion");

                // Office
                _translations.Add("Office.Outlook.ExceptionGetSmtpAddress", "Une erreur s'est produite lors de la récupération de l'adresse SMTP.");
                _translations.Add("Office.Outlook.WarningOfflineMode", "Outlook est actuellement en mode hors ligne. Certaines fonctionnalités peuvent ne pas fonctionner comme prévu. Veuillez vous assurer qu'Outlook est en mode en ligne pour une fonctionnalité complète.");
                _translations.Add("Office.PowerPoint.ExceptionPresentationCannotBeModified", "Impossible de modifier la présentation.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsModifyDocument", "Désolé: Une erreur est survenue lors de l'option 'Modifier document'. Veuillez ré-essayer.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsPrint", "Une erreur est survenue lors de la préparation du document pour l'impression. Pour remédier à ce désagrément, votre document va être imprimé en utilisant Word.");

                // Remote Image Selection
                _translations.Add("RemoteDialog.OpenDialogFilter", "Images (*.bmp;*.jpg;*.gif;*.png;*.emf)|*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.emf|All files (*.*)|*.*");
                _translations.Add("RemoteDialog.OpenDialogTitle", "Sélectionnez une image");
                _translations.Add("RemoteDialog.WarningFileSizeExceeded", "La taille du fichier ne peut dépasser {0}.");

                // System
                _translations.Add("System.ButtonCancel", "Annuler");
                _translations.Add("System.ButtonDetails", "Détails");
                _translations.Add("System.ButtonException", "Exception");
                _translations.Add("System.ButtonOK", "OK");
                _translations.Add("System.ButtonSaveAs", "Enregistrer sous…");
                _translations.Add("System.ErrorInvalidCertificate", "Il y a un problème avec le certificat de sécurité ({0}). Voulez-vous continuer?");
                _translations.Add("System.ErrorProtectedDocument", "Cette commande n'est pas accessible car le document est protégé");
                // As in the German and English branches, the server and subscription values are
                // fixed into the text when the table is built. A settings change therefore needs a
                // reload to appear.
                _translations.Add("System.ExceptionConnection", string.Format("La connexion avec le serveur n'a pas pu être établie. Merci de vérifiez votre connexion.\n\nServer: {0}\nSubscription: {1}", OfficeAddinSettings.SettingDefaultServer, OfficeAddinSettings.SubscriptionDisplayValue));
                _translations.Add("System.ExceptionSavingFile", "Erreur lors de l’enregistrement du fichier '{0}': {1}");
                _translations.Add("System.ExceptionTimeout", "L'opération ne s'est pas déroulée dans le délai imparti.");
                _translations.Add("System.ExceptionUnknown", "Désolé: Une erreur est survenue pendant le traitement de votre demande.");
                _translations.Add("System.InformationNewDocument", "Nouveau document créé: {0}");
                _translations.Add("System.InformationInsertDocument", "Document inséré: {0}");
                _translations.Add("System.WarningFeatureUnavailable", "Fonctionnalité actuellement indisponible.");
                // Only {1} appears, yet string.Format still needs at least two arguments for index
                // 1 to exist. The first argument is simply unused in this language.
                _translations.Add("System.WarningRestartRequired", "Vos paramètres ont bien été enregistrés.  Pour les appliquer, voulez-vous redémarrer votre ordinateur maintenant?\n\nCode={1}");
            }
            // Dutch
            else if (culture == "nl")
            {
                // Dynamic Toolbar
                _translations.Add("DynamicToolbar.ErrorDuplicateAction", "Er is al een actie geregistreerd met de naam '{0}'.");
                _translations.Add("DynamicToolbar.ErrorInvalidControlAction", "De actie '{0}' kan niet gebruikt worden als '{1}'.");
                _translations.Add("DynamicToolbar.ErrorInvalidParameter", "Ongeldige parameter: {0}");
                _translations.Add("DynamicToolbar.ErrorInvalidShorthandAction", "Ongeldig verkorte actie: '{0}'");
                _translations.Add("DynamicToolbar.ErrorMissingAddinVersionDependentAction", "De geïnstalleerde versie van galvato is verouderd en ondersteunt deze functionaliteit niet. Neem contact op met uw systeembeheerder om een update uit te voeren.");
                _translations.Add("DynamicToolbar.ErrorRunMacroMissingParameters", "Het aantal parameters voor macro '{0}' komt niet overeen.");
                _translations.Add("DynamicToolbar.ErrorRunMacroNotFound", "Macro '{0}' kan niet gevonden worden.");
                _translations.Add("DynamicToolbar.ErrorUnknownAction", "Er bestaat geen actie met de naam '{0}'.");
                _translations.Add("DynamicToolbar.ErrorUnknownActions", "De onderstaande acties bestaan niet:\n'{0}'");
                _translations.Add("DynamicToolbar.ErrorUnknownEvent", "Er bestaat geen gebeurtenis met de naam '{0}'.");
                _translations.Add("DynamicToolbar.ErrorUnknownSystemAction", "Er bestaat geen systeemactie met de naam '{0}'.");
                // Only the Dutch and English branches register ErrorUnknownVariables. Under a
                // German or French UI culture, GetTranslation returns the alias text itself for
                // this key and HasTranslation returns false.
                _translations.Add("DynamicToolbar.ErrorUnknownVariables", "De onderstaande variables bestaan niet:\n'{0}'");
                _translations.Add("DynamicToolbar.ExceptionExecuteAction", "Er is een fout opgetreden tijdens het uitvoeren van actie '{0}':\n\n{1}\n\nDe betreffende actie zal voor de huidige sessie uitgeschakeld worden.");
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandled", "Er is een onbekende fout opgetreden tijdens het uitvoeren van actie '{0}'.");
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandledUpdateControls", "Er is een onbekende fout opgetreden tijdens het uitvoeren van actie '{0}'.\n\nDe betreffende actie zal voor de huidige sessie uitgeschakeld worden.");
                _translations.Add("DynamicToolbar.ExceptionForceUpdate", "DynamicToolbar kon niet worden bijgewerkt.");
                _translations.Add("DynamicToolbar.ExceptionLoadConfig", "Er is een fout opgetreden bij het inladen van de Dynamic Toolbar.");
                _translations.Add("DynamicToolbar.ExceptionRunMacro", "Er is een fout opgetreden bij het uitvoeren van de macro '{0}'.");

                // First Run
                _translations.Add("FirstRun.LabelHeading", "Welkom");
                _translations.Add("FirstRun.LabelText", "Voordat u gebruik kunt maken van alle functionaliteiten in {0}, is het vereist dat de laatste definitie van de server opgehaald wordt. Nadat u op 'OK' heeft gedrukt, zal geprobeerd worden om verbinding te maken met de server. Mogelijk is het nodig dat u hiervoor de aan u beschikbaar gestelde inloggegevens moet invoeren.\n\nNadat de definitie is bijgewerkt zal u mogelijk gevraagd worden om de {0} opnieuw op te starten.");
                _translations.Add("FirstRun.WarningConnection", "Op dit moment kan er geen verbinding worden gemaakt met de server. Er zal een nieuwe poging gedaan worden wanneer {0} opnieuw gestart wordt.");

                // Image Selection
                _translations.Add("ImageSelection.OpenDialogFilter", "Afbeeldingen (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png");
                _translations.Add("ImageSelection.OpenDialogTitle", "Afbeelding selecteren");
                _translations.Add("ImageSelection.SaveDialogFilter", "Afbeeldingen (*.jpg)|*.jpg");
                _translations.Add("ImageSelection.SaveDialogFilterPng", "Afbeeldingen (*.png)|*.png");
                _translations.Add("ImageSelection.SaveDialogTitle", "Afbeelding opslaan");
                _translations.Add("ImageSelection.Title", "Gebied selecteren");
                _translations.Add("ImageSelection.WarningLowQualityWarning", "De gekozen afbeelding voldoet niet aan het minimale formaat van {0} bij {1} pixels. Wilt u deze afbeelding toch gebruiken?");

                // Offline Templates
                _translations.Add("OfflineTemplates.LabelExecute", "Uitvoeren");
                _translations.Add("OfflineTemplates.LabelNoItems", "Er zijn geen items die hier kunnen worden weergegeven.");
                _translations.Add("OfflineTemplates.LabelStatusOffline", "Offline");

                // Office
                _translations.Add("Office.Outlook.ExceptionGetSmtpAddress", "Er is een fout opgetreden bij het ophalen van het SMTP-adres.");
                _translations.Add("Office.Outlook.WarningOfflineMode", "Outlook is momenteel in offline modus. Sommige functies werken mogelijk niet zoals verwacht. Zorg ervoor dat Outlook in de online modus staat voor volledige functionaliteit.");
                _translations.Add("Office.PowerPoint.ExceptionPresentationCannotBeModified", "De presentatie kan niet worden gewijzigd.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsModifyDocument", "Er is een fout opgetreden bij het voorbereiden van het document voor de optie 'Document Wijzigen'.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsPrint", "Er is een onbekende fout opgetreden bij het voorbereiden van het document voor afdrukken. Het document zal nu afgedrukt worden m.b.v. de standaard printfunctionaliteit van Word.");

                // Remote Image Selection
                _translations.Add("RemoteDialog.OpenDialogFilter", "Afbeeldingen (*.bmp;*.jpg;*.gif;*.png;*.emf)|*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.emf|All files (*.*)|*.*");
                _translations.Add("RemoteDialog.OpenDialogTitle", "Afbeelding selecteren");
                _translations.Add("RemoteDialog.WarningFileSizeExceeded", "De bestandsgrootte mag niet groter zijn dan {0}.");

                // System
                _translations.Add("System.ButtonCancel", "Annuleren");
                _translations.Add("System.ButtonDetails", "Details");
                _translations.Add("System.ButtonException", "Uitzondering");
                _translations.Add("System.ButtonOK", "OK");
                _translations.Add("System.ButtonSaveAs", "Opslaan...");
                _translations.Add("System.ErrorInvalidCertificate", "Er is een probleem met het beveiligingscertificaat ({0}). Wilt u toch doorgaan?");
                _translations.Add("System.ErrorProtectedDocument", "Deze opdracht is niet beschikbaar omdat het document is beveiligd.");
                // The Dutch text is a fixed literal that embeds no server or subscription values.
                // It therefore shows no connection details, and a reload leaves its wording the
                // same.
                _translations.Add("System.ExceptionConnection", "Er kon geen verbinding gemaakt worden met de server.");
                _translations.Add("System.ExceptionSavingFile", "Er is een fout opgetreden bij het opslaan van het bestand '{0}': {1}");
                _translations.Add("System.ExceptionTimeout", "Bewerking niet voltooid binnen de aangegeven time-out.");
                _translations.Add("System.ExceptionUnknown", "Er is een onbekende fout opgetreden.");
                _translations.Add("System.InformationNewDocument", "Nieuw document gemaakt: {0}");
                _translations.Add("System.InformationInsertDocument", "Document ingevoegd: {0}");
                _translations.Add("System.WarningFeatureUnavailable", "Deze functie is op dit moment niet beschikbaar.");
                _translations.Add("System.WarningRestartRequired", "Er zijn instellingen doorgevoerd waardoor {0} opnieuw moet worden opgestart. Wilt u {0} nu afsluiten?\n\nCode={1}");
            }
            else
            {
                // Dynamic Toolbar
                _translations.Add("DynamicToolbar.ErrorDuplicateAction", "An action with the name '{0}' has already been registered.");
                // Unlike the other branches, {0} is not quoted here. The argument count, two,
                // matches the other languages.
                _translations.Add("DynamicToolbar.ErrorInvalidControlAction", "Action {0} cannot be used as '{1}'.");
                _translations.Add("DynamicToolbar.ErrorInvalidParameter", "Invalid parameter: {0}");
                _translations.Add("DynamicToolbar.ErrorInvalidShorthandAction", "Invalid shorthand action: '{0}'");
                _translations.Add("DynamicToolbar.ErrorMissingAddinVersionDependentAction", "The installed version of galvato is outdated and does not support this functionality. Please contact your system administrator to perform an update.");
                // The entries here are not in the same order as in the other branches. Order has
                // no effect, since every lookup goes by key.
                _translations.Add("DynamicToolbar.ErrorRunMacroNotFound", "Macro '{0}' could not be found.");
                _translations.Add("DynamicToolbar.ErrorRunMacroMissingParameters", "Number of parameters for macro '{0}' does not match the expected number.");
                _translations.Add("DynamicToolbar.ErrorUnknownAction", "Action '{0}' could not be found.");
                _translations.Add("DynamicToolbar.ErrorUnknownActions", "The following actions do not exist:\n{0}");
                _translations.Add("DynamicToolbar.ErrorUnknownEvent", "Event '{0}' could not be found.");
                _translations.Add("DynamicToolbar.ErrorUnknownSystemAction", "System action '{0}' could not be found.");
                _translations.Add("DynamicToolbar.ErrorUnknownVariables", "The following variables do not exist:\n{0}");
                _translations.Add("DynamicToolbar.ExceptionExecuteAction", "An error occured during execution of action '{0}':\n\n{1}\n\nThis action will be disabled for the current session.");
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandled", "An unknown error occured during execution of action '{0}'.");
                _translations.Add("DynamicToolbar.ExceptionExecuteActionUnhandledUpdateControls", "An unknown error occured during execution of action '{0}'.\n\nThis action will be disabled for the current session.");
                _translations.Add("DynamicToolbar.ExceptionForceUpdate", "DynamicToolbar could not be updated.");
                _translations.Add("DynamicToolbar.ExceptionLoadConfig", "An error occured while loading the Dynamic Toolbar.");
                _translations.Add("DynamicToolbar.ExceptionRunMacro", "An error occured while trying to execute the macro '{0}'.");

                // First Run
                _translations.Add("FirstRun.LabelHeading", "Welcome");
                // Unlike the other three branches, this text has no line break before the restart
                // sentence. {0} is again filled twice from one argument.
                _translations.Add("FirstRun.LabelText", "To use all features in {0}, it is required to download the latest definition from the server. After pressing OK, an attempt will be made to connect to the server. Depending on your configuration you might need to enter the provided credentials. When the update has completed, you may be asked to restart {0}.");
                _translations.Add("FirstRun.WarningConnection", "A connection with the server could not be established. Another attempt will be made when {0} has restarted.");

                // Image Selection
                _translations.Add("ImageSelection.OpenDialogFilter", "Images (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png");
                _translations.Add("ImageSelection.OpenDialogTitle", "Select Image");
                _translations.Add("ImageSelection.SaveDialogFilter", "Images (*.jpg)|*.jpg");
                _translations.Add("ImageSelection.SaveDialogFilterPng", "Images (*.png)|*.png");
                _translations.Add("ImageSelection.SaveDialogTitle", "Save Image");
                _translations.Add("ImageSelection.Title", "Select Area");
                _translations.Add("ImageSelection.WarningLowQualityWarning", "The selected image does not meet the requirements of {0} x {1} pixels. Would you still like to use this image?");

                // Offline Templates
                _translations.Add("OfflineTemplates.LabelExecute", "Execute");
                _translations.Add("OfflineTemplates.LabelNoItems", "We didn't find anything to show here.");
                _translations.Add("OfflineTemplates.LabelStatusOffline", "Offline");

                // Office
                _translations.Add("Office.Outlook.ExceptionGetSmtpAddress", "An error occurred while attempting to resolve the address.");
                _translations.Add("Office.Outlook.WarningOfflineMode", "Outlook is currently in offline mode. Some features, might not work as expected. Please ensure Outlook is in online mode for full functionality.");
                _translations.Add("Office.PowerPoint.ExceptionPresentationCannotBeModified", "Presentation cannot be modified.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsModifyDocument", "An unknown error has occured while preparing the document for the option 'Modify Document'.");
                _translations.Add("Office.Word.ExceptionSetDocumentOptionsPrint", "An unknown error has occured while preparing the document for print. The document will now be printed using the built-in method of Word.");

                // Remote Image Selection
                _translations.Add("RemoteDialog.OpenDialogFilter", "Images (*.bmp;*.jpg;*.gif;*.png;*.emf)|*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.emf|All files (*.*)|*.*");
                _translations.Add("RemoteDialog.OpenDialogTitle", "Select Image");
                // Example: GetTranslation("RemoteDialog.WarningFileSizeExceeded", "5 MB") returns
                // "File size cannot exceed 5 MB."
                _translations.Add("RemoteDialog.WarningFileSizeExceeded", "File size cannot exceed {0}.");

                // System
                _translations.Add("System.ButtonCancel", "Cancel");
                _translations.Add("System.ButtonDetails", "Details");
                _translations.Add("System.ButtonException", "Exception");
                _translations.Add("System.ButtonOK", "OK");
                _translations.Add("System.ButtonSaveAs", "Save As...");
                // Example: with the argument "X", the result reads "There is a problem with the
                // security certificate (X). Would you like to continue anyway?"
                _translations.Add("System.ErrorInvalidCertificate", "There is a problem with the security certificate ({0}). Would you like to continue anyway?");
                _translations.Add("System.ErrorProtectedDocument", "This command is not available because the document is a protected document.");
                // The server and subscription values are captured once when the table is built, as
                // in the German and French branches. The stored English text therefore already
                // contains them and takes no arguments of its own.
                _translations.Add("System.ExceptionConnection", string.Format("A connection with the server could not be established.\n\nServer: {0}\nSubscription: {1}", OfficeAddinSettings.SettingDefaultServer, OfficeAddinSettings.SubscriptionDisplayValue));
                _translations.Add("System.ExceptionSavingFile", "Error Saving file '{0}': {1}");
                _translations.Add("System.ExceptionTimeout", "Operation did not complete within the given timeout.");
                _translations.Add("System.ExceptionUnknown", "An unknown error has occured.");
                _translations.Add("System.InformationNewDocument", "New document created: {0}");
                _translations.Add("System.InformationInsertDocument", "Document inserted: {0}");
                _translations.Add("System.WarningFeatureUnavailable", "This feature is currently unavailable.");
                // Example: args ("App", 7) give "Settings have been changed that require App to be
                // restarted. Do you wish to close App now?" followed by a blank line and "Code=7".
                // Passing only "App" throws FormatException because {1} has no argument.
                _translations.Add("System.WarningRestartRequired", "Settings have been changed that require {0} to be restarted. Do you wish to close {0} now?\n\nCode={1}");
            }
        }
    }
}
