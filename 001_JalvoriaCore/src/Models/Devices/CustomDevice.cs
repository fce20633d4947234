/*
 * Device entry with name, logo, connect and disconnect URLs, and added, connected and last-sync
 * state; nothing is initialised, so strings and LastSynceDate start null.
 */
using System;

namespace Jalvoria.Core.Models.Devices
{
    public class CustomDevice
    {
        public CustomDevice() { }

        public string Id { get; set; }

        public string Name { get; set; }

        public string LogoUrl { get; set; }

        public string ConnectUrl { get; set; }

        public string DisconnectUrl { get; set; }

        public bool IsAdded { get; set; }
        public bool IsConnected { get; set; }
        public DateTime? LastSynceDate { get; set; }
    }
}
