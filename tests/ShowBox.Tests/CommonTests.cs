/*
 * Unit tests for the Common helpers: rewriting message codes in MessageUtil.switchMessage, a JSON
 * round trip of MessageDto with a nested DControl, FileUtil.notExistsShowDefault, and hex string
 * parsing in SerialPortUtil.str2HexByte. None of them uses a database.
 */
using System.IO;
using Common;
using Common.util;
using Model;
using Model.dto;
using Xunit;

namespace ShowBox.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// The cases fix the rule: a numeric "_N" suffix is cut off and N becomes toScreenCfgId,
        /// and digits before the underscore stay in the code. A non-numeric suffix is only cut off,
        /// keeping id 9. An unrecognised code turns into null.
        /// </summary>
        [Theory]
        [InlineData("gotoPage_5", 9, "gotoPage", 5)]
        [InlineData("gotoVideoPosition12_3", 9, "gotoVideoPosition12", 3)]
        [InlineData("gotoVideo_7", 9, "gotoVideo", 7)]
        [InlineData("gotoPageDialog_4", 9, "gotoPageDialog", 4)]
        [InlineData("playVideo", 9, "playVideo", 9)]
        [InlineData("volumeUp_x", 9, "volumeUp", 9)]
        [InlineData("unknownCode_2", 9, null, 9)]
        public void switchMessage_prefix_id_and_fallback(string code, int sourceId, string expectedCode, int expectedId)
        {
            MessageDto result = MessageUtil.switchMessage(new MessageDto { messageCode = code, toScreenCfgId = sourceId });
            Assert.Equal((expectedCode, expectedId), (result.messageCode, result.toScreenCfgId));
        }

        [Fact]
        public void messageDto_with_dControl_roundTrips_as_json()
        {
            MessageDto dto = new MessageDto { toIp = "127.0.0.1", toPort = 6000, toScreenCfgId = 2, messageCode = "gotoPage",
                dControl = new DControl { id = 3, linkToPageId = 8, isDialogLink = true, content = "按钮" } };
            string json = SerializationUtil.objectToJsonString(dto);
            // Property names are checked to be the field names as written, which the receiving
            // side depends on.
            Assert.Contains("\"toScreenCfgId\":2", json);

            MessageDto back = SerializationUtil.jsonStringToObject<MessageDto>(json);
            Assert.Equal(("127.0.0.1", 6000, "gotoPage"), (back.toIp, back.toPort, back.messageCode));
            Assert.Equal((3, 8, true, "按钮"), (back.dControl.id, back.dControl.linkToPageId, back.dControl.isDialogLink, back.dControl.content));
            // JSON with no dControl key gives a null dControl rather than an empty one.
            Assert.Null(SerializationUtil.jsonStringToObject<MessageDto>("{\"messageCode\":\"x\"}").dControl);
        }

        [Fact]
        public void notExistsShowDefault_needs_a_file()
        {
            string dir = Path.GetTempPath();
            string file = Path.GetTempFileName();
            Assert.Equal(file, FileUtil.notExistsShowDefault(file, "default"));
            // A directory that exists still counts as missing; only an existing file is returned
            // unchanged.
            Assert.Equal("default", FileUtil.notExistsShowDefault(dir, "default"));
            Assert.Equal("default", FileUtil.notExistsShowDefault(file + ".missing", "default"));
        }

        [Fact]
        public void str2HexByte_with_spaces_odd_length_and_bad_pair()
        {
            // Spaces are skipped and hex digits match in either case.
            Assert.Equal(new byte[] { 0x01, 0xA0, 0xFF }, SerialPortUtil.str2HexByte("01 A0 ff"));
            // An odd trailing digit is dropped, so "ABC" gives only 0xAB.
            Assert.Equal(new byte[] { 0xAB }, SerialPortUtil.str2HexByte("ABC"));
            // The length stays at half the characters, but every byte from the bad pair "zz"
            // onward is expected to be zero, so "34" is not read.
            Assert.Equal(new byte[] { 0x12, 0x00, 0x00 }, SerialPortUtil.str2HexByte("12zz34"));
        }
    }
}
