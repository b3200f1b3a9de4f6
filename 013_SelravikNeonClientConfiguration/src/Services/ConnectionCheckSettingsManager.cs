/*
 * Serves ApiKey and ServerUrl from an in-memory configuration, so a connection can be checked with
 * form values that have not been saved.
 */
using System;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services
{
    public class ConnectionCheckSettingsManager : ISettingsManager, IConnectionCheckSettingsManager
    {
        public Models.Configuration? Model { get; set; }

        public T GetSetting<T>(string keyName)
        {
            if(Model == null)
            {
                throw new Exception("model is null");
            }

            string? returnValue;
            // Only these two key names are known. Any other key throws, as does a null Model.
            switch (keyName)
            {
                case "ApiKey":
                    returnValue = Model.ApiKey;
                    break;
                case "ServerUrl":
                    returnValue = Model.ServerUrl;
                    break;
                default:
                    throw new Exception($"cannot deliver settings with key {keyName}");
            }

            // Convert.ChangeType turns the string into T, so a T that the string cannot be
            // converted to throws.
            return (T)Convert.ChangeType(returnValue, typeof(T));
        }
    }
}
