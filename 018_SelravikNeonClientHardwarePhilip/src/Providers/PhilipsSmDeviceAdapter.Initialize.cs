using PIA.SpMikeCtrl;
using Selravik.Neon.Client.Core.Device;

namespace Selravik.Neon.Client.Hardware.Philips.Providers
{
    public partial class PhilipsSmDeviceAdapter
    {
        /// <summary>
        /// Devices present at start are announced as plugged in on startup; later ones arrive
        /// through the SDK events.
        /// </summary>
        public override void Initialize()
        {
            _speechMikeControl = new SpeechMikeControlClass();
            _speechMikeControl.SpmEventDeviceConnected += SpeechMikeControlOnSpmEventDeviceConnected;
            _speechMikeControl.SpmEventDeviceDisconnected += SpeechMikeControlOnSpmEventDeviceDisconnected;
            _speechMikeControl.SpmEventFirmwareUpgradeProgress += SpeechMikeControlOnSpmEventFirmwareUpgradeProgress;
            _speechMikeControl.SpmEventFirmwareTransferError += SpeechMikeControlOnSpmEventFirmwareTransferError;
            _speechMikeControl.Initialize(false);
            for (var i = 0; i < _speechMikeControl.NumberOfDevices[1]; i++)
            {
                OnDeviceConnected((CSpmDeviceInfo)_speechMikeControl.DeviceInfo[i], DevicePluggedInType.OnStartup);
            }
            IsInitialized = true;
        }

        public override void Deinitialize()
        {
            if (_speechMikeControl != null)
            {
                _speechMikeControl.SpmEventDeviceConnected -= SpeechMikeControlOnSpmEventDeviceConnected;
                _speechMikeControl.SpmEventDeviceDisconnected -= SpeechMikeControlOnSpmEventDeviceDisconnected;
                _speechMikeControl.SpmEventFirmwareUpgradeProgress -= SpeechMikeControlOnSpmEventFirmwareUpgradeProgress;
                _speechMikeControl.SpmEventFirmwareTransferError -= SpeechMikeControlOnSpmEventFirmwareTransferError;
                _speechMikeControl.Deinitialize();
                _speechMikeControl = null;
            }
            IsInitialized = false;
            base.Deinitialize();
        }
    }
}
