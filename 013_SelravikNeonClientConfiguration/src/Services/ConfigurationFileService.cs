/*
 * Reads and writes the appSettings add elements of the client's XML config file and merges values
 * from a backup config into it. Reading is lenient: a missing or unreadable file yields an empty
 * document, so every setting comes back null or false. Writing and merging load the file directly,
 * update or append one add element per key, and save the whole document back. The controller
 * merges and deletes the backup first, then reads, and on save writes and deletes the backup
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services
{
    /// <summary>
    /// Edits the appSettings section of the client .exe.config and merges an optional backup file
    /// from the same directory, or from BackupFileName where it is set.
    /// </summary>
    public class ConfigurationFileService : IConfigurationFileService
    {
        /// <summary>
        /// Computed once per instance from the working directory at construction, not from the
        /// executable's location. The controller and BackupFileName both derive the client
        /// directory from this path.
        /// </summary>
        public string ConfigurationFileName { get; set; } =
            Path.Combine(Directory.GetCurrentDirectory(),
                $"{SettingsConstants.NeonConfigurationFileName}.{SettingsConstants.ExeFileExtension}.config");

        public Models.Configuration ReadConfigurationFile()
        {
            var appSettings = GetAppSettingsFromConfigurationFile();
            // A flag is true only for the exact text "True", which is what WriteToFile writes.
            // "true" or a missing key reads as false, and a missing string key reads as null.
            var model = new Models.Configuration
            {
                ApiKey = GetValueOrDefault(appSettings, SettingsConstants.ApiKey),
                ServerUrl = GetValueOrDefault(appSettings, SettingsConstants.ServerUrl),
                Culture = GetValueOrDefault(appSettings, SettingsConstants.Culture),
                DisplayProcessWindowOnChangesOnly = GetValueOrDefault(appSettings, SettingsConstants.DisplayProcessWindowOnChangesOnly) == "True",
                DoNotUpdateDevicesAfterSessionUnlock = GetValueOrDefault(appSettings, SettingsConstants.DoNotUpdateDevicesAfterSessionUnlock) == "True"
            };
            return model;
        }

        private static string? GetValueOrDefault(Dictionary<string, string> appSettings, string key)
        {
            return appSettings.TryGetValue(key, out var value) ? value : null;
        }

        private Dictionary<string, string> GetAppSettingsFromConfigurationFile()
        {
            var xmlDocument = GetXmlDocument();
            var appSettings = new Dictionary<string, string>();
            // DocumentElement is null for the empty document GetXmlDocument returns on failure,
            // which leaves the dictionary empty.
            XmlNode appSettingNode = xmlDocument.DocumentElement?.SelectSingleNode(SettingsConstants.AppSettingsSectionTag);
            if (appSettingNode != null)
            {
                foreach (XmlNode node in appSettingNode.ChildNodes)
                {
                    // Non-element children such as comments have no attributes and are skipped.
                    // Element children are expected to carry both a key and a value attribute.
                    if (node.Attributes != null)
                    {
                        var key = node.Attributes[SettingsConstants.AttributeKey].Value;
                        var value = node.Attributes[SettingsConstants.AttributeValue].Value;
                        // Assigning through the indexer lets a later duplicate key replace an
                        // earlier one instead of failing.
                        appSettings[key] = value;
                    }
                }
            }

            return appSettings;
        }

        private XmlDocument GetXmlDocument()
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(ConfigurationFileName);
                return xmlDoc;
            }
            catch (Exception)
            {
                // Any load error, including a missing file or malformed XML, is swallowed here and
                // becomes an empty document.
                return new XmlDocument();
            }
        }

        public void WriteToFile(Models.Configuration configuration)
        {
            var xmlDoc = File.Exists(ConfigurationFileName) ? new XmlDocument() : GetXmlDocument();
            xmlDoc.Load(ConfigurationFileName);
            // All five keys below are updated inside this one appSettings node, which sits
            // directly under the root element.
            var mainNode = xmlDoc.DocumentElement.SelectSingleNode(SettingsConstants.AppSettingsSectionTag);

            AddOrUpdate(SettingsConstants.ApiKey, configuration.ApiKey);
            AddOrUpdate(SettingsConstants.ServerUrl, configuration.ServerUrl);
            AddOrUpdate(SettingsConstants.Culture, configuration.Culture);
            AddOrUpdate(SettingsConstants.DisplayProcessWindowOnChangesOnly, configuration.DisplayProcessWindowOnChangesOnly ? "True" : "False");
            AddOrUpdate(SettingsConstants.DoNotUpdateDevicesAfterSessionUnlock, configuration.DoNotUpdateDevicesAfterSessionUnlock ? "True" : "False");
            // Saved once, after all five keys are set, so the file is written a single time.
            xmlDoc.Save(ConfigurationFileName);

            void AddOrUpdate(string key, string value)
            {
                // Finds an add element by its key attribute; the key is placed in single quotes
                // inside the XPath expression.
                var node = mainNode.SelectSingleNode($"{SettingsConstants.AddTag}[@{SettingsConstants.AttributeKey}='{key}']");

                if (node != null)
                {
                    node.Attributes[SettingsConstants.AttributeValue].Value = value;
                }
                else
                {
                    // A key missing from the file becomes a new add element with key and value
                    // attributes, appended after the existing ones.
                    XmlNode newChild = xmlDoc.CreateNode(XmlNodeType.Element, SettingsConstants.AddTag, null);
                    XmlAttribute attribute = xmlDoc.CreateAttribute(SettingsConstants.AttributeKey);
                    attribute.Value = key;
                    newChild.Attributes.Append(attribute);
                    attribute = xmlDoc.CreateAttribute(SettingsConstants.AttributeValue);
                    attribute.Value = value;
                    newChild.Attributes.Append(attribute);
                    mainNode.AppendChild(newChild);
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no backup at BackupFileName.
        /// </summary>
        public void DeleteBackup()
        {
            if (File.Exists(BackupFileName))
            {
                File.Delete(BackupFileName);
            }
        }

        /// <summary>
        /// Each of the five keys found in the backup updates its add element in appSettings, or is
        /// appended as a new one. Keys missing from the backup leave the config file as it was.
        /// </summary>
        public void CopyBackupConfigurationFileValuesToConfigurationFile()
        {
            if (!File.Exists(BackupFileName))
            {
                return;
            }
            var backupXmlDoc = new XmlDocument();
            backupXmlDoc.Load(BackupFileName);

            var xmlDoc = File.Exists(ConfigurationFileName) ? new XmlDocument() : GetXmlDocument();
            xmlDoc.Load(ConfigurationFileName);

            var mainNode = xmlDoc.DocumentElement.SelectSingleNode(Core.Settings.SettingsConstants.AppSettingsSectionTag);

            AddOrUpdateConfigurationNode(backupXmlDoc,
                mainNode,
                Core.Settings.SettingsConstants.ServerUrl,
                Core.Settings.SettingsConstants.ApiKey,
                Core.Settings.SettingsConstants.Culture,
                Core.Settings.SettingsConstants.DisplayProcessWindowOnChangesOnly,
                Core.Settings.SettingsConstants.DoNotUpdateDevicesAfterSessionUnlock);

            // The merged document replaces the config file in a single save, after all five keys
            // are processed.
            xmlDoc.Save(ConfigurationFileName);
            
            static void AddOrUpdateConfigurationNode(XmlDocument sourceDoc, XmlNode targetNode, params string[] keys)
            {
                foreach(var key in keys) {
                    // Looks the key up under appSettings in the backup's root element. A key
                    // absent from the backup yields null and is skipped.
                    XmlNode sourceNode = sourceDoc.DocumentElement.SelectSingleNode($"{SettingsConstants.AppSettingsSectionTag}/{SettingsConstants.AddTag}[@{SettingsConstants.AttributeKey}='{key}']");
                    if (sourceNode?.Attributes != null)
                    {
                        var existingNode = targetNode.SelectSingleNode($"{SettingsConstants.AddTag}[@{SettingsConstants.AttributeKey}='{key}']");
                        if (existingNode != null)
                        {
                            existingNode.Attributes[SettingsConstants.AttributeValue].Value = sourceNode.Attributes[SettingsConstants.AttributeValue].Value;
                            continue;
                        }

                        var ownerDoc = targetNode.OwnerDocument;
                        var newNode = ownerDoc.CreateNode(XmlNodeType.Element, SettingsConstants.AddTag, null);
                        var attribute = ownerDoc.CreateAttribute(SettingsConstants.AttributeKey);
                        // The new element copies its key text from the backup node, which matched
                        // the requested key through the XPath above.
                        attribute.Value = sourceNode.Attributes[SettingsConstants.AttributeKey].Value;
                        newNode.Attributes.Append(attribute);
                        attribute = ownerDoc.CreateAttribute(SettingsConstants.AttributeValue);
                        attribute.Value = sourceNode.Attributes[SettingsConstants.AttributeValue].Value;
                        newNode.Attributes.Append(attribute);
                        targetNode.AppendChild(newNode);
                    }
                }
            }
        }

        public bool BackupFileExists()
        {
            return File.Exists(BackupFileName);
        }

        private string? _backupFileName;

        /// <summary>
        /// Unless set (--backup-configuration-file), the backup sits in the same directory as the config file.
        /// </summary>
        public string BackupFileName
        {
            // Recomputed on every read, so changing ConfigurationFileName moves the default backup
            // path with it until a value is set explicitly.
            get => _backupFileName ?? Path.Combine(GetNeonClientDirectory(), $"{SettingsConstants.ConfigurationFileBackupName}.{SettingsConstants.ExeFileExtension}.config");
            set => _backupFileName = value;
        }

        private string GetNeonClientDirectory()
        {
            return Path.GetDirectoryName(ConfigurationFileName);
        }
    }
}
