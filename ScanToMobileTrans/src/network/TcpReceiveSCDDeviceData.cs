/*
 * Reads an SCD message from the device into a TcpReceiveSCDHeader and exposes its fields. Fields
 * are read at consecutive offsets: version, command, device name length, display type, device
 * type, MAC, reserve, password and finally the device name, whose byte length is given earlier in
 * the same message. Numeric fields are reversed from big-endian before conversion, while the MAC,
 * reserve and password bytes are kept as received. CheckStatus accepts the message when the
 * command matches.
 */
using System;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.network
{
    /// <summary>
    /// SCD受信電文から、データをセットする。
    /// </summary>
    class TcpReceiveSCDDeviceData
    {
        /// ヘッダー
        private TcpReceiveSCDHeader header = new TcpReceiveSCDHeader();

        /// <summary>
        /// SCD受信電文より、データ設定
        /// </summary>
        /// <param name="receivedata"></param>
        public TcpReceiveSCDDeviceData(byte[] receivedata)
        {
            int offset = 0;

            // Verのセット
            byte[] word = new byte[Def.ByteSizeVersion];
            Array.Copy(receivedata, word, Def.ByteSizeVersion);
            Array.Reverse(word);
            this.header.Ver = BitConverter.ToInt32(word, 0);
            offset += Def.ByteSizeVersion;

            // Commandのセット
            word = new byte[Def.ByteSizeCommand];
            int count = 0;
            // Unlike the AF parser, this scan stops after at most 3 bytes, so the decoded command
            // is never longer than 3 characters.
            for (; count < 3; count++)
            {
                if (receivedata[offset + count] == 0)
                {
                    break;
                }
            }
            Array.Copy(receivedata, offset, word, 0, Def.ByteSizeCommand);
            this.header.Command = Util.EncodeCharCode.GetString(word, 0, count);
            offset = offset + Def.ByteSizeCommand;

            // デバイス名サイズ
            word = new byte[Def.DEVICE_NAME_WORD_LENGTH];
            Array.Copy(receivedata, offset, word, 0, Def.DEVICE_NAME_WORD_LENGTH);
            Array.Reverse(word);
            // Length in bytes of the device name at the end of the message; it is checked against
            // the rest of the buffer before it is used.
            this.header.DeviceNameSize = BitConverter.ToInt32(word, 0);
            offset += Def.DEVICE_NAME_WORD_LENGTH;

            // デバイス表示属性
            word = new byte[Def.ByteSizeDeviceDispTypeSCD];
            Array.Copy(receivedata, offset, word, 0, Def.ByteSizeDeviceDispTypeSCD);
            Array.Reverse(word);
            // Display type and device type are 16-bit values, read with ToUInt16 after reversal.
            this.header.DeviceDispType = BitConverter.ToUInt16(word, 0);
            offset += Def.ByteSizeDeviceDispTypeSCD;
            // デバイス種別 
            word = new byte[Def.ByteSizeDeviceTypeSCD];
            Array.Copy(receivedata, offset, word, 0, Def.ByteSizeDeviceTypeSCD);
            Array.Reverse(word);
            this.header.DeviceType = BitConverter.ToUInt16(word, 0);
            offset += Def.ByteSizeDeviceTypeSCD;

            // MACアドレス
            byte[] addrword = new byte[Def.ByteSizeMacAddress];
            Array.Copy(receivedata, offset, addrword, 0, Def.ByteSizeMacAddress);
            this.header.MacAddress = addrword;
            offset += Def.ByteSizeMacAddress;

            //予約データ
            word = new byte[Def.ByteSizeReserve];
            Array.Copy(receivedata, offset, word, 0, Def.ByteSizeReserve);
            this.header.Reserve = word;
            offset += Def.ByteSizeReserve;

            //パスワード
            count = 0;
            for (; count < Def.ByteSizePassWord - 1; count++)
            {
                if (receivedata[offset + count] == 0)
                {
                    break;
                }
            }
            // The whole password field is copied raw into header.Password, which must already hold
            // at least ByteSizePassWord bytes.
            Array.Copy(receivedata, offset, this.header.Password, 0, Def.ByteSizePassWord);
            offset += Def.ByteSizePassWord;

            // デバイス名
            if (this.header.DeviceNameSize < 0 || this.header.DeviceNameSize > receivedata.Length - offset)
            {
                // A negative length, or one longer than the bytes that follow the password,
                // rejects the whole buffer; for example 40 bytes left and a size of 50 throw here.
                throw new ArgumentOutOfRangeException("receivedata");
            }
            word = new byte[this.header.DeviceNameSize];
            count = 0;
            // The name ends at the first zero byte within the declared length, or at the full
            // length if there is none.
            for (; count < this.header.DeviceNameSize; count++)
            {
                if (receivedata[offset + count] == 0)
                {
                    break;
                }
            }
            Array.Copy(receivedata, offset, word, 0, this.header.DeviceNameSize);
            this.header.DeviceName = Util.EncodeCharCode.GetString(word, 0, count);
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public int Ver
        {
            get { return this.header.Ver; }
        }

        /// <summary>
        /// デバイス表示属性
        /// </summary>
        public ushort DeviceDispType
        {
            get { return this.header.DeviceDispType; }
        }

        /// <summary>
        /// デバイス種別
        /// </summary>
        public ushort DeviceType
        {
            get { return this.header.DeviceType; }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        public byte[] Password
        {
            get { return this.header.Password; }
        }

        /// <summary>
        /// デバイス名
        /// </summary>
        public string DeviceName
        {
            get { return this.header.DeviceName; }
        }

        /// <summary>
        /// MACアドレス
        /// </summary>
        public byte[] MacAddress
        {
            get { return this.header.MacAddress; }
        }

        /// <summary>
        /// TCP受信ライブラリチェック電文のチェック。
        /// </summary>
        public uint CheckStatus(string cmdOk)
        {
            // Only the command is compared here and the version is not checked; a match always
            // gives NetworkStatusOk.
            if (this.header.Command != cmdOk)
            {
                return 2;
            }
            return Def.NetworkStatusOk;
        }
    }
}
