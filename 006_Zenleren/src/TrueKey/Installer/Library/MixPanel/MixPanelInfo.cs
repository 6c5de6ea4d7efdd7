/*
 * Holds one telemetry event: its name and its property dictionary. The copy constructor builds a
 * new dictionary with the same entries, so adding or replacing keys on the copy leaves the source
 * unchanged.
 */
using System.Collections.Generic;

namespace Zenleren.TrueKey.Installer.Library.MixPanel
{
    public class MixPanelInfo
    {
        public MixPanelInfo(MixPanelInfo mMixPanelInfo)
        {
            Properties = new Dictionary<string, object>();
            foreach (var x in mMixPanelInfo.Properties)
            {
                Properties.Add(x.Key, x.Value);
            }
            Event = mMixPanelInfo.Event;
        }

        public MixPanelInfo()
        {
            Properties = new Dictionary<string, object>();
        }

        public string Event { get; set; }
        public Dictionary<string, object> Properties { get; set; }
        
    }
}
