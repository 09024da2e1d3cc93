using System;
using System.Collections.Generic;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common
{
    /// <summary>
    /// Mobile device data hold class
    /// </summary>
    public class DeviceInfoClass
    {
        #region Member Variables
        private string name = "";
        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Starts as an 8-byte all-zero array. The setter stores the caller's array reference, so
        /// later changes to that array show through here.
        /// </summary>
        private byte[] macAddress = new byte[8];
        /// <summary>
        /// Gets or sets the MAC address.
        /// </summary>
        /// <value>The MAC address.</value>
        public byte[] MacAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }
        private string ipAddress = "";
        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        /// <value>The IP address.</value>
        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }
        /// <summary>
        /// Holds 0 until it is set.
        /// </summary>
        private int portForBroadcast;
        /// <summary>
        /// Gets or sets the broad cast port.
        /// </summary>
        /// <value>The port for broadcast.</value>
        public int PortForBroadcast
        {
            get { return portForBroadcast; }
            set { portForBroadcast = value; }
        }
        /// <summary>
        /// Holds DateTime.MinValue until it is first set.
        /// </summary>
        private DateTime udpReceiveTime;
        public DateTime UdpReceiveTime {
            get { return udpReceiveTime; }
            set { udpReceiveTime = value; }
        }
        /// <summary>
        /// Hold the Device view it is display in the Device List on Listened mode
        /// </summary>
        private DeviceViewForm deviceViewAddress;
        /// <summary>
        /// One view per device. It stays null until assigned, so callers must check before use.
        /// </summary>
        public DeviceViewForm DeviceViewAddress
        {
            get { return deviceViewAddress; }
            set { deviceViewAddress = value; }
        }

        #endregion
    }
}
