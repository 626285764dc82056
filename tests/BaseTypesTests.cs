/*
 * Tests the base types under the channel list: a channel id written as text and read back, the
 * channel clock following a timeshift view time, and logo lookup in an images.base archive. Png
 * and WriteArchive build, in a temp folder, an archive in the layout ChLogosBase.Init reads, plus
 * one loose PNG beside it. The clock test changes static ChannelTime state and sets it back to
 * live at its end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using BaseTypes;
using CommonWin32;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// Base types that the channel base and the channel list rest on: channel ids as text, the
	/// channel clock, and the channel logo archive.
	/// </summary>
	public class BaseTypesTests
	{
		[Fact]
		public void A_channel_id_written_as_text_is_read_back_and_short_or_foreign_text_is_refused()
		{
			ChannelID id = new ChannelID();
			// Wide values in every field, so a lost digit or a truncated field in the text form
			// would fail the equality checks below.
			id.m_DevID.All = 0x80010002;
			id.m_TransponderID = 0x0123456789ABCDEF;
			id.m_SID = 0x1F;
			string text = id.GetAsString();
			Assert.True(ChannelID.IsChannelID(text));

			ChannelID back = new ChannelID();
			Assert.True(back.PutFromString(text));
			Assert.Equal(id.m_DevID.All, back.m_DevID.All);
			Assert.Equal(id.m_TransponderID, back.m_TransponderID);
			Assert.Equal(id.m_SID, back.m_SID);

			// A cut-off id is refused, and so is long text that is not in the id format at all.
			Assert.False(back.PutFromString("80010002.0123"));
			Assert.False(back.PutFromString("not a channel id at all, but long enough"));
		}

		[Fact]
		public void A_channel_id_text_with_too_few_numbers_after_dev_is_refused()
		{
			// Tuner type, sid and ott must follow " dev "; here the ott is missing.
			Assert.False(new ChannelID().PutFromString("{1234,5678901234,0 dev 12,345}"));
		}

		[Fact]
		public void The_channel_clock_follows_a_timeshift_view_time_and_comes_back_to_live()
		{
			DateTime tenMinutesAgo = DateTime.UtcNow.AddMinutes(-10);
			// A view time ten minutes back; the two other times are left at MinValue. The clock
			// then lags real time by about ten minutes, and the 9.9 to 10.1 range allows for the
			// time spent between the calls.
			CrossPlatformCpp.ChannelTime.OnTimeShiftUpdate(tenMinutesAgo, DateTime.MinValue, DateTime.MinValue);
			TimeSpan behind = DateTime.UtcNow - CrossPlatformCpp.ChannelTime.UtcNow();
			Assert.InRange(behind.TotalMinutes, 9.9, 10.1);
			Assert.NotEqual(DateTime.MinValue, CrossPlatformCpp.ChannelTime.GetTimeForOtt());

			// MinValue as the view time returns the clock to live, after which GetTimeForOtt gives
			// MinValue; this also resets the shared state for other tests.
			CrossPlatformCpp.ChannelTime.OnTimeShiftUpdate(DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
			Assert.Equal(DateTime.MinValue, CrossPlatformCpp.ChannelTime.GetTimeForOtt());
		}

		static byte[] Png(int w, int h)
		{
			// A blank bitmap saved as PNG; only its width and height are checked by the logo test.
			using (Bitmap b = new Bitmap(w, h))
			using (MemoryStream m = new MemoryStream())
			{
				b.Save(m, ImageFormat.Png);
				return m.ToArray();
			}
		}

		/// <summary>
		/// images.base: header (signature, version 3, header size, count, list size, file size),
		/// then per image its offset, name length and UTF-16 name, then the images.
		/// </summary>
		static void WriteArchive(string folder, string[] names, byte[][] images)
		{
			// The list goes into its own stream first, so its length is known when the header is
			// written. Offsets count from the start of the image data: images of 100 and 150 bytes
			// get offsets 0 and 100.
			MemoryStream list = new MemoryStream();
			BinaryWriter lw = new BinaryWriter(list);
			int offset = 0;
			for (int i = 0; i < names.Length; i++)
			{
				lw.Write(offset);
				// The length byte counts characters; the UTF-16 name that follows takes twice as
				// many bytes.
				lw.Write((byte)names[i].Length);
				lw.Write(Encoding.Unicode.GetBytes(names[i]));
				offset += images[i].Length;
			}
			// 17 bytes: signature 4, version 1, header size 2, count 2, list size 4, file size 4.
			const short headerSize = 17;
			// For the names "first@one" and "second" the list takes 4+1+18 plus 4+1+12, that is 40
			// bytes, so the file size is 57 plus the image bytes.
			int fileSize = headerSize + (int)list.Length + offset;
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(folder, "images.base"))))
			{
				w.Write(0x827A34BFu);
				w.Write((byte)3);
				w.Write(headerSize);
				w.Write((short)names.Length);
				w.Write((int)list.Length);
				w.Write(fileSize);
				w.Write(list.ToArray());
				foreach (byte[] img in images)
					w.Write(img);
			}
		}

		[Fact]
		public void Logos_are_found_by_each_of_their_names_in_the_archive_and_beside_it()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			// "first@one" gives one image two names, split at '@'; both "one" and "first" must
			// find the 10-pixel image.
			WriteArchive(folder, new[] { "first@one", "second" }, new[] { Png(10, 10), Png(20, 5) });
			// A loose PNG beside the archive, found by its file name without the extension.
			File.WriteAllBytes(Path.Combine(folder, "third.png"), Png(3, 3));

			ChLogosBase logos = new ChLogosBase();
			Assert.True(logos.Init(folder));
			Assert.Equal(10, logos.GetLogoFromStrictName("one").Width);
			Assert.Equal(10, logos.GetLogoFromStrictName("first").Width);
			// " Second " finds "second": the lookup ignores surrounding spaces and letter case.
			Assert.Equal(5, logos.GetLogoFromStrictName(" Second ").Height);
			Assert.Equal(3, logos.GetLogoFromStrictName("third").Width);
			// A name in neither the archive nor the folder gives null.
			Assert.Null(logos.GetLogoFromStrictName("fourth"));
		}
	}
}
