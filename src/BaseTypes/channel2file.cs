/*
 * Converts a Channel to and from a binary record of 1926 bytes, counting its leading two-byte
 * size. Write emits the fields in a fixed order: fixed-width UTF-16 strings, 40 twelve-byte
 * language-stream slots and a 1024-byte UTF-8 URL. Read consumes the same layout. Read returns
 * null for records shorter than 1926, and on every path leaves the stream at the record start plus
 * its size. The static g_Tmp buffer is shared: Read stages language streams in it, and both
 * writers copy padding from it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace BaseTypes
{
    public class Channel2File
    {
        /// <summary>
        /// Its 1024 bytes match the URL field size.
        /// </summary>
        static private byte[] g_Tmp = new byte[1024];
        /// <summary>
        /// Bytes per language-stream slot: stream type 1, subtype 1, language ID 4, composition
        /// page 2, ancillary page 2, PID 2.
        /// </summary>
        static private int StorageLngItemSize = 12;

        public enum Constans : uint
        {
            ChannelTreeHeaderVer = 120,
            ChannelTreeHeaderID = 0x42DFBC3A,
            /// <summary>
            /// Tracing Read's fields gives 18 header bytes, 320 of strings, 480 of stream slots,
            /// 1024 of URL and 84 of other fields, totalling 1926.
            /// </summary>
            StorageFileItemSize = 1926,
            StorageFileHeaderVer = 121,
            StorageFileHeaderID = 0x22DFBC3B,
        }

        /// <summary>
        /// Always writes exactly countof*2 bytes, with countof counted in UTF-16 units, so the
        /// padding paths need countof*2 to stay within g_Tmp's 1024 bytes.
        /// </summary>
        static public void MyStringWriter(BinaryWriter br, string value, int countof)
        {
            if (value != null && value.Length != 0)
            {
                byte[] bytes = Encoding.Unicode.GetBytes(value);
                int sizeOut3 = bytes.Length;
                int sizeLimit2 = countof * 2;

                // Too long: the last UTF-16 unit becomes a terminator and the rest is cut. With
                // countof 32 and a 40-character string, 80 bytes become 64, keeping 31 characters
                // plus the zero.
                if (sizeOut3 >= sizeLimit2)
                {
                    bytes[sizeLimit2 - 1] = 0;
                    bytes[sizeLimit2 - 2] = 0;
                    br.Write(bytes, 0, sizeLimit2);
                }
                else
                {
                    br.Write(bytes);
                    // Zeroing the first two padding bytes places a UTF-16 terminator right after
                    // the text, where MyReaderToString stops.
                    g_Tmp[0] = 0;
                    g_Tmp[1] = 0;
                    br.Write(g_Tmp, 0, sizeLimit2 - sizeOut3);
                }
            }
            else
            {
                g_Tmp[0] = 0;
                g_Tmp[1] = 0;
                br.Write(g_Tmp, 0, countof * 2);
            }
        }

        /// <summary>
        /// Decodes the fixed field up to the first aligned 00 00 pair: for 41 00 42 00 00 00 the
        /// scan stops at index 4 and yields "AB". Without a terminator the whole field is decoded.
        /// </summary>
        static public string MyReaderToString(BinaryReader br, int countof)
        {
            int sizeOut;
            int idx;

            byte[] tmpBuf = br.ReadBytes(countof * 2);
            sizeOut = tmpBuf.Length;
            idx = 0;

            if (0 < sizeOut)
            {
                do
                {
                    if (tmpBuf[idx] == 0 && tmpBuf[idx + 1] == 0)
                        break;

                    idx += 2;
                } while (idx < sizeOut);

                sizeOut = idx;
            }
            return Encoding.Unicode.GetString(tmpBuf, 0, sizeOut);
        }

        /// <summary>
        /// Skipped reads line up with the zeros Write puts in the same places.
        /// </summary>
        static public Channel Read(BinaryReader br)
        {
            Channel resultChannel;
            int currOffet;
            int i;
            int j;
            int lngStreamsCount;
            byte[] temBuff;
            int recordSize;

            // Saved so the final seek lands at startPos + recordSize however much was parsed,
            // which skips any trailing bytes of records longer than 1926.
            long startPos = br.BaseStream.Position;

            recordSize = br.ReadUInt16();

            // A shorter record cannot hold every field, so it is skipped whole and null means no
            // Channel was read.
            if (recordSize < (int)Constans.StorageFileItemSize)
            {
                br.BaseStream.Position = recordSize + startPos;
                return null;
            }

            resultChannel = new Channel();

            resultChannel.m_TID = br.ReadUInt16();

            resultChannel.m_ID.m_SID = br.ReadUInt16();

            br.ReadUInt32();

            resultChannel.m_NID = br.ReadUInt16();

            resultChannel.m_rawArchiveRecordTime = br.ReadUInt16();

            resultChannel.m_Frequency = br.ReadInt32();

            resultChannel.m_Caption = MyReaderToString(br, 96);
            resultChannel.m_ProviderName = MyReaderToString(br, 32);
            resultChannel.m_NetworkName = MyReaderToString(br, 32);

            resultChannel.m_VideoPID = br.ReadUInt16();
            resultChannel.m_ItvCodePage = br.ReadUInt16();
            resultChannel.m_PCR_PID = br.ReadUInt16();
            resultChannel.m_PMT_PID = br.ReadUInt16();
            resultChannel.m_ECM_PID = br.ReadUInt16();

            resultChannel.m_Flags = (EChFlags)br.ReadByte();

            // The 40 slots (480 bytes) come before their count byte, so they are staged in g_Tmp
            // and decoded once the count is known.
            br.BaseStream.Read(g_Tmp, 0, StorageLngItemSize * 40);

            lngStreamsCount = br.ReadByte();
            // Only 40 slots exist, so a larger count is clamped instead of reading past the staged
            // bytes.
            if (lngStreamsCount > 40)
                lngStreamsCount = 40;
            if (0 < lngStreamsCount)
            {
                resultChannel.m_LngStreams = new ChannelLngStream[lngStreamsCount];

                currOffet = 0;
                i = 0;
                if (0 < lngStreamsCount)
                {
                    do
                    {
                        resultChannel.m_LngStreams[i].m_StreamType = (EStreamTypes)g_Tmp[currOffet];
                        resultChannel.m_LngStreams[i].m_SubType = (sbyte)g_Tmp[currOffet + 1];
                        // Little-endian, matching BinaryWriter's uint output in Write: bytes 01 02
                        // 03 04 give 0x04030201.
                        resultChannel.m_LngStreams[i].m_LanguageID.UIntValue =
                                                        (uint)(
                                                                (g_Tmp[currOffet + 2]) |
                                                                (g_Tmp[currOffet + 3] << 8) |
                                                                (g_Tmp[currOffet + 4] << 16) |
                                                                (g_Tmp[currOffet + 5] << 24));


                        resultChannel.m_LngStreams[i].m_composition_page_id_PageNumber = (short)((g_Tmp[currOffet + 6]) | (g_Tmp[currOffet + 7] << 8));
                        resultChannel.m_LngStreams[i].m_ancillary_page_id_MagazineNumber = (short)((g_Tmp[currOffet + 8]) | (g_Tmp[currOffet + 9] << 8));
                        resultChannel.m_LngStreams[i].m_Pid = (short)((g_Tmp[currOffet + 10]) | (g_Tmp[currOffet + 11] << 8));
                        currOffet += StorageLngItemSize;
                        ++i;
                    } while (i < lngStreamsCount);
                }
            }
            else
            {
                resultChannel.m_LngStreams = null;
            }
            resultChannel.m_rawCurrentAudio = br.ReadSByte();
            resultChannel.m_CurrentSubtitle = br.ReadSByte();
            resultChannel.m_ChannelMask = br.ReadByte();
            resultChannel.m_SymbolRate = br.ReadInt32();
            resultChannel.m_DvbModulationPack.Value = br.ReadUInt32();
            resultChannel.m_IsVertPol = br.ReadBoolean();
            resultChannel.m_3DFormat = (E3DFormat)br.ReadByte();
            br.ReadByte() /* EPGPackSize */ ;

            // Stored as a signed count of 30-minute steps; -2 gives -60 minutes.
            TimeSpan epgShift = TimeSpan.FromMinutes(new sbyte?(br.ReadSByte()).GetValueOrDefault() * (int)30);
            resultChannel.m_EpgShift = epgShift;

            resultChannel.m_SubChannelID = br.ReadUInt16();
            resultChannel.m_ChannelNumber = (int)br.ReadUInt32();

            resultChannel.m_CanUpdateChFlags = (ECanUpdateChFlags)br.ReadByte();
            br.ReadUInt32();

            resultChannel.m_Zoom = br.ReadUInt16();
            resultChannel.m_LetterBox = (ELetterBox)br.ReadByte();
            br.ReadByte();

            resultChannel.m_VideoFormat = (EVideoFormatType)br.ReadByte();
            resultChannel.m_ChCounter = br.ReadUInt16();

            resultChannel.m_ID.m_DevID.All = br.ReadUInt32();

            resultChannel.m_TunerType = (ETunerTypes)br.ReadByte();
            br.ReadUInt64();
            br.ReadUInt16();
            resultChannel.m_S2Ext.Value = br.ReadUInt32();
            resultChannel.m_IndexInSourceList = br.ReadUInt16();
            resultChannel.m_Ratio.Value = br.ReadUInt16();

            /* URL */
            temBuff = br.ReadBytes(1024);
            // The URL is UTF-8 and zero-terminated within 1024 bytes; a leading zero means empty,
            // and with no zero all 1024 bytes are decoded.
            if (temBuff[0] != 0)
            {
                j = Array.IndexOf(temBuff, (byte)0);
                if (j < 0)
                    j = 1024;
                resultChannel.m_Url = Encoding.UTF8.GetString(temBuff, 0, j);
            }
            else
            {
                resultChannel.m_Url = string.Empty;
            }

            resultChannel.m_ID.m_TransponderID = br.ReadUInt64();
            br.ReadUInt64();

            br.BaseStream.Position = recordSize + startPos;
            return resultChannel;
        }

        /// <summary>
        /// Starts with the constant size 1926, so Read's final seek lands right after the record;
        /// returns true on every path.
        /// </summary>
        static public bool Write(BinaryWriter br, Channel channel)
        {
            int i;
            byte[] bytes;
            int lngStreamsCount;

            br.Write((ushort)Constans.StorageFileItemSize);
            br.Write(channel.m_TID);
            br.Write(channel.m_ID.m_SID);
            br.Write(0u);
            br.Write(channel.m_NID);
            br.Write(channel.m_rawArchiveRecordTime);
            br.Write(channel.m_Frequency);
            MyStringWriter(br, channel.m_Caption, 96);
            MyStringWriter(br, channel.m_ProviderName, 32);
            MyStringWriter(br, channel.m_NetworkName, 32);
            br.Write(channel.m_VideoPID);
            br.Write(channel.m_ItvCodePage);
            br.Write(channel.m_PCR_PID);
            br.Write(channel.m_PMT_PID);
            br.Write(channel.m_ECM_PID);
            br.Write((byte)channel.m_Flags);
            if (channel.m_LngStreams == null)
                lngStreamsCount = 0;
            else
                lngStreamsCount = channel.m_LngStreams.Length;

            if (0 < lngStreamsCount)
            {
                i = 0;
                do
                {
                    br.Write((sbyte)channel.m_LngStreams[i].m_StreamType);
                    br.Write((byte)channel.m_LngStreams[i].m_SubType);
                    br.Write(channel.m_LngStreams[i].m_LanguageID.UIntValue);
                    br.Write((ushort)channel.m_LngStreams[i].m_composition_page_id_PageNumber);
                    br.Write((ushort)channel.m_LngStreams[i].m_ancillary_page_id_MagazineNumber);
                    br.Write((ushort)channel.m_LngStreams[i].m_Pid);
                    ++i;
                } while (i < lngStreamsCount);
            }
            // Unused slots are filled from g_Tmp so the slot area stays 480 bytes; with 3 streams
            // that is 36 bytes plus 444 of padding.
            br.Write(g_Tmp, 0, StorageLngItemSize * (40 - lngStreamsCount));

            br.Write((byte)lngStreamsCount);
            br.Write(channel.m_rawCurrentAudio);
            br.Write(channel.m_CurrentSubtitle);
            br.Write(channel.m_ChannelMask);
            br.Write(channel.m_SymbolRate);
            br.Write(channel.m_DvbModulationPack.Value);
            br.Write(channel.m_IsVertPol);
            br.Write((sbyte)channel.m_3DFormat);
            br.Write((sbyte)0);
            // Truncated to whole 30-minute steps in one byte: -60 minutes gives -2, written as
            // 0xFE and read back as -2, and 45 minutes reads back as 30.
            br.Write((byte)((int)(channel.m_EpgShift.TotalMinutes / 30.0d) & 0xFF));
            br.Write(channel.m_SubChannelID);
            br.Write((uint)channel.m_ChannelNumber);

            br.Write((byte)channel.m_CanUpdateChFlags);
            // The int literal writes four bytes, matching the ReadUInt32 that Read discards.
            br.Write(0);

            br.Write((ushort)channel.m_Zoom);
            br.Write((byte)channel.m_LetterBox);
            br.Write((byte)0);

            br.Write((byte)channel.m_VideoFormat);
            br.Write(channel.m_ChCounter);

            br.Write((uint)channel.m_ID.m_DevID.All);

            br.Write((byte)channel.m_TunerType);
            br.Write((ulong)0);

            br.Write((ushort)0);

            br.Write((uint)channel.m_S2Ext.Value);
            br.Write(channel.m_IndexInSourceList);
            br.Write(channel.m_Ratio.Value);

            if (string.IsNullOrEmpty(channel.m_Url))
            {
                br.Write(g_Tmp);
            }
            else
            {
                bytes = Encoding.UTF8.GetBytes(channel.m_Url);
                // At 1024 bytes or more, byte 1023 becomes the terminator that Read searches for,
                // keeping 1023 bytes of text.
                if (bytes.Length >= 1024)
                {
                    bytes[1023] = 0;
                    br.Write(bytes, 0, 1024);
                }
                else
                {
                    br.Write(bytes);
                    br.Write(g_Tmp, 0, 1024 - bytes.Length);
                }
            }

            br.Write(channel.m_ID.m_TransponderID);
            br.Write((ulong)0);
            return true;
        }
    }
}
