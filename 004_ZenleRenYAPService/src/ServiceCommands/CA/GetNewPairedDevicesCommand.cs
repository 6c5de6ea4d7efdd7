/*
 * Selects devices from a JSON list supplied by the backend that are not yet CA-enabled and are
 * also reported nearby, and publishes them as JSON in Devices. Execute deserializes the list and
 * applies three filters in turn: not CA-enabled, then trusted, then Android only. It then matches
 * the survivors by name against the devices the BCA service currently reports. The returned
 * DeviceInfo objects are built from the nearby peripherals, not copied from the backend entries.
 * Execute returns true only when the whole pipeline finishes; any exception is logged, yields
 * false and leaves Devices unchanged.
 */
using BCAAdapter;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Common.RemoteOperations;
using ZenleRen.YAP.Service.Common.SignPacket;
using DeviceInfo = ZenleRen.YAP.Service.Common.SignPacket.DeviceInfo;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenleRen.YAP.Service.ServiceCommands.CA
{
    internal class GetNewPairedDevicesCommand : AbstractCommand
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();
        private readonly string _backendDevicesStr;
        /// <summary>
        /// Null until a successful Execute sets it to the serialized match list; callers read it
        /// after Execute returns true.
        /// </summary>
        public string Devices { get; private set; }

        public GetNewPairedDevicesCommand(string backendDevicesStr)
        {
            _backendDevicesStr = backendDevicesStr;
        }

        public override bool Execute()
        {
            bool result = false;

            Logger.Debug("GetNewPairedDevicesCommand command EXECUTION");
            try
            {
                if (Devices != string.Empty)
                {
                    List<DeviceInfo> backendDevices = new List<DeviceInfo>();
                    List<DevicePlatformType> supportedOs = new List<DevicePlatformType>();
                   
                    // Android is the only platform admitted by FilterDevicesByOs; adding a
                    // platform here widens the result.
                    supportedOs.Add(DevicePlatformType.Android);

                    Logger.Trace("GetNewPairedDevicesCommand JsonConvert.Deserialize  ");
                   
                    // A JSON literal null yields a null list, which makes the next filter throw,
                    // so Execute logs the error and returns false.
                    backendDevices = JsonConvert.DeserializeObject<List<DeviceInfo>>(_backendDevicesStr);               

                    Logger.Trace("GetNewPairedDevicesCommand JsonConvert.Deserialize Completed ");
                  
                    // Each filter only removes entries, so their order does not change the final
                    // set.
                    backendDevices = GetNotCAEnabledDevices(backendDevices);
                    var sortedDevices = GetTrustedDevices(backendDevices);
                    sortedDevices = FilterDevicesByOs(sortedDevices, supportedOs);

                    Logger.Trace("GetNewPairedDevicesCommand Calling BCA get devices operation");
                    // The nearby list comes from the BCA service at call time, so the output
                    // reflects what the service reports at that moment.
                    var nearbyDevices = McBioBCAService.GetInstance().GetDevices();
                    var nearMatches = GetMatchingDevices(sortedDevices, nearbyDevices);

                    // Calling CA devices have metadata available. We don't need to call in cloud again to get device metadata
                    Devices = JsonConvert.SerializeObject(nearMatches);

                    result = true;
                }
            }
            catch (Exception ex)
            {
                string message = "LoadTemplatesCommand::Execute ERROR: " + ErrorHelper.GetMessageByException(ex);
                ReportLogHelper helper = new ReportLogHelper();
                helper.LogData(string.Empty, message, "DeviceEnrollmentCommand - Execute", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                Logger.Error(message);
            }

            return result;
        }

        /// <summary>
        /// Matches by exact, case-sensitive device name only; two nearby devices sharing a matching
        /// name are both kept.
        /// </summary>
        private List<DeviceInfo> GetMatchingDevices(IEnumerable<DeviceInfo> backendDevices,
            IEnumerable<IPeripheralDevice> nearbyDevices)
        {
            var backendDeviceNames = backendDevices.Select(backendDevice => backendDevice.deviceName).ToList();
            // Keeps nearby devices whose names are in the filtered backend list. For example,
            // backend names {"A"} with nearby "A" and "B" yields only "A".
            var nearMatches = nearbyDevices.Where(nearDevice => backendDeviceNames.Contains(nearDevice.GetName())).ToList();
            var matchedDevices = new List<DeviceInfo>();
            foreach (var matchedDevice in nearMatches)
            {
                // Fields of each result come from the BCA peripheral, so backend-only values such
                // as isTrusted are not carried over.
                DeviceInfo deviceInfo = CaDeviceHelper.ToDeviceInfo(matchedDevice);
                matchedDevices.Add(deviceInfo);
            }
            return matchedDevices;
        }

        private List<DeviceInfo> FilterDevicesByOs(List<DeviceInfo> devices, List<DevicePlatformType> supportedOs)
        {
            Logger.Trace("GetNewPairedDevicesCommand::FilterDevicesByOs");
            // An empty input returns a fresh empty list; a non-empty one keeps entries whose
            // devicePlatformTypeId is in supportedOs.
            if (devices.Any())
            {
                return devices.Where(x => supportedOs.Contains(x.devicePlatformTypeId)).ToList();
            }
            return new List<DeviceInfo>();
        }

        private List<DeviceInfo> GetTrustedDevices(List<DeviceInfo> devices)
        {
            Logger.Trace("GetNewPairedDevicesCommand::GetTrustedDevices");
            if (devices.Any())
            {
                // Keeps only entries whose isTrusted compares equal to true.
                return devices.Where(x =>x.isTrusted == true).ToList();
            }
            return new List<DeviceInfo>();
        }

        private List<DeviceInfo> GetNotCAEnabledDevices(List<DeviceInfo> devices)
        {
            Logger.Trace("GetNewPairedDevicesCommand::GetNotCAEnabledDevices");
            // Unlike the other two filters there is no emptiness check; an empty list simply
            // filters to empty.
            return devices.Where(x => x.caEnabled == false).ToList();
        }
    }
}
