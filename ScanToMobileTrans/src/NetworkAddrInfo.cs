using System;


namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans
{
	/// <summary>
	/// ip address、macaddress、接続時間を保持する
	/// </summary>
	public class NetworkAddrInfo
	{
		public	string ipAddress = "";
		public	byte[] MacAddress
		{
			get
			{
				return	macAddress;
			}
		}
		public	DateTime udpReceiveTime;

		private	byte[]	macAddress = new byte[8];
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inMacAddress">	macアドレス</param>
		/// <param name="inIpAddress">	ipアドレス</param>
		public NetworkAddrInfo( byte[] inMacAddress, string inIpAddress )
		{
			// Always copies exactly 8 bytes, so the argument must hold at least 8; a shorter array
			// makes Array.Copy throw and no object is built.
			Array.Copy( inMacAddress, 0, macAddress, 0, 8 );
			ipAddress = inIpAddress;
			// The time is stamped at construction, so it marks when this address entry was created
			// from the received data.
			udpReceiveTime = DateTime.Now;
		}
	}
}
