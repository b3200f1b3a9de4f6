/*
 * Backs the support dialog. NavigateToAsync copies phone and email from the parameter's customer
 * settings and derives tel: and mailto: links and visibility flags from them. Two commands run on
 * the thread pool, and each builds a zip of the log folder plus a copy of the config file with its
 * ApiKey masked and a version.txt. One command saves a mail addressed to the support email with
 * the zip attached and opens it. The other saves the zip under the support folder and opens
 * Explorer on it. On success, both show a localized message for ten seconds; any exception is only
 * logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Core.Helpers;
using Selravik.Neon.Client.Core.Extensions;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Presentation;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.ViewModel
{
    public class SupportViewModel : UserControlViewModelBase<SupportViewParameter>
    {
        /// <summary>
        /// Time of the latest message. An earlier ShowMessageAsync compares against it so that it
        /// won't clear a newer message.
        /// </summary>
        private DateTime _messageTimestamp;

        private bool _loaded;
        private bool _loadFailed;
        private bool _hasMessage;
        private string _message;
        private string _phone = "";
        private string _phoneLink = "";
        private string _email = "";
        private string _emailLink = "";
        private bool _hasPhone;
        private bool _hasEmail;
        private bool _hasSendLogFilesToSupportCommand;
        private readonly INeonClientLocalizationService _localizationService;
        private readonly ILogger _logger;

        public SupportViewModel(IMessenger messenger, INeonClientLocalizationService localizationService, ILogger logger) : base(messenger)
        {
            _localizationService = localizationService;
            _logger = logger;
            SendLogFilesToSupportCommand = new RelayCommand(OnSendLogFilesToSupport);
            ExportLogFilesForSupportCommand = new RelayCommand(OnExportSupportZipFile);
        }

        public override async Task NavigateToAsync(SupportViewParameter parameter)
        {
            await base.NavigateToAsync(parameter);

            // A null CustomerSettings flags the load as failed and leaves Phone and Email empty,
            // so HasPhone, HasEmail and Loaded all end up false.
            LoadFailed = (parameter.CustomerSettings == null);

            Phone = parameter.CustomerSettings?.SupportTel ?? "";
            Email = parameter.CustomerSettings?.SupportEMail ?? "";

            // Spaces are stripped only from the link, not from the shown number: Phone "12 34 56"
            // gives PhoneLink "tel:123456".
            PhoneLink = "tel:" + Phone.Replace(" ", "");
            EmailLink = "mailto:" + Email;

            HasPhone = IsSet(Phone);
            HasEmail = IsSet(Email);

            // Sending needs an address because the generated mail is addressed to Email.
            HasSendLogFilesToSupportCommand = HasEmail;

            Loaded = !LoadFailed;
        }

        public string Phone
        {
            get => _phone;
            set => Set(ref _phone, value);
        }

        public string PhoneLink
        {
            get => _phoneLink;
            set => Set(ref _phoneLink, value);
        }

        public bool HasPhone
        {
            get => _hasPhone;
            set => Set(ref _hasPhone, value);
        }

        public string Email
        {
            get => _email;
            set => Set(ref _email, value);
        }

        public string EmailLink
        {
            get => _emailLink;
            set => Set(ref _emailLink, value);
        }

        public bool HasEmail
        {
            get => _hasEmail;
            set => Set(ref _hasEmail, value);
        }

        /// <summary>
        /// A new VersionHelper is queried on every read. A null result becomes an empty string,
        /// which is then also what version.txt holds.
        /// </summary>
        public string NeonVersion => new VersionHelper().GetFullProductInformation() ?? "";

        public string Message
        {
            get => _message;
            set
            {
                Set(ref _message, value);
                // HasMessage follows Message: any non-null text shows, and null, as set by
                // ShowMessageAsync, hides.
                HasMessage = value != null;
            }
        }

        public bool HasMessage
        {
            get => _hasMessage;
            set => Set(ref _hasMessage, value);
        }

        public bool Loaded
        {
            get => _loaded;
            set => Set(ref _loaded, value);
        }

        public bool LoadFailed
        {
            get => _loadFailed;
            set => Set(ref _loadFailed, value);
        }

        public bool HasSendLogFilesToSupportCommand
        {
            get => _hasSendLogFilesToSupportCommand;
            set => Set(ref _hasSendLogFilesToSupportCommand, value);
        }

        public RelayCommand SendLogFilesToSupportCommand { get; }
        public RelayCommand ExportLogFilesForSupportCommand { get; }

        /// <summary>
        /// The work runs via Task.Run and the command returns at once. The task is not awaited, so
        /// an exception ends up only as a logged warning and no message is shown.
        /// </summary>
        private void OnSendLogFilesToSupport()
        {
            Task.Run(async () =>
            {
                try
                {
                    using (new WaitCursor())
                    {
                        var zipFileName = GetZipFileName();
                        var zipFilePath = Path.Combine(Path.GetTempPath(), zipFileName);

                        CreateZipFileForSupport(zipFilePath);

                        var path = Path.Combine(Path.GetTempPath(), "neonsupportmail.eml");

                        using (var mailMessage = new MailMessage())
                        {
                            // MailAddress throws on a malformed or empty Email, and that lands in
                            // the catch below.
                            mailMessage.To.Add(new MailAddress(Email));
                            mailMessage.Subject = Localize("TextEmailSubject", DateTime.Now);

                            AddCustomerDetailsToSubject(mailMessage);

                            mailMessage.Body = Localize("TextEmailBody");
                            mailMessage.Attachments.Add(new Attachment(zipFilePath));

                            // Leaving the using disposes the message and with it the attachment,
                            // releasing the zip file before the mail is opened.
                            mailMessage.Save(path);
                        }

                        Process.Start(path);
                    }

                    await ShowMessageAsync("TextCheckYourMailClient");
                }
                catch (Exception e)
                {
                    _logger.Warning(e, "Support mail could not be generated.");
                }
            });
        }

        /// <summary>
        /// Same flow as sending, but the zip goes to the support folder under local application
        /// data and nothing is mailed.
        /// </summary>
        private void OnExportSupportZipFile()
        {
            Task.Run(async () =>
            {
                try
                {
                    using (new WaitCursor())
                    {
                        var zipFileName = GetZipFileName();
                        var supportDir = GetSupportDir();
                        var zipFilePath = Path.Combine(supportDir, zipFileName);
                        
                        // The folder must exist before the zip is written into it; CreateDirectory
                        // does nothing when it already exists.
                        Directory.CreateDirectory(supportDir);
                        CreateZipFileForSupport(zipFilePath);

                        // Explorer's /select switch opens the folder with the new zip highlighted.
                        // The quotes keep a path with spaces together as one argument.
                        Process.Start("explorer.exe", $"/select,\"{zipFilePath}\"");
                    }

                    await ShowMessageAsync("TextExportLogFilesForSupportCompleted");
                }
                catch (Exception e)
                {
                    _logger.Warning(e, "Zip file could not be generated.");
                }
            });
        }

        /// <summary>
        /// Example: message A is shown at 0 s and message B at 4 s. A wakes at 10 s, finds 10 s
        /// earlier than 4 + 10 and leaves B; B wakes at 14 s and clears itself. Without the
        /// timestamp, A would hide B after six seconds.
        /// </summary>
        private async Task ShowMessageAsync(string messageKey)
        {
            _messageTimestamp = DateTime.Now;
            Message = Localize(messageKey);
            await Task.Delay(TimeSpan.FromSeconds(10));

            if (DateTime.Now >= _messageTimestamp.AddSeconds(10))
            {
                Message = null;
            }
        }

        /// <summary>
        /// CreateFromDirectory creates the archive, so the AddToZipFile calls, which open it with
        /// FileMode.Open, must come after it.
        /// </summary>
        private void CreateZipFileForSupport(string zipFilePath)
        {
            // Zips the whole log folder, subfolders included; this throws if the folder is missing
            // or the zip file already exists.
            ZipFile.CreateFromDirectory(GetLogDir(), zipFilePath);

            var configFilePath = GetConfigFilePath();
            var escapedConfigFile = EscapeConfigFile(configFilePath);
            // Only the masked text goes into the zip, under the config file's own name; the file
            // itself is not copied.
            AddToZipFile(zipFilePath, Path.GetFileName(configFilePath), escapedConfigFile);
            AddToZipFile(zipFilePath, "version.txt", NeonVersion);
        }

        private static string GetConfigFilePath()
        {
            // The running client's own exe.config, the file the configuration tool writes.
            return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        }

        private static string GetLogDir()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Selravik\Argon Device\Logs");
        }
        
        private static string GetSupportDir()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Selravik\Argon Device\Support");
        }

        private static string GetZipFileName()
        {
            // Machine name, user name and the local time to the millisecond keep names apart, even
            // for two exports in the same second.
            return $"ArgonDeviceClientLogs_{Environment.MachineName}_{Environment.UserName}_{DateTime.Now:yyyy-MM-dd-HH-mm-ss-fff}.zip";
        }

        /// <summary>
        /// Appends one text entry by reopening the finished archive in Update mode, which needs the
        /// seekable read/write stream that FileMode.Open gives. Disposal runs writer, then archive,
        /// then stream; disposing the archive writes the updated zip to disk.
        /// </summary>
        private static void AddToZipFile(string zipPath, string entryName, string content)
        {
            using (var zipStream = new FileStream(zipPath, FileMode.Open))
            using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Update))
            using (var entryWriter = new StreamWriter(archive.CreateEntry(entryName).Open()))
            {
                entryWriter.Write(content);
            }
        }

        private static string EscapeConfigFile(string configFilePath)
        {
            // Keeps the opening tags and closing tag, and replaces only the text between <value>
            // and </value> of the ApiKey setting, or the value attribute of the
            // <add key="ApiKey" value="..."/> that the configuration tool writes.
            const string pattern = "(<setting name=\"ApiKey\"([^<]*)<value>)([^<]*)(</value>)";
            // $1 already contains the nested attribute group, so $4, the closing tag, is the next
            // group kept. For example, <value>abc</value> becomes <value>*****</value>.
            const string replacement = "$1*****$4";
            // Needs key before value with whitespace between them; $1 and $3 keep the text around
            // the masked value.
            const string appSettingPattern = "(<add\\s+key=\"ApiKey\"\\s+value=\")([^\"]*)(\")";

            var configFileContent = File.ReadAllText(configFilePath);
            var escaped = Regex.Replace(configFileContent, pattern, replacement, RegexOptions.Singleline);
            return Regex.Replace(escaped, appSettingPattern, "$1*****$3");
        }

        private void AddCustomerDetailsToSubject(MailMessage mailMessage)
        {
            var customer = Parameter?.CustomerSettings;
            // Example: CustomerNumber "1001" and an empty CustomerName leave only "1001", so "
            // (1001)" is appended. With both null or empty, the subject stays unchanged.
            var propertiesForSubject = new[] { customer?.CustomerNumber, customer?.CustomerName }.Where(x => !string.IsNullOrEmpty(x)).ToArray();

            if (propertiesForSubject.Any())
            { 
                mailMessage.Subject += $" ({string.Join(" ", propertiesForSubject)})";
            }
        }

        private string Localize(string key, params object[] args)
        {
            return _localizationService.GetLocalizedString(key, args);
        }

        private static bool IsSet(string s)
        {
            return !string.IsNullOrWhiteSpace(s);
        }
    }
}
