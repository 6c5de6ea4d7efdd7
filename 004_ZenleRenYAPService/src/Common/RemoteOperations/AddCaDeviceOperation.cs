/*
 * Sends an add-factor request that registers a paired phone instead of a fingerprint key. It
 * reuses the fingerprint payload with an empty public key, then swaps the fingerprint data for the
 * device's Bluetooth proximity details and marks the operation as AddWearable.
 */
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.ServiceCommands.SignPacket;

namespace ZenleRen.YAP.Service.Common.RemoteOperations
{
    class AddCaDeviceOperation : AddFingerprintFactorOperation
    {
        private readonly DeviceInfo _device;
        public AddCaDeviceOperation(string email, DeviceInfo device, string cultureCode, string clientId, string idToken)
            : base(email, string.Empty, cultureCode, clientId, idToken)
        {
            _device = device;
        }

        protected override AddFactorRequest CreatePayload()
        {
            var request = base.CreatePayload();

            //AddWearable does not requires FP DATA
            request.userData.fpData = null;
            // The device type is always sent as Phone, whatever deviceTypeId holds.
            request.userData.proximityBluetoothInfo = new proximityBluetoothInfo()
            {
                proximityUDID = _device.proximityUDID,
                deviceType = DeviceType.Phone,
                deviceName = _device.deviceName
            };
            request.operationType = OperationType.AddWearable;
            return request;
        }
    }
}
