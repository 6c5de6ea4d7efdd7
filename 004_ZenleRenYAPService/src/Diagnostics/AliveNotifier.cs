using System;
using System.Threading;
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.Diagnostics
{
    /// <summary>
    /// Sends the alive notification at most once per DefaultAliveNotifyInterval minutes. The next
    /// due time (Unix seconds) is kept in the registry, so a restart does not send early. The due
    /// time is checked every MinAliveNotifyInterval minutes.
    /// </summary>
    public class AliveNotifier
    {
        private static ServiceLogger logger = new ServiceLogger();
        private Timer _timer;

        public void Start()
        {
            _timer = new Timer(OnTick, null, TimeSpan.Zero, TimeSpan.FromMinutes(YAPServiceSettings.Default.MinAliveNotifyInterval));
        }

        public void Stop()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        private void OnTick(object state)
        {
            try
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                long? next = SettingsHelper.GetNextAliveNotifyTime();
                if (next.HasValue && now < next.Value)
                {
                    return;
                }
                Telemetry.SendAliveNotification();
                SettingsHelper.SetNextAliveNotifyTime(now + YAPServiceSettings.Default.DefaultAliveNotifyInterval * 60);
            }
            catch (Exception e)
            {
                logger.Error("AliveNotifier: " + e.Message);
            }
        }
    }
}
